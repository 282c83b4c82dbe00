/*
 * On start, sets the focus of the Player object's PlayerController to 100 if an object named
 * "Player" exists, then destroys its own object, so it acts once.
 */
using System;
using UnityEngine;

[Serializable]
public class SetPlayerToFullFocus : MonoBehaviour {
	private PlayerController thePlayer;
	
	public void Start() {
		if (GameObject.Find("Player") != null) {
			thePlayer = (PlayerController)GameObject.Find("Player").GetComponent(typeof(PlayerController));
			thePlayer.playerStats.focus = 100;
		}
		
		Destroy(gameObject);
	}
}
