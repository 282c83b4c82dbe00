/*
 * Loads a texture from Resources into this object's GUITexture on desktop builds, or on other
 * builds when useOnHDDeviceOnly is off, and then removes itself during Awake.
 */
using UnityEngine;

//-------------------------------------------------
// Load a Texture for Gui Elements
//-------------------------------------------------
[System.Serializable]

[RequireComponent(typeof(GUITexture))]
public class HD_LoadGUITexture : MonoBehaviour {
	
	public bool useOnHDDeviceOnly = true;
	public string texturePath = "UI/NinjaBlackStyle/iPad UI/"; // texture path for loading
	private GUITexture useThisGUITexture;
	public string textureToLoad = "";		// texture to load
	
	public virtual void Awake (){
		if (!ImmunityEngine.buildForHD || !ImmunityEngine.buildForDesktops)
			Destroy(this);
		
		// assigned components
		useThisGUITexture = GetComponent(typeof(GUITexture)) as GUITexture;
	
		if (ImmunityEngine.buildForDesktops) {
			// The two strings are joined with nothing between them, so texturePath needs its
			// trailing slash.
			useThisGUITexture.texture = Resources.Load(texturePath + textureToLoad) as Texture;
		} else {
			// On builds that are not desktop builds, the texture set in the scene is kept unless
			// this flag is cleared.
			if (!useOnHDDeviceOnly) {
				useThisGUITexture.texture = Resources.Load(texturePath + textureToLoad) as Texture;
			}
		}
		
		Destroy(this);
	}
	
}
