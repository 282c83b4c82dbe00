using UnityEngine;

//Turns the camera rig it sits on toward the rotation of the camera zone the player is in
//(AI_Pathfinder_Tracker sets the statics when the player enters a zone); speed is the share of the turn made per second.
[System.Serializable]
public class CameraZoneRotation : MonoBehaviour {
	public static float RotationX;
	public static float RotationY;
	public static float RotationZ;
	public static float speed = 0.8f;
	
	public void LateUpdate(){
		float step = Mathf.Clamp(speed * Time.deltaTime, 0, 1);
		Vector3 angles = transform.eulerAngles;
		angles.x += Turn(angles.x, RotationX) * step;
		angles.y += Turn(angles.y, RotationY) * step;
		angles.z += Turn(angles.z, RotationZ) * step;
		transform.eulerAngles = angles;
	}
	
	//the shortest way from one angle to the other, in degrees
	private float Turn(float from, float to){
		float turn = (to - from) % 360;
		if(turn > 180) turn -= 360;
		if(turn < -180) turn += 360;
		return turn;
	}
}
