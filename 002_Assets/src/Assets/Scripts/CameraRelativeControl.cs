/*
 * Drives the CharacterController from the Controls joystick each frame: the stick's x and y become
 * a flat direction in camera space, scaled to speed, and are added to a vertical velocity that
 * jumps raise and gravity lowers. It reads PlayerController's flags to stop steering while the
 * player is dead, dazed, hit or attacking. It also sets flags.jumping, which PlayerController
 * reads to choose its animations.
 */
using UnityEngine;
using System.Collections;

//Moves the Player with the Controls joystick, relative to the camera, through its CharacterController;
//jumps when Controls asks for it (startJump) and falls back to the ground.
[RequireComponent(typeof(CharacterController))]
[System.Serializable]
public class CameraRelativeControl : MonoBehaviour
{
	public Controls moveJoystick;
	public Transform cameraTransform;
	public float speed = 5;
	public float jumpSpeed = 8;
	public float gravity = 20;

	private CharacterController character;
	private PlayerController thePlayer;
	private Vector3 velocity;
	private bool stopped;

	public virtual void Start()
	{
		character = (CharacterController)GetComponent(typeof(CharacterController));
		thePlayer = (PlayerController)GetComponent(typeof(PlayerController));
		// Found by object name when the inspector leaves them empty, so the scene must hold
		// objects named "Controls" and "Camera".
		if (moveJoystick == null) moveJoystick = (Controls)GameObject.Find("Controls").GetComponent(typeof(Controls));
		if (cameraTransform == null) cameraTransform = GameObject.Find("Camera").transform;
	}

	public virtual void Update()
	{
		if (ImmunityEngine.pauseGame) return;
		bool busy = stopped || thePlayer.flags.isDead || thePlayer.dazed.isDazed || thePlayer.flags.isHit || thePlayer.flags.attacking
			|| thePlayer.flags.kunaiAttacking || thePlayer.flags.specialAttacking;

		Vector3 movement = Vector3.zero;
		if (!busy)
		{
			movement = cameraTransform.TransformDirection(new Vector3(moveJoystick.position.x, 0, moveJoystick.position.y));
			movement.y = 0;
			// The larger stick axis sets the share of speed, and dividing by length keeps only the
			// direction: stick (0.5, 0.2) with speed 5 moves at 2.5 units per second, however the
			// camera is tilted.
			float push = Mathf.Abs(moveJoystick.position.x) > Mathf.Abs(moveJoystick.position.y) ? Mathf.Abs(moveJoystick.position.x) : Mathf.Abs(moveJoystick.position.y);
			float length = Vector3.Distance(movement, Vector3.zero);
			if (length > 0) movement = movement * (speed * push / length);
		}

		if (character.isGrounded && !busy && moveJoystick.startJump && !thePlayer.flags.jumping)
		{
			velocity.y = jumpSpeed;
			thePlayer.flags.jumping = true;
		}
		velocity.y -= gravity * Time.deltaTime;
		character.Move((movement + velocity) * Time.deltaTime);
		if (character.isGrounded && velocity.y <= 0)
		{
			velocity.y = 0;
			thePlayer.flags.jumping = false;
		}

		if (movement != Vector3.zero) transform.forward = movement;
	}

	//stops the run for a moment (Controls: an attack pressed while running without the focus for a running attack)
	public virtual IEnumerator ForceMovementStop(string reason)
	{
		stopped = true;
		moveJoystick.tempMoveIgnore = true;
		yield return null;
		moveJoystick.tempMoveIgnore = false;
		stopped = false;
		if (reason == "Attack")
		{
			thePlayer.flags.moveAttacking = false;
			thePlayer.flags.attacking = true;
		}
	}
}
