/*
 * Switches a list of ShootProjectiles components: Start can disable them all, and each Trigger
 * call sets every non-null entry's enabled flag to triggerValue.
 */
using UnityEngine;

[System.Serializable]
public class TriggerShootProjectiles : MonoBehaviour {
	public ShootProjectiles[] triggerShootProjectiles;
	public bool deActivateAtStart;
	public bool triggerValue;

	public void Start(){
		if(deActivateAtStart == true && triggerShootProjectiles.Length > 0){
			foreach(ShootProjectiles _shoot in triggerShootProjectiles){
				if(_shoot != null) _shoot.enabled = false;
			}
		}
	}

	/// <summary>
	/// Called by AI_Pathfinder_Tracker on player entry; calling it again sets the same value.
	/// </summary>
	public void Trigger(){
		if(triggerShootProjectiles.Length > 0){
			foreach(ShootProjectiles _shoot in triggerShootProjectiles){
				if(_shoot != null) _shoot.enabled = triggerValue;
			}
		}
	}
}
