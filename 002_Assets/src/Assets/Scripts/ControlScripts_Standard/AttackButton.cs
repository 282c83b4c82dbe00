using UnityEngine;

[System.Serializable]
public class AttackButton : MonoBehaviour {
 	private GUITexture gui;
	public Texture normalTexture;
	public Texture rolloverTexture;
	private PlayerController animecontroller;
	private int attackRolloverCooldown = 0;
	private int attackRolloverCooldownDelay = 15;
	public bool isAttacking = false;
	public bool isMoveAttacking = false;
	
	void Start () {
		gui = (GUITexture)GetComponent(typeof(GUITexture));
		animecontroller = (PlayerController)GameObject.Find("Player").GetComponent(typeof(PlayerController));
		animecontroller.flags.attacking = false;
		animecontroller.flags.moveAttacking = false;
		animecontroller.flags.kunaiAttacking = false;
	}
	
	void Update () {
 		if (attackRolloverCooldown > 0) attackRolloverCooldown --;
		else if (!animecontroller.flags.attacking && !animecontroller.flags.moveAttacking) {
			gameObject.guiTexture.texture = normalTexture;
			isAttacking = false;
			isMoveAttacking = false;
		}
		if (Input.touchCount > 0 && !animecontroller.flags.kunaiAttacking && !animecontroller.flags.jumping && !animecontroller.flags.attacking && !animecontroller.flags.moveAttacking) {
			var touchCount = Input.touchCount;
			for (var i = 0; i < touchCount; i ++) {
				var touch = Input.GetTouch(i);
				if (touch.phase == TouchPhase.Began && guiTexture.HitTest(touch.position)) {
					gameObject.guiTexture.texture = rolloverTexture;
            		attackRolloverCooldown = attackRolloverCooldownDelay;
					if (animecontroller.flags.idle == true) {
						isAttacking = true;
						animecontroller.flags.attacking = true;
						animecontroller.flags.moveAttacking = false;
					}
					if (animecontroller.animationNames.currentAnimation == animecontroller.animationNames.animationRun) {
						isMoveAttacking = true;
						animecontroller.flags.moveAttacking = true;
						animecontroller.flags.attacking = false;
					}
				} 
			}
		}
    } 
}
