/*
 * Steps the camera through Views in a loop, moving the CamFixTo on the same object to each view in
 * turn.
 */
using System;
[System.Serializable]
public class CameraControl : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform[] Views;
    int current;

    public virtual void Next()
    {
        this.current = (this.current + 1) % this.Views.Length;
        ((CamFixTo)this.GetComponent(typeof(CamFixTo))).Pos = this.Views[this.current];
    }

    public virtual void Main()
    {
    }
}
