/*
 * Settings for the AUTO_MAINMENU_NOTIFICATION text; by default it is suppressed when a listed key
 * exists.
 */
using UnityEngine;

[System.Serializable]
public class SetMainMenuNotification {
	
	public SetMainMenuNotification () {
		onlyShowIfKeysDoNotExist = true;
		theText = string.Empty;
	}
	
	public bool showNotification;
	public bool onlyShowIfKeysDoNotExist;

	public string theText;	
}
