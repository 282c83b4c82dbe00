/*
 * On start, looks up the object named by find and sets isActive on its AI_Controller_PumpkinHead
 * component. It does nothing if no object has that name.
 */
using System;
using UnityEngine;

[Serializable]
public class ActivatePumpkinHead : MonoBehaviour {
	public string find = "Pumpkin Head Boss";

	public void Start() {
		if (GameObject.Find(find) != null) {
			AI_Controller_PumpkinHead pumpkinhead = (AI_Controller_PumpkinHead)GameObject.Find(find).GetComponent(typeof(AI_Controller_PumpkinHead));
			pumpkinhead.isActive = true;
		}
	}
}
