/*
 * Shows the player's lives and coins as two "x N" lines in this GUIText, optionally tinted black
 * to serve as a shadow copy.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable()]
public class LivesAndCoins : MonoBehaviour
{
	private PlayerController thePlayer;
	public bool isShadow = false;
	
	virtual public void Start()
	{
		thePlayer = (PlayerController)GameObject.Find("Player").GetComponent(typeof(PlayerController));
		if(isShadow == true)
			this.guiText.material.color = Color.black;
	}
	
	virtual public void Update()
	{
		// Uses the same count-modulo-10 frame skip as the bars.
		if(Mathf.RoundToInt(ImmunityEngine.count % 10) != 0)
			this.guiText.text = "x " + thePlayer.playerStats.lives + "\n" + "x " + thePlayer.playerStats.coins;
	}
}
