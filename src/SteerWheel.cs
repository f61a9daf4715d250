/*
 * Steers from touches on the Wheel button. The last touch still down inside it sets steerInput by
 * its offset from the centre, from -1 at the left edge to 1 at the right, and no such touch gives
 * 0.
 */
using System;
[System.Serializable]
public class SteerWheel : UnityEngine.MonoBehaviour
{
    public UnityEngine.GUITexture Wheel;
    public CarMain carMainScript;

    public virtual void Update()
    {
        float steer = 0;
        UnityEngine.Touch[] touches = UnityEngine.Input.touches;
        for (int i = 0; i < touches.Length; ++i)
        {
            if ((touches[i].phase != UnityEngine.TouchPhase.Ended) && this.Wheel.HitTest(touches[i].position))
            {
                UnityEngine.Rect rect = this.Wheel.pixelInset;
                steer = UnityEngine.Mathf.Clamp((touches[i].position.x - rect.center.x) / (rect.width / 2), -1, 1);
            }
        }
        this.carMainScript.getSelectedCar().steerInput = steer;
    }

    public virtual void Main()
    {
    }
}
