/*
 * On start, sets the object named "Billy ( Follow AI )" to its maxHealth if that object has an
 * AI_Controller_Follow. It then destroys its own object, so it acts once per load.
 */
using System;
using UnityEngine;

[Serializable]
public class SetBillyToFullHealth : MonoBehaviour {
	public AI_Controller_Follow billy;

	public void Start() {
		if (GameObject.Find("Billy ( Follow AI )") != null && GameObject.Find("Billy ( Follow AI )").GetComponent(typeof(AI_Controller_Follow)) != null) {
			billy = (AI_Controller_Follow)GameObject.Find("Billy ( Follow AI )").GetComponent(typeof(AI_Controller_Follow));
			billy.stats.health = billy.stats.maxHealth;
		}
		
		Destroy(gameObject);
	}
}
