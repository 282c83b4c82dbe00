/*
 * Switches a list of Projectile components: Start can disable them all, and Trigger sets every
 * non-null entry's enabled flag to triggerValue.
 */
using UnityEngine;

[System.Serializable]
public class TriggerTraps : MonoBehaviour {
	public Projectile[] triggerTraps;
	public bool deActivateAtStart;
	public bool triggerValue;

	public void Start(){
		if(deActivateAtStart == true && triggerTraps.Length > 0){
			foreach(Projectile _trap in triggerTraps){
				if(_trap != null) _trap.enabled = false;
			}
		}
	}

	/// <summary>
	/// Called by AI_Pathfinder_Tracker whenever the player enters its zone.
	/// </summary>
	public void Trigger(){
		if(triggerTraps.Length > 0){
			foreach(Projectile _trap in triggerTraps){
				if(_trap != null) _trap.enabled = triggerValue;
			}
		}
	}
}
