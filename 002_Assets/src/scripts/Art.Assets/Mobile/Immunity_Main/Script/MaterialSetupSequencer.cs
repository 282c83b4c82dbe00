/*
 * Instantiates a list of prefabs one at a time after an initial delay. It waits for each instance
 * to destroy itself, then unloads unused assets, forces garbage collection and creates the next
 * one. When all have been created and are gone, it loads a named level or destroys its own object.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MaterialSetupSequencer : MonoBehaviour
{
	public GameObject[] thePrefabs;
	public float initialDelay;
	public int currentObject;
	public GameObject trackObject;
	public bool waitForDeletion;
	public bool loadLevelOnEnd;
	public string levelToLoadOnEnd;
	public bool destroyOnEnd;
	public bool debug;
	public MaterialSetupSequencer()
	{
		this.initialDelay = 2;
		this.destroyOnEnd = true;
		this.debug = true;
	}
	
	public virtual void LateUpdate()
	{
		if (!(this.initialDelay <= 0))
		{
			this.initialDelay -= Time.deltaTime;
		}
		if (!(this.initialDelay > 0) && Extensions.get_length((Array)this.thePrefabs) > 0)
		{
			// Creates at most one instance per frame, and only when none is pending. currentObject
			// then points at the next prefab.
			if (!this.waitForDeletion && this.currentObject < Extensions.get_length((Array)this.thePrefabs))
			{
				if (this.debug)
				{
					print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(((UnityEngine.Object)this.gameObject).name, " - MaterialSetupSequencer - Creating Object: "), (object)this.currentObject));
				}
				this.trackObject = (GameObject)UnityEngine.Object.Instantiate(this.thePrefabs[this.currentObject]);
				this.waitForDeletion = true;
				this.currentObject ++;
			}
			// Unity's overloaded null check treats a destroyed instance as null, which marks it as
			// finished.
			if (this.waitForDeletion && (UnityEngine.Object)this.trackObject == (UnityEngine.Object)null)
			{
				this.waitForDeletion = false;
				this.trackObject = null;
				if (this.debug)
				{
					print(RuntimeServices.op_Addition(((UnityEngine.Object)this.gameObject).name, " - MaterialSetupSequencer - Garbage Collect Unused Assets"));
				}
				Resources.UnloadUnusedAssets();
				GC.Collect();
			}
			if (!this.waitForDeletion && this.currentObject >= Extensions.get_length((Array)this.thePrefabs))
			{
				if (this.debug)
				{
					print(RuntimeServices.op_Addition(((UnityEngine.Object)this.gameObject).name, " - MaterialSetupSequencer - Complete"));
				}
				// Loading a level takes precedence. With an empty level name it falls back to
				// destroyOnEnd.
				if (this.loadLevelOnEnd && this.levelToLoadOnEnd != string.Empty)
				{
					Application.LoadLevel(this.levelToLoadOnEnd);
				}
				else
				{
					if (this.destroyOnEnd)
					{
						UnityEngine.Object.Destroy(this.gameObject);
					}
				}
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
