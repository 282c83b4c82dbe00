/*
 * Turns this GUITexture into a touch button that starts a kunai throw. A touch that begins on it
 * swaps in the rollover texture, sets the controller's kunaiAttacking flag and clears the other
 * attack flags. This only happens while the player is not already jumping, attacking or throwing.
 * A frame countdown then restores the normal texture.
 */
using System;

using Boo.Lang.Runtime;
using UnityEngine;

[Serializable()]
public class KunaiButton : MonoBehaviour
{
	private GUITexture gui;
	public Texture kunaiNormalTexture;
	public Texture kunaiRolloverTexture;
	private PlayerController theAnimeController;
	private Kunai playerKunai;
	private int kunaiRolloverCooldown;
	/// <summary>
	/// Counted in Update calls, not seconds, so the rollover texture shows for 15 frames.
	/// </summary>
	private int kunaiRolloverCooldownDelay = 15;
	public bool isKunaiAttacking = false;
	public bool isMoveAttacking = false;
	
	virtual public void Start()
	{
	this.gui = (GUITexture)this.GetComponent(typeof(GUITexture));
		this.theAnimeController = (PlayerController)GameObject.Find("Player").GetComponent(typeof(PlayerController));
		this.playerKunai = (Kunai)GameObject.Find("Player").GetComponent(typeof(Kunai));
		this.theAnimeController.flags.attacking=false;
		this.theAnimeController.flags.moveAttacking=false;
		this.theAnimeController.flags.kunaiAttacking=false;
	}
	
	virtual public void Update()
	{
		// When the countdown ends, only the texture and the local isKunaiAttacking are reset. The
		// controller's kunaiAttacking flag is left as it is.
		if(this.kunaiRolloverCooldown > 0)
		{
			this.kunaiRolloverCooldown--;
		}
		else
		{			
			this.gameObject.guiTexture.texture = this.kunaiNormalTexture;
			this.isKunaiAttacking = false;
		}
		
		if(Input.touchCount > 0 && 
		this.theAnimeController.flags.kunaiAttacking == false && 
		this.theAnimeController.flags.jumping == false && 
		this.theAnimeController.flags.attacking == false && 
		this.theAnimeController.flags.moveAttacking == false &&
		this.playerKunai.isThrowingKunai == false)
		{
			int count = Input.touchCount;
			for (int i = 0; i < count; i++) 
			{
				Touch touch = Input.GetTouch(i);
				if (touch.phase == TouchPhase.Began) 
				{
					// Only touches in their Began phase count, so holding a finger on the button
					// does not retrigger it.
					if(this.guiTexture.HitTest(touch.position))
					{				
					
							this.gameObject.guiTexture.texture = kunaiRolloverTexture;
							this.kunaiRolloverCooldown = this.kunaiRolloverCooldownDelay;
							this.isKunaiAttacking = true;
							this.theAnimeController.flags.kunaiAttacking = true;
							this.theAnimeController.flags.attacking = false;
							this.theAnimeController.flags.moveAttacking = false;
					}
				}
			}
		}
		
	}
}
