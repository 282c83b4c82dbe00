/*
 * Drives one enemy through a spawn, chase, attack, die and respawn cycle, using Unity's legacy
 * Animation component and a CharacterController. Start looks up scene objects by name and destroys
 * the enemy if any required reference is missing. While the game is unpaused, the enemy is alive
 * (deathMode 0) and the spawn clip has finished, Update turns it toward the target, walks it into
 * attack range and plays a random attack clip, which deals damage once per attack. Death goes
 * through StartDestroy, which either starts a fade with the death material or destroys the object.
 * When the fade ends, Update calls Respawn, which resets the enemy at a spawn location or destroys
 * it. Health, the cooldown counters and waitForSpawn are shared by InflictDamage, Update and
 * Respawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class AI_Controller_Minotaur : MonoBehaviour
{
	public Boolean debug;
	public Animation theAnimation;
	public Transform theMesh;
	public Renderer theShadow;
	public Renderer theMeshRenderer;
	public SpawnPoint parentSpawnPoint;
	public Boolean hasSpawnPoint;
	public Boolean killSwitch;
	public Material standardMaterial;
	public Material deathMaterial;
	public Material shadowMaterial;
	public DamageReciever thisDamageReciever;
	public Boolean recreateControllerOnRespawn = true;
	/// <summary>
	/// Death phase: 0 means alive, 1 means the death material is fading (set by StartDestroy), and
	/// 2 means the fade is done and Respawn has been called. Respawn sets it back to 0.
	/// </summary>
	int deathMode;
	/// <summary>
	/// Length of the death fade in seconds. Awake divides deadOpacityMultiplyer by it, so the fade
	/// step and this countdown both depend on the inspector value.
	/// </summary>
	public float deadFadeCount = 3f;
	/// <summary>
	/// Copy of the fade length taken in Start. StartDestroy restores the countdown from it, because
	/// the previous fade ran deadFadeCount down to 0.
	/// </summary>
	float backupDeadFadeCount = 3f;
	/// <summary>
	/// Alpha removed from the mesh material on each frame of the fade. With the defaults, Awake
	/// turns 0.018 into 0.018 / 3 = 0.006 per frame.
	/// </summary>
	float deadOpacityMultiplyer = 0.018f;
	Extra_UI_Controller theExtraUIController;
	Transform theEnemy;
	public GameObject theTarget;
	public Transform theTargetTransform;
	public DamageReciever targetDamageReciever;
	CharacterController theController;
	PlayerController thePlayerController;
	SpawnManager theSpawnManager;
	public float movementUpdate = 0.25f;
	/// <summary>
	/// Counts down to the next LookAt retarget in Update. While it is above 0 the enemy keeps its
	/// current heading.
	/// </summary>
	float movementUpdateCounter;
	/// <summary>
	/// Upper bound of the random speed Start adds on top of its fixed 0 to 1 bonus.
	/// </summary>
	public float randomMovement = 0.5f;
	public Boolean collideWithEnemies;
	GameObject[] theEnemies;
	/// <summary>
	/// Distance to the enemy currently being checked in the bump pass. It is compared with
	/// bumpProximity.
	/// </summary>
	float bumpDistance;
	public float bumpProximity = 1f;
	public float bumpUpdate = 0.25f;
	/// <summary>
	/// Counts down between bump passes. Each pass resets it to bumpUpdate.
	/// </summary>
	float bumpUpdateCounter;
	/// <summary>
	/// Height below which Update destroys the enemy. Start overwrites it with SpawnManager's value
	/// when a SpawnManager exists.
	/// </summary>
	float sceneDropOff = -1f;
	public Boolean canAttack = true;
	float theDistance;
	/// <summary>
	/// Chase radius. Inside it the enemy walks toward the target; outside it the enemy idles.
	/// </summary>
	public float proximityMargin = 25f;
	public float attackpriximity = 2.5f;
	/// <summary>
	/// Removal radius, set in Start to proximityMargin + 5. With the default 25 it is 30, and an
	/// enemy farther than that from the target is sent to StartDestroy.
	/// </summary>
	float destroyProximity = 25f;
	public Boolean targetInProximity;
	public Boolean targetInAttackProximity;
	public Boolean isHit;
	public Boolean isAttacking;
	public Boolean sentAttack;
	public int AttackPower = 1;
	/// <summary>
	/// Applied in Start only on older devices and only when it is above 1. The product is truncated
	/// to int, so AttackPower 1 becomes 2 with factor 2 but stays 1 with factor 1.5.
	/// </summary>
	public float multiplyAttackOnLegacyDevicesBy = 2f;
	public float attackDelay = 0.2f;
	/// <summary>
	/// Time left before another attack may start. Update only counts it down while no attack is
	/// playing, so the pause begins after an attack clip ends.
	/// </summary>
	float attackDelayCounter;
	string _ = string.Empty;
	public float movementSpeed = 3f;
	public float animationWalkSpeed = 2f;
	public float animationAttackSpeed = 2f;
	public float animationDeathSpeed = 1f;
	public string currentAnimation;
	public string animationSpawn = string.Empty;
	public string animationIdle = "Idle";
	public string animationWalk = "Walk Ghoul 01";
	public string animationDie = "Death";
	public string animationHit = "Hit 01";
	public string[] animationAttacks;
	/// <summary>
	/// Name of the attack clip chosen for the current attack. It stays empty until the first
	/// attack, and Update skips the damage and end-of-attack checks while the Animation has no
	/// state with this name.
	/// </summary>
	string animationAttack = string.Empty;
	/// <summary>
	/// True while the spawn clip plays. During that time InflictDamage ignores hits and Update runs
	/// no AI, only the check that ends the spawn clip.
	/// </summary>
	Boolean waitForSpawn = true;
	public int health = 5;
	/// <summary>
	/// Health at Awake. The UI bar uses it as its maximum.
	/// </summary>
	int maxHealth = 5;
	/// <summary>
	/// Seconds during which InflictDamage ignores hits. It starts at 0.25, so a new enemy is
	/// briefly immune until Update counts this down.
	/// </summary>
	float damageCooldown = 0.25f;
	public float damageReset = 0.25f;
	Boolean dead;
	Boolean deadFade;
	/// <summary>
	/// Heaviest animation weight found by the scan in Update. The matching state names
	/// currentAnimation.
	/// </summary>
	public float largestWeight;
	public AnimationState animState;
	public GameObject theCorpse;
	/// <summary>
	/// Focus added to the player on a kill. The kill paths double it in some cases.
	/// </summary>
	public int ninjaFocusBonus = 3;
	Boolean enemyKilledFlag;
	public Boolean useRandomSpawnScale;
	public float randomSpawnFactor = 1.5f;
	public Transform autoRespawnLocation;
	/// <summary>
	/// Health captured in Start. Respawn restores health to this value.
	/// </summary>
	int respawnHealth = 1;
	/// <summary>
	/// Snapshot of the CharacterController settings. Respawn uses it to rebuild the component after
	/// StartDestroy removes it.
	/// </summary>
	public RememberController controllerSetup;
	public AI_Controller_Simple_EnemyAudio audioSetup;
	public AI_Controller_Follow_UI UI;

	/// <summary>
	/// Subtracts damage only when no cooldown is running, the enemy still has health and its spawn
	/// clip has finished. For example, health 5 hit for 2 drops to 3, and then damageReset seconds
	/// must pass before the next hit counts. The hit clip loops; because a looping clip's
	/// normalizedTime keeps rising past 1, Update still ends the hit state after one full play.
	/// </summary>
	public virtual void InflictDamage( int damage )
	{
		if( !( damageCooldown > 0 ) )
		{
			if( health > 0 )
			{
				if( !waitForSpawn )
				{
					health -= damage;
					GlobalAudioSFX.HitPlay();
					isHit = true;
					theAnimation.CrossFade( animationHit );
					theAnimation.wrapMode = WrapMode.Loop;
					theAnimation[ animationHit ].speed = 1f;
					// The hurt sound plays only while the shared audio delay has run out, so hits
					// in quick succession do not stack sounds.
					if( audioSetup.isActive )
					{
						if( !( audioSetup.delay > 0 ) )
						{
							PlayAISound( audioSetup.gettingHit );
						}
					}
					 damageCooldown = damageReset;
				}
			}
		}
	}

	/// <summary>
	/// Copies the controller's size, slope, step and center into controllerSetup. If the controller
	/// is not cached yet, it is fetched first.
	/// </summary>
	public virtual void BackupController()
	{
		if( theController == null )
		{
			theController = ( CharacterController )GetComponent( typeof( CharacterController ) );
		}
		 controllerSetup.isBackedUp = true;
		 controllerSetup.heightRC = theController.height;
		 controllerSetup.radiusRC = theController.radius;
		 controllerSetup.slopeLimitRC = theController.slopeLimit;
		 controllerSetup.stepOffsetRC = theController.stepOffset;
		 controllerSetup.centerRC.x = theController.center.x;
		 controllerSetup.centerRC.y = theController.center.y;
		 controllerSetup.centerRC.z = theController.center.z;
	}

	/// <summary>
	/// Writes the saved settings back onto a newly added controller. Vector3 is a value type, so
	/// the center is copied out, changed and assigned back for each axis.
	/// </summary>
	public virtual void RestoreController()
	{
		if( theController != null )
		{
			 theController.height = controllerSetup.heightRC;
			 theController.radius = controllerSetup.radiusRC;
			 theController.slopeLimit = controllerSetup.slopeLimitRC;
			 theController.stepOffset = controllerSetup.stepOffsetRC;
			float x = controllerSetup.centerRC.x;
			Vector3 center = theController.center;
			 center.x = x;
			 theController.center = center;
			float y = controllerSetup.centerRC.y;
			Vector3 center_1 = theController.center;
			 center_1.y = y;
			 theController.center = center_1;
			float z = controllerSetup.centerRC.z;
			Vector3 center_2 = theController.center;
			 center_2.z = z;
			 theController.center = center_2;

			 // Matches Awake, which also turns collision detection off after setting up the
			 // controller.
			 theController.detectCollisions = false;
		}
	}

	/// <summary>
	/// Caches the controller, sets its slope limit and only then backs it up, so a controller
	/// rebuilt on respawn also gets the 60 degree limit.
	/// </summary>
	public virtual void Awake()
	{
		 theController = ( CharacterController )GetComponent( typeof( CharacterController ) );
		 theController.slopeLimit = 60f;
		BackupController();
		 theController.detectCollisions = false;
		 currentAnimation = animationIdle;
		// Loads the audio template before Start plays the spawn sound, so the template's sound
		// lists are in place by then.
		if( audioSetup.useAudioTemplate != null )
		{
			LoadAudioTemplate();
		}
		 maxHealth = health;
		 // Runs once per instance. It turns the per-fade alpha budget into a per-frame step.
		 deadOpacityMultiplyer /= deadFadeCount;
	}

	/// <summary>
	/// Sets the skinned mesh to use one bone per vertex and to keep updating while off screen. It
	/// expects a SkinnedMeshRenderer on the same object as theMeshRenderer.
	/// </summary>
	public virtual void Optimizations()
	{
		if( theMeshRenderer != null )
		{
			SkinnedMeshRenderer skinnedRenderer = ( SkinnedMeshRenderer )theMeshRenderer.GetComponent( typeof( SkinnedMeshRenderer ) );
			 skinnedRenderer.quality = SkinQuality.Bone1;
			 skinnedRenderer.updateWhenOffscreen = true;
		}
	}

	/// <summary>
	/// Finds the player, spawn manager, UI and speech objects by name, randomizes speed, scale and
	/// timers, starts the spawn clip and applies the legacy-device settings. Any missing required
	/// reference ends in destruction at the bottom.
	/// </summary>
	public virtual void Start()
	{
		Optimizations();
		if( theTarget == null )
		{
			 theTarget = GameObject.Find( "Player" );
			if( theTarget != null )
			{
				 theTargetTransform = theTarget.transform;
				 targetDamageReciever = ( DamageReciever )theTarget.GetComponent( typeof( DamageReciever ) );
			}
		}
		if( GameObject.Find( "Player" ) != null )
		{
			 thePlayerController = ( PlayerController )GameObject.Find( "Player" ).GetComponent( typeof( PlayerController ) );
		}
		if( GameObject.Find( "SpawnManager" ) != null )
		{
			 theSpawnManager = ( SpawnManager )GameObject.Find( "SpawnManager" ).GetComponent( typeof( SpawnManager ) );
		}
		if( GameObject.Find( "The UI" ) != null )
		{
			 theExtraUIController = ( Extra_UI_Controller )GameObject.Find( "The UI" ).GetComponent( typeof( Extra_UI_Controller ) );
		}
		if( theSpawnManager != null )
		{
			 sceneDropOff = theSpawnManager.sceneDropOff;
		}
		if( GameObject.Find( "Engine/Audio/Enemy Speech" ) != null )
		{
			 audioSetup.enemySpeech = ( EnemySpeech )GameObject.Find( "Engine/Audio/Enemy Speech" ).GetComponent( typeof( EnemySpeech ) );
		}
		 // Speed gets two random bonuses, here 0 to 1 and below 0 to randomMovement. For example,
		 // 3 + 0.4 + 0.2 gives 3.6 units per second.
		 movementSpeed += UnityEngine.Random.Range( 0f, 1f);
		 theEnemy = gameObject.transform;
		 thisDamageReciever = ( DamageReciever )GetComponent( typeof( DamageReciever ) );
		 backupDeadFadeCount = deadFadeCount;
		// A spawn manager value of 0 or less keeps the inspector's proximityMargin.
		if( theSpawnManager != null )
		{
			if( !( theSpawnManager.aiSceneDestroyProximity <= 0 ) )
			{
				 proximityMargin = theSpawnManager.aiSceneDestroyProximity;
			}
		}
		 destroyProximity = proximityMargin + 5;
		 movementSpeed += UnityEngine.Random.Range( 0f, randomMovement);
		if( ImmunityEngine.usingOlderDevice )
		{
			 collideWithEnemies = false;
		}
		 respawnHealth = health;
		 // Adds 0 to 0.25 s to the bump interval, so enemies spawned together run their bump
		 // passes on different frames.
		 bumpUpdate += UnityEngine.Random.Range( 0f, 0.25f);
		if( useRandomSpawnScale )
		{
			// Picks one random factor from the x scale and applies it to all three axes. For
			// example, x 1.5 with factor 1.5 gives a uniform scale between 1 and 1.5.
			float newScale = UnityEngine.Random.Range( transform.localScale.x / randomSpawnFactor, transform.localScale.x);
			Vector3 localScale = transform.localScale;
			 localScale.x = newScale;
			 transform.localScale = localScale;
			Vector3 localScale_1 = transform.localScale;
			 localScale_1.y = newScale;
			 transform.localScale = localScale_1;
			Vector3 localScale_2 = transform.localScale;
			 localScale_2.z = newScale;
			 transform.localScale = localScale_2;
		}
		if( audioSetup.isActive )
		{
			if( !( audioSetup.delay > 0 ) )
			{
				// No spawn sound plays during the first two seconds of game time.
				if( !( Time.time <= 2f ) )
				{
					PlayAISound( audioSetup.spawned );
				}
			}
		}
		// With no spawn clip set, the AI starts at once. Otherwise the clip is clamped on its last
		// frame until Update sees it finish.
		if( animationSpawn == string.Empty )
		{
			 waitForSpawn = false;
		}
		else
		{
			 theAnimation.Play( animationSpawn );
			 theAnimation.wrapMode = WrapMode.ClampForever;
			 theAnimation[ animationSpawn ].speed = 1f;
			 waitForSpawn = true;
		}
		if( ImmunityEngine.usingOlderDevice )
		{
			if( !( multiplyAttackOnLegacyDevicesBy <= 1f ) )
			{
				 AttackPower = ( int )( AttackPower * multiplyAttackOnLegacyDevicesBy );
			}
		}
		if( theTarget == null || thePlayerController == null || theTargetTransform == null || targetDamageReciever == null || theController == null || RuntimeServices.EqualityOperator( movementSpeed, null ) || theEnemy == null )
		{
			print( "AI_Controller_Simple Bugfix - Destroy Enemy At Start - Reference Not Found." );
			// Reading .material gives the renderer its own material instance. These instances are
			// destroyed alongside the object.
			if( theMeshRenderer.material != null )
			{
				UnityEngine.Object.Destroy( theMeshRenderer.material );
			}
			if( theShadow.material != null )
			{
				UnityEngine.Object.Destroy( theShadow.material );
			}
			UnityEngine.Object.Destroy( gameObject );
			 enabled = false;
		}
	}

	/// <summary>
	/// Kills the enemy regardless of health. It drops a corpse at the same scale and grants focus:
	/// the normal bonus when not on an older device and the target is named Player, otherwise
	/// double. Audio is blocked before StartDestroy, so no death sound plays.
	/// </summary>
	public virtual void spawnKill()
	{
		killSwitch = true;
		if( theCorpse != null )
		{
			GameObject corpse = ( GameObject ) UnityEngine.Object.Instantiate( theCorpse, transform.position, transform.rotation );
			float localScaleX = transform.localScale.x;
			Vector3 localScale = corpse.transform.localScale;
			 localScale.x = localScaleX;
			 corpse.transform.localScale = localScale;
			float localScaleY = transform.localScale.y;
			Vector3 localScale_1 = corpse.transform.localScale;
			 localScale_1.y = localScaleY;
			 corpse.transform.localScale = localScale_1;
			float localScaleZ = transform.localScale.z;
			Vector3 localScale_2 = corpse.transform.localScale;
			 localScale_2.z = localScaleZ;
			 corpse.transform.localScale = localScale_2;
		}
		if( !ImmunityEngine.usingOlderDevice && theTarget.name == "Player" )
		{
			 thePlayerController.playerStats.focus = thePlayerController.playerStats.focus + ninjaFocusBonus;
		}
		else
		{
			 thePlayerController.playerStats.focus = thePlayerController.playerStats.focus + ( ninjaFocusBonus * 2 );
		}
		audioSetup.blockAudio = true;
		StartDestroy();
	}

	/// <summary>
	/// Runs in two stages. The first call, with a death material and a renderer, starts the fade
	/// (deathMode 1), and Update later hands over to Respawn. Any other call, including one with no
	/// death material, destroys the object and its material instances.
	/// </summary>
	public virtual void StartDestroy()
	{
		if( debug )
		{
			print( "Enemy " + gameObject.name + " : OnDestroy Function Started" );
		}
		if( audioSetup.isActive )
		{
			PlayAISound( audioSetup.death );
		}
		if( deathMode == 0 && deathMaterial != null && theMeshRenderer != null )
		{
			 deathMode = 1;
			 // Restores the full countdown, because an earlier fade ran it to 0.
			 deadFadeCount = backupDeadFadeCount;
			if( theController != null )
			{
				if( GetComponent( typeof( CharacterController ) ) != null )
				{
					// Removes the controller so the corpse neither moves nor collides. Respawn
					// adds a new one and restores it from controllerSetup.
					if( recreateControllerOnRespawn )
					{
						UnityEngine.Object.Destroy( GetComponent( typeof( CharacterController ) ) );
						 theController = null;
					}
				}
			}
			if( theMeshRenderer.material != null )
			{
				UnityEngine.Object.Destroy( theMeshRenderer.material );
				 theMeshRenderer.material = deathMaterial;
				float a = 1f;
				Color color = theMeshRenderer.material.color;
				 color.a = a;
				 theMeshRenderer.material.color = color;
			}
			if( theShadow != null )
			{
				float shadowAlpha = 1f;
				Color color_1 = theShadow.material.color;
				 color_1.a = shadowAlpha;
				 theShadow.material.color = color_1;
			}
			// Makes the dying enemy ignore both melee and projectile damage. Respawn clears these
			// flags.
			if( thisDamageReciever != null )
			{
				 thisDamageReciever.ignoreMeleeDamage = true;
				 thisDamageReciever.ignoreProjectiles = true;
			}
			if( !RuntimeServices.EqualityOperator( theAnimation, animationDie ) )
			{
				 theAnimation.CrossFade( animationDie );
				 theAnimation.wrapMode = WrapMode.Once;
				 theAnimation[ animationDie ].speed = animationDeathSpeed;
			}
		}
		else
		{
			if( theMeshRenderer != null )
			{
				if( theMeshRenderer.material != null )
				{
					UnityEngine.Object.Destroy( theMeshRenderer.material );
				}
			}
			if( theShadow != null )
			{
				if( theShadow.material != null )
				{
					UnityEngine.Object.Destroy( theShadow.material );
				}
			}
			UnityEngine.Object.Destroy( gameObject );
			if( debug )
			{
				print( "Enemy " + gameObject.name + " : destroyed! - At OnDestroy" );
			}
		}
	}

	/// <summary>
	/// Only acts after a finished fade (deathMode 2) with a respawn location, a death material and
	/// a renderer; in every other case it destroys the object. It checks the spawn point's quota,
	/// restores materials, damage intake and the controller, moves the enemy to a spawn location,
	/// resets its state and replays the spawn clip.
	/// </summary>
	public virtual void Respawn()
	{
		if( deathMode == 2 && autoRespawnLocation != null && deathMaterial != null && theMeshRenderer != null )
		{
			if( audioSetup.isActive )
			{
				if( !( audioSetup.delay > 0 ) )
				{
					PlayAISound( audioSetup.spawned );
				}
			}
			if( audioSetup.blockAudio )
			{
				 audioSetup.blockAudio = false;
			}
			 isHit = false;
			if( parentSpawnPoint != null )
			{
				if( !RuntimeServices.EqualityOperator( SpawnManager.currentBufferCount, null ) )
				{
					// Destroys the enemy when the spawn point's remaining quota is below the
					// buffer count. For example, a limit of 10 with 8 created leaves 2, and 2 < 3
					// destroys it; otherwise the respawn counts as another creation.
					if( ( float )( parentSpawnPoint.destroyPointWhenEnemiesReach - parentSpawnPoint.enemiesCreated ) < ( float )SpawnManager.currentBufferCount )
					{
						if( debug )
						{
							print( "Enemy " + gameObject.name + " (function Respawn) : destroyed - SpawnPoint At Limit!" );
						}
						UnityEngine.Object.Destroy( theMeshRenderer.material );
						if( theShadow != null )
						{
							UnityEngine.Object.Destroy( theShadow.material );
						}
						UnityEngine.Object.Destroy( gameObject );
						return;
					}
					else
					{
						 parentSpawnPoint.enemiesCreated = parentSpawnPoint.enemiesCreated + 1;
					}
				}
			}
			if( theMeshRenderer.material != null )
			{
				// The standard material comes back only when recreateControllerOnRespawn is set.
				if( recreateControllerOnRespawn )
				{
					UnityEngine.Object.Destroy( theMeshRenderer.material );
					 theMeshRenderer.material = standardMaterial;
					float a = 1f;
					Color color = theMeshRenderer.material.color;
					 color.a = a;
					 theMeshRenderer.material.color = color;
				}
			}
			if( theShadow != null )
			{
				float shadowAlpha = 1f;
				Color color_1 = theShadow.material.color;
				 color_1.a = shadowAlpha;
				 theShadow.material.color = color_1;
			}
			if( thisDamageReciever != null )
			{
				 thisDamageReciever.ignoreMeleeDamage = false;
				 thisDamageReciever.ignoreProjectiles = false;
			}
			// Rebuilds the controller removed by StartDestroy, using the settings BackupController
			// saved in Awake.
			if( theController == null && GetComponent( typeof( CharacterController ) ) == null )
			{
				gameObject.AddComponent( typeof( CharacterController ) );
				 theController = ( CharacterController )GetComponent( typeof( CharacterController ) );
				RestoreController();
			}
			 theAnimation.CrossFade( animationIdle );
			 theAnimation.wrapMode = WrapMode.Loop;
			Transform spawnlocation = null;
			// Prefers a fresh location from the spawn point and falls back to the last
			// autoRespawnLocation.
			if( parentSpawnPoint != null )
			{
				 spawnlocation = parentSpawnPoint.GetNewSpawnLocation();
			}
			if( spawnlocation != null )
			{
				 autoRespawnLocation = spawnlocation;
			}
			if( parentSpawnPoint != null && parentSpawnPoint.creationPrefab != null )
			{
				// Spawns the spawn point's creation prefab at the respawn location.
				GameObject body = ( GameObject ) UnityEngine.Object.Instantiate( parentSpawnPoint.creationPrefab, autoRespawnLocation.position, autoRespawnLocation.rotation );
			}
			 theEnemy.position = autoRespawnLocation.position;
			 health = respawnHealth;
			 killSwitch = false;
			 enemyKilledFlag = false;
			 dead = false;
			 isAttacking = false;
			 deathMode = 0;
			if( animationSpawn == string.Empty )
			{
				 waitForSpawn = false;
			}
			else
			{
				 theAnimation.Play( animationSpawn );
				 theAnimation.wrapMode = WrapMode.ClampForever;
				 theAnimation[ animationSpawn ].speed = 1f;
				 waitForSpawn = true;
			}
		}
		else
		{
			UnityEngine.Object.Destroy( theMeshRenderer.material );
			if( theShadow != null )
			{
				UnityEngine.Object.Destroy( theShadow.material );
			}
			if( debug )
			{
				print( "Enemy " + gameObject.name + " (function Respawn) : destroyed - At Respawn!" );
			}
			UnityEngine.Object.Destroy( gameObject );
		}
	}

	/// <summary>
	/// Runs every frame. The UI link, the spawn-clip finish check and the death fade also run when
	/// the AI itself is paused or dead.
	/// </summary>
	public virtual void Update()
	{
		if( theExtraUIController != null )
		{
			if( UI.use != UI_Bar_Choice.NONE )
			{
				UI_Link();
			}
		}
		if( waitForSpawn )
		{
			// The spawn clip is clamped forever, so a normalizedTime of 1 or more means it has
			// finished, and the enemy switches to idle and starts its AI.
			if( theAnimation[ animationSpawn ] != null )
			{
				if( !( theAnimation[ animationSpawn ].normalizedTime < 1f ) )
				{
					 theAnimation.Play( animationIdle );
					 theAnimation.wrapMode = WrapMode.Loop;
					 theAnimation[ animationIdle ].speed = 1f;
					 waitForSpawn = false;
				}
			}
		}
		if( !ImmunityEngine.pauseGame )
		{
			if( deathMode == 0 )
			{
				if( !waitForSpawn )
				{
					if( theController == null && GetComponent( typeof( CharacterController ) ) != null )
					{
						 theController = ( CharacterController )GetComponent( typeof( CharacterController ) );
					}
					if( audioSetup.isActive )
					{
						if( !( audioSetup.delay <= 0 ) )
						{
							 audioSetup.delay = audioSetup.delay - Time.deltaTime;
						}
					}
					// Once a spawn point has been assigned, losing it later sets health to 0,
					// which kills the enemy.
					if( parentSpawnPoint != null )
					{
						if( !hasSpawnPoint )
						{
							 hasSpawnPoint = true;
						}
					}
					if( hasSpawnPoint )
					{
						if( parentSpawnPoint == null )
						{
							 health = 0;
						}
					}
					if( health <= 0 && !dead || health <= 0 && currentAnimation != animationDie && !killSwitch )
					{
						// This death path only runs for enemies with no spawn point. It drops a
						// corpse, grants focus and calls StartDestroy.
						if( parentSpawnPoint == null )
						{
							 killSwitch = true;
							if( theCorpse != null )
							{
								GameObject corpse = ( GameObject ) UnityEngine.Object.Instantiate( theCorpse, transform.position, transform.rotation );
								float localScaleX = transform.localScale.x;
								Vector3 localScale = corpse.transform.localScale;
								 localScale.x = localScaleX;
								 corpse.transform.localScale = localScale;
								float localScaleY = transform.localScale.y;
								Vector3 localScale_1 = corpse.transform.localScale;
								 localScale_1.y = localScaleY;
								 corpse.transform.localScale = localScale_1;
								float localScaleZ = transform.localScale.z;
								Vector3 localScale_2 = corpse.transform.localScale;
								 localScale_2.z = localScaleZ;
								 corpse.transform.localScale = localScale_2;
							}
							if( !ImmunityEngine.usingOlderDevice )
							{
								 thePlayerController.playerStats.focus = thePlayerController.playerStats.focus + ninjaFocusBonus;
							}
							else
							{
								 thePlayerController.playerStats.focus = thePlayerController.playerStats.focus + ( ninjaFocusBonus * 2 );
							}
							StartDestroy();
						}
					}
					if( health > 0 && !dead )
					{
						if( !( damageCooldown <= 0 ) )
						{
							 damageCooldown = damageCooldown - Time.deltaTime;
						}
						// Scans animation weights on two of every three values of
						// ImmunityEngine.count. The heaviest state becomes currentAnimation; for
						// example, Walk at 0.7 and Idle at 0.3 gives Walk. If every weight is 0,
						// the previous animState is kept.
						if( ImmunityEngine.count % 3 != 0 )
						{
							if( !dead && theAnimation != null )
							{
								 largestWeight = 0;
								IEnumerator animationStates = UnityRuntimeServices.GetEnumerator( theAnimation );
								while( animationStates.MoveNext() )
								{
									var animationState = ( AnimationState ) RuntimeServices.Coerce( animationStates.Current, typeof( AnimationState ) );
									if( animationState != null )
									{
										if( !( animationState.weight <= largestWeight ) )
										{
											 largestWeight = animationState.weight;
											 animState = animationState;
											 UnityRuntimeServices.Update( animationStates, animationState );
										}
									}
								}
								if( animState != null )
								{
									if( animState.name != null )
									{
										 currentAnimation = animState.name;
									}
								}
							}
						}
						// Retargets only every movementUpdate seconds. Zeroing the x and z
						// quaternion parts after LookAt keeps the turn about the vertical axis.
						if( !( movementUpdateCounter > 0 ) )
						{
							 movementUpdateCounter = movementUpdate;
							transform.LookAt( theTargetTransform );
							int x = 0;
							Quaternion rotation = transform.rotation;
							 rotation.x = x;
							 transform.rotation = rotation;
							int z = 0;
							Quaternion rotation_1 = transform.rotation;
							 rotation_1.z = z;
							 transform.rotation = rotation_1;
						}
						else
						{
							 movementUpdateCounter = movementUpdateCounter - Time.deltaTime;
						}
						 // Sorts the target's distance into bands. With the defaults, 10 means
						 // chase, 2 means attack range, 27 means idle out of range, and anything
						 // past 30 (destroyProximity) ends in StartDestroy with audio blocked.
						 theDistance = Vector3.Distance( transform.position, theTarget.transform.position );
						if( !( theDistance < destroyProximity ) )
						{
							audioSetup.blockAudio = true;
							StartDestroy();
						}
						if( !( theDistance > proximityMargin ) && !( theDistance <= attackpriximity ) )
						{
							 targetInProximity = true;
							 targetInAttackProximity = false;
						}
						else if( !( theDistance > proximityMargin ) && !( theDistance > attackpriximity ) )
						{
							 targetInProximity = true;
							 targetInAttackProximity = true;
						}
						else
						{
							 targetInProximity = false;
							 targetInAttackProximity = false;
							if( currentAnimation != animationIdle )
							{
								 theAnimation.CrossFade( animationIdle );
								 theAnimation.wrapMode = WrapMode.Loop;
								 theAnimation[ animationIdle ].speed = 1f;
							}
						}
						if( targetInProximity )
						{
							if( !targetInAttackProximity )
							{
								if( theController != null )
								{
									if( !isAttacking )
									{
										 // SimpleMove takes a speed in units per second along the
										 // facing direction and applies gravity. It runs only
										 // between the chase and attack radii, and never during an
										 // attack.
										 theController.SimpleMove( transform.TransformDirection( Vector3.forward ) * movementSpeed );
										if( currentAnimation != animationWalk )
										{
											if( !isAttacking )
											{
												 theAnimation.CrossFade( animationWalk );
												 theAnimation.wrapMode = WrapMode.Loop;
												 theAnimation[ animationWalk ].speed = animationWalkSpeed;
											}
										}
									}
								}
							}
						}
						// Every bumpUpdate seconds while chasing, any other enemy within
						// bumpProximity flips the sign of this enemy's rotation y component,
						// turning it away. The enemy list comes from SpawnManager when it has one,
						// otherwise from a tag search.
						if( targetInProximity && !targetInAttackProximity && collideWithEnemies && !( bumpUpdateCounter > 0 ) )
						{
							if( typeof( SpawnManager ) == null || RuntimeServices.EqualityOperator( SpawnManager.enemies, null ) )
							{
								 theEnemies = GameObject.FindGameObjectsWithTag( "Enemy" );
							}
							else
							{
								 theEnemies = SpawnManager.enemies;
							}
							if( !RuntimeServices.EqualityOperator( theEnemies, null ) )
							{
								if( theEnemies.Length >= 2 )
								{
									int i = 0;
									for( i = 0; i < theEnemies.Length; i++ )
									{
										GameObject e = theEnemies[ i ];
										if( e != null )
										{
											if( e != gameObject )
											{
												 bumpDistance = Vector3.Distance( transform.position, e.transform.position );
												if( !( bumpDistance > bumpProximity ) )
												{
													float y = transform.rotation.y * -1f;
													Quaternion rotation = transform.rotation;
													 rotation.y = y;
													 transform.rotation = rotation;
												}
											}
										}
									}
								}
							}
							 bumpUpdateCounter = bumpUpdate;
						}
						else if( collideWithEnemies && !( bumpUpdateCounter <= 0 ) )
						{
							 bumpUpdateCounter = bumpUpdateCounter - Time.deltaTime;
						}
						if( canAttack )
						{
							if( targetInProximity )
							{
								if( targetInAttackProximity )
								{
									if( animationAttacks.Length > 0 )
									{
										if( !isAttacking )
										{
											// Starts an attack only when none is playing and the
											// delay since the last one has run out. The clip is
											// picked at random from animationAttacks.
											if( !( attackDelayCounter > 0 ) )
											{
												 isAttacking = true;
												 sentAttack = false;
												 attackDelayCounter = attackDelay;
												 animationAttack = animationAttacks[ UnityEngine.Random.Range( 0, animationAttacks.Length ) ];
												 theAnimation.CrossFade( animationAttack );
												 theAnimation.wrapMode = WrapMode.Loop;
												 theAnimation[ animationAttack ].speed = animationAttackSpeed;
											}
										}
									}
								}
							}
						}
						if( !( attackDelayCounter <= 0 ) )
						{
							if( !isAttacking )
							{
								 attackDelayCounter = attackDelayCounter - Time.deltaTime;
							}
						}
						if( theAnimation[ animationAttack ] != null )
						{
							// Damage is sent once the attack clip passes 60 percent. sentAttack
							// makes sure it is sent only once per attack.
							if( !( theAnimation[ animationAttack ].normalizedTime < 0.6f ) )
							{
								if( isAttacking )
								{
									if( !sentAttack )
									{
										 sentAttack = true;
										 targetDamageReciever.transferDamage( ( float )AttackPower, transform, false, 0f, 0f );
										if( audioSetup.isActive )
										{
											if( !( audioSetup.delay > 0 ) )
											{
												PlayAISound( audioSetup.attacking );
											}
										}
									}
								}
							}
						}
						if( theAnimation[ animationAttack ] != null )
						{
							// At the end of the clip the attack is over, and attackDelayCounter
							// starts counting down.
							if( !( theAnimation[ animationAttack ].normalizedTime < 1f ) )
							{
								if( isAttacking )
								{
									 isAttacking = false;
									 theAnimation.CrossFade( animationIdle );
									 theAnimation.wrapMode = WrapMode.Loop;
									 theAnimation[ animationIdle ].speed = 1f;
								}
							}
						}
					}
					if( theAnimation[ animationHit ] != null )
					{
						if( !( theAnimation[ animationHit ].normalizedTime < 1f ) )
						{
							// Ending the hit clip also cancels any attack in progress. An attack
							// interrupted before the 60 percent point therefore deals no damage.
							if( isHit )
							{
								 isHit = false;
								 isAttacking = false;
								 sentAttack = false;
								 theAnimation.CrossFade( animationIdle );
								 theAnimation.wrapMode = WrapMode.Loop;
								 theAnimation[ animationIdle ].speed = 1f;
							}
						}
					}
					// Falling below the scene's drop-off height removes the enemy through
					// StartDestroy.
					if( !( transform.position.y >= sceneDropOff ) )
					{
						StartDestroy();
					}
				}
			}
		}
		if( deathMode == 1 )
		{
			// Each frame subtracts the per-frame step from the mesh alpha and 0.015 from the
			// shadow alpha. For example, at 0.006 per frame the mesh alpha goes from 1 to 0.015 in
			// about 165 frames, roughly 2.75 s at 60 fps, just under the 3 s countdown.
			if( !( deadFadeCount <= 0 ) )
			{
				 deadFadeCount = deadFadeCount - Time.deltaTime;
				if( theMeshRenderer != null )
				{
					float a = theMeshRenderer.material.color.a - deadOpacityMultiplyer;
					Color color = theMeshRenderer.material.color;
					 color.a = a;
					 theMeshRenderer.material.color = color;
				}
				if( theShadow != null )
				{
					if( !RuntimeServices.EqualityOperator( theShadow.material.color.a, null ) )
					{
						float shadowAlpha = theShadow.material.color.a - 0.015f;
						Color color_1 = theShadow.material.color;
						 color_1.a = shadowAlpha;
						 theShadow.material.color = color_1;
					}
				}
			}
			// Ends the fade early once the mesh is nearly transparent.
			if( !( theMeshRenderer.material.color.a > 0.015f ) )
			{
				 deadFadeCount = 0;
			}
			if( !( deadFadeCount > 0 ) )
			{
				// Sets the alpha back to full before Respawn, so a respawned enemy is visible.
				// deathMode 2 is set first, because Respawn only acts in that mode.
				int a = 1;
				Color color_2 = theMeshRenderer.material.color;
				 color_2.a = a;
				 theMeshRenderer.material.color = color_2;
				 deathMode = 2;
				Respawn();
			}
		}
	}

	/// <summary>
	/// Plays one random entry from the given list through EnemySpeech when audio is active, not
	/// blocked and not in its delay. The chosen entry's delay then blocks further sounds until
	/// Update counts it down.
	/// </summary>
	public virtual void PlayAISound( AI_Controller_Simple_EnemyAudio_Sound[]  theLibrary )
	{
		if( audioSetup.isActive )
		{
			if( !audioSetup.blockAudio )
			{
				if( audioSetup.enemySpeech != null )
				{
					if( !RuntimeServices.EqualityOperator( theLibrary, null ) )
					{
						if( theLibrary.Length > 0 )
						{
							if( !( audioSetup.delay > 0 ) )
							{
								// Maps the random value to an index. For 3 sounds, Range(1, 3.4) −
								// 1 lies in 0 to 2.4 and truncates to 0, 1 or 2, so the last entry
								// has a narrower share than the others.
								int randomSelect = ( int )( UnityEngine.Random.Range( 1f, ( float )theLibrary.Length + 0.4f) - 1 );
								if( debug )
								{
									print( gameObject.name + "PlayAISound randomSelect: " + randomSelect + " path: " + theLibrary[ randomSelect ].soundPath );
								}
								EnemySpeech.Play( theLibrary[ randomSelect ].soundPath, theLibrary[ randomSelect ].volume, theLibrary[ randomSelect ].pitch );
								 audioSetup.delay = theLibrary[ randomSelect ].delay;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Creates a temporary copy of the template, copies the active flag and the four sound lists
	/// from its AudioSetup, then destroys the copy. A copy without AudioSetup is destroyed
	/// unchanged.
	/// </summary>
	public virtual void LoadAudioTemplate()
	{
		if( audioSetup.useAudioTemplate != null )
		{
			GameObject go = ( GameObject ) UnityEngine.Object.Instantiate( audioSetup.useAudioTemplate );
			if( ( AudioSetup )go.GetComponent( typeof( AudioSetup ) ) == null )
			{
				UnityEngine.Object.Destroy( go );
			}
			else
			{
				AudioSetup pseudoSetupT = ( AudioSetup )go.GetComponent( typeof( AudioSetup ) );
				 audioSetup.isActive = pseudoSetupT.audioSetup.isActive;
				 audioSetup.spawned = pseudoSetupT.audioSetup.spawned;
				 audioSetup.attacking = pseudoSetupT.audioSetup.attacking;
				 audioSetup.gettingHit = pseudoSetupT.audioSetup.gettingHit;
				 audioSetup.death = pseudoSetupT.audioSetup.death;
				UnityEngine.Object.Destroy( go );
			}
		}
	}

	/// <summary>
	/// Feeds the bar selected by UI.use from this enemy. The bar shows while health is above 0, and
	/// with linkHealth it tracks health from 0 to maxHealth. standardDivider is maxHealth / 50, for
	/// example 0.1 for 5 health.
	/// </summary>
	public virtual void UI_Link()
	{
		ExtraUISetup bar = null;
		if( UI.use == UI_Bar_Choice.BAR_A )
		{
			 bar = theExtraUIController.barA;
		}
		else
		{
			if( UI.use == UI_Bar_Choice.BAR_B )
			{
				 bar = theExtraUIController.barB;
			}
			else
			{
				if( UI.use == UI_Bar_Choice.BAR_C )
				{
					 bar = theExtraUIController.barC;
				}
			}
		}
		if( health > 0 )
		{
			 bar.isActive = true;
		}
		else
		{
			 bar.isActive = false;
		}
		 bar.barMode = UI.style;
		 bar.subtitle = UI.title;
		if( UI.linkHealth )
		{
			 bar.currentValue = health;
			 bar.minValue = 0;
			 bar.maxValue = maxHealth;
			 bar.standardDivider = maxHealth * 1f / 50f;
		}
	}

	public virtual void Main()
	{
	}

	/// <summary>
	/// Repeats the field defaults, except that debug and useRandomSpawnScale start true here.
	/// </summary>
	public AI_Controller_Minotaur()
	{
		 debug = true;
		 recreateControllerOnRespawn = true;
		 deadFadeCount = 3f;
		 backupDeadFadeCount = 3f;
		 deadOpacityMultiplyer = 0.018f;
		 movementUpdate = 0.25f;
		 randomMovement = 0.5f;
		 bumpProximity = 1f;
		 bumpUpdate = 0.25f;
		 sceneDropOff = -1f;
		 canAttack = true;
		 proximityMargin = 25f;
		 attackpriximity = 2.5f;
		 destroyProximity = 25f;
		 AttackPower = 1;
		 multiplyAttackOnLegacyDevicesBy = 2f;
		 attackDelay = 0.2f;
		 _ = string.Empty;
		 movementSpeed = 3f;
		 animationWalkSpeed = 2f;
		 animationAttackSpeed = 2f;
		 animationDeathSpeed = 1f;
		 animationSpawn = string.Empty;
		 animationIdle = "Idle";
		 animationWalk = "Walk Ghoul 01";
		 animationDie = "Death";
		 animationHit = "Hit 01";
		 animationAttack = string.Empty;
		 waitForSpawn = true;
		 health = 5;
		 maxHealth = 5;
		 damageCooldown = 0.25f;
		 damageReset = 0.25f;
		 ninjaFocusBonus = 3;
		 useRandomSpawnScale = true;
		 randomSpawnFactor = 1.5f;
		 respawnHealth = 1;
	}
}
