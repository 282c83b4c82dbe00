/*
 * Copies the saved arena key from PlayerPrefs into the static currentKey, which Arena_Timed_Battle
 * reads, and stores the loaded level name. In the editor, Update mirrors the key into a private
 * field.
 */
using UnityEngine;

[System.Serializable]
public class Arena : MonoBehaviour {
	public static GameObject currentAIObject;
	public static string currentKey;
	public static string arenaName;

	public GameObject[] arenaAiObjects;

	private string debugCurrentKey;

	public void Awake(){
		if(PlayerPrefs.HasKey("ARENA_CURRENT_KEY")){
			currentKey = PlayerPrefs.GetString("ARENA_CURRENT_KEY");
			print("ARENA - Current Arena Key: " + PlayerPrefs.GetString("ARENA_CURRENT_KEY") );
		}else{
			print("ARENA - No Arena Key Was Found. This level cannot be saved.");
		}
		arenaName = Application.loadedLevelName;
		
		// Only a single configured AI object is activated and made current; with zero or several,
		// currentAIObject is left unchanged.
		if(arenaAiObjects.Length == 1){
			arenaAiObjects[0].active = true;
			currentAIObject = arenaAiObjects[0];
		}
	}

	public void Update(){
		if(Application.isEditor){
			debugCurrentKey = currentKey;
		}
	}
}
