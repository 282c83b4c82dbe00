/*
 * After initialDelay, plays thePrefabs one at a time. It instantiates one, waits until that
 * instance is destroyed, unloads unused assets and forces a garbage collection, then spawns the
 * next. After the last, it loads levelToLoadOnEnd or destroys its own GameObject.
 */
using UnityEngine;

[System.Serializable]
public class SplashSequencer : MonoBehaviour{
	
	public GameObject[] thePrefabs;
	public float initialDelay = 2.0f;
	public int currentObject;
	public GameObject trackObject;
	public bool waitForDeletion;
	public bool loadLevelOnEnd = true;
	public string levelToLoadOnEnd;
	public bool debug = true;
	
	public void LateUpdate(){
		if( initialDelay > 0.0f ){ initialDelay -= Time.deltaTime; }
		
		if( initialDelay <= 0.0f && thePrefabs.Length > 0 ){
			if( !waitForDeletion && currentObject < thePrefabs.Length ){
				if( debug ) print(gameObject.name +" - Splash Sequencer - Creating Object: "+ currentObject);
				trackObject = (GameObject)Instantiate(thePrefabs[currentObject]);
				waitForDeletion = true;
				currentObject += 1;
			}
			
			// A destroyed Unity object compares equal to null, so this detects the instance being
			// removed by any script.
			if( waitForDeletion && trackObject == null ){
				waitForDeletion = false;
				trackObject = null;
				if( debug ) print(gameObject.name +" - Splash Sequencer - Garbage Collect Unused Assets");
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
			}
			
			if( !waitForDeletion && currentObject >= thePrefabs.Length ){
				if( debug ) print(gameObject.name +" - Splash Sequencer - Complete");
				if( loadLevelOnEnd && levelToLoadOnEnd != string.Empty ){
					Application.LoadLevel(levelToLoadOnEnd);
				}else{
					Destroy(gameObject);
				}
			}
		}
	}
}
