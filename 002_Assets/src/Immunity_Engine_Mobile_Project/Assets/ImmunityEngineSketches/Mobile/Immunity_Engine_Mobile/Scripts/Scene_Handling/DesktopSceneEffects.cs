using System;
using UnityEngine;

/// <summary>
/// Effects used only on Desktop builds. Setup your scene after you have created it here.
/// </summary>
/// 
/// INSTRUCTIONS:
/// 
///	Use this script to control all of your scene settings and effects specific to the Desktop platform

///

	[Serializable]
	public class DesktopSceneEffects : MonoBehaviour
	{
		public bool useFog;
		public virtual void  Awake ()
		{
			// Awake turns fog off before Start runs. Start turns it back on only for desktop
			// builds with useFog set.
			RenderSettings.fog = false;
		}
		public virtual void  Start ()
		{
			if (ImmunityEngine.buildForDesktops) {
				if (this.useFog) {
					RenderSettings.fog = true;
				} else {
					RenderSettings.fog = false;
				}
			}
		}
		public virtual void  Main ()
		{
		}
	}
