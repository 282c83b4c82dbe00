/*
 * On Android builds, moves and resizes a GUITexture's pixel inset, moves a GUIText's pixel offset
 * by moveX/moveY, and optionally loads a replacement texture from Resources, then removes itself.
 * Setup runs from Start when setupAtStart is set, otherwise from the first Update, and hasSetup
 * keeps it to one run.
 */
using UnityEngine;

[System.Serializable]
public class AndroidDisplay_basic : MonoBehaviour{
	
	private string deviceModel;
	
	public GUITexture theGUI;
	public GUIText theGUIText;
	
	public string _ = string.Empty;
	
	public int moveX;
	public int moveY;
	public int sizeX;
	public int sizeY;
	
	public string loadNewTexture = string.Empty;
	
	public bool setupAtStart = true;
	private bool hasSetup;
	
	public void Start(){
		if( setupAtStart ){
			hasSetup = true;
			Setup();
		}
    }
	
	public void Update(){
		if( !hasSetup ){
			hasSetup = true;
			Setup();
		}
    }
	
	public void Setup(){
		if(!ImmunityEngine.buildForAndroid){ Destroy(this); }
		_ = string.Empty;
		
		// deviceModel only becomes "Android" here, so on other builds every step below is skipped
		// while the pending Destroy completes.
		if( ImmunityEngine.buildForAndroid ){ deviceModel = "Android"; }
		
		if( deviceModel == "Android" && theGUI != null){
			Rect inset = theGUI.pixelInset;
			inset.x = inset.x + moveX;
			inset.y = inset.y + moveY;
			inset.width = sizeX;
			inset.height = sizeY;
			theGUI.pixelInset = inset;
		}
		
		if( deviceModel == "Android" && theGUIText !=null ){
			Vector2 offset = theGUIText.pixelOffset;
			offset.x = offset.x + moveX;
			offset.y = offset.y + moveY;
			theGUIText.pixelOffset = offset;
		}
		
		if(deviceModel == "Android" && loadNewTexture != string.Empty && theGUI != null){ theGUI.texture = (Texture)Resources.Load(loadNewTexture); }
		Destroy(this);
    }
}
