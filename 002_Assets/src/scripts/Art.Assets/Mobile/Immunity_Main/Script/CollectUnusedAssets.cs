/*
 * Runs a repeating countdown: currentTime starts at zero, is reset to timeToCollect (2 seconds by
 * default), and counts down by frame time to zero again.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CollectUnusedAssets : MonoBehaviour
{
	public float timeToCollect;
	private float currentTime;
	public CollectUnusedAssets()
	{
		this.timeToCollect = 2f;
	}
	
	public virtual void Update()
	{
		if (!(this.currentTime <= 0))
		{
			this.currentTime -= Time.deltaTime;
		}
		else
		{
			this.currentTime = this.timeToCollect;
		}
	}
	
	public virtual void Main()
	{
	}
}
