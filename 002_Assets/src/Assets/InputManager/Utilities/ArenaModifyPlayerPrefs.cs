/*
 * Rewrites saved preferences when the scene starts, then switches scenes. At Start, each listed
 * entry with a non-empty name has its old value deleted. It is then saved as the first kind whose
 * value passes its check: int if not negative, else float if above -1, else string if non-empty.
 * An existing AUTO_MAINMENU_ARENA key makes it set AUTO_MAINMENU_SCREEN to 3. Update loads
 * changeLevelOnEnd whenever that name is non-empty.
 */
using UnityEngine;

[System.Serializable]
public class ArenaModifyPlayerPrefs : MonoBehaviour {

	public PlayerPrefs_Class[] setTheseKeys;
	public string changeLevelOnEnd = string.Empty;

	public void Start () {
		if(setTheseKeys.Length > 0) {
			foreach(PlayerPrefs_Class pp in setTheseKeys) {
				if(pp.nameOfKey != string.Empty) {
					if(PlayerPrefs.HasKey(pp.nameOfKey)) {
						PlayerPrefs.DeleteKey(pp.nameOfKey);
						print(name + " " + pp.nameOfKey + " Exists - Original Key Deleted."); 
					}
				}
				
				// With the PlayerPrefs_Class defaults (-1, -1, empty string), a named key is
				// deleted and nothing is saved back.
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
		
		if(PlayerPrefs.HasKey("AUTO_MAINMENU_ARENA") ) {
			PlayerPrefs.SetInt("AUTO_MAINMENU_SCREEN",3);
									
			print(name + " - Main Menu Defaults Saved From Arena.");
			
		}
	}
	
	public void Update () {
		if(changeLevelOnEnd != string.Empty) {			
			print(name + " - Loading Level: " + changeLevelOnEnd);
			Application.LoadLevel(changeLevelOnEnd);		
		}
	}
}
