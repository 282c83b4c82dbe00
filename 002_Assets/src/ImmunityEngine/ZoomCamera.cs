using UnityEngine;

//Sits on the level's "Camera": keeps the camera's distance along its rig's forward axis between zoomMin and zoomMax
//(set by the camera zone the player is in, AI_Pathfinder_Tracker), moving there one unit each seekTime seconds.
[System.Serializable]
public class ZoomCamera : MonoBehaviour {
	public float zoom = -5.0f;
	public float zoomMin = -5.0f;
	public float zoomMax = 1.0f;
	public float seekTime = 1.0f;
	
	public void LateUpdate(){
		float target = Mathf.Clamp(zoom, zoomMin, zoomMax);
		Vector3 position = transform.localPosition;
		position.z = Mathf.MoveTowards(position.z, target, Time.deltaTime / seekTime);
		transform.localPosition = position;
	}
}
