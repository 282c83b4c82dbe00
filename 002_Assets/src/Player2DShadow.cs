/*
 * Places this object on the ground under the "Player" object each LateUpdate using a downward
 * raycast, and hides its renderer when nothing is hit.
 */
using System;
using UnityEngine;

[Serializable]
public class Player2DShadow : MonoBehaviour
{
    public float shadowOffset;
    private Transform thePlayer;
    private PlayerController theController;
    private Renderer theRenderer;

    public Player2DShadow() => shadowOffset = 0.1f;

    virtual public void Start () {
		theController = (PlayerController) GameObject.Find("Player").GetComponent(typeof(PlayerController));
		thePlayer = GameObject.Find ("Player").transform;
		theRenderer = renderer;
	}
    
    virtual public void LateUpdate () {
		// Once inverted, the mask hits every layer except layer 8.
		int layerMask = 1<< 8;
		layerMask = ~ layerMask;
		RaycastHit theHit;

		if (Physics.Raycast(thePlayer.position, thePlayer.TransformDirection(-Vector3.up), out theHit, Mathf.Infinity, layerMask)) {
			// A hit 3 units down with offset 0.1 puts the shadow 2.9 below the player, just above
			// the surface.
			Vector3 newLocation = thePlayer.position + (-Vector3.up) * (theHit.distance - shadowOffset);
			transform.position = newLocation;
			theRenderer.enabled = true;
		}
		else
			theRenderer.enabled = false;
		
	}
    virtual public void Main() {}
}
