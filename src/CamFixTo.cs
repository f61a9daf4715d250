using UnityEngine;
using System;



#pragma warning disable 0219, 0168, 0162
[System.Serializable]
public class CamFixTo : MonoBehaviour
{
    public Transform Pos;
    /// <summary>
    /// LateUpdate runs after every Update, so the camera copies the target's final pose for this
    /// frame.
    /// </summary>
    public virtual void LateUpdate()
    {
        this.transform.position = Pos.transform.position;
        this.transform.rotation = Pos.transform.rotation;
    }
    public virtual void Main()
    {

    }
}
#pragma warning restore 0219, 0168, 0162
