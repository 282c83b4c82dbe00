/*
 * Removes the iPad_Controls component during its first Start for every combination of build flags.
 */
using UnityEngine;

[System.Serializable]

public class iPad_Controls : MonoBehaviour {
	private string						deviceModel;
	public GUITexture				theGUI;
	public GUIText					theGUIText;
	
	// DESTROY
	public bool						destroyOnIPad;
	public bool						destroyOnIPhone;
	public bool						destroyOnRetinaDisplay;
	public string						_="";
	
	// MOVE
	public bool						RepositionForIPad;
	public int						moveX;
	public int						moveY;
	public int						sizeX;
	public int 						sizeY;
	
	// LOAD
	public string						loadNewTexture="";
	public bool						loadForUnknownDevices;
	
	/// <summary>
	/// Each branch calls Destroy, and the last line does too, so the flags only decide which call
	/// comes first.
	/// </summary>
	public virtual void  Start (){
		// BUILD for iPad ONLY
		if (!ImmunityEngine.buildForHD)
			Destroy(this);
		
		// BUILDING for ANDROID - REMOVE
		if (ImmunityEngine.buildForAndroid)
			Destroy(this);

		Destroy(this);
	}
}
