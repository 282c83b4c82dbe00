using System;
using UnityEngine;

/// <summary>
/// Changes the shader type depending on what OS is the build target.
/// </summary>
/// 
/// INSTRUCTIONS:
/// 
/// Use a foreach iOS vs. Desktop shader replacement
/// Fog is very taxing on the iOS systems
/// Transparency & specularity are virtually impossible to replicate on iOS.
/// For iOS you'll need to use one specular and one shaded;
/// 
/// TO USE: 
/// 1) Simply make a copy of any GameObject (cube, plane, whatever) this script is attached to. 
/// 2) Select the Desktop build options for display and leave them false for no display.  
/// 
/// SUGGESTIONS:
/// 1) Let's say you have a specular shader that needs to be present for a build on Desktop but not on mobile device.
/// ie. iOS or Android builds. Create a plane then for the specular versions, then for the mobile device builds create
/// a duplicate gameObject of your original and simply toggle the mobile buildtargets on instead of the Desktop build
/// target.
/// 


	[Serializable]
	[RequireComponent(typeof (Renderer))]
	public class ChangeShaderOnDesktop : MonoBehaviour
	{
		private string currentiPhoneGeneration;
		private string currentArchitecture;
		private string ReplaceFor;
		public string shaderToChangeTo = "Transparent/Specular";
		public Color shaderColor = new Color (0.5f, 0.5f, 0.5f, 1);
		public bool debug;
		public bool deleteObjectAtEnd;
		/// <summary>
		/// In a desktop build with debug on, setupMaterial runs twice. Both calls set the same
		/// values.
		/// </summary>
		public virtual void  Start ()
		{
			ReplaceFor = System.String.Empty;
			currentArchitecture = System.String.Empty;
			if (ImmunityEngine.buildForDesktops) {
				this.setupMaterial ();
			}
			if (this.debug) {
				this.setupMaterial ();
			}
			if (this.deleteObjectAtEnd) {
				UnityEngine.Object.Destroy (this.gameObject);
			}
			UnityEngine.Object.Destroy (this);
		}
		/// <summary>
		/// Sets up the material shader.
		/// </summary>
		public virtual void  setupMaterial ()
		{
			// The change lands on the shared material asset, so every renderer using that material
			// changes with it.
			this.renderer.sharedMaterial.shader = Shader.Find (shaderToChangeTo);
			Color newColor = this.renderer.sharedMaterial.color;
			newColor.a = 1f;
			this.renderer.sharedMaterial.color = newColor;
			// The material ends with exactly shaderColor, alpha included. The default (0.5, 0.5,
			// 0.5, 1) is an opaque mid-gray.
			this.renderer.sharedMaterial.color = this.shaderColor;
			print (this.gameObject.name + ": SetupMaterial function complete");
		}
		public virtual void  Main ()
		{
		}
	}
