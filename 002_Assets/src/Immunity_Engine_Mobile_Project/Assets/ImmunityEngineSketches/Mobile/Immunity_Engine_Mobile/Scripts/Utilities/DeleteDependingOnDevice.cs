using System;
using UnityEngine;

/// <summary>
/// Stop small memory devices from ever loading an instance of this gameObject in build and editor settings.
/// </summary>
/// 
/// INSTRUCTIONS:
/// 
/// Use this script to completely delete a gameObject with whichever device you don't wish to see this object operate on.
/// Be sure to set the resolution for the gameObject first. If you wish to turn off this gameObject completely for all standard
/// proportioned device builds simply toggle only the HD_BuildOnDeleteAllHD == true. This will destroy the gameObject and since
/// the required global HD_Build settings in the iUtilities_Immunity_Engine script will by default be set to false, then only standard
/// proportion devices will be affected by it. By setting the HD_buildOffDeleteAllHD and HD_BuildOnDeleteAllHD bools the same 
/// toggles true here it will destroy it on HD iPads and delete this object in all other device builds.
/// 

	[Serializable]
	public class DeleteDependingOnDevice : MonoBehaviour
	{
		private string currentiPhoneGeneration;
		private string currentArchitecture;
		private string DeleteFor;
		/// <summary>
		/// All matches any resolution. Any other value must equal the one ResolutionFinder detects.
		/// </summary>
		public deviceResolutions theResolution = deviceResolutions.All;  //Used to choose specific resolutions, including devices, for deletion
		private deviceResolutions deviceResolution = deviceResolutions.Unknown; //Holds the matching deviceResolution enum
		private bool ResolutionMatch; //Tracker bool for when the resolution choice from theResolution enum matches the currentResolution enum
		public bool HD_BuildOffCancelAllDeletion;
		public bool HD_BuildOffDeleteAllHD;
		public bool HD_BuildOnDestroyThisObject;  //If a HD_Build is being used on > here's what makes it destroy
		public bool HD_BuildOnDeleteAllHD;
		public bool deleteAllIphone480;
		public bool deleteAllRetina960;
		public bool deleteAllIpad1024;
		public bool iPhone2gDelete;
		public bool iPhone3gDelete;
		public bool iPhone3GsDelete;
		public bool iPhone4gDelete;
		public bool iPod1gDelete;
		public bool iPod2gDelete;
		public bool iPod3gDelete;
		public bool iPod4gDelete;
		public bool iPadDelete;
		public bool desktopDelete;
		public bool unknownDelete;
		public bool appGarbageCollectOnEnd;
		public bool deleteGameObjectOnEnd;
		public bool debug;

		public virtual void  Start ()
		{
			DeleteFor = System.String.Empty;
			currentArchitecture = System.String.Empty;
			// Both branches run ResolutionFinder so that deviceResolution is filled for the
			// per-resolution delete checks. All only forces the match.
			if (theResolution != deviceResolutions.All) {
				ResolutionFinder ();
			} else {
				ResolutionFinder ();
				ResolutionMatch = true;
			}
			if (this.debug) {
				print (this.gameObject.name + " - Resolution: " + theResolution);
			}
			
			//No need to call this again, we already know the functions to call from our ResolutionFinder()
			if (ImmunityEngine.buildForHD && ResolutionMatch) {
				if (this.debug) {
					print (this.gameObject.name + " - called withHDBuild() function");
				}
				WithHDBuild ();	
			} else if (!ImmunityEngine.buildForHD && ResolutionMatch) {
				if (this.debug) {
					print (this.gameObject.name + " - called withoutHDBuild() function");
				}
				WithoutHDBuild ();	
			} else {
				if (!ResolutionMatch && this.debug) {
					print (this.gameObject.name + " - Resolution Match Not Found");
				}
				// With no match, only this component is removed. The GameObject stays whatever
				// deleteGameObjectOnEnd says.
				Destroy (this);
			}
			// This still runs after a Destroy call above, because Destroy is deferred. Each
			// instance with this flag set starts its own unload of unused assets.
			if (this.appGarbageCollectOnEnd) {
				UnityEngine.Resources.UnloadUnusedAssets ();
				print (this.gameObject.name + ": called App Garbage Collect");
			}
		}
		/// <summary>
		/// This is needed to use the newer iPad 3 retina graphics & set resolutions
		/// </summary>
		public virtual void  WithHDBuild ()
		{
			// Start calls this only when buildForHD is true.
			if (ImmunityEngine.buildForHD && this.HD_BuildOnDestroyThisObject) {
				if ((Renderer)this.GetComponent (typeof(Renderer)) != null) {
					// renderer.material returns this renderer's own instance, creating one if
					// needed. So only that copy is destroyed, never the shared asset.
					UnityEngine.Object.Destroy (this.renderer.material);
				} 
				// The checks do not return after a match, so OnEnd can run more than once in one
				// call.
				this.OnEnd ();
			}
			if (this.deleteAllIphone480 && deviceResolution == deviceResolutions.iPhone_480) {
				this.OnEnd ();
			}
			if (this.deleteAllRetina960 && deviceResolution == deviceResolutions.Retina_960) {
				this.OnEnd ();
			}
			if (this.deleteAllIpad1024 && deviceResolution == deviceResolutions.iPad_1024) {
				if (this.debug) {
					print (this.gameObject.name + " - iPad match - DESTROY ALL iPAD 1024 RESOLUTIONS");
				}
				this.OnEnd ();
			}
			if (!ImmunityEngine.alwaysTrue) {
				return;
			}
			if (ImmunityEngine.buildForDesktops) {
				currentiPhoneGeneration = "Desktop";
				if (this.desktopDelete) {
					if ((Renderer)this.GetComponent (typeof(Renderer)) != null) {
						UnityEngine.Object.Destroy (this.renderer.material);
					}
					this.OnEnd ();
				}
			} else {
				// Every build that is not a desktop build lands in this branch, so unknownDelete
				// removes the object on all of them.
				currentiPhoneGeneration = "Unknown";
				if (this.unknownDelete) {
					if ((Renderer)this.GetComponent (typeof(Renderer)) != null) {
						UnityEngine.Object.Destroy (this.renderer.material);
					}
					this.OnEnd ();
				}
			}
		}
		/// <summary>
		/// These are the same checks as WithHDBuild, without the HD_BuildOnDestroyThisObject step.
		/// </summary>
		public virtual void  WithoutHDBuild ()
		{
			if (this.deleteAllIphone480 && deviceResolution == deviceResolutions.iPhone_480) {
				this.OnEnd ();
			}
			if (this.deleteAllRetina960 && deviceResolution == deviceResolutions.Retina_960) {
				this.OnEnd ();
			}
			if (this.deleteAllIpad1024 && deviceResolution == deviceResolutions.iPad_1024) {
				this.OnEnd ();
			}
			if (!ImmunityEngine.alwaysTrue) {
				return;
			}
			if (ImmunityEngine.buildForDesktops) {
				currentiPhoneGeneration = "Desktop";
				if (this.desktopDelete) {
					if ((Renderer)this.GetComponent (typeof(Renderer)) != null) {
						UnityEngine.Object.Destroy (this.renderer.material);
					}
					this.OnEnd ();
				}
			} else {
				currentiPhoneGeneration = "Unknown";
				if (this.unknownDelete) {
					if ((Renderer)this.GetComponent (typeof(Renderer)) != null) {
						UnityEngine.Object.Destroy (this.renderer.material);
					}
					this.OnEnd ();
				}
			}
		}
		/// <summary>
		/// Used for detecting the current deviceResolution for this build or editor test
		/// </summary>
		public virtual void  ResolutionFinder ()
		{
			// Order matters here. Desktop builds and the Editor are classified before any screen
			// size, so 960x640 in the Editor still reports Editor. Only exact landscape sizes
			// match; 320x480 gives Unknown.
			if (ImmunityEngine.alwaysTrue) {
				if (ImmunityEngine.buildForDesktops) {
					deviceResolution = deviceResolutions.Desktop;
				} else if (Application.isEditor) {
					deviceResolution = deviceResolutions.Editor;
				} else if (Screen.width == 480 && Screen.height == 320) {
					deviceResolution = deviceResolutions.iPhone_480;
				} else if (Screen.width == 960 && Screen.height == 640) {
					deviceResolution = deviceResolutions.Retina_960;
				} else if (Screen.width == 1024 && Screen.height == 768) {
					deviceResolution = deviceResolutions.iPad_1024;
				} else {
					deviceResolution = deviceResolutions.Unknown;
				}
			}
			//Do the Check
			if (theResolution == deviceResolution) {
				ResolutionMatch = true;
			}
		}
		/// <summary>
		/// deleteGameObjectOnEnd decides whether the whole GameObject goes or only this component.
		/// </summary>
		public virtual void  OnEnd ()
		{
			if (this.deleteGameObjectOnEnd) {
				Destroy (this.gameObject);
			} else {
				Destroy (this);
			}
		}
		public virtual void  Main ()
		{
		}
	}
