/*
 * Runs Setup exactly once, either in Start or on the first Update, and Setup always removes the
 * component.
 */
using UnityEngine;

[System.Serializable]

public class retinadisplay_controls : MonoBehaviour {
	
	private string deviceModel;
	private bool hasSetup;
	public GUITexture theGUI;
	public GUIText theGUIText;
	
	// DESTROY
	public bool destroyOnIPad;
	public bool destroyOnIPhone;
	public bool destroyOnRetinaDisplay;
	public string _ = "";
	
	// MOVE
	public bool RepositionForRetinaDisplay;
	public int moveX;
	public int moveY;
	public int sizeX;
	public int sizeY;
	
	// LOAD
	public string loadNewTexture = "";
	public bool loadForUnknownDevices;
	public bool setupAtStart = true;
	
	/// <summary>
	/// hasSetup is set before Setup runs, so the Update check below skips it in the frames left
	/// before removal.
	/// </summary>
	public virtual void Start (){
		if (setupAtStart) {
			hasSetup = true;
			Setup();
		}
	}

	/// <summary>
	/// When setupAtStart is off, the first Update picks up the setup instead.
	/// </summary>
	public virtual void Update (){
		if (!hasSetup) {
			hasSetup = true;
			Setup();
		}
	}

	public virtual void Setup (){
		// BUILD for RETINA DISPLAY ONLY
		if (!ImmunityEngine.buildForHD)
			Destroy(this);
			
		// NOT BUILDING for ANDROID - REMOVE
		if (!ImmunityEngine.buildForAndroid)
			Destroy(this);

		_ = "";
		
		Destroy(this);
	}
}
