/*
 * Runs the player's state each frame: Update reads flags set by other scripts (attack requests,
 * and jumping from CameraRelativeControl) and picks one animation by a fixed priority. It starts
 * each attack once and deals its damage through HitWhatIsInReach. InflictDamage, dazePlayer and
 * Die are called from outside and change the flags and stats that Update then follows; a death
 * waits secondsBeforeRespawn, takes a life and calls Respawn. The small serializable classes only
 * group inspector fields, and clips are looked up by name, so the names must match clips on
 * animationTarget.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class PlayerController_Flags
{
	public bool idle = true;
	/// <summary>
	/// Each attack kind is a pair: the ...Attacking flag asks for the attack and the ...AttackFlag
	/// marks that Update has started it, so the clip starts and damage lands once per attack.
	/// </summary>
	public bool attacking;
	public bool attackFlag;
	public bool moveAttacking;
	public bool moveAttackFlag;
	public bool kunaiAttacking;
	public bool kunaiAttackFlag;
	public bool specialAttacking;
	public bool specialAttackFlag;
	public bool jumping;
	public bool jumpAttacking;
	public bool jumpAttackFlag;
	public bool startedFalling;
	/// <summary>
	/// Seconds spent airborne without a jump; over 0.5 it turns startedFalling into falling.
	/// </summary>
	public float startedFallingCounter;
	public bool falling;
	public bool isHit;
	public bool isDead;
} //end of Flags

[System.Serializable]
public class PlayerController_Stats
{
	public int health = 100;
	public int maxHealth = 100;
	public float focus = 100;
	public float maxFocus = 100;
	public int lives = 3;
	public int coins;
} //end of Stats

[System.Serializable]
public class PlayerController_AnimationNames
{
	public string currentAnimation = string.Empty;
	public string animationIdle = "Idle 2";
	public string animationRun = "Running 3";
	public string animationJump = "Jump Full";
	public string animationJumpLand = "Jump Land";
	public string animationStartedFalling = "Started Falling";
	public string animationFalling = "Falling";
	public string animationAttack1 = "Attack 1";
	public string animationAttack2 = "Attack 2";
	public string animationAttack3 = "Attack 3";
	public string animationAttack4 = string.Empty;
	public string animationAttack5 = string.Empty;
	public string animationAttack6 = string.Empty;
	public string animationAttack7 = string.Empty;
	public string animationAttack8 = string.Empty;
	public string animationAttack9 = string.Empty;
	public string animationAttack10 = string.Empty;
	public string animationAttack11 = string.Empty;
	public string animationAttack12 = string.Empty;
	public string animationAttack13 = string.Empty;
	public string animationAttack14 = string.Empty;
	public string animationAttack15 = string.Empty;
	public string animationAttack16 = string.Empty;
	public string animationAttackRun = "Running Attack";
	public string animationAttackKunai = "Kunai";
	public string animationAttackSpecial = "Special Attack";
	public string animationJumpAttack = "Jump Attack";
	public string animationHit = "Hit";
	public string animationDazed = "Dazed";
	public string animationDeath = "Death";
} //end of AnimationNames

[System.Serializable]
public class PlayerController_References
{
	public Animation animationTarget;
	public CharacterController theCharacter;
	public NinjaSpeech theNinjaSpeech;
	public Transform spawn;
	public Renderer specialRenderer;
	public GameObject jumpEnemy;
} //end of References

[System.Serializable]
public class PlayerController_Dazed
{
	public bool isDazed;
	public float timeLeft;
} //end of Dazed

[System.Serializable]
public class PlayerController_Combat
{
	public int attackDamage = 10;
	public float attackRange = 3;
	public int specialDamage = 30;
	public float specialRange = 5;
	public float pushStrength = 3;
	public float pushTime = 0.2f;
	public float secondsBeforeRespawn = 2;
} //end of Combat

//The player ninja: takes the attack and jump flags that Controls sets, plays the named animations on
//references.animationTarget, hits what is in reach, takes damage, is dazed, dies and comes back at references.spawn.
//CameraRelativeControl, beside it on the Player, moves it with the joystick.
[RequireComponent(typeof(CharacterController))]
[System.Serializable]
public class PlayerController : MonoBehaviour
{
	public PlayerController_Flags flags;
	public PlayerController_Stats playerStats;
	public PlayerController_AnimationNames animationNames;
	public PlayerController_References references;
	public PlayerController_Dazed dazed;
	public PlayerController_Combat combat;

	private Vector3 startPosition;
	private Vector3 lastPosition;
	/// <summary>
	/// Index of the next combo slot; ResetIdle leaves it alone, so separate attacks carry on the
	/// same chain.
	/// </summary>
	private int comboStep;
	/// <summary>
	/// Set while a jump is under way, and cleared once Jump Land has played or the player runs.
	/// </summary>
	private bool landing;
	private float deadTime;

	public virtual void Start()
	{
		if (references.theCharacter == null) references.theCharacter = (CharacterController)GetComponent(typeof(CharacterController));
		if (references.animationTarget == null) references.animationTarget = (Animation)GetComponent(typeof(Animation));
		if (references.theNinjaSpeech == null && GameObject.Find("Ninja Speech") != null)
			references.theNinjaSpeech = (NinjaSpeech)GameObject.Find("Ninja Speech").GetComponent(typeof(NinjaSpeech));
		startPosition = transform.position;
		lastPosition = transform.position;
		// These clips loop for as long as their state lasts; every other clip gets ClampForever
		// from StartAction or Die when it starts.
		foreach (string loop in new string[] { animationNames.animationIdle, animationNames.animationRun, animationNames.animationFalling, animationNames.animationDazed })
			references.animationTarget[loop].wrapMode = WrapMode.Loop;
		PlayAnimation(animationNames.animationIdle);
	}

	public virtual void Update()
	{
		if (ImmunityEngine.pauseGame) return;
		if (playerStats.focus > playerStats.maxFocus) playerStats.focus = playerStats.maxFocus;
		// Measured on the ground plane only, so rising or falling in place does not count as
		// running.
		bool moving = Vector3.Distance(new Vector3(transform.position.x, 0, transform.position.z), new Vector3(lastPosition.x, 0, lastPosition.z)) > 0.001f;
		lastPosition = transform.position;
		// idle ends up true only in frames that finish in the landing or idle branch, or after
		// ResetIdle.
		flags.idle = false;

		//dead: wait for the death animation, then lose a life
		if (playerStats.health <= 0 && !flags.isDead) Die();
		if (flags.isDead)
		{
			deadTime += Time.deltaTime;
			// Lives drop once per death: with 3 lives the first death leaves 2 and respawns, which
			// resets deadTime; when a death leaves 0, no respawn runs, isDead stays set and the
			// lives > 0 check stops any further counting.
			if (deadTime >= combat.secondsBeforeRespawn && playerStats.lives > 0)
			{
				playerStats.lives -= 1;
				if (playerStats.lives > 0) Respawn();
			}
			return;
		}

		//airborne without a jump: started falling, then falling
		if (!references.theCharacter.isGrounded && !flags.jumping)
		{
			flags.startedFalling = true;
			flags.startedFallingCounter += Time.deltaTime;
			// At 30 frames per second the counter passes 0.5 on the 16th airborne frame, so short
			// drops show only the started-falling clip.
			flags.falling = flags.startedFallingCounter > 0.5f;
		}
		else
		{
			flags.startedFalling = false;
			flags.startedFallingCounter = 0;
			flags.falling = false;
		}

		// The falling flags above are updated before the daze and hit returns, so they stay
		// current while those last.
		if (dazed.isDazed)
		{
			dazed.timeLeft -= Time.deltaTime;
			if (dazed.timeLeft <= 0) dazed.isDazed = false;
			else { PlayAnimation(animationNames.animationDazed); return; }
		}
		if (flags.isHit)
		{
			if (Finished(animationNames.animationHit)) flags.isHit = false;
			else return;
		}

		// The chain below is a priority order with one branch per frame: a special attack outranks
		// a kunai throw, both outrank jumps and falls, and running shows only when no attack or
		// fall is under way.
		if (flags.specialAttacking)
		{
			if (!flags.specialAttackFlag)
			{
				flags.specialAttackFlag = true;
				StartAction(animationNames.animationAttackSpecial);
				if (references.specialRenderer != null) references.specialRenderer.enabled = true;
				if (GameObject.Find("Whirlwind_SFX") != null) ((AudioSource)GameObject.Find("Whirlwind_SFX").GetComponent(typeof(AudioSource))).Play();
				HitWhatIsInReach(combat.specialDamage, combat.specialRange, false);
			}
			else if (Finished(animationNames.animationAttackSpecial)) ResetIdle();
		}
		else if (flags.kunaiAttacking)
		{
			if (!flags.kunaiAttackFlag)
			{
				flags.kunaiAttackFlag = true;
				StartAction(animationNames.animationAttackKunai);
				Kunai playerKunai = (Kunai)GetComponent(typeof(Kunai));
				if (playerKunai != null) playerKunai.ThrowKunai();
			}
			else if (Finished(animationNames.animationAttackKunai)) ResetIdle();
		}
		else if (flags.jumping)
		{
			landing = true;
			if (flags.jumpAttacking && !flags.jumpAttackFlag)
			{
				flags.jumpAttackFlag = true;
				// Jump attack doubles reach and damage: with the defaults it turns toward the
				// nearest enemy within 6 units and deals 20 to everything within 6 plus its
				// buffer, whether facing it or not.
				references.jumpEnemy = NearestEnemy(combat.attackRange * 2);
				if (references.jumpEnemy != null) transform.LookAt(references.jumpEnemy.transform.position);
				StartAction(animationNames.animationJumpAttack);
				HitWhatIsInReach(combat.attackDamage * 2, combat.attackRange * 2, false);
			}
			else if (!flags.jumpAttacking) PlayAnimation(animationNames.animationJump);
		}
		else if (flags.falling) PlayAnimation(animationNames.animationFalling);
		else if (flags.startedFalling) PlayAnimation(animationNames.animationStartedFalling);
		else if (flags.moveAttacking)
		{
			if (!flags.moveAttackFlag)
			{
				flags.moveAttackFlag = true;
				StartAction(animationNames.animationAttackRun);
				HitWhatIsInReach(combat.attackDamage, combat.attackRange, true);
			}
			else if (Finished(animationNames.animationAttackRun)) ResetIdle();
		}
		else if (flags.attacking)
		{
			if (!flags.attackFlag)
			{
				flags.attackFlag = true;
				StartAction(NextComboAttack());
				HitWhatIsInReach(combat.attackDamage, combat.attackRange, true);
			}
			else if (Finished(animationNames.currentAnimation)) ResetIdle();
		}
		else if (moving)
		{
			landing = false;
			PlayAnimation(animationNames.animationRun);
		}
		else if (landing)
		{
			flags.idle = true;
			// Jump Land is started once; later frames only wait for it to finish before landing
			// clears and the idle branch takes over.
			if (animationNames.currentAnimation != animationNames.animationJumpLand) StartAction(animationNames.animationJumpLand);
			else if (Finished(animationNames.animationJumpLand)) landing = false;
		}
		else
		{
			flags.idle = true;
			PlayAnimation(animationNames.animationIdle);
		}
	}

	//an attack, a hit or a landing is over: back to idle (also called by the animation's end event through PlayerAnimationCatcher)
	public virtual void ResetIdle()
	{
		// Each request and its started mark are cleared together; jumping, the jump attack pair
		// and the daze are left as they are.
		flags.attacking = false;
		flags.attackFlag = false;
		flags.moveAttacking = false;
		flags.moveAttackFlag = false;
		flags.kunaiAttacking = false;
		flags.kunaiAttackFlag = false;
		flags.specialAttacking = false;
		flags.specialAttackFlag = false;
		flags.isHit = false;
		landing = false;
		if (references.specialRenderer != null) references.specialRenderer.enabled = false;
		flags.idle = true;
		PlayAnimation(animationNames.animationIdle);
	}

	//damage from an enemy or a projectile (through the Player's DamageReciever)
	public virtual void InflictDamage(int damage, Transform attacker)
	{
		// A dead player takes no more damage; any attack in progress is cancelled first. Damage
		// that takes health to 0 or below goes straight to Die, otherwise Hit plays and holds
		// Update in its isHit branch until it ends: 25 damage at 100 health leaves 75.
		if (flags.isDead) return;
		ResetIdle();
		flags.idle = false;
		playerStats.health -= damage;
		if (playerStats.health <= 0)
		{
			Die();
			return;
		}
		flags.isHit = true;
		if (attacker != null)
		{
			transform.LookAt(attacker.position);
			Quaternion rotation = transform.rotation;
			rotation.x = 0;
			rotation.z = 0;
			transform.rotation = rotation;
		}
		StartAction(animationNames.animationHit);
	}

	/// <summary>
	/// dazeValue is in seconds: Update counts timeLeft down and keeps Dazed playing until it
	/// reaches 0.
	/// </summary>
	public virtual void dazePlayer(float dazeValue)
	{
		if (flags.isDead) return;
		ResetIdle();
		dazed.isDazed = true;
		dazed.timeLeft = dazeValue;
		PlayAnimation(animationNames.animationDazed);
	}

	/// <summary>
	/// Reached from InflictDamage, and from Update when health has hit 0 some other way; it pins
	/// health at 0 however far a hit overshot. The death clip is set to normal speed and
	/// ClampForever so it holds its last frame while Update counts deadTime, and currentAnimation
	/// is written by hand because CrossFade is called directly.
	/// </summary>
	public virtual void Die()
	{
		playerStats.health = 0;
		flags.isDead = true;
		deadTime = 0;
		dazed.isDazed = false;
		references.animationTarget[animationNames.animationDeath].speed = 1;
		references.animationTarget[animationNames.animationDeath].wrapMode = WrapMode.ClampForever;
		references.animationTarget.CrossFade(animationNames.animationDeath);
		animationNames.currentAnimation = animationNames.animationDeath;
		if (references.theNinjaSpeech != null) references.theNinjaSpeech.NinjaDie();
	}

	//back at the spawn point with full health; the SpawnManager brings along what respawns with the player
	public virtual void Respawn()
	{
		// Without a spawn point the player goes back to where Start found it; lastPosition is
		// reset as well so Update does not read the jump back as running.
		transform.position = references.spawn != null ? references.spawn.position : startPosition;
		if (references.spawn != null) transform.rotation = references.spawn.rotation;
		lastPosition = transform.position;
		playerStats.health = playerStats.maxHealth;
		flags.isDead = false;
		deadTime = 0;
		flags.jumping = false;
		flags.jumpAttacking = false;
		ResetIdle();
		if (references.spawn != null && GameObject.Find("SpawnManager") != null)
		{
			SpawnManager theSpawnManager = (SpawnManager)GameObject.Find("SpawnManager").GetComponent(typeof(SpawnManager));
			if (theSpawnManager != null) theSpawnManager.StartCoroutine(theSpawnManager.Respawn(references.spawn));
		}
	}

	/// <summary>
	/// Skips a clip that is already current, so calling it every frame does not restart the
	/// cross-fade.
	/// </summary>
	private void PlayAnimation(string theAnimation)
	{
		if (animationNames.currentAnimation == theAnimation) return;
		references.animationTarget.CrossFade(theAnimation);
		animationNames.currentAnimation = theAnimation;
	}

	//plays a one-shot animation from its start; it holds its last frame until the player moves on
	private void StartAction(string theAnimation)
	{
		// ClampForever keeps the clip at its end instead of wrapping, so its normalizedTime can
		// reach 1 for Finished.
		references.animationTarget[theAnimation].wrapMode = WrapMode.ClampForever;
		references.animationTarget.Play(theAnimation);
		animationNames.currentAnimation = theAnimation;
	}

	/// <summary>
	/// True once the clip has reached its end, or as soon as another clip has taken over, so an
	/// interrupted action also counts as done.
	/// </summary>
	private bool Finished(string theAnimation)
	{
		return animationNames.currentAnimation != theAnimation || references.animationTarget[theAnimation].normalizedTime >= 1;
	}

	private string NextComboAttack()
	{
		string[] combo = { animationNames.animationAttack1, animationNames.animationAttack2, animationNames.animationAttack3, animationNames.animationAttack4,
			animationNames.animationAttack5, animationNames.animationAttack6, animationNames.animationAttack7, animationNames.animationAttack8,
			animationNames.animationAttack9, animationNames.animationAttack10, animationNames.animationAttack11, animationNames.animationAttack12,
			animationNames.animationAttack13, animationNames.animationAttack14, animationNames.animationAttack15, animationNames.animationAttack16 };
		// Empty slots end the combo: with the defaults the steps go Attack 1, 2, 3, then the empty
		// fourth slot sends comboStep back to 0 and the fourth press plays Attack 1 again; the
		// length check covers all 16 slots being filled.
		if (comboStep >= combo.Length || combo[comboStep] == string.Empty) comboStep = 0;
		return combo[comboStep++];
	}

	//enemies and breakables within reach (and in front, when it must be facing them) take the damage
	private void HitWhatIsInReach(int damage, float range, bool mustBeFacing)
	{
		foreach (string tag in new string[] { "Enemy", "Breakable" })
		{
			foreach (GameObject target in GameObject.FindGameObjectsWithTag(tag))
			{
				DamageReciever reciever = (DamageReciever)target.GetComponent(typeof(DamageReciever));
				// A target counts when it is nearer than range plus its DamageReciever's
				// HitBufferDistance; objects without a DamageReciever are skipped.
				if (reciever == null || Vector3.Distance(transform.position, target.transform.position) >= range + reciever.HitBufferDistance) continue;
				// A negative dot product puts the target behind the player's forward plane, so
				// with mustBeFacing only targets within 90 degrees of the facing are hit.
				if (mustBeFacing && Vector3.Dot(transform.TransformDirection(Vector3.forward), target.transform.position - transform.position) < 0) continue;
				reciever.transferDamage(damage, transform, false, combat.pushStrength, combat.pushTime);
			}
		}
	}

	private GameObject NearestEnemy(float range)
	{
		GameObject nearest = null;
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
		{
			float distance = Vector3.Distance(transform.position, enemy.transform.position);
			if (distance < range && (nearest == null || distance < Vector3.Distance(transform.position, nearest.transform.position))) nearest = enemy;
		}
		return nearest;
	}
}
