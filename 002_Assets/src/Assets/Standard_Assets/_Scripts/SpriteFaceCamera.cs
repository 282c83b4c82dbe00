/*
 * Turns its object to face a camera every frame and re-chooses the camera once per second. The
 * target is the current rendering camera, unless restricted to the object named Camera. It can
 * first copy the player's position and rotation.
 */
using UnityEngine;

[System.Serializable]
public class SpriteFaceCamera : MonoBehaviour {
	private Transform thePlayer;
	private Transform mainCamera;
	public bool mainCameraOnly;
	public bool alsoFollowPlayer;
	
	
	private Transform target;
	
	private float UpdateTarget = 1.0f;
	
	public bool changeIPadScale = false;
	public float iPadScale = 1.0f;
	
	public bool debug = false;
	
	void Start () {
		target = GameObject.Find("Camera").GetComponent<Transform>();
		mainCamera = GameObject.Find("Camera").GetComponent<Transform>();
		thePlayer = GameObject.Find("Player").GetComponent<Transform>();
	}

	void Update () {
		if (UpdateTarget > 0)
			UpdateTarget -= Time.deltaTime;
		else {
			UpdateTarget = 1;
			// If Camera.current is null, the previous target is kept.
			if (mainCameraOnly == false && Camera.current != null && Camera.current.transform != null) {
				if (Camera.current.transform != target) {
					if (debug == true)
						print(this.gameObject.name + " - Facing new camera: " + Camera.current.transform.gameObject.name);
					target = Camera.current.transform;
				}
			} else if (mainCameraOnly == true && mainCamera != null) {
				 target = mainCamera;
			}
		}
		
		if (alsoFollowPlayer == true) {
			// Copied before LookAt, so the player's rotation is replaced by the facing rotation.
			transform.position = thePlayer.position;
			transform.rotation = thePlayer.rotation;
		}
		
		if (target != null) {
			transform.LookAt(target);
		}
	}
}
