/*
 * Turns touches on a screen button into attack requests on the PlayerController found on the
 * object named "Player", and swaps the button's texture to show the press. A touch that begins on
 * the button sets the attacking flag when the player is idle, or the moveAttacking flag while the
 * run animation plays.
 */
using UnityEngine;

[System.Serializable]
public class AttackButton : MonoBehaviour {
 	private GUITexture gui;
	public Texture normalTexture;
	public Texture rolloverTexture;
	private PlayerController playerController;
	private int attackRolloverCooldown = 0;
	private int attackRolloverCooldownDelay = 15;
	public bool isAttacking = false;
	public bool isMoveAttacking = false;
	
	void Start () {
		gui = (GUITexture)GetComponent(typeof(GUITexture));
		playerController = (PlayerController)GameObject.Find("Player").GetComponent(typeof(PlayerController));
		playerController.flags.attacking = false;
		playerController.flags.moveAttacking = false;
		playerController.flags.kunaiAttacking = false;
	}
	
	void Update () {
 		// The countdown is in frames, not seconds, so the rollover texture stays at least 15
 		// frames and is reset only once both attack flags are clear again.
 		if (attackRolloverCooldown > 0) attackRolloverCooldown --;
		else if (!playerController.flags.attacking && !playerController.flags.moveAttacking) {
			gameObject.guiTexture.texture = normalTexture;
			isAttacking = false;
			isMoveAttacking = false;
		}
		if (Input.touchCount > 0 && !playerController.flags.kunaiAttacking && !playerController.flags.jumping && !playerController.flags.attacking && !playerController.flags.moveAttacking) {
			var touchCount = Input.touchCount;
			for (var i = 0; i < touchCount; i ++) {
				var touch = Input.GetTouch(i);
				if (touch.phase == TouchPhase.Began && guiTexture.HitTest(touch.position)) {
					gameObject.guiTexture.texture = rolloverTexture;
            		attackRolloverCooldown = attackRolloverCooldownDelay;
					if (playerController.flags.idle == true) {
						isAttacking = true;
						playerController.flags.attacking = true;
						playerController.flags.moveAttacking = false;
					}
					// If the player is idle and also in the run animation, this check runs second
					// and wins, leaving only moveAttacking set.
					if (playerController.animationNames.currentAnimation == playerController.animationNames.animationRun) {
						isMoveAttacking = true;
						playerController.flags.moveAttacking = true;
						playerController.flags.attacking = false;
					}
				} 
			}
		}
    } 
}
