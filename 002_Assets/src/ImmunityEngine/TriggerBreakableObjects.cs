/*
 * Switches a list of BreakableObjects components: Start can disable them all, and each Trigger
 * call sets every non-null entry's enabled flag to triggerValue.
 */
using UnityEngine;

[System.Serializable]
public class TriggerBreakableObjects : MonoBehaviour {
	public BreakableObjects[] triggerBreakables;
	public bool deActivateAtStart;
	public bool triggerValue;

	public void Start(){
		if(deActivateAtStart == true && triggerBreakables.Length > 0){
			foreach(BreakableObjects _breakable in triggerBreakables){
				if(_breakable != null) _breakable.enabled = false;
			}
		}
	}

	/// <summary>
	/// Called by AI_Pathfinder_Tracker on player entry; calling it again sets the same value.
	/// </summary>
	public void Trigger(){
		if(triggerBreakables.Length > 0){
			foreach(BreakableObjects _breakable in triggerBreakables){
				if(_breakable != null) _breakable.enabled = triggerValue;
			}
		}
	}
}
