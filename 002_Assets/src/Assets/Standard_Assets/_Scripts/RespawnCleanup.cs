/*
 * One-shot setup: on start it destroys objects found by name, instantiates each listed prefab,
 * then destroys its own GameObject.
 */
using UnityEngine;

[System.Serializable]
public class RespawnCleanup : MonoBehaviour {
	public string[] destroyTheseObjects;
	public DS_ObjectCreation[] createTheseObjects;
	
	void Start () {
		if (destroyTheseObjects.Length > 0) {
			for (int i = 0; i < destroyTheseObjects.Length; i++) {
				if (GameObject.Find(destroyTheseObjects[i]) != null) {
					// Find returns a single match, so only one object per name is destroyed.
					Destroy(GameObject.Find(destroyTheseObjects[i]));
				}
			}
		}
		if (createTheseObjects.Length > 0) {
			for (int j = 0; j < createTheseObjects.Length; j++) {
				Transform tempTransform = transform;
				if (createTheseObjects[j].createLocation != null)
					tempTransform = createTheseObjects[j].createLocation;
						
				// A found object's transform overrides createLocation; with neither, this object's
				// transform is used.
				if (GameObject.Find(createTheseObjects[j].findGameObjectLocation) != null)
					tempTransform = GameObject.Find(createTheseObjects[j].findGameObjectLocation).transform;

				GameObject createdObject = (GameObject)Instantiate(createTheseObjects[j].createObject, tempTransform.position, tempTransform.rotation); 					
			}
		}
		Destroy(gameObject);
	}
}
