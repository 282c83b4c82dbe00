using System;
using UnityEngine;

/// <summary>
/// Delete exclusively on an Android build.
/// </summary>
/// 
/// INSTRUCTIONS:
/// 
///	Use this script when a specific object is for an Android build and only an Android build
///	

	[Serializable]
	public class DeleteOnAndroidBuild : MonoBehaviour
	{
		public bool debug;
		public bool matchResolution;
		public int xRes;
		public int yRes;

		public virtual void  Start ()
		{
			bool IsAndroidBuild = true;  //This is the constant used to detect if it's an Android platform.
			// The two checks split on matchResolution. Without it, every Android build destroys
			// the object. With it, only a screen of exactly xRes by yRes does.
			if (ImmunityEngine.buildForAndroid == IsAndroidBuild && !this.matchResolution) {
				if (this.debug) {
					print (this.gameObject.name + " - Android Build detected - Destroying ..");
				}
				UnityEngine.Object.Destroy (this.gameObject);
			}
			
			if (ImmunityEngine.buildForAndroid == IsAndroidBuild && this.matchResolution) {
				if (this.xRes == Screen.width && this.yRes == Screen.height) {
					if (this.debug) {
						print (this.gameObject.name + " - Android Build detected and Matched Resolution - Destroying ..");
					}
					UnityEngine.Object.Destroy (this.gameObject);
				}
			}
			// This component is always removed, whether or not the GameObject is.
			UnityEngine.Object.Destroy (this);
		}
		//Good to setup a empty Main function
		public virtual void  Main ()
		{
			
		}
	}
