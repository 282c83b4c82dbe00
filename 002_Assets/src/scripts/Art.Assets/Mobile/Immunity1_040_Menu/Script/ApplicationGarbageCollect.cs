/*
 * Waits timeLeft seconds (2 by default) of frame time, then destroys its own GameObject. Before
 * that it unloads unused assets, unless legacyDeviceOnly is set and the device is not an older
 * one.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ApplicationGarbageCollect : MonoBehaviour
{
	public float timeLeft;
	public bool legacyDeviceOnly;
	public ApplicationGarbageCollect()
	{
		this.timeLeft = 2;
	}
	
	public virtual void Update()
	{
		if (!(this.timeLeft <= 0))
		{
			this.timeLeft -= Time.deltaTime;
		}
		else
		{
			if (!this.legacyDeviceOnly || this.legacyDeviceOnly && ImmunityEngine.usingOlderDevice)
			{
				Resources.UnloadUnusedAssets();
			}
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}
	
	public virtual void Main()
	{
	}
}
