using System;
using UnityEngine;

/// <summary>
/// Changes the shader depending on iPhone generation.
/// </summary>
/// 
/// INSTRUCTIONS:
/// 
///	Use this script to alter the shader type on a material depending on the iPhone generation. Be sure to toggle true those
/// generations you wish to change this material's shader type on. Each device allows for different shader types since the
/// lower end devices tend to have lower memory. Vertex shaders *almost* always can be used, which makes this script all the more useful.
/// 
/// TO USE: 
/// 1) Simply make a copy of any GameObject (cube, plane, whatever) this script is attached to. 
/// 2) Select the appropriate iPhone generation for display and leave them false for no display.  
/// 
/// SUGGESTIONS:
/// 1) Let's say you have a specular object that needs to be transparent and box shaped. You know that you'll use the
/// showSide() iPhone generations on a Side GameObject. If you have 8 different iPhone generations to use with this
/// app, force the Side object box shaped .. a two sided GameObject p.e. like the example .. you would need to make 
/// eight different duplicates of these two sided Gameobjects, but apply a different shader type to each .. fo' shizzle.
/// Now it's just a matter of toggling true the different iPhone generations that you wish to see operate on each specific
/// gameObject duplicate.
///


	[Serializable]
	[RequireComponent(typeof (Renderer))]
	public class ChangeShaderDependingOniPhone : MonoBehaviour
	{
		private string currentiPhoneGeneration;
		private string currentArchitecture;
		private string ReplaceFor;
		public string shaderToChangeTo = "iPhone/Vertex Colored";
		public float shaderColor = 0.5f;
		public bool iPhone2gDevice;
		public bool iPhone3gDevice;
		public bool iPhone3gsDevice;
		public bool iPhone4gDevice;
		public bool iPod1gDevice;
		public bool iPod2gDevice;
		public bool iPod3gDevice;
		public bool iPod4gDevice;
		public bool unknownDevice;
		public bool allBuildsHD;
		public bool debug;
		public bool deleteObjectAtEnd;
		/// <summary>
		/// Runs once. setupMaterial can be called up to three times here (HD build, device match,
		/// debug). Repeating it does no harm because every call sets the same shader and color.
		/// Afterwards the GameObject or just this component is destroyed.
		/// </summary>
		public virtual void  Start ()
		{
			ReplaceFor = System.String.Empty;
			currentArchitecture = System.String.Empty;
			currentiPhoneGeneration = ImmunityEngine.currentiPhoneGeneration;
			if (this.allBuildsHD && ImmunityEngine.buildForHD) {
				setupMaterial ();
			}
			// The generation string must equal one of these literals exactly, case included. Any
			// other value, null included, matches none of them.
			if ((this.iPhone2gDevice && currentiPhoneGeneration == "iPhone") || (this.iPhone3gDevice && currentiPhoneGeneration == "iPhone3G")
				|| (this.iPhone3gsDevice && currentiPhoneGeneration == "iPhone3GS") || (this.iPhone4gDevice && currentiPhoneGeneration == "iPhone4")
				|| (this.iPod1gDevice && currentiPhoneGeneration == "iPod1") || (this.iPod2gDevice && currentiPhoneGeneration == "iPod2")
				|| (this.iPod3gDevice && currentiPhoneGeneration == "iPod3") || (this.iPod4gDevice && currentiPhoneGeneration == "iPod4")
				|| (this.unknownDevice && currentiPhoneGeneration == "Unknown")) {
				setupMaterial ();
			}
			if (this.debug) {
				this.setupMaterial ();
			}
			// Destroying the GameObject also takes this component with it. Both Destroy calls take
			// effect at the end of the frame.
			if (this.deleteObjectAtEnd) {
				UnityEngine.Object.Destroy (this.gameObject);
			}
			UnityEngine.Object.Destroy (this);
		}
		public virtual void  setupMaterial ()
		{
			// sharedMaterial is the material asset shared by every renderer that uses it, so the
			// new shader and color show on all of them. shaderToChangeTo must name a shader that
			// is present in the build, since Shader.Find returns null otherwise.
			this.renderer.sharedMaterial.shader = Shader.Find (shaderToChangeTo);
			Color newColor = this.renderer.sharedMaterial.color;
			// Alpha is forced to 1 and RGB all take shaderColor, which gives a gray. For example,
			// 0.5 gives (0.5, 0.5, 0.5, 1).
			newColor.a = 1f;
			newColor.r = this.shaderColor;
			newColor.g = this.shaderColor;
			newColor.b = this.shaderColor;
			this.renderer.sharedMaterial.color = newColor;
		}
		public virtual void  Main ()
		{
		}
	}
