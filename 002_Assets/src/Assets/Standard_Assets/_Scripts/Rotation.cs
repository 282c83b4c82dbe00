/*
 * Spins its object around any chosen local axes at rotateSpeed degrees per second, scaled by
 * Time.deltaTime; on older devices it can remove itself at start instead.
 */
using UnityEngine;

[System.Serializable]
public class Rotation : MonoBehaviour {
	public bool rotateX;
	public bool rotateY;
	public bool rotateZ;
	
	public float rotateSpeed = 10.0f;
	public bool deleteComponentOnLegacy = false;
	
	void Start () {
		if (ImmunityEngine.usingOlderDevice == true) {
			if (deleteComponentOnLegacy == true) {
				Destroy(this);	
			}
		}
	}
	
	void Update () {
		if (rotateX) {
			transform.Rotate(rotateSpeed * Time.deltaTime, 0, 0);
		}
		
		if (rotateY) {
			transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
		}
		
		if (rotateZ) {
			transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
		}
	}
}
