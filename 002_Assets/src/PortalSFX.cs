/*
 * Animates a material's main texture scale over time, falling back to the renderer's shared
 * material, so every object using it changes too.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class PortalSFX : MonoBehaviour
{
    public Material theMaterial = null;
    private float scaleX = 0.0f;
    private float scaleY = 0.0f;
    public virtual void Start()
    {
        if (theMaterial == null) theMaterial = this.renderer.sharedMaterial;
    }

    public virtual void Update()
    {
        if (theMaterial != null)
        {
            // Both axes swing between 0.5 and 1.5, a quarter cycle out of phase.
            scaleX = (float) Math.Cos(Time.time) * 0.5f + 1;
            scaleY = (float) Math.Sin(Time.time) * 0.5f + 1;
            theMaterial.SetTextureScale("_MainTex", new Vector2(scaleX, scaleY));
        }
    }
}
