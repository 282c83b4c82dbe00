using System;
using UnityEngine;

/// <summary>
/// Delete a GameObject depending on chosen platforms.
/// </summary>
/// 
/// INSTRUCTIONS:
/// 
///	Use this script to exclude a GameObject based on an iOS legacy devices, iOS non-legacy devices or desktop
/// builds. Please be sure to setupo all of your devices in the Utilities_Immunity_Engine globals script first, then
/// start enabling device deletions here. If you need to delete renderer materials first you can drag render components
/// up to the deleteRenderersFirst array (list) in the inspector and this script will remove those materials before
/// ending which allows Unity to reduce garbage count and collect it with the cleaner gloval functions in the
/// InputController.cs script in the Utilties folder.
///

	[Serializable]
	public class DeleteOnDevicesSimple : MonoBehaviour
	{
		public bool runOnAwake;
		/// <summary>
		/// Drag in whichever Renderer components you need to delete first
		/// </summary>
		public Renderer[] deleteRenderersFirst;
		/// <summary>
		/// Legacy devices would be iPhone 2G - iPod 3G. All other devices use this check
		/// </summary>
		public bool deleteOnLegacyDevices;
		/// <summary>
		/// Non-Legacy & not HD devices would be iPhone 3G - iOS HD devices that are not iPad. Use this for non-iPad Retina/HD later
		/// iOS devices. This check handles these device generations.
		/// </summary>
		public bool deleteOnNonLegacyDevicesNonHD;
		/// <summary>
		/// Non-Legacy & HD devices would be iPhone 4, iOS HD devices that are not iPad. Use this for non-iPad Retina/HD later
		/// iOS devices. This check handles these device generations.
		/// </summary>
		public bool deleteOnNonLegacyDevicesWithHD;
		/// <summary>
		/// Exclusively for HD builds
		/// </summary>
		public bool deleteOnHdIosDevice;
		/// <summary>
		/// Exclusively for desktop builds which are build with the Unity Desktop build target (OSX or Windows)
		/// </summary>
		public bool destroyOnDesktop;
		/// <summary>
		/// Exclusively for non-Mobile Platform builds
		/// </summary>
		public bool destroyOnNonDesktop;
		/// <summary>
		/// Exclusively for Android builds
		/// </summary>
		public bool destroyOnAndroid;
		/// <summary>
		/// This is a toggle for destroying a GameObject on any device build but ignore the Editor environment. This is a good check to use if
		/// you don't need an object for the Editor mode. This is off by default. You should have this on, but toggle it false only when your
		/// using this script and also need it to delete on the Editor build.
		/// </summary>
		public bool ignoreInEditor;
		public bool debug;
		/// <summary>
		/// These defaults apply to newly added components. Values serialized from the Inspector
		/// overwrite them.
		/// </summary>
		public DeleteOnDevicesSimple()
		{
			this.deleteOnLegacyDevices = true;
			this.ignoreInEditor = true;
		}
		public virtual void  Awake ()
		{
			// runOnAwake decides whether Checks runs in Awake or in Start, never both.
			if (runOnAwake) {
				Checks ();
			}
		}
		public virtual void  Start ()
		{
			if (!runOnAwake) {
				Checks ();
			}
		}
		public virtual void  Checks ()
		{
			if (ImmunityEngine.buildForDesktops) {
				if (this.destroyOnDesktop) {
					// This is true in any player build, and in the Editor only when ignoreInEditor
					// is false.
					if ((!this.ignoreInEditor && Application.isEditor) || !Application.isEditor) {
						this.DeleteRenderers ();
						UnityEngine.Object.Destroy (this.gameObject);
					}
				}
			}
			// Android deletion has no Editor exception; only the desktop path looks at
			// ignoreInEditor.
			if (this.destroyOnAndroid && ImmunityEngine.buildForAndroid) {
				this.DeleteRenderers ();
				UnityEngine.Object.Destroy (this.gameObject);
			}
		}
		public virtual void  DeleteRenderers ()
		{
			// An empty array skips the loop, but a non-empty one must not hold null entries.
			// Reading material creates a renderer's own instance if it has none, and that copy is
			// what gets destroyed.
			if (this.deleteRenderersFirst.Length > 0) {
				foreach (Renderer localRenderer in this.deleteRenderersFirst) {
					UnityEngine.Object.Destroy (localRenderer.material);
				}
			}
		}
		public virtual void  Main ()
		{
		}
	}
