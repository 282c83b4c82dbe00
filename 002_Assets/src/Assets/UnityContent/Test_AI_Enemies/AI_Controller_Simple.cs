/*
 * Runs one melee enemy. Each frame it turns toward a target found by name, walks toward it inside
 * a chase range, and plays a random attack clip. Partway through that clip it sends damage to the
 * target's DamageReciever, and InflictDamage lets other code hurt it. At zero health it either
 * tells its parent SpawnPoint or drops a corpse, gives the player focus and calls StartDestroy.
 * StartDestroy either starts a fade with a death material (deathMode 1), after which Update calls
 * Respawn with deathMode 2, or destroys the object at once. deathMode, waitForSpawn and
 * special.currentlyActive decide which parts of Update run, and Awake must run before Start
 * because Start uses the CharacterController that Awake caches.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Component on each enemy object. Most public fields are inspector settings, and the rest is
/// per-enemy state shared by Update and the death and respawn methods.
/// </summary>
[Serializable]
public class AI_Controller_Simple : MonoBehaviour
{
	/// <summary>
	/// Shader name that setupShaders uses for the opaque desktop look; an empty string means
	/// "Diffuse" is used instead.
	/// </summary>
	public string useThisShaderInstead;
	public bool debug;
	public Animation theAnimation;
	public Transform theMesh;
	public Renderer theShadow;
	public Renderer theMeshRenderer;
	public SpawnPoint parentSpawnPoint;
	/// <summary>
	/// Set true the first time Update sees a parentSpawnPoint; if that spawn point is later gone,
	/// Update sets health to 0 so the enemy dies with it.
	/// </summary>
	public bool hasSpawnPoint;
	/// <summary>
	/// Set by spawnKill and by the no-spawn-point death path in Update, and part of the second
	/// death condition there; Respawn clears it.
	/// </summary>
	public bool killSwitch;
	public Material standardMaterial;
	public Material deathMaterial;
	public Material shadowMaterial;
	public DamageReciever thisDamageReciever;
	/// <summary>
	/// When true, StartDestroy disables the CharacterController for the death fade, and Respawn
	/// turns it back on.
	/// </summary>
	public bool recreateControllerOnRespawn;
	/// <summary>
	/// 0 means alive and acting, 1 means fading after death, and 2 is set at the end of the fade
	/// just before Respawn, which puts it back to 0.
	/// </summary>
	public int deathMode;
	/// <summary>
	/// Seconds of death fade, counted down by Update while deathMode is 1.
	/// </summary>
	public float deadFadeCount;
	/// <summary>
	/// Copy of deadFadeCount taken in Start, so that StartDestroy can restart the full countdown on
	/// every death.
	/// </summary>
	private float backupDeadFadeCount;
	/// <summary>
	/// Alpha taken off the mesh each frame of the fade; Awake divides it by deadFadeCount, so the
	/// defaults give 0.018 / 3 = 0.006 per frame.
	/// </summary>
	private float deadOpacityMultiplyer;
	private Extra_UI_Controller theExtraUIController;
	private Transform theEnemy;
	public GameObject theTarget;
	public Transform theTargetTransform;
	public DamageReciever targetDamageReciever;
	private CharacterController theController;
	private PlayerController thePlayerController;
	private SpawnManager theSpawnManager;
	public float movementUpdate;
	/// <summary>
	/// Counts down to the next LookAt re-aim; it is reset to movementUpdate after each re-aim.
	/// </summary>
	private float movementUpdateCounter;
	/// <summary>
	/// Upper bound of the random extra speed that Start adds to movementSpeed.
	/// </summary>
	public float randomMovement;
	public bool collideWithEnemies;
	/// <summary>
	/// Enemies checked for bumping, taken from SpawnManager.enemies or found by the "Enemy" tag.
	/// </summary>
	private GameObject[] theEnemies;
	private float bumpDistance;
	/// <summary>
	/// Other enemies at or closer than this distance make this one mirror its heading.
	/// </summary>
	public float bumpProximity;
	public float bumpUpdate;
	/// <summary>
	/// Seconds until the next bump check; it is reset to bumpUpdate after each check.
	/// </summary>
	private float bumpUpdateCounter;
	/// <summary>
	/// World height below which the enemy is sent to StartDestroy; Start takes it from the
	/// SpawnManager when there is one.
	/// </summary>
	private float sceneDropOff;
	public bool canAttack;
	private float theDistance;
	/// <summary>
	/// The enemy chases only within this distance; Start may replace it with
	/// SpawnManager.aiSceneDestroyProximity.
	/// </summary>
	public float proximityMargin;
	/// <summary>
	/// At or below this distance the enemy stops walking and attacks.
	/// </summary>
	public float attackpriximity;
	/// <summary>
	/// Set in Start to proximityMargin + 5; at or beyond it the enemy is sent to StartDestroy
	/// unless thisEnemyIsNeverTooFar is set.
	/// </summary>
	private float destroyProximity;
	public bool thisEnemyIsNeverTooFar;
	public bool targetInProximity;
	public bool targetInAttackProximity;
	public bool isHit;
	public bool isAttacking;
	/// <summary>
	/// Makes sure each attack clip sends damage to the target only once.
	/// </summary>
	public bool sentAttack;
	public int AttackPower;
	/// <summary>
	/// Applied to AttackPower in Start on older devices, and only when it is greater than 1.
	/// </summary>
	public float multiplyAttackOnLegacyDevicesBy;
	public float attackDelay;
	/// <summary>
	/// Cooldown before the next attack; it only counts down while no attack is playing.
	/// </summary>
	private float attackDelayCounter;
	private string _;
	public float movementSpeed;
	public float animationWalkSpeed;
	public float animationAttackSpeed;
	public float animationDeathSpeed;
	public string currentAnimation;
	public string animationSpawn;
	public string animationIdle;
	public string animationWalk;
	public string animationDie;
	public string animationHit;
	/// <summary>
	/// Attack clip names; one is picked at random for each attack, and an empty array means the
	/// enemy never starts a normal attack.
	/// </summary>
	public string[] animationAttacks;
	private string animationAttack;
	private bool waitForSpawn;
	public int health;
	/// <summary>
	/// Copied from health in Awake and used as the bar maximum in UI_Link.
	/// </summary>
	private int maxHealth;
	/// <summary>
	/// InflictDamage ignores hits while this is above 0; each accepted hit resets it to
	/// damageReset.
	/// </summary>
	private float damageCooldown;
	public float damageReset;
	private bool dead;
	private bool deadFade;
	/// <summary>
	/// Highest animation-state weight found in the latest scan, used to pick currentAnimation.
	/// </summary>
	public float largestWeight;
	public AnimationState animState;
	public GameObject theCorpse;
	/// <summary>
	/// Focus points given to the player when this enemy is killed; some paths multiply it.
	/// </summary>
	public int ninjaFocusBonus;
	private bool enemyKilledFlag;
	public bool useRandomSpawnScale;
	/// <summary>
	/// Start picks a uniform scale between localScale.x / randomSpawnFactor and localScale.x; with
	/// a scale of 1.5 and the default 1.5, the result is between 1 and 1.5.
	/// </summary>
	public float randomSpawnFactor;
	public Transform autoRespawnLocation;
	/// <summary>
	/// Health copied in Start and restored on every Respawn.
	/// </summary>
	private int respawnHealth;
	/// <summary>
	/// Holds the CharacterController geometry saved by BackupController for RestoreController.
	/// </summary>
	public RememberController controllerSetup;
	public AI_Controller_Simple_SpecialAbilities special;
	public AI_Controller_Simple_EnemyAudio audioSetup;
	public AI_Controller_Push push;
	public AI_Controller_Follow_UI UI;
	public AI_Controller_Simple_Actions actions;

	/// <summary>
	/// Default inspector values; values serialized on the prefab or scene take their place.
	/// </summary>
	public AI_Controller_Simple()
	{
		this.useThisShaderInstead = string.Empty;
		this.debug = true;
		this.recreateControllerOnRespawn = true;
		this.deadFadeCount = 3f;
		// Placeholder only; Start copies the real deadFadeCount into it.
		this.backupDeadFadeCount = 3;
		this.deadOpacityMultiplyer = 0.018f;
		this.movementUpdate = 0.25f;
		this.randomMovement = 0.5f;
		this.bumpProximity = 1f;
		this.bumpUpdate = 0.25f;
		this.sceneDropOff = -1;
		this.canAttack = true;
		this.proximityMargin = 25f;
		this.attackpriximity = 2.5f;
		this.destroyProximity = 25;
		this.AttackPower = 1;
		this.multiplyAttackOnLegacyDevicesBy = 2;
		this.attackDelay = 0.2f;
		this._ = string.Empty;
		this.movementSpeed = 3;
		this.animationWalkSpeed = 2;
		this.animationAttackSpeed = 2;
		this.animationDeathSpeed = 1;
		this.animationSpawn = string.Empty;
		this.animationIdle = "Idle";
		this.animationWalk = "Walk Ghoul 01";
		this.animationDie = "Death";
		this.animationHit = "Hit 01";
		this.animationAttack = string.Empty;
		this.waitForSpawn = true;
		this.health = 5;
		this.maxHealth = 5;
		this.damageCooldown = 0.25f;
		this.damageReset = 0.25f;
		this.ninjaFocusBonus = 3;
		this.useRandomSpawnScale = true;
		this.randomSpawnFactor = 1.5f;
		this.respawnHealth = 1;
	}

	/// <summary>
	/// Applies a hit only when the damage cooldown has run out, the enemy still has health, its
	/// spawn clip is done and no whirlwind is running. For example, damage 2 takes health from 5 to
	/// 3, and a second hit within damageReset (0.25 s) is dropped. Health may go below zero, and
	/// Update treats any value of 0 or less as death.
	/// </summary>
	public virtual void InflictDamage(int damage, float pushStrength, float pushTime, Transform enemy)
	{
		if (this.damageCooldown <= 0 && this.health > 0 && !this.waitForSpawn && !this.special.whirlwind.isActive)
		{
			this.health -= damage;
			GlobalAudioSFX.HitPlay();
			this.isHit = true;
			// Update watches for this clip to pass normalizedTime 1 and then returns to idle and
			// cancels any attack.
			this.theAnimation.CrossFade(this.animationHit);
			this.theAnimation.wrapMode = WrapMode.Loop;
			this.theAnimation[this.animationHit].speed = 1f;
			if (this.audioSetup.isActive && this.audioSetup.delay <= 0)
			{
				this.PlayAISound(this.audioSetup.gettingHit);
			}
			// Update uses these push values to slide the enemy along the attacker's forward
			// direction, with speed shrinking as push.time runs out.
			if (this.push.canBePushed)
			{
				this.push.strength = pushStrength;
				this.push.time = pushTime;
				this.push.direction = enemy.forward;
			}
			this.damageCooldown = this.damageReset;
		}
	}

	/// <summary>
	/// Saves the controller's height, radius, slope limit, step offset and center into
	/// controllerSetup, fetching the controller first if it is not cached.
	/// </summary>
	public virtual void BackupController()
	{
		if (this.theController == null)
		{
			this.theController = (CharacterController)GetComponent(typeof(CharacterController));
		}
		this.controllerSetup.isBackedUp = true;
		this.controllerSetup.heightRC = this.theController.height;
		this.controllerSetup.radiusRC = this.theController.radius;
		this.controllerSetup.slopeLimitRC = this.theController.slopeLimit;
		this.controllerSetup.stepOffsetRC = this.theController.stepOffset;
		this.controllerSetup.centerRC.x = this.theController.center.x;
		this.controllerSetup.centerRC.y = this.theController.center.y;
		this.controllerSetup.centerRC.z = this.theController.center.z;
	}

	/// <summary>
	/// Writes the saved geometry back and turns off collision detection. It does nothing if no
	/// controller is cached.
	/// </summary>
	public virtual void RestoreController()
	{
		if (this.theController != null)
		{
			this.theController.height = this.controllerSetup.heightRC;
			this.theController.radius = this.controllerSetup.radiusRC;
			this.theController.slopeLimit = this.controllerSetup.slopeLimitRC;
			this.theController.stepOffset = this.controllerSetup.stepOffsetRC;
			// center is a struct property, so it is copied, changed and assigned back as a whole.
			Vector3 center = this.theController.center;
			center.x = this.controllerSetup.centerRC.x;
			center.y = this.controllerSetup.centerRC.y;
			center.z = this.controllerSetup.centerRC.z;
			this.theController.center = center;
			this.theController.detectCollisions = false;
		}
	}

	/// <summary>
	/// setupShaders must run first because it sets the starting shader and tint on the shared
	/// material.
	/// </summary>
	public virtual void Awake()
	{
		this.setupShaders(false);
		this.deathMode = 0;
		this.theController = (CharacterController)GetComponent(typeof(CharacterController));
		// Set before BackupController, so the saved slope limit is 60 and not the inspector value.
		this.theController.slopeLimit = (float)60;
		this.BackupController();
		this.theController.detectCollisions = false;
		this.currentAnimation = this.animationIdle;
		if (this.audioSetup.useAudioTemplate != null)
		{
			this.LoadAudioTemplate();
		}
		// Uses the inspector health before anything changes it, so the UI bar maximum matches the
		// starting health.
		this.maxHealth = this.health;
		this.deadOpacityMultiplyer /= this.deadFadeCount;
	}

	/// <summary>
	/// Sets the mesh's SkinnedMeshRenderer to one-bone skinning and lets it update while off
	/// screen. It is skipped when no mesh renderer is assigned.
	/// </summary>
	public virtual void Optimizations()
	{
		if (this.theMeshRenderer != null)
		{
			SkinnedMeshRenderer skinnedMeshRenderer = (SkinnedMeshRenderer)this.theMeshRenderer.GetComponent(typeof(SkinnedMeshRenderer));
			skinnedMeshRenderer.quality = SkinQuality.Bone1;
			skinnedMeshRenderer.updateWhenOffscreen = true;
		}
	}

	/// <summary>
	/// Connects the enemy to the scene and randomizes it. It finds the player, spawn manager, UI
	/// and speech objects by name, adjusts stats for the platform, starts the spawn clip, and
	/// destroys the enemy if a required reference is missing.
	/// </summary>
	public virtual void Start()
	{
		if (ImmunityEngine.buildForDesktops)
		{
			// The desktop ×3 is applied first, and the older-device multiplier below is applied
			// after it, so with both flags set the default 1 becomes 3 and then 6.
			this.AttackPower *= 3;
		}
		this.Optimizations();
		// The target, its transform and its damage receiver are looked up only when no target was
		// assigned; otherwise the assigned values are kept.
		if (this.theTarget == null)
		{
			this.theTarget = GameObject.Find("Player");
			if (this.theTarget != null)
			{
				this.theTargetTransform = this.theTarget.transform;
				this.targetDamageReciever = (DamageReciever)this.theTarget.GetComponent(typeof(DamageReciever));
			}
		}
		// The PlayerController is always read from the object named "Player", even when theTarget
		// is some other object.
		if (GameObject.Find("Player") != null)
		{
			this.thePlayerController = (PlayerController)GameObject.Find("Player").GetComponent(typeof(PlayerController));
		}
		if (GameObject.Find("SpawnManager") != null)
		{
			this.theSpawnManager = (SpawnManager)GameObject.Find("SpawnManager").GetComponent(typeof(SpawnManager));
		}
		if (GameObject.Find("The UI") != null)
		{
			this.theExtraUIController = (Extra_UI_Controller)GameObject.Find("The UI").GetComponent(typeof(Extra_UI_Controller));
		}
		if (this.theSpawnManager != null)
		{
			this.sceneDropOff = this.theSpawnManager.sceneDropOff;
		}
		if (GameObject.Find("Engine/Audio/Enemy Speech") != null)
		{
			this.audioSetup.enemySpeech = (EnemySpeech)GameObject.Find("Engine/Audio/Enemy Speech").GetComponent(typeof(EnemySpeech));
		}
		// Speed is randomized twice, here by up to 1 and below by up to randomMovement, so the
		// defaults give a speed between 3 and 4.5.
		this.movementSpeed += UnityEngine.Random.Range((float)0, 1f);
		this.theEnemy = base.gameObject.transform;
		this.thisDamageReciever = (DamageReciever)this.GetComponent(typeof(DamageReciever));
		this.backupDeadFadeCount = this.deadFadeCount;
		if (this.theSpawnManager != null && this.theSpawnManager.aiSceneDestroyProximity > 0 && !this.thisEnemyIsNeverTooFar)
		{
			this.proximityMargin = this.theSpawnManager.aiSceneDestroyProximity;
		}
		// With the default margin of 25, the enemy is removed at 30 units or more.
		this.destroyProximity = this.proximityMargin + 5;
		this.movementSpeed += UnityEngine.Random.Range((float)0, this.randomMovement);
		if (ImmunityEngine.usingOlderDevice)
		{
			// Bumping is turned off on older devices, but the desktop check further down turns it
			// back on, so desktop builds always bump.
			this.collideWithEnemies = false;
		}
		this.respawnHealth = this.health;
		// A random extra 0 to 0.25 s keeps many enemies from all running their bump checks on the
		// same frame.
		this.bumpUpdate += UnityEngine.Random.Range((float)0, 0.25f);
		if (this.useRandomSpawnScale)
		{
			float spawnScale = UnityEngine.Random.Range(this.transform.localScale.x / this.randomSpawnFactor, this.transform.localScale.x);
			Vector3 localScale = this.transform.localScale;
			localScale.x = spawnScale;
			localScale.y = spawnScale;
			localScale.z = spawnScale;
			this.transform.localScale = localScale;
		}
		// No spawn sound is played during the first 2 seconds of play time.
		if (this.audioSetup.isActive && this.audioSetup.delay <= 0 && !(Time.time <= 2))
		{
			this.PlayAISound(this.audioSetup.spawned);
		}
		// With no spawn clip the enemy can act at once; otherwise waitForSpawn holds back
		// movement, attacks and damage until Update sees the clip finish.
		if (this.animationSpawn == string.Empty)
		{
			this.waitForSpawn = false;
		}
		else
		{
			this.theAnimation.Play(this.animationSpawn);
			this.theAnimation.wrapMode = WrapMode.ClampForever;
			this.theAnimation[this.animationSpawn].speed = 1f;
			this.waitForSpawn = true;
		}
		if (ImmunityEngine.usingOlderDevice && this.multiplyAttackOnLegacyDevicesBy > 1)
		{
			this.AttackPower = (int)((float)this.AttackPower * this.multiplyAttackOnLegacyDevicesBy);
		}
		if (this.special.dazed.dazedSFX != null)
		{
			this.special.dazed.dazedSFX.SetActiveRecursively(false);
		}
		if (this.special.whirlwind.whirlwindSFX != null)
		{
			this.special.whirlwind.whirlwindSFX.active = false;
		}
		if (ImmunityEngine.buildForDesktops)
		{
			this.collideWithEnemies = true;
		}
		// If a required reference is missing, the enemy frees its renderer and shadow material
		// instances, destroys itself, and disables this component so Update never runs on it.
		if (this.theTarget == null || this.thePlayerController == null || this.theTargetTransform == null || this.targetDamageReciever == null || this.theController == null || this.movementSpeed == null || this.theEnemy == null)
		{
			print("AI_Controller_Simple Bugfix - Destroy Enemy At Start - Reference Not Found.");
			// Reading Renderer.material gives the renderer its own material instance, so those
			// instances are destroyed here along with the object.
			if (this.theMeshRenderer.material != null)
			{
				UnityEngine.Object.Destroy(this.theMeshRenderer.material);
			}
			if (this.theShadow.material != null)
			{
				UnityEngine.Object.Destroy(this.theShadow.material);
			}
			UnityEngine.Object.Destroy(this.gameObject);
			this.enabled = false;
		}
		if (this.actions.createTheseObjectsOnStart.Length > 0)
		{
			this.CreateTheseObjects(this.actions.createTheseObjectsOnStart);
		}
	}

	/// <summary>
	/// Kills the enemy from outside its own health logic. It drops a corpse with the same position,
	/// rotation and scale, adds focus, blocks audio and hands off to StartDestroy.
	/// </summary>
	public virtual void spawnKill()
	{
		this.killSwitch = true;
		if (this.theCorpse != null)
		{
			GameObject corpse = (GameObject)UnityEngine.Object.Instantiate(this.theCorpse, this.transform.position, this.transform.rotation);
			Vector3 corpseScale = corpse.transform.localScale;
			corpseScale.x = this.transform.localScale.x;
			corpseScale.y = this.transform.localScale.y;
			corpseScale.z = this.transform.localScale.z;
			corpse.transform.localScale = corpseScale;
		}
		// The plain bonus is given only on a newer device with a target named "Player"; every
		// other case gets three times the bonus.
		if (!ImmunityEngine.usingOlderDevice && this.theTarget.name == "Player")
		{
			this.thePlayerController.playerStats.focus += this.ninjaFocusBonus;
		}
		else
		{
			this.thePlayerController.playerStats.focus += this.ninjaFocusBonus * 3;
		}
		// Set before StartDestroy, so PlayAISound skips the death sound for this kill.
		this.audioSetup.blockAudio = true;
		this.StartDestroy();
	}

	/// <summary>
	/// Starts a fading death when the enemy is alive, has a death material and has a mesh renderer.
	/// In all other cases, including a second call during the fade, it destroys the object at once.
	/// </summary>
	public virtual void StartDestroy()
	{
		if (this.debug)
		{
			print("Enemy " + this.gameObject.name + " : OnDestroy Function Started");
		}
		if (this.audioSetup.isActive)
		{
			this.PlayAISound(this.audioSetup.death);
		}
		if (this.actions.createTheseObjectsOnDestroy.Length > 0)
		{
			this.CreateTheseObjects(this.actions.createTheseObjectsOnDestroy);
		}
		if (this.deathMode == 0 && this.deathMaterial != null && this.theMeshRenderer != null)
		{
			this.deathMode = 1;
			this.deadFadeCount = this.backupDeadFadeCount;
			// The controller is disabled only when recreateControllerOnRespawn is set; the push
			// code and the pause code in Update skip a disabled controller.
			if (this.theController != null && GetComponent(typeof(CharacterController)) != null && this.recreateControllerOnRespawn)
			{
				this.theController.enabled = false;
			}
			if (this.theMeshRenderer.material != null)
			{
				UnityEngine.Object.Destroy(this.theMeshRenderer.material);
				this.theMeshRenderer.material = this.deathMaterial;
				this.setupShaders(true);
				Color color_ = this.theMeshRenderer.material.color;
				color_.a = 1;
				this.theMeshRenderer.material.color = color_;
			}
			if (this.theShadow != null)
			{
				Color color_ = this.theShadow.material.color;
				color_.a = 1;
				this.theShadow.material.color = color_;
			}
			// During the fade the enemy ignores both melee and projectile damage; Respawn turns
			// damage back on.
			if (this.thisDamageReciever != null)
			{
				this.thisDamageReciever.ignoreMeleeDamage = true;
				this.thisDamageReciever.ignoreProjectiles = true;
			}
			if (!RuntimeServices.EqualityOperator(this.theAnimation, this.animationDie))
			{
				// Plays the death clip held on its last frame at animationDeathSpeed; Update keeps
				// asking for it every frame of the fade.
				this.theAnimation.CrossFade(this.animationDie);
				this.theAnimation.wrapMode = WrapMode.ClampForever;
				this.theAnimation[this.animationDie].speed = this.animationDeathSpeed;
			}
		}
		else
		{
			if (this.theMeshRenderer != null && this.theMeshRenderer.material != null)
			{
				UnityEngine.Object.Destroy(this.theMeshRenderer.material);
			}
			if (this.theShadow != null && this.theShadow.material != null)
			{
				UnityEngine.Object.Destroy(this.theShadow.material);
			}
			UnityEngine.Object.Destroy(this.gameObject);
			if (this.debug)
			{
				print("Enemy " + this.gameObject.name + " : destroyed! - At OnDestroy");
			}
		}
	}

	/// <summary>
	/// Runs at the end of the death fade. It brings the enemy back at a spawn location with its
	/// starting health, materials and controller restored. It destroys the enemy instead if it is
	/// not in deathMode 2, lacks a respawn location, death material or mesh renderer, or its spawn
	/// point is near its limit.
	/// </summary>
	public virtual void Respawn()
	{
		if (this.deathMode == 2 && this.autoRespawnLocation != null && this.deathMaterial != null && this.theMeshRenderer != null)
		{
			if (this.actions.createTheseObjectsOnRespawn.Length > 0)
			{
				this.CreateTheseObjects(this.actions.createTheseObjectsOnRespawn);
			}
			if (this.audioSetup.blockAudio)
			{
				this.audioSetup.blockAudio = false;
			}
			this.isHit = false;
			if (this.parentSpawnPoint != null && !RuntimeServices.EqualityOperator(SpawnManager.currentBufferCount, null))
			{
				// Destroys the enemy when the spawn point's remaining allowance is below the
				// buffer count. With a limit of 20, 18 created and a buffer of 3, 2 < 3 and the
				// enemy is destroyed; with a buffer of 2 it respawns and enemiesCreated becomes
				// 19.
				if (this.parentSpawnPoint.destroyPointWhenEnemiesReach - this.parentSpawnPoint.enemiesCreated < SpawnManager.currentBufferCount)
				{
					if (this.debug)
					{
						print("Enemy " + this.gameObject.name + " (function Respawn) : destroyed - SpawnPoint At Limit!");
					}
					UnityEngine.Object.Destroy(this.theMeshRenderer.material);
					if (this.theShadow != null)
					{
						UnityEngine.Object.Destroy(this.theShadow.material);
					}
					UnityEngine.Object.Destroy(this.gameObject);
					return;
				}
				else
				{
					this.parentSpawnPoint.enemiesCreated++;
				}
			}
			// Frees the death material instance, puts the standard material back and switches to
			// the opaque shader at full alpha.
			if (this.theMeshRenderer.material != null)
			{
				UnityEngine.Object.Destroy(this.theMeshRenderer.material);
				this.theMeshRenderer.material = this.standardMaterial;
				this.setupShaders(false);
				Color color_ = this.theMeshRenderer.material.color;
				color_.a = 1;
				this.theMeshRenderer.material.color = color_;
			}
			if (this.theShadow != null)
			{
				Color color_ = this.theShadow.material.color;
				color_.a = 1;
				this.theShadow.material.color = color_;
			}
			if (this.thisDamageReciever != null)
			{
				this.thisDamageReciever.ignoreMeleeDamage = false;
				this.thisDamageReciever.ignoreProjectiles = false;
			}
			if (!this.theController.enabled)
			{
				this.theController.enabled = true;
			}
			this.theAnimation.CrossFade(this.animationIdle);
			this.theAnimation.wrapMode = WrapMode.Loop;
			// A new location from the spawn point is used when one is given; otherwise the enemy
			// reappears at its previous autoRespawnLocation.
			Transform newSpawnLocation = null;
			if (this.parentSpawnPoint != null)
			{
				newSpawnLocation = this.parentSpawnPoint.GetNewSpawnLocation();
			}
			if (newSpawnLocation != null)
			{
				this.autoRespawnLocation = newSpawnLocation;
			}
			// Creates the spawn point's creation effect at the respawn spot; the new object is not
			// kept.
			if (this.parentSpawnPoint != null && this.parentSpawnPoint.creationPrefab != null)
			{
				GameObject creationThing = (GameObject)UnityEngine.Object.Instantiate(this.parentSpawnPoint.creationPrefab, this.autoRespawnLocation.position, this.autoRespawnLocation.rotation);
			}
			this.theEnemy.position = this.autoRespawnLocation.position;
			// Health goes back to the value saved in Start. The death and attack flags are
			// cleared, and deathMode 0 lets the main behavior in Update run again.
			this.health = this.respawnHealth;
			this.killSwitch = false;
			this.enemyKilledFlag = false;
			this.dead = false;
			this.isAttacking = false;
			this.deathMode = 0;
			if (this.animationSpawn == string.Empty)
			{
				this.waitForSpawn = false;
			}
			else
			{
				this.theAnimation.Play(this.animationSpawn);
				this.theAnimation.wrapMode = WrapMode.ClampForever;
				this.theAnimation[this.animationSpawn].speed = 1f;
				this.waitForSpawn = true;
			}
			if (this.audioSetup.isActive && this.audioSetup.delay <= 0)
			{
				this.PlayAISound(this.audioSetup.spawned);
			}
		}
		else
		{
			UnityEngine.Object.Destroy(this.theMeshRenderer.material);
			if (this.theShadow != null)
			{
				UnityEngine.Object.Destroy(this.theShadow.material);
			}
			if (this.debug)
			{
				print("Enemy " + this.gameObject.name + " (function Respawn) : destroyed - At Respawn!");
			}
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Runs the per-frame state machine in a fixed order. It updates the UI bar, audio delay and
	/// knockback, then ends the spawn clip and ticks the special-ability timer. Next it runs the
	/// main chase, attack and death logic, but only when the game is not paused, the enemy is
	/// alive, it is not spawning and no special is running. Last come the death fade and the dazed
	/// and whirlwind specials.
	/// </summary>
	public virtual void Update()
	{
		if (this.theExtraUIController != null && this.UI.use != UI_Bar_Choice.NONE)
		{
			this.UI_Link();
		}
		if (this.audioSetup.isActive && this.audioSetup.delay > 0)
		{
			this.audioSetup.delay -= Time.deltaTime;
		}
		// Knockback speed is direction × strength × remaining time. With strength 10 and time 0.5
		// the enemy moves at about 5 units/s, slowing to 0 as time runs out. pushedThisFrame stops
		// normal walking while this happens.
		if (this.push.canBePushed)
		{
			if (this.push.time > 0)
			{
				this.push.time -= Time.deltaTime;
				if (this.theController != null && this.theController.enabled)
				{
					this.theController.SimpleMove(this.push.direction * this.push.strength * this.push.time);
					this.push.pushedThisFrame = true;
				}
				else
				{
					this.push.pushedThisFrame = false;
				}
			}
			else
			{
				this.push.pushedThisFrame = false;
			}
		}
		else
		{
			this.push.pushedThisFrame = false;
		}
		// Once the spawn clip reaches its end, the enemy switches to idle and may start acting.
		if (this.waitForSpawn && this.theAnimation[this.animationSpawn] != null && !(this.theAnimation[this.animationSpawn].normalizedTime < 1f))
		{
			this.theAnimation.Play(this.animationIdle);
			this.theAnimation.wrapMode = WrapMode.Loop;
			this.theAnimation[this.animationIdle].speed = 1f;
			this.waitForSpawn = false;
		}
		// Counts down to the next special; at zero it starts the whirlwind if that is usable.
		// Otherwise the countdown stays at 0 and this check repeats every frame.
		if (this.special.isActive && !this.special.currentlyActive && this.health > 0)
		{
			if (this.special.countdown > 0)
			{
				this.special.countdown -= Time.deltaTime;
			}
			else
			{
				this.special.countdown = 0;
				if (this.special.whirlwind.isUsable)
				{
					this.special.whirlwind.isActive = true;
					this.special.whirlwind.countdown = this.special.whirlwind.duration;
				}
			}
		}
		if (!ImmunityEngine.pauseGame && this.deathMode == 0 && !this.waitForSpawn && !this.special.currentlyActive)
		{
			// Fetches the controller again if the cached reference has been lost.
			if (this.theController == null && GetComponent(typeof(CharacterController)) != null)
			{
				this.theController = (CharacterController)GetComponent(typeof(CharacterController));
			}
			if (this.parentSpawnPoint != null && !this.hasSpawnPoint)
			{
				this.hasSpawnPoint = true;
			}
			if (this.hasSpawnPoint && this.parentSpawnPoint == null)
			{
				this.health = 0;
			}
			// When health reaches zero and the enemy has a spawn point, the point is told once
			// through enemyKilledFlag, and this branch does not call StartDestroy itself. Without
			// a spawn point, the enemy drops a corpse, adds focus and starts its own destruction.
			if (this.health <= 0 && !this.dead || this.health <= 0 && this.currentAnimation != this.animationDie && !this.killSwitch)
			{
				if (this.parentSpawnPoint != null)
				{
					if (!this.enemyKilledFlag)
					{
						this.parentSpawnPoint.EnemyKilled(this);
						this.enemyKilledFlag = true;
					}
				}
				else
				{
					this.killSwitch = true;
					if (this.theCorpse != null)
					{
						GameObject corpse = (GameObject)UnityEngine.Object.Instantiate(this.theCorpse, this.transform.position, this.transform.rotation);
						Vector3 corpseScale = corpse.transform.localScale;
						corpseScale.x = this.transform.localScale.x;
						corpseScale.y = this.transform.localScale.y;
						corpseScale.z = this.transform.localScale.z;
						corpse.transform.localScale = corpseScale;
					}
					// Here an older device doubles the bonus, while spawnKill uses a factor of 3.
					if (!ImmunityEngine.usingOlderDevice)
					{
						this.thePlayerController.playerStats.focus += this.ninjaFocusBonus;
					}
					else
					{
						this.thePlayerController.playerStats.focus += this.ninjaFocusBonus * 2;
					}
					this.StartDestroy();
				}
			}
			// Everything below runs only while the enemy has health.
			if (this.health > 0 && !this.dead)
			{
				if (this.damageCooldown > 0)
				{
					this.damageCooldown -= Time.deltaTime;
				}
				// Runs on two of every three values of ImmunityEngine.count. It sets
				// currentAnimation to the name of the state with the highest weight. If no state
				// has a weight above 0, animState and currentAnimation keep their last values.
				if (ImmunityEngine.count % 3 != 0 && !this.dead && this.theAnimation != null)
				{
					this.largestWeight = 0;
					IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.theAnimation);
					while (enumerator.MoveNext())
					{
						object obj = enumerator.Current;
						if (!(obj is AnimationState))
						{
							obj = RuntimeServices.Coerce(obj, typeof(AnimationState));
						}
						AnimationState animationState = (AnimationState)obj;
						if (animationState != null && animationState.weight > this.largestWeight)
						{
							this.largestWeight = animationState.weight;
							UnityRuntimeServices.Update(enumerator, animationState);
							this.animState = animationState;
							UnityRuntimeServices.Update(enumerator, animationState);
						}
					}
					if (this.animState != null && this.animState.name != null)
					{
						this.currentAnimation = this.animState.name;
					}
				}
				// Re-aims at the target every movementUpdate seconds. Zeroing the x and z parts of
				// the rotation keeps only the turn about the vertical axis, so the enemy does not
				// tilt toward the target.
				if (this.movementUpdateCounter <= 0)
				{
					this.movementUpdateCounter = this.movementUpdate;
					this.transform.LookAt(this.theTargetTransform);
					Quaternion quaternion_ = this.transform.rotation;
					quaternion_.x = 0;
					this.transform.rotation = quaternion_;
					Quaternion quaternion_2 = this.transform.rotation;
					quaternion_2.z = 0;
					this.transform.rotation = quaternion_2;
				}
				else
				{
					this.movementUpdateCounter -= Time.deltaTime;
				}
				this.theDistance = Vector3.Distance(this.transform.position, this.theTarget.transform.position);
				// StartDestroy may only start the fade, so the rest of this frame's logic still
				// runs.
				if (this.theDistance >= this.destroyProximity && !this.thisEnemyIsNeverTooFar)
				{
					this.audioSetup.blockAudio = true;
					this.StartDestroy();
				}
				// Sorts the distance into three bands. With the defaults of 25 and 2.5, a distance
				// of 10 means chase, 2 means attack, and 26 means idle.
				if (!(this.theDistance > this.proximityMargin) && !(this.theDistance <= this.attackpriximity))
				{
					this.targetInProximity = true;
					this.targetInAttackProximity = false;
				}
				else if (!(this.theDistance > this.proximityMargin) && !(this.theDistance > this.attackpriximity))
				{
					this.targetInProximity = true;
					this.targetInAttackProximity = true;
				}
				else
				{
					this.targetInProximity = false;
					this.targetInAttackProximity = false;
					if (this.currentAnimation != this.animationIdle)
					{
						this.theAnimation.CrossFade(this.animationIdle);
						this.theAnimation.wrapMode = WrapMode.Loop;
						this.theAnimation[this.animationIdle].speed = 1f;
					}
				}
				// Walks forward along its facing at movementSpeed, but not while attacking or
				// being pushed, and switches to the walk clip when needed.
				if (this.targetInProximity && !this.targetInAttackProximity && this.theController != null && !this.isAttacking && !this.push.pushedThisFrame)
				{
					this.theController.SimpleMove(this.transform.TransformDirection(Vector3.forward) * this.movementSpeed);
					if (this.currentAnimation != this.animationWalk && !this.isAttacking)
					{
						this.theAnimation.CrossFade(this.animationWalk);
						this.theAnimation.wrapMode = WrapMode.Loop;
						this.theAnimation[this.animationWalk].speed = this.animationWalkSpeed;
					}
				}
				// Bump checks run only while chasing, and only when the bump timer has run out;
				// otherwise the timer counts down below.
				if (this.targetInProximity && !this.targetInAttackProximity && this.collideWithEnemies && this.bumpUpdateCounter <= 0)
				{
					if (RuntimeServices.EqualityOperator(typeof(SpawnManager), null) || RuntimeServices.EqualityOperator(SpawnManager.enemies, null))
					{
						this.theEnemies = GameObject.FindGameObjectsWithTag("Enemy");
					}
					else
					{
						this.theEnemies = SpawnManager.enemies;
					}
					if (!RuntimeServices.EqualityOperator(this.theEnemies, null) && this.theEnemies.Length >= 2)
					{
						int i = 0;
						while (i < this.theEnemies.Length)
						{
							if (this.theEnemies[i] != null && this.theEnemies[i] != this.gameObject)
							{
								this.bumpDistance = Vector3.Distance(this.transform.position, this.theEnemies[i].transform.position);
								// Negating the y part of a turn-only rotation mirrors the heading,
								// so a yaw of 30° becomes -30°. Each nearby enemy flips it once,
								// so two enemies close by leave the heading unchanged.
								if (!(this.bumpDistance > this.bumpProximity))
								{
									float a = this.transform.rotation.y * -1;
									Quaternion quaternion_3 = this.transform.rotation;
									quaternion_3.y = a;
									this.transform.rotation = quaternion_3;
								}
							}
							i++;
						}
					}
					this.bumpUpdateCounter = this.bumpUpdate;
				}
				else if (this.collideWithEnemies && this.bumpUpdateCounter > 0)
				{
					this.bumpUpdateCounter -= Time.deltaTime;
				}
				// Starts an attack with a random clip once the target is within attack range, no
				// attack is playing and the cooldown has expired.
				if (this.canAttack && this.targetInProximity && this.targetInAttackProximity && this.animationAttacks.Length > 0 && !this.isAttacking && this.attackDelayCounter <= 0)
				{
					this.isAttacking = true;
					this.sentAttack = false;
					// The cooldown is set now but only counts down while no attack is playing, so
					// the delay starts when the attack clip ends.
					this.attackDelayCounter = this.attackDelay;
					this.animationAttack = this.animationAttacks[UnityEngine.Random.Range(0, this.animationAttacks.Length)];
					this.theAnimation.CrossFade(this.animationAttack);
					this.theAnimation.wrapMode = WrapMode.Loop;
					this.theAnimation[this.animationAttack].speed = this.animationAttackSpeed;
				}
				if (this.attackDelayCounter > 0 && !this.isAttacking)
				{
					this.attackDelayCounter -= Time.deltaTime;
				}
				// Damage is sent once, when the attack clip reaches 60% of its length.
				if (this.theAnimation[this.animationAttack] != null && !(this.theAnimation[this.animationAttack].normalizedTime < 0.6f) && this.isAttacking && !this.sentAttack)
				{
					this.sentAttack = true;
					this.targetDamageReciever.transferDamage((float)this.AttackPower, this.transform, false, (float)0, (float)0);
					if (this.audioSetup.isActive && this.audioSetup.delay <= 0)
					{
						this.PlayAISound(this.audioSetup.attacking);
					}
				}
				if (this.theAnimation[this.animationAttack] != null && !(this.theAnimation[this.animationAttack].normalizedTime < 1f) && this.isAttacking)
				{
					this.isAttacking = false;
					this.theAnimation.CrossFade(this.animationIdle);
					this.theAnimation.wrapMode = WrapMode.Loop;
					this.theAnimation[this.animationIdle].speed = 1f;
				}
			}
			// When the hit clip ends, the enemy goes back to idle and cancels any attack. An
			// attack whose damage had not been sent yet sends none.
			if (this.theAnimation[this.animationHit] != null && !(this.theAnimation[this.animationHit].normalizedTime < 1f) && this.isHit)
			{
				this.isHit = false;
				this.isAttacking = false;
				this.sentAttack = false;
				this.theAnimation.CrossFade(this.animationIdle);
				this.theAnimation.wrapMode = WrapMode.Loop;
				this.theAnimation[this.animationIdle].speed = 1f;
			}
			if (this.transform.position.y < this.sceneDropOff)
			{
				this.StartDestroy();
			}
		}
		else if (ImmunityEngine.pauseGame && this.theController != null && this.theController.enabled)
		{
			// While paused, the enemy is still pushed downward at 2 units/s so it keeps settling
			// onto the ground.
			this.theController.SimpleMove(this.transform.TransformDirection(Vector3.up * -1) * 2);
		}
		// During the fade the mesh loses deadOpacityMultiplyer of alpha every frame, and the
		// shadow loses 0.015. With the default step of 0.006, reaching 0.015 takes about 164
		// frames, roughly 2.7 s at 60 fps. The fade ends at that point or when deadFadeCount runs
		// out, whichever comes first.
		if (this.deathMode == 1)
		{
			if (this.animationDie != string.Empty)
			{
				this.theAnimation.CrossFade(this.animationDie);
				this.theAnimation.wrapMode = WrapMode.ClampForever;
				this.theAnimation[this.animationDie].speed = this.animationDeathSpeed;
			}
			if (this.deadFadeCount > 0)
			{
				this.deadFadeCount -= Time.deltaTime;
				if (this.theMeshRenderer != null)
				{
					float a = this.theMeshRenderer.material.color.a - this.deadOpacityMultiplyer;
					Color color_ = this.theMeshRenderer.material.color;
					color_.a = a;
					this.theMeshRenderer.material.color = color_;
				}
				if (this.theShadow != null && RuntimeServices.EqualityOperator(this.theShadow.material.color.a, null) == false)
				{
					float a = this.theShadow.material.color.a - 0.015f;
					Color color_ = this.theShadow.material.color;
					color_.a = a;
					this.theShadow.material.color = color_;
				}
			}
			if (this.theMeshRenderer.material.color.a <= 0.015f)
			{
				this.deadFadeCount = 0;
			}
			// Alpha is restored to 1 and deathMode is set to 2 before Respawn, which either resets
			// the enemy or destroys it.
			if (this.deadFadeCount <= 0)
			{
				Color color_ = this.theMeshRenderer.material.color;
				color_.a = 1;
				this.theMeshRenderer.material.color = color_;
				this.deathMode = 2;
				this.Respawn();
			}
		}
		// While the daze timer runs, the enemy loops the daze clip and the main behavior is held
		// off through currentlyActive. A hit clip plays until it ends and then the daze clip
		// resumes. The damage cooldown keeps ticking so hits can land.
		if (this.special.dazed.isUsable && this.special.dazed.isActive && !this.waitForSpawn && !ImmunityEngine.pauseGame)
		{
			if (this.special.dazed.countdown > 0)
			{
				this.special.dazed.countdown -= Time.deltaTime;
				if (this.special.dazed.dazedSFX != null)
				{
					this.special.dazed.dazedSFX.SetActiveRecursively(true);
				}
				this.special.currentlyActive = true;
				if (this.special.dazed.dazeAnimation != string.Empty && !this.isHit)
				{
					this.theAnimation.CrossFade(this.special.dazed.dazeAnimation);
					this.theAnimation.wrapMode = WrapMode.Loop;
					this.theAnimation[this.special.dazed.dazeAnimation].speed = 1f;
				}
				if (this.special.dazed.dazeAnimation != string.Empty && this.theAnimation[this.animationHit] != null && !(this.theAnimation[this.animationHit].normalizedTime < 1f) && this.isHit)
				{
					this.isHit = false;
					this.isAttacking = false;
					this.sentAttack = false;
					this.theAnimation.CrossFade(this.special.dazed.dazeAnimation);
					this.theAnimation.wrapMode = WrapMode.Loop;
					this.theAnimation[this.special.dazed.dazeAnimation].speed = 1f;
				}
				if (this.damageCooldown > 0)
				{
					this.damageCooldown -= Time.deltaTime;
				}
			}
			else
			{
				// When the daze ends, the enemy clears its effects and flags, returns to idle and
				// restarts the special timer.
				this.special.dazed.countdown = 0;
				if (this.special.dazed.dazedSFX != null)
				{
					this.special.dazed.dazedSFX.SetActiveRecursively(false);
				}
				this.special.currentlyActive = false;
				this.isHit = false;
				this.isAttacking = false;
				this.sentAttack = false;
				this.theAnimation.CrossFade(this.animationIdle);
				this.theAnimation.wrapMode = WrapMode.Loop;
				this.theAnimation[this.animationIdle].speed = 1f;
				this.special.dazed.isActive = false;
				this.special.countdown = this.special.performSpecialEveryXsecs;
			}
		}
		// While the whirlwind timer runs, the enemy moves forward at movementSpeed and damages the
		// target once every attackDelay seconds whenever it is closer than attackpriximity.
		// InflictDamage ignores all hits while this is active.
		if (this.special.whirlwind.isUsable && this.special.whirlwind.isActive && !this.waitForSpawn && !ImmunityEngine.pauseGame)
		{
			if (this.special.whirlwind.countdown > 0)
			{
				this.special.whirlwind.countdown -= Time.deltaTime;
				if (this.special.whirlwind.whirlwindSFX != null)
				{
					this.special.whirlwind.whirlwindSFX.SetActiveRecursively(true);
				}
				if (this.special.whirlwind.whirlwindAudio != null && !this.special.whirlwind.whirlwindAudio.isPlaying)
				{
					this.special.whirlwind.whirlwindAudio.Play();
				}
				this.special.currentlyActive = true;
				if (this.special.whirlwind.whirlwindAnimation != string.Empty)
				{
					this.theAnimation.CrossFade(this.special.whirlwind.whirlwindAnimation);
					this.theAnimation.wrapMode = WrapMode.Loop;
					this.theAnimation[this.special.whirlwind.whirlwindAnimation].speed = this.special.whirlwind.animationSpeed;
				}
				this.theController.SimpleMove(this.transform.TransformDirection(Vector3.forward) * this.movementSpeed);
				this.theDistance = Vector3.Distance(this.transform.position, this.theTarget.transform.position);
				if (this.attackDelayCounter <= 0 && !(this.theDistance >= this.attackpriximity))
				{
					this.attackDelayCounter = this.attackDelay;
					this.targetDamageReciever.transferDamage((float)this.AttackPower, this.transform, false, (float)0, (float)0);
				}
				if (this.attackDelayCounter > 0)
				{
					this.attackDelayCounter -= Time.deltaTime;
				}
				if (this.damageCooldown > 0)
				{
					this.damageCooldown -= Time.deltaTime;
				}
			}
			else
			{
				this.special.whirlwind.countdown = 0;
				if (this.special.whirlwind.whirlwindSFX != null)
				{
					this.special.whirlwind.whirlwindSFX.SetActiveRecursively(false);
				}
				if (this.special.whirlwind.whirlwindAudio != null)
				{
					this.special.whirlwind.whirlwindAudio.Stop();
				}
				this.isHit = false;
				this.isAttacking = false;
				this.sentAttack = false;
				this.theAnimation.CrossFade(this.animationIdle);
				this.theAnimation.wrapMode = WrapMode.Loop;
				this.theAnimation[this.animationIdle].speed = 1f;
				// The whirlwind either leads into a daze of dazeCount seconds, keeping
				// currentlyActive set, or ends fully and restarts the special timer.
				if (this.special.whirlwind.getDazedAfter)
				{
					this.special.whirlwind.isActive = false;
					this.special.dazed.isActive = true;
					this.special.dazed.countdown = this.special.whirlwind.dazeCount;
				}
				else
				{
					this.special.currentlyActive = false;
					this.special.whirlwind.isActive = false;
					this.special.countdown = this.special.performSpecialEveryXsecs;
				}
			}
		}
	}

	/// <summary>
	/// Plays one random sound from the given library through EnemySpeech. Nothing plays when audio
	/// is off or blocked, no speech object was found, the library is empty, or an earlier sound's
	/// delay is still running.
	/// </summary>
	public virtual void PlayAISound(AI_Controller_Simple_EnemyAudio_Sound[] theLibrary)
	{
		if (this.audioSetup.isActive && !this.audioSetup.blockAudio && this.audioSetup.enemySpeech != null && !RuntimeServices.EqualityOperator(theLibrary, null) && theLibrary.Length > 0 && this.audioSetup.delay <= 0)
		{
			// The float Range gives a value from 1 to Length + 0.4, which becomes an index from 0
			// to Length - 1. With 3 entries the odds are about 1/2.4, 1/2.4 and 0.4/2.4, so the
			// last entry is picked least often.
			int soundIndex = (int)UnityEngine.Random.Range(1, theLibrary.Length + 0.4f) - 1;
			if (this.debug)
			{
				print((((this.gameObject.name + "PlayAISound randomSelect: " + soundIndex) + " path: ") + theLibrary[soundIndex].soundPath));
			}
			// The chosen sound's delay holds off other sounds until Update has counted it down.
			this.audioSetup.delay = theLibrary[soundIndex].delay;
			if (!this.audioSetup.useBossChannel)
			{
				EnemySpeech.Play(theLibrary[soundIndex].soundPath, theLibrary[soundIndex].volume, theLibrary[soundIndex].pitch);
			}
			else
			{
				EnemySpeech.BossPlay(theLibrary[soundIndex].soundPath, theLibrary[soundIndex].volume, theLibrary[soundIndex].pitch);
			}
		}
	}

	/// <summary>
	/// Creates a copy of the template prefab, copies the on/off switch and the four sound libraries
	/// from its AudioSetup, then destroys the copy. A template without AudioSetup is destroyed
	/// unchanged.
	/// </summary>
	public virtual void LoadAudioTemplate()
	{
		if (this.audioSetup.useAudioTemplate != null)
		{
			GameObject templateObject = (GameObject)UnityEngine.Object.Instantiate(this.audioSetup.useAudioTemplate);
			if ((AudioSetup)templateObject.GetComponent(typeof(AudioSetup)) == null)
			{
				UnityEngine.Object.Destroy(templateObject);
			}
			else
			{
				AudioSetup templateSetup = (AudioSetup)templateObject.GetComponent(typeof(AudioSetup));
				this.audioSetup.isActive = templateSetup.audioSetup.isActive;
				this.audioSetup.spawned = templateSetup.audioSetup.spawned;
				this.audioSetup.attacking = templateSetup.audioSetup.attacking;
				this.audioSetup.gettingHit = templateSetup.audioSetup.gettingHit;
				this.audioSetup.death = templateSetup.audioSetup.death;
				UnityEngine.Object.Destroy(templateObject);
			}
		}
	}

	/// <summary>
	/// Fills the chosen extra UI bar from this enemy. The bar shows while health is above 0, and
	/// when linked it tracks health from 0 to maxHealth. Update calls this only when use is not
	/// NONE.
	/// </summary>
	public virtual void UI_Link()
	{
		ExtraUISetup extraUISetup = null;
		if (this.UI.use == UI_Bar_Choice.BAR_A)
		{
			extraUISetup = this.theExtraUIController.barA;
		}
		else if (this.UI.use == UI_Bar_Choice.BAR_B)
		{
			extraUISetup = this.theExtraUIController.barB;
		}
		else if (this.UI.use == UI_Bar_Choice.BAR_C)
		{
			extraUISetup = this.theExtraUIController.barC;
		}
		if (this.health > 0)
		{
			extraUISetup.isActive = true;
		}
		else
		{
			extraUISetup.isActive = false;
		}
		extraUISetup.barMode = this.UI.style;
		extraUISetup.subtitle = this.UI.title;
		if (this.UI.linkHealth)
		{
			extraUISetup.currentValue = this.health;
			extraUISetup.minValue = 0;
			extraUISetup.maxValue = this.maxHealth;
			// The divider is one fiftieth of maxHealth, so a maximum of 5 gives 0.1.
			extraUISetup.standardDivider = (float)this.maxHealth * 1f / 50f;
		}
	}

	/// <summary>
	/// Creates each listed prefab at its own location, or at this enemy's transform when no
	/// location is set. Entries with no prefab are skipped, and the new objects are not kept.
	/// </summary>
	public virtual void CreateTheseObjects(DS_ObjectCreation[] createTheseObjects)
	{
		if (createTheseObjects.Length > 0)
		{
			for (int i = 0; i < createTheseObjects.Length; i++)
			{
				if (createTheseObjects[i].createObject != null)
				{
					Transform theCreateLocation = this.transform;
					if (createTheseObjects[i].createLocation != null)
					{
						theCreateLocation = createTheseObjects[i].createLocation;
					}
					GameObject createdObject = (GameObject)UnityEngine.Object.Instantiate(createTheseObjects[i].createObject, theCreateLocation.position, theCreateLocation.rotation);
				}
			}
		}
	}

	/// <summary>
	/// Sets the shader and tint of the mesh renderer's sharedMaterial, so every renderer using that
	/// material asset changes too. Desktop builds use a white tint with Diffuse, the custom shader
	/// or Transparent/Diffuse. Other builds use a 0.5 grey tint with the vertex-colored shaders.
	/// Alpha is always set to 1.
	/// </summary>
	public virtual void setupShaders(bool transparent)
	{
		if (!transparent)
		{
			if (ImmunityEngine.buildForDesktops)
			{
				if (this.useThisShaderInstead == string.Empty)
				{
					this.theMeshRenderer.sharedMaterial.shader = Shader.Find("Diffuse");
				}
				else
				{
					this.theMeshRenderer.sharedMaterial.shader = Shader.Find(this.useThisShaderInstead);
				}
				// Color is a value type, so each channel is set by reading the color, changing one
				// field and assigning it back.
				Color color_ = this.theMeshRenderer.sharedMaterial.color;
				color_.a = 1f;
				this.theMeshRenderer.sharedMaterial.color = color_;
				Color color_2 = this.theMeshRenderer.sharedMaterial.color;
				color_2.r = 1;
				this.theMeshRenderer.sharedMaterial.color = color_2;
				Color color_3 = this.theMeshRenderer.sharedMaterial.color;
				color_3.g = 1;
				this.theMeshRenderer.sharedMaterial.color = color_3;
				Color color_4 = this.theMeshRenderer.sharedMaterial.color;
				color_4.b = 1;
				this.theMeshRenderer.sharedMaterial.color = color_4;
			}
			else
			{
				this.theMeshRenderer.sharedMaterial.shader = Shader.Find("iPhone/Vertex Colored");
				Color color_ = this.theMeshRenderer.sharedMaterial.color;
				color_.a = 1f;
				this.theMeshRenderer.sharedMaterial.color = color_;
				Color color_2 = this.theMeshRenderer.sharedMaterial.color;
				color_2.r = 0.5f;
				this.theMeshRenderer.sharedMaterial.color = color_2;
				Color color_3 = this.theMeshRenderer.sharedMaterial.color;
				color_3.g = 0.5f;
				this.theMeshRenderer.sharedMaterial.color = color_3;
				Color color_4 = this.theMeshRenderer.sharedMaterial.color;
				color_4.b = 0.5f;
				this.theMeshRenderer.sharedMaterial.color = color_4;
			}
		}
		else if (ImmunityEngine.buildForDesktops)
		{
			this.theMeshRenderer.sharedMaterial.shader = Shader.Find("Transparent/Diffuse");
			Color color_ = this.theMeshRenderer.sharedMaterial.color;
			color_.a = 1f;
			this.theMeshRenderer.sharedMaterial.color = color_;
			Color color_2 = this.theMeshRenderer.sharedMaterial.color;
			color_2.r = 1;
			this.theMeshRenderer.sharedMaterial.color = color_2;
			Color color_3 = this.theMeshRenderer.sharedMaterial.color;
			color_3.g = 1;
			this.theMeshRenderer.sharedMaterial.color = color_3;
			Color color_4 = this.theMeshRenderer.sharedMaterial.color;
			color_4.b = 1;
			this.theMeshRenderer.sharedMaterial.color = color_4;
		}
		else
		{
			this.theMeshRenderer.sharedMaterial.shader = Shader.Find("iPhone/Transparent/Vertex Color");
			Color color_ = this.theMeshRenderer.sharedMaterial.color;
			color_.a = 1f;
			this.theMeshRenderer.sharedMaterial.color = color_;
			Color color_2 = this.theMeshRenderer.sharedMaterial.color;
			color_2.r = 0.5f;
			this.theMeshRenderer.sharedMaterial.color = color_2;
			Color color_3 = this.theMeshRenderer.sharedMaterial.color;
			color_3.g = 0.5f;
			this.theMeshRenderer.sharedMaterial.color = color_3;
			Color color_4 = this.theMeshRenderer.sharedMaterial.color;
			color_4.b = 0.5f;
			this.theMeshRenderer.sharedMaterial.color = color_4;
		}
	}
}
