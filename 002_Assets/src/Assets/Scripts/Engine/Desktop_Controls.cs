/*
 * On desktop builds with RepositionForDesktop set, moves and resizes a GUITexture's inset, moves a
 * GUIText's offset, and loads an optional texture from Resources, then removes itself. On other
 * builds it removes itself and, if asked, its whole GameObject.
 */
using UnityEngine;

[System.Serializable]
public class Desktop_Controls : MonoBehaviour{
	private string deviceModel;
	
	public GUITexture theGUI;
	public GUIText theGUIText;
	
	public string _ = string.Empty;
	public bool RepositionForDesktop;
	
	public int moveX;
	public int moveY;
	public int sizeX;
	public int sizeY;
	
	public string loadNewTexture = string.Empty;
	
	public bool destroyGameObjectOnNonDesktops;
	
	
	public void Start(){
		// Destroy only completes after this frame, which is why each later step rechecks
		// buildForDesktops.
		if(!ImmunityEngine.buildForDesktops){
			if( destroyGameObjectOnNonDesktops ){ Destroy(gameObject); }
			Destroy(this);
		}
		_ = string.Empty;

		if( ImmunityEngine.buildForDesktops && RepositionForDesktop && theGUI != null){
			Rect inset = theGUI.pixelInset;
			inset.x = inset.x + moveX;
			inset.y = inset.y + moveY;
			inset.width = sizeX;
			inset.height = sizeY;
			theGUI.pixelInset = inset;
		}
		
		if( ImmunityEngine.buildForDesktops && RepositionForDesktop && theGUIText !=null ){
			Vector2 offset = theGUIText.pixelOffset;
			offset.x = offset.x + moveX;
			offset.y = offset.y + moveY;
			theGUIText.pixelOffset = offset;
		}
		
		if(loadNewTexture != string.Empty && theGUI != null && ImmunityEngine.buildForDesktops){ theGUI.texture = (Texture)Resources.Load(loadNewTexture); }
		Destroy(this);
    }
}
