using UnityEngine;

[System.Serializable]
public class Stealth_UI : MonoBehaviour {
	public Transform target; // Set to the player transform to make the arrow always point towards the player

	public void Start () {
	
	}

	/// <summary>
	/// Aims in LateUpdate so the target's movement for this frame is already applied.
	/// </summary>
	public void LateUpdate () {
		// Always make the transform pointed toward the player
		transform.LookAt(target);
	}

}
