/*
 * Swaps the shader on the shared material of this object's Renderer, or of its ParticleRenderer if
 * no Renderer is found, then removes itself. The shader is picked by isTransparent and by whether
 * the build targets desktops, and the material tint is reset. Because the shared material is
 * edited, every object using that material changes too.
 */
using UnityEngine;

[System.Serializable]
public class SetupShader : MonoBehaviour{
	
	private Material theSharedMaterial;
	public bool isTransparent;
	public bool overrideWithColor;
	public Color overrideColor = new Color(0.5f,0.5f,0.5f,1.0f);
	
	public void Start(){
		if( this.GetComponent(typeof(Renderer)) != null ){
			Renderer ren = (Renderer)this.GetComponent(typeof(Renderer));
			theSharedMaterial = ren.sharedMaterial;
		}else if( this.GetComponent(typeof(ParticleRenderer)) != null ){
			ParticleRenderer part = (ParticleRenderer)this.GetComponent(typeof(ParticleRenderer));
			theSharedMaterial = part.sharedMaterial;
		}
		
		// If neither component was found, theSharedMaterial stays null and no shader or colour is
		// touched.
		if( theSharedMaterial != null ){ setupShaders(isTransparent); }
		
		// The component does its work once and is destroyed whether or not a material was found.
		Destroy(this);
	}
	
	public void setupShaders(bool transparent){
		if( !transparent ){
			if( ImmunityEngine.buildForDesktops ){
				theSharedMaterial.shader = Shader.Find("Diffuse");
				// Desktop builds get an opaque white tint; with overrideWithColor set,
				// overrideColor replaces it whole, alpha included.
				Color newColor = theSharedMaterial.color;
				newColor.a = 1.0f;
				newColor.r = 1.0f;
				newColor.g = 1.0f;
				newColor.b = 1.0f;
				theSharedMaterial.color = newColor;
				if(overrideWithColor){ theSharedMaterial.color = overrideColor; }
			}else{
				theSharedMaterial.shader = Shader.Find("iPhone/Vertex Colored");
				// Non-desktop builds use half-intensity grey (0.5, 0.5, 0.5, alpha 1) as the base
				// tint instead of white.
				Color newColor = theSharedMaterial.color;
				newColor.a = 1.0f;
				newColor.r = 0.5f;
				newColor.g = 0.5f;
				newColor.b = 0.5f;
				theSharedMaterial.color = newColor;
				if(overrideWithColor){ theSharedMaterial.color = overrideColor; }
			}
		}else{
			if( ImmunityEngine.buildForDesktops ){
				theSharedMaterial.shader = Shader.Find("Transparent/Diffuse");
				Color newColor = theSharedMaterial.color;
				newColor.a = 1.0f;
				newColor.r = 1;
				newColor.g = 1;
				newColor.b = 1;
				theSharedMaterial.color = newColor;
				if(overrideWithColor){ theSharedMaterial.color = overrideColor; }
			}else{
				theSharedMaterial.shader = Shader.Find("iPhone/Transparent/Vertex Color");
				Color newColor = theSharedMaterial.color;
				newColor.a = 1.0f;
				newColor.r = 0.5f;
				newColor.g = 0.5f;
				newColor.b = 0.5f;
				theSharedMaterial.color = newColor;
				if(overrideWithColor){ theSharedMaterial.color = overrideColor; }
			}
		}
	}
}
