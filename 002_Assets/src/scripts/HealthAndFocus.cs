/*
 * Sizes this object's GUITexture as the player's health bar, or as the focus bar when isFocus is
 * set, skipping frames where the count modulo 10 rounds to zero.
 */
using System;

using Boo.Lang.Runtime;
using UnityEngine;

[Serializable()]
public class HealthAndFocus : MonoBehaviour
{
	private PlayerController thePlayer;
	private float barWidth;
	private int guiMultiplyer;
	public bool isFocus = false;
	
	public HealthAndFocus(){
		this.guiMultiplyer = 2;
	}
	
	virtual public void Start()
	{
		thePlayer = (PlayerController)GameObject.Find("Player").GetComponent(typeof(PlayerController));
		if(ImmunityEngine.buildForDesktops == true)
			this.guiMultiplyer = 4;
	}
	
	virtual public void Update()
	{
		if(Mathf.RoundToInt(ImmunityEngine.count %10) != 0)
		{
			// The width is value / 2 * multiplier - 1. For example, health 100 on desktop
			// (multiplier 4) gives 199 pixels, and the constructor's default multiplier is 2.
			if(isFocus == false)
				barWidth = (((thePlayer.playerStats.health / 2) * guiMultiplyer) - 1);
			else
				barWidth = (((thePlayer.playerStats.focus / 2) * guiMultiplyer) - 1);
				
			Rect inset = this.guiTexture.pixelInset;
			inset.width = this.barWidth;
			this.guiTexture.pixelInset = inset;
		}
	}

}
