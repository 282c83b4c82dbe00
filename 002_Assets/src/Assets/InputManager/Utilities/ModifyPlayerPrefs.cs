/*
 * Writes saved preferences for later scenes to read, then switches scene. Start runs in a fixed
 * order: main-menu notification, social post, the key list, then optional main-menu episode, level
 * and screen. The notification check comes first because, with onlyShowIfKeysDoNotExist, any
 * listed key that already exists suppresses it. The key loop afterwards deletes and rewrites those
 * keys. Update loads the desktop override scene on desktop builds outside the editor, and
 * otherwise loads changeLevelOnEnd if it is non-empty.
 */
using UnityEngine;

[System.Serializable]
public class ModifyPlayerPrefs : MonoBehaviour {

	public PlayerPrefs_Class[] setTheseKeys;
	public SetMainMenuNotification setupMenuNotification;
	public setSocialNetworkingActions social;
	public AutoScreen setupMainMenu;
	public string changeLevelOnEnd = string.Empty;
	public string changeLevelOnEndDesktopOverride;
	
	public void Start () {
		SetupMainMenuNotification();
		SetupSocialNetworks();
		if(setTheseKeys.Length > 0) {
			foreach(PlayerPrefs_Class pp in setTheseKeys) {
				if(pp.nameOfKey != string.Empty) {
					if(PlayerPrefs.HasKey(pp.nameOfKey)) {
						PlayerPrefs.DeleteKey(pp.nameOfKey);
						print(name + " " + pp.nameOfKey + " Exists - Original Key Deleted."); 
					}
				}
				
				// The first kind that passes wins: intValueOfKey 5 with floatValueOfKey 2.5 saves
				// only the int 5.
				if(pp.nameOfKey != string.Empty && pp.intValueOfKey > -1) {
					PlayerPrefs.SetInt(pp.nameOfKey,pp.intValueOfKey);
					print(name + " " + pp.nameOfKey + " Saved with Int Value: " + pp.intValueOfKey);
				}
				else if(pp.nameOfKey != string.Empty && pp.floatValueOfKey > -1) {
					PlayerPrefs.SetFloat(pp.nameOfKey,pp.floatValueOfKey);
					print(name + " " + pp.nameOfKey + " Saved with Float Value: " + pp.floatValueOfKey);
				}
				else if(pp.nameOfKey != string.Empty && pp.stringValueOfKey != string.Empty) {
					PlayerPrefs.SetString(pp.nameOfKey,pp.stringValueOfKey);
					print(name + " " + pp.nameOfKey + " Saved with String: " + pp.stringValueOfKey);
				}
			}
		}
		
		// The three AUTO_MAINMENU ints are written together only when showLevelAtMenu is true;
		// otherwise earlier values stay.
		if(setupMainMenu.showLevelAtMenu) {
			PlayerPrefs.SetInt("AUTO_MAINMENU_EPISODE",setupMainMenu.episode);
			PlayerPrefs.SetInt("AUTO_MAINMENU_LEVEL",setupMainMenu.level);
			PlayerPrefs.SetInt("AUTO_MAINMENU_SCREEN",setupMainMenu.screen);
						
			print(name + " - Main Menu Defaults Saved.");
			
		}
	}
	
	public void Update () {
		// The desktop override applies only when it is set, on desktop builds, outside the editor;
		// otherwise changeLevelOnEnd is used.
		if(changeLevelOnEndDesktopOverride != string.Empty && ImmunityEngine.buildForDesktops && !Application.isEditor) {			
			print(name + " - Loading Level (For Desktops): " + changeLevelOnEndDesktopOverride);
			Application.LoadLevel(changeLevelOnEndDesktopOverride);		
		}

		else if(changeLevelOnEnd != string.Empty) {			
			print(name + " - Loading Level: " + changeLevelOnEnd);
			Application.LoadLevel(changeLevelOnEnd);		
		}
	}
	
	public void SetupMainMenuNotification () {
		bool showNotif = true;
		if(setupMenuNotification.showNotification) {
			// A single listed key that is already saved suppresses the notification; with the flag
			// off or an empty key list, the text is written.
			if(setupMenuNotification.onlyShowIfKeysDoNotExist && setTheseKeys.Length > 0) {
				foreach(PlayerPrefs_Class pp in setTheseKeys) {
					if(pp.nameOfKey != string.Empty && PlayerPrefs.HasKey(pp.nameOfKey)) {
						showNotif = false;
						print(name + " - Main Menu Notification - Key validation failed.");
					}
				}
			}
			else {
				showNotif = true;
			}
			
			if(showNotif) {
				if(PlayerPrefs.HasKey("AUTO_MAINMENU_NOTIFICATION") ) {
					PlayerPrefs.DeleteKey("AUTO_MAINMENU_NOTIFICATION");
					
					print(name + " - Previous Main Menu Notification Deleted.");
				}					
				
				PlayerPrefs.SetString("AUTO_MAINMENU_NOTIFICATION",setupMenuNotification.theText);
				
				print(name + " - Main Menu Notification Saved.");
			}
		}
	}
	
	public void SetupSocialNetworks () {
		
		if(social.postToSocialNetworks) {
			bool dontPost = false;
			// The old SOCIAL_POST is cleared first, so an existing exception key leaves no post
			// rather than a stale one.
			if(PlayerPrefs.HasKey("SOCIAL_POST") ) {
				PlayerPrefs.DeleteKey("SOCIAL_POST");
				
				print(name + " - previous SOCIAL_POST Deleted.");
			}
			
			if(social.exceptionKey != string.Empty && PlayerPrefs.HasKey(social.exceptionKey))
				dontPost = true;
			
			// An empty completedText falls back to the current scene name and is stored back on
			// the field.
			if(social.completedText == string.Empty)
				social.completedText = Application.loadedLevelName;
			
			if(!dontPost)
				PlayerPrefs.SetString("SOCIAL_POST","I have just completed " + social.completedText + " on NinjaGuy!");
		
		}
		
	}
}
