/*
 * Removes this object's Renderer at Start, if it has one, and then removes this component, leaving
 * the object invisible but otherwise intact.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class DeleteRenderer : MonoBehaviour
{
    public virtual void Start()
    {
        if (GetComponent(typeof(Renderer)) as Renderer != null)
        {
            var theRenderer = GetComponent(typeof(Renderer)) as Renderer;
            UnityEngine.Object.Destroy(theRenderer);
        }
        UnityEngine.Object.Destroy(this);
    }
}
