/*
 * Counts down loadInXseconds, then loads levelToLoad once waitForObject is unassigned or
 * destroyed; Start adds four seconds when an object with the searched name exists.
 */
using UnityEngine;

[System.Serializable]
public class SplashScene : MonoBehaviour{
	
	public string levelToLoad = "Main Menu";
	public float loadInXseconds = 2.0f;
	public GameObject waitForObject;
	
	public void Start(){
		if(GameObject.Find("TapJoy") !=null){ loadInXseconds += 4; }
	}
	
	public void Update(){
		if( loadInXseconds > 0 ){
			loadInXseconds -= Time.deltaTime;
		}else if( waitForObject == null ){
			Application.LoadLevel(levelToLoad);
		}
	}
}
