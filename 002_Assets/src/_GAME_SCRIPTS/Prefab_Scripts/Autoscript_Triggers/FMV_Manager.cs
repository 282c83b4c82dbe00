using UnityEngine;

//Sits on an "FMV"-tagged sequence object; a dialog screen that stops all FMV sequences ends it at once.
[System.Serializable]
public class FMV_Manager : MonoBehaviour {
	
	public void EndNow() {
		Destroy(gameObject);
	}
}
