using System;
using UnityEngine;

/// <summary>
/// Changes the opacity on material properties depending on iPhone generation.
/// </summary>
/// 
/// INSTRUCTIONS:
/// 
/// Use this script to alter the opacity on a material depending on the iPhone generation. Be sure to toggle true those
/// generations you wish to change this material's opacity on.  Each device allows for different opacity settings since the
/// lower end devices tend to have lower memory, thus higher opacities essentially gobble more memory.
///

	[Serializable]
	[RequireComponent(typeof (Renderer))]
	public class ChangeOpacityDependingOniPhone : MonoBehaviour
	{
		private string currentiPhoneGeneration;
		private string currentArchitecture;
		private string ChangeFor;
		public bool iPhone2gDelete;
		public bool iPhone3gDelete;
		public bool iPhone3gsDelete;
		public bool iPhone4gDelete;
		public bool iPod1gDelete;
		public bool iPod2gDelete;
		public bool iPod3gDelete;
		public bool iPod4gDelete;
		public bool unknownDevice;
		public bool iPadDevice;
		/// <summary>
		/// This is the explicit alteration of the material's opacity. Alter this to what you want to
		/// attain in terms of opacity on your material
		/// </summary>
		public float newOpacity = 0.2f;
		/// <summary>
		/// Set up our Start function.
		/// </summary>
		public virtual void  Start ()
		{
			//Declare our variables here
			currentArchitecture = System.String.Empty;
			// Start only clears these three strings and then removes this component. The
			// GameObject and its Renderer stay in the scene, and the removal takes effect at the
			// end of the frame, so no later callbacks of this script run.
			ChangeFor = System.String.Empty;			
			currentiPhoneGeneration = System.String.Empty;
			//Destroy this script immediatly. It's quite wasteful to keep instances running that are not needed. None of this script needs to be updated
			UnityEngine.Object.Destroy (this);
		}
		//Empty
		public virtual void Main ()
		{
		}
	}
