/*
 * Schedules destruction of its own GameObject timeOut seconds after Awake; when detachChildren is
 * set, the children are unparented first so they outlive it.
 */
using System;
using UnityEngine;

[Serializable]
public class TimedObjectDestructor : MonoBehaviour
{
    public float timeOut = 1f;
    public bool detachChildren = false;

    public void Awake()
    {
        Invoke("DestroyNow", timeOut);
    }

    public void DestroyNow()
    {
        if (detachChildren) transform.DetachChildren();
        UnityEngine.Object.DestroyObject(gameObject);
    }
}
