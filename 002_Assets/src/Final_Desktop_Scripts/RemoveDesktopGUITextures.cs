using UnityEngine;

[System.Serializable]
public class RemoveDesktopGUITextures : MonoBehaviour
{
	//	This script is used for removing buggy iPhone textures from desktop builds.
	//	Some textures do not have any GUI scripts

	void Start ()
	{
		if(ImmunityEngine.buildForDesktops == true && guiTexture != null)
		{
			guiTexture.texture = (Texture)Resources.Load("UI/DesktopUI/DesktopBlank");
		}
		
		// Only this script is removed; the swapped texture stays on the GUITexture.
		Destroy(this);
	}
}
