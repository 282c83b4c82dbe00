using System;
using UnityEngine;

/// <summary>
/// If an Android Build is made use this script to ensure that the resolution is correct and to push forth the Android buildtarget
/// </summary>
/// 
/// PREPARING & SETUP INSTRUCTIONS: This script will administer the required steps to use an Android Build. Follow this
/// procedure to use this script.;
/// 
/// A. Go into the "Scripts" subfolder and view the scripts in it. First open UI_Controller. You want to dissect through this
/// code and get an idea for how the different portions of it works. I recommend you try following one button all the way through
/// the code. Follow it from it's creation to viewing in the Inspector, onto it's functionality in the Update() of this script.
/// 
/// B. Next open the script "AndroidUISetup" and view it's code. Quickly read through it and write down which objects it references.
/// 
/// 

	[Serializable]
	public class AndroidUISetup : MonoBehaviour
	{
		/// <summary>
		/// This is for checking the resolution to make sure our resolutions match & we're building for Android
		/// </summary>
		public int xRes;

		public int yRes;

		/// <summary>
		/// This is the blue focus bar
		/// </summary>		
		public GUITexture androidFocusBar;

		public GUITexture androidHealthBar;

		/// <summary>
		/// This is the left HUD image that shows the hero's health
		/// </summary>		
		public GUITexture androidHudImage;

		/// <summary>
		/// This is the Image for the joypad ring
		/// </summary>		
		public GUITexture androidJoystickRing;

		/// <summary>
		/// This is the text instance for the hero's lives & coins totals in top left corner
		/// </summary>
		public GUIText androidLivesAndCoins;  //This will never be seen really on Android; Not enough room

		/// <summary>
		/// Shadow of the above text instance (purely artistic)
		/// </summary>
		public GUIText androidLivesAndCoinsShadow;
		private UI_Controller uic;

		// Use this for initialization
		public virtual void Start ()
		{
			bool IsAndroidBuild = true;  //This is the constant used to detect if it's an Android platform.
			// If "The UI" is absent, uic stays null and the textures are simply not handed over.
			if (GameObject.Find ("The UI") != null)
				this.uic = (UI_Controller)(GameObject.Find ("The UI").GetComponent (typeof(UI_Controller)));
			// IsAndroidBuild is always true, so this only tests whether buildForAndroid is true.
			if (ImmunityEngine.buildForAndroid == IsAndroidBuild) {
				// Both axes must match exactly, in pixels. On any other resolution this GameObject
				// is destroyed and its textures never reach uic. Several instances with different
				// xRes and yRes leave only the one that matches the screen.
				if (this.xRes != Screen.width || this.yRes != Screen.height) {
					UnityEngine.Object.Destroy (this.gameObject);  //If it's an Android Build but the resolution is wrong abort
					// Destroy is deferred until the end of the frame, so the name can still be
					// read in this print.
					print (((UnityEngine.Object)this.gameObject).name + " - Wrong Android Resolution - Destroying ..");
				} else if (this.uic != null) {
					// These assignments overwrite whatever uic held, with null for any slot left
					// empty in the Inspector.
					this.uic.androidFocusBar = this.androidFocusBar; // pass these Android textures to the uic refrence
					this.uic.androidHealthBar = this.androidHealthBar;
					this.uic.androidHudImage = this.androidHudImage;
					this.uic.androidJoystickRing = this.androidJoystickRing;
					this.uic.androidLivesAndCoins = this.androidLivesAndCoins;
					this.uic.androidLivesAndCoinsShadow = this.androidLivesAndCoinsShadow;  
				}
			
			} else {
				UnityEngine.Object.Destroy (this.gameObject);
				print (((UnityEngine.Object)this.gameObject).name + " - NON Android Build detected - Destroying ..");
			}
		}

		public virtual void Main ()
		{

		}
	}
