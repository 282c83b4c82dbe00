/*
 * Shows theZone only while the player is within distanceCutoff of it, and hides it otherwise.
 */
using UnityEngine;

[System.Serializable]
public class ZoneOptimization : MonoBehaviour {
	public float distanceCutoff = 5.0f;
	public Transform theZone;

	private Transform thePlayer;

	public void Start(){
		thePlayer = GameObject.Find("Player").transform;
	}

	public void Update(){
		// Checks only after timenow exceeds 1 and skips frames where count is a multiple of 10:
		// count 20 skips, count 21 checks.
		if(ImmunityEngine.count % 10 != 0 && ImmunityEngine.timenow > 1){
			if(Vector3.Distance(theZone.position, thePlayer.position) <= distanceCutoff){
				theZone.gameObject.active = true;
			}else{
				theZone.gameObject.active = false;
			}
		}

	}
}
