/*
 * Snaps this object onto Pos's position and rotation every LateUpdate, after other objects have
 * moved that frame.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CamFixTo : MonoBehaviour
{
    public Transform Pos;
    public virtual void LateUpdate()
    {
        this.transform.position = Pos.position;
        this.transform.rotation = Pos.rotation;
    }
    public virtual void Main()
    {

    }
}
