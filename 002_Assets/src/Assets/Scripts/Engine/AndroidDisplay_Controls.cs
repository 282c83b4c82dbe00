/*
 * On Android builds, and only when the screen matches xRes by yRes, moves and resizes a
 * GUITexture's pixel inset and moves a GUIText's pixel offset, optionally swapping texture and
 * font. Start applies the main changes; Update waits one frame, adds updateOffsetX/Y once, and
 * removes the component.
 */
using UnityEngine;

[System.Serializable]
public class AndroidDisplay_Controls : MonoBehaviour{
	
	public int xRes;
	public int yRes;
	public bool andAllBiggerResolutions;
	
	public GUITexture theGUI;
	public GUIText theGUIText;

	public string _ = string.Empty;
	
	public int moveX;
	public int moveY;
	public int sizeX;
	public int sizeY;
	
	public int updateOffsetX;
	public int updateOffsetY;
	private bool offsetDone;
	private int updatecount;
	
	public string loadNewTexture = string.Empty;
	public Font newFont;
	
	public void Start(){
		// Destroy only takes effect after the current frame, so the rest of Start still runs; the
		// later buildForAndroid checks keep it from changing anything.
		if(!ImmunityEngine.buildForAndroid){ Destroy(this); }
		_ = string.Empty;
		
		// Any screen at least xRes by yRes adopts the current size, so the exact match below
		// passes, e.g. 800x480 with xRes 480, yRes 320.
		if(andAllBiggerResolutions && Screen.width >= xRes && Screen.height >= yRes){
			xRes = Screen.width;
			yRes = Screen.height;
		}
		
		if( ImmunityEngine.buildForAndroid && xRes == Screen.width && yRes == Screen.height ){
			if(theGUI != null){
				Rect inset = theGUI.pixelInset;
				inset.x = inset.x + moveX;
				inset.y = inset.y + moveY;
				inset.width = sizeX;
				inset.height = sizeY;
				theGUI.pixelInset = inset;
			}
			
			if(theGUIText !=null){
				Vector2 offset = theGUIText.pixelOffset;
				offset.x = offset.x + moveX;
				offset.y = offset.y + moveY;
				theGUIText.pixelOffset = offset;
			}

            if(loadNewTexture != string.Empty && theGUI != null){ theGUI.texture = (Texture)Resources.Load(loadNewTexture); }
			if(newFont != null && theGUIText != null){ theGUIText.font = newFont; theGUIText.material = newFont.material; }
		}
	}
	
	public void Update(){
		// The first Update only counts, so the extra offset lands on the second frame.
		if(updatecount < 1){ updatecount += 1; }else{
			if( ImmunityEngine.buildForAndroid && xRes == Screen.width && yRes == Screen.height ){
				if(theGUI != null && !offsetDone){
					if(updateOffsetX != 0 || updateOffsetY != 0){
						Rect inset = theGUI.pixelInset;
						inset.x = inset.x + updateOffsetX;
						inset.y = inset.y + updateOffsetY;
						theGUI.pixelInset = inset;
					}
				}
				
				if(theGUIText !=null && !offsetDone){
					if(updateOffsetX != 0 || updateOffsetY != 0){
						Vector2 offset = theGUIText.pixelOffset;
						offset.x = offset.x + updateOffsetX;
						offset.y = offset.y + updateOffsetY;
						theGUIText.pixelOffset = offset;
					}
				}
				
				offsetDone = true;
				
				// In the editor the component stays alive, but offsetDone stops the offset being
				// added again.
				if( Application.isEditor && andAllBiggerResolutions ){ return; }
				Destroy(this);
			}
		}
    }
}
