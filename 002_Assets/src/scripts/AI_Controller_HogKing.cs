/*
	ENEMY DRIVING LOGIC:
	THIS SCRIPT MUST BE USED WITH A CHARACTER CONTROLLER COMPONENT ON THE SAME OBJECT ON WHICH IT IS PLACED.
	WHEN CONTROLLING ENEMIES THROUGH "movementSpeed", DO NOT MULTIPLY BY "Time.deltaTime" AS THE CONTROLLER DOES IT INTERNALLY.
*/
using UnityEngine;

[System.Serializable]
public class AI_Controller_HogKing : MonoBehaviour
{
	public	Animation		theAnimation;
	public	Transform		theMesh;
	public	Renderer		theShadow;
	public	Renderer		theMeshRenderer;
	private	Transform		jumpMesh;
	private	AudioSource		theAudio;
	private	Transform		theEnemy;
	private	GameObject		theTarget;
	private	Transform		theTargetTransform;
	private	DamageReciever	targetDamageReciever;
	
	private	CharacterController		controller;
	private	PlayerController		thePlayerController;
	private	DamageReciever			theDamageReciever;


	public	float	movementUpdate			= 0.25f;
	private	float	movementUpdateCounter;
	
	public	float	randomMovement			= 0.5f;
	
	public	bool	collideWithEnemies;
	private	GameObject[]	theEnemies;
	private	float			bumpDistance;
	public	float			bumpProximity			= 1f;
	public	float			bumpUpdate				= 0.25f;
	private	float			bumpUpdateCounter;
	
	private	float	theDistance;
	
	public	float	proximityMargin			= 25f;
	public	float	attackpriximity			= 2.5f;
	public	bool	requireDestroyProximity;
	public	float	destroyProximity		= 25;
	public	bool	targetInProximity;
	public	bool	targetInAttackProximity;
	public	bool	isHit;
	public	bool	isAttacking;
	public	bool	sentAttack;
	public	int		AttackPower				= 1;
	public	float	attackDelay				= 0.20f;
	private	float	attackDelayCounter;
	
	public	bool	requireParentSpawnPoint;
	public	SpawnPoint	parentSpawnPoint;
	public	bool	killSwitch;
	
	public	float	movementSpeed			= 3;
	
	public	float	animationWalkSpeed		= 2;
	public	float	animationAttackSpeed	= 2;
	public	string	currentAnimation;
	public	string	animationIdle			= "Idle";
	public	string	animationWalk			= "Walk";
	public	string	animationJump			= "Jump";
	public	string	animationFall			= "Falling";
	public	string	animationGroundSlam		= "Ground Slam";
	public	string	animationDie			= "Death";
	public	string	animationHit			= "Hit 01";
	public	string[]	animationAttacks;
	/// <summary>
	/// Starts empty, so lookups such as theAnimation[animationAttack] return null until the first
	/// attack is picked, which is why every use of it is null-checked.
	/// </summary>
	private	string	animationAttack			= "";
	
	public	int		health					= 5;
	public	float	damageCooldownTime		= 0.5f;
	/// <summary>
	/// Starting at 1 makes the boss ignore hits at spawn. InflictDamage only accepts damage once
	/// Update has counted this down and clamped it to exactly 0.
	/// </summary>
	private	float	damageCooldown			= 1;
	
	private	bool	dead;
	private	bool	deadFade;
	public	float	deadFadeCount			= 3;
	
	public	float	largestWeight;
	public	AnimationState animState;
	public	GameObject	theCorpse;
	
	public	int		ninjaFocusBonus			= 3;
	public	GameObject	dazedObject;

	public	bool	specialMoveInProgress;
	public	float	specialMoveCountDown		= 10;
	/// <summary>
	/// Stage of the jump special move: 0 rising, 1 hovering, 2 falling, 3 dazed after the ground
	/// slam.
	/// </summary>
	private	int		jumpStage;
	private	float	jumpPause;
	public	GameObject	shockwavePrefab;
	public	float	dazeTime					= 5.5f;
	
	// AUDIO
	public	AudioClip		audioJump;
	public	AudioClip		audioFall;
	public	AudioClip		audioSlam;
	public	AudioClip		audioDazed;

	public	AI_Pathfinder_Tracker	standardCameraZone;
	public	AI_Pathfinder_Tracker	jumpCameraZone;
	
	public	DS_ObjectCreation[]			createTheseObjectsOnDestroy;
		

	void Awake()
	{
		theTarget					= GameObject.Find( "Player" );
		thePlayerController 		= (PlayerController)GameObject.Find( "Player" ).GetComponent( typeof( PlayerController ) );
		theTargetTransform			= GameObject.Find( "Player" ).transform;
		targetDamageReciever		= (DamageReciever)theTarget.GetComponent( typeof( DamageReciever ) );

		controller				= (CharacterController)GetComponent( typeof( CharacterController ) );
		
		// Speed is randomised twice, here in [0,1] and again below in [0,randomMovement]. With the
		// defaults, a base of 3 ends up between 3 and 4.5.
		movementSpeed			+= Random.Range( 0f, 1f );
		
		theEnemy			= gameObject.transform;
		jumpMesh			= theAnimation.gameObject.transform;
		theDamageReciever	= (DamageReciever)GetComponent( typeof( DamageReciever ) );
		theAudio 	= (AudioSource)GetComponent( typeof( AudioSource ) );
		
		// Overwrites any inspector value, so the despawn distance is always 5 beyond
		// proximityMargin, which is 30 with the default of 25.
		destroyProximity	= proximityMargin + 5;
		
		movementSpeed += Random.Range( 0f, randomMovement );
		
		dazedObject.SetActiveRecursively( false );
		
		setupShaders( false );
	}
	
	public virtual void PlaySound( AudioClip theSound, float theVolume, float thePitch )
	{
		if( theSound != null )
		{
			theAudio.clip	= theSound;
			theAudio.pitch	= thePitch;
			theAudio.volume	= theVolume;
			theAudio.Play();
		}
	}

	public virtual void InflictDamage( float damage )
	{
		if( damageCooldown == 0 && health > 0 )
		{
			// The result is truncated to an int, so fractional damage is partly lost. For example,
			// health 5 with damage 1.5 gives 3.5, which is stored as 3.
			health 	= (int)( health - damage );
			
			GlobalAudioSFX.HitPlay();
			
			// The hit reaction is skipped during the jump so it cannot override the jump, fall or
			// slam animations.
			if( !specialMoveInProgress )
			{
				isHit = true;
				theAnimation.CrossFade( animationHit );
				theAnimation.wrapMode 				= WrapMode.Loop;
				theAnimation[ animationHit ].speed 	= 1;
			}
			
			// Starts the invulnerability window. Update counts it down while the boss is alive,
			// and one frame after it goes negative it is set back to 0.
			damageCooldown = damageCooldownTime;
		}
	}
	
	/// <summary>
	/// Removes the boss outright: it spawns the corpse, gives the player ninjaFocusBonus focus,
	/// frees the per-instance materials and destroys the object.
	/// </summary>
	public virtual void spawnKill()
	{
		killSwitch = true;
		
		if( theCorpse != null )
		{
			GameObject instance = (GameObject)Instantiate( theCorpse, transform.position, transform.rotation );
		}
		
		thePlayerController.playerStats.focus += ninjaFocusBonus;
		
		Destroy( theMeshRenderer.material );
		Destroy( theShadow.material );
		Destroy( gameObject );
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( !ImmunityEngine.pauseGame )
		{
			if( health <= 0 && !dead || health <= 0 && currentAnimation != animationDie && !killSwitch ) 
			{
				// Death is handled here only when the boss has no parent spawn point and does not
				// require one. Otherwise this branch does nothing.
				if( parentSpawnPoint == null && !requireParentSpawnPoint )
				{
					killSwitch = true;
										
					if( createTheseObjectsOnDestroy.Length > 0 )
					{
						for( int i = 0; i < createTheseObjectsOnDestroy.Length; i++ )
						{
							if( createTheseObjectsOnDestroy[i].createObject != null )
							{
								Transform	createHere	= transform;
								// Unlike BreakableObjects, there is no lookup by scene name here:
								// createLocation or this transform is used.
								if( createTheseObjectsOnDestroy[i].createLocation != null ) { createHere = createTheseObjectsOnDestroy[i].createLocation; }
	
								GameObject	objInstance = (GameObject)Instantiate( createTheseObjectsOnDestroy[i].createObject, createHere.position, createHere.rotation );
							}
						}
					}
				
					if( theCorpse != null )
					{
						GameObject instance = (GameObject)Instantiate( theCorpse, transform.position, transform.rotation );
					}
				
					if( theMeshRenderer != null ) { Destroy( theMeshRenderer.material ); }
					if( theShadow != null ) { Destroy( theShadow.material ); }
					Destroy( gameObject );
				}
			}
							
			
			if( health > 0 && !dead )
			{
				// The countdown may overshoot below zero for one frame and is then clamped to 0,
				// the exact value InflictDamage checks for. With 0.5 and 0.2-second frames it goes
				// 0.5, 0.3, 0.1, -0.1, 0.
				if( damageCooldown > 0 ) { damageCooldown -= Time.deltaTime; }
				else if( damageCooldown < 0 ) { damageCooldown = 0; }
				
				// On two of every three values of ImmunityEngine.count, the highest-weighted
				// animation state is taken as currentAnimation. The checks below compare against
				// it to avoid restarting a crossfade that is already playing.
				if( ImmunityEngine.count % 3 != 0 && !dead && theAnimation != null )
				{
					largestWeight	= 0;
					foreach( AnimationState state in theAnimation )
					{
						if( state != null )
						{
							if( state.weight > largestWeight ) { largestWeight	= state.weight; animState = state; }
						}
					}
					
					if( animState.name != null ) { currentAnimation = animState.name; }
				}
				
				
				if( !specialMoveInProgress )
				{

					if( targetInProximity ) { standardCameraZone.ActivateCameraZone(); }
					
					// The special-move timer only runs while the player is in range. Once it drops
					// below zero it is clamped to 0, and the next line then starts the jump.
					if( specialMoveCountDown > 0 && targetInProximity ) { specialMoveCountDown -= Time.deltaTime; }
					else if( specialMoveCountDown < 0 && targetInProximity && jumpStage == 0 ) { specialMoveCountDown = 0; }
					
					if( specialMoveCountDown == 0 && jumpStage == 0 ) { specialMoveInProgress = true; }
					// If the timer reaches 0 while a jump stage is still set, the cycle and attack
					// flags are reset instead of starting a new jump.
					if( specialMoveCountDown == 0 && jumpStage > 0 )
					{
						specialMoveCountDown	= 10;
						jumpStage				= 0;
						isAttacking 			= false;
						isHit					= false;
						sentAttack				= false;
					}
					
					
					// The boss re-aims only every movementUpdate seconds, so it keeps walking on a
					// stale heading in between.
					if( movementUpdateCounter <= 0 )
					{
						movementUpdateCounter = movementUpdate;
						transform.LookAt( theTargetTransform );
						float	rotationValue = 0;
						Quaternion	lookRotation	= transform.rotation;
						// LookAt tilts toward a player standing higher or lower. Zeroing the x and
						// then z quaternion components removes that tilt, leaving a turn about y
						// only.
						lookRotation.x					= rotationValue;
						transform.rotation				= lookRotation;
						lookRotation					= transform.rotation;
						lookRotation.z					= rotationValue;
						transform.rotation				= lookRotation;
					}
					else
					{
						movementUpdateCounter -= Time.deltaTime;
					}
					
					
					theDistance		= Vector3.Distance( transform.position, theTarget.transform.position );
					
					// When despawning by distance, the clips are cleared and the instanced
					// materials are destroyed along with the object.
					if( theDistance >= destroyProximity && requireDestroyProximity )
					{
						audioJump = null;
						audioFall = null;
						audioSlam = null;
						Destroy( theMeshRenderer.material );
						Destroy( theShadow.material );
						Destroy( gameObject );
					}
					
					
					// Distance bands, with the defaults 25 and 2.5: at 10 the boss chases, at 2 it
					// attacks, and at 30 it idles.
					if( theDistance <= proximityMargin && theDistance > attackpriximity )
					{
						targetInProximity 		= true;
						targetInAttackProximity	= false;
					}
					
					else if( theDistance <= proximityMargin && theDistance <= attackpriximity )
					{
						targetInProximity 		= true;
						targetInAttackProximity	= true;
					}
					
					else
					{
						targetInProximity 		= false;
						targetInAttackProximity	= false;
						
						if( currentAnimation != animationIdle )
						{
							theAnimation.CrossFade( animationIdle );
							theAnimation.wrapMode = WrapMode.Loop;
							theAnimation[ animationIdle ].speed = 1;
						}
					}
					
					
					if( targetInProximity && !targetInAttackProximity )
					{
						// SimpleMove applies gravity and scales by frame time itself, so
						// movementSpeed is in units per second.
						controller.SimpleMove( transform.TransformDirection( Vector3.forward ) * movementSpeed );
						
						if( currentAnimation != animationWalk && !isAttacking )
						{
							theAnimation.CrossFade( animationWalk );
							theAnimation.wrapMode 				= WrapMode.Loop;
							theAnimation[ animationWalk ].speed = animationWalkSpeed;
						}
					}
					
					
					// Every bumpUpdate seconds, while chasing, the boss checks the shared enemy
					// list. Negating the y component of a yaw-only rotation mirrors the heading,
					// so 30 degrees becomes -30. Each neighbour within bumpProximity flips it
					// again.
					if( targetInProximity && !targetInAttackProximity && collideWithEnemies && bumpUpdateCounter <= 0 )
					{
						theEnemies	= SpawnManager.enemies;
							
						if( theEnemies != null && theEnemies.Length >= 2 )
						{
							foreach( GameObject instance in theEnemies )
							{
								if( instance != null && instance != gameObject )
								{
									bumpDistance	= Vector3.Distance( transform.position, instance.transform.position );
								
									if( bumpDistance <= bumpProximity )
									{
										Quaternion	bumpRotation	= transform.rotation;
										bumpRotation.y *= -1;
										transform.rotation			= bumpRotation;
									}
								}
							}
						}				
							
						bumpUpdateCounter	= bumpUpdate;
					}
					else if( collideWithEnemies && bumpUpdateCounter > 0 )
					{
						bumpUpdateCounter -= Time.deltaTime;
					}
					
					
					
					// An attack clip is chosen at random; the integer Random.Range excludes its
					// maximum, so every index can be picked. attackDelayCounter only counts down
					// while not attacking, so the delay runs after the attack ends.
					if( targetInProximity && targetInAttackProximity && animationAttacks.Length > 0 && !isAttacking && attackDelayCounter <= 0 )
					{
						isAttacking = true;
						sentAttack	= false;
						attackDelayCounter = attackDelay;
						animationAttack = animationAttacks[ Random.Range( 0, animationAttacks.Length ) ];
						theAnimation.CrossFade( animationAttack );
						theAnimation.wrapMode 				= WrapMode.Loop;
						theAnimation[ animationAttack ].speed 	= animationAttackSpeed;
					}
					
					if( attackDelayCounter > 0 && !isAttacking ) { attackDelayCounter -= Time.deltaTime; }
					
					// Damage is sent once per attack, when the clip reaches 60 percent; sentAttack
					// stops repeats on later frames.
					if( theAnimation[ animationAttack ] != null && theAnimation[ animationAttack ].normalizedTime >= 0.6f && isAttacking && !sentAttack )
					{
						sentAttack				= true;
						targetDamageReciever.transferDamage( AttackPower, transform, false, 0, 0 );
					}
			
					if( theAnimation[ animationAttack ] != null && theAnimation[ animationAttack ].normalizedTime >= 1 && isAttacking )
					{
						isAttacking = false;
						theAnimation.CrossFade( animationIdle );
						theAnimation.wrapMode = WrapMode.Loop;
						theAnimation[ animationIdle ].speed = 1;
					}
				}
	
				// When the hit clip finishes, any attack in progress is cancelled, so an
				// interrupted attack never deals its damage.
				if( theAnimation[ animationHit ] != null && theAnimation[ animationHit ].normalizedTime >= 1 && isHit )
				{
					isHit = false;
					isAttacking = false;
					sentAttack	= false;
					theAnimation.CrossFade( animationIdle );
					theAnimation.wrapMode = WrapMode.Loop;
					theAnimation[ animationIdle ].speed = 1;
				}
				
				// A boss that drops below y = -1 is removed.
				if( transform.position.y < -1 )
				{
					Destroy( theMeshRenderer.material );
					Destroy( theShadow.material );
					Destroy( gameObject );
				}
				
			}
			
			
			if( specialMoveInProgress )
			{
				
				// Stage 0 raises only the mesh at 10 units per second until it reaches 10, which
				// takes about one second. The boss ignores melee and projectile damage meanwhile
				// and chases at double speed.
				if( jumpStage == 0 )
				{
					if( jumpMesh.localPosition.y < 10 )
					{
						if( currentAnimation != animationJump )
						{
							theAnimation.CrossFade( animationJump );
							theAnimation.wrapMode 					= WrapMode.Loop;
							theAnimation[ animationJump ].speed 	= 1.0f;
							theAnimation[ animationJump ].wrapMode 	= WrapMode.ClampForever;
							if( theAudio.clip != audioJump || !theAudio.isPlaying ) { PlaySound( audioJump, 1.0f, 0.5f ); }
							if( targetInProximity ) { jumpCameraZone.ActivateCameraZone(); }
						}
						
						Vector3	jumpPosition	= jumpMesh.localPosition;
						jumpPosition.y			= jumpMesh.localPosition.y + Time.deltaTime*10;
						jumpMesh.localPosition	= jumpPosition;
						theDamageReciever.ignoreMeleeDamage		= true;
						theDamageReciever.ignoreProjectiles		= true;
						transform.LookAt( theTargetTransform );
						float	rotationValue = 0;
						Quaternion	lookRotation	= transform.rotation;
						lookRotation.x					= rotationValue;
						transform.rotation				= lookRotation;
						lookRotation					= transform.rotation;
						lookRotation.z					= rotationValue;
						transform.rotation				= lookRotation;
						controller.SimpleMove( transform.TransformDirection( Vector3.forward ) * (movementSpeed*2) );
						dazedObject.SetActiveRecursively( false );
					}
				}


				if( jumpStage == 0 )
				{
					// At the top of the jump, the boss hovers for 5 seconds while still chasing at
					// double speed.
					if( jumpMesh.localPosition.y >= 10 )
					{
						jumpStage 	= 1;
						jumpPause	= 5;
					}
				}


				if( jumpStage == 1 && jumpPause > 0 )
				{
					jumpPause -= Time.deltaTime;
					transform.LookAt( theTargetTransform );
					float	rotationValue = 0;
					Quaternion	lookRotation	= transform.rotation;
					lookRotation.x					= rotationValue;
					transform.rotation				= lookRotation;
					lookRotation					= transform.rotation;
					lookRotation.z					= rotationValue;
					transform.rotation				= lookRotation;
					controller.SimpleMove( transform.TransformDirection( Vector3.forward ) * (movementSpeed*2) );
				}
				
				if( jumpStage == 1 && jumpPause <= 0 )
				{
					jumpStage 	= 2;
					jumpPause	= 0;
				}
				
				
				if( jumpStage == 2 )
				{
					if( jumpMesh.localPosition.y > 0 )
					{
						// The audio clip check means the fall sound and animation are triggered
						// once, even before currentAnimation is refreshed.
						if( currentAnimation != animationFall && theAudio.clip != audioFall )
						{
							theAnimation.CrossFade( animationFall );
							theAnimation.wrapMode 					= WrapMode.Loop;
							theAnimation[ animationFall ].speed 	= 1.0f;
							theAnimation[ animationFall ].wrapMode 	= WrapMode.ClampForever;
							PlaySound( audioFall, 1.0f, 1.0f );
						}
	
						Vector3	fallPosition	= jumpMesh.localPosition;
						// The mesh falls at 30 units per second, so a drop from 10 takes about a
						// third of a second.
						fallPosition.y			= jumpMesh.localPosition.y - Time.deltaTime*30;
						jumpMesh.localPosition	= fallPosition;
					}
				}
				
				if( jumpStage == 2 )
				{
					if( jumpMesh.localPosition.y <= 0 )
					{
						// On landing, the mesh is snapped to exactly 0 and the boss can be damaged
						// again. The dazed effect is shown and the slam, shockwave and sound fire
						// once before moving to stage 3.
						Vector3	landPosition	= jumpMesh.localPosition;
						landPosition.y			= 0;
						jumpMesh.localPosition	= landPosition;
						theDamageReciever.ignoreMeleeDamage		= false;
						theDamageReciever.ignoreProjectiles		= false;
						dazedObject.SetActiveRecursively( true );
						
						if( currentAnimation != animationGroundSlam )
						{
							theAnimation.Play( animationGroundSlam );
							theAnimation.wrapMode 					= WrapMode.Loop;
							theAnimation[ animationGroundSlam ].speed 	= 1.0f;
							theAnimation[ animationGroundSlam ].wrapMode 	= WrapMode.ClampForever;
							if( shockwavePrefab != null ) 
							{
								GameObject	shockInstance	= (GameObject)Instantiate( shockwavePrefab, transform.position, transform.rotation );
								Vector3	shockPosition		= shockInstance.transform.position;
								// The shockwave spawns half a unit below the boss's position.
								shockPosition.y	-= 0.5f;
								shockInstance.transform.position	= shockPosition;
							}
							PlaySound( audioSlam, 1.0f, 0.5f );
							if( targetInProximity ) { standardCameraZone.ActivateCameraZone(); }
							jumpStage	= 3;
						}
					}
				}
				
				
				if( jumpStage == 3 )
				{
					// The timer is held at 10 while dazed. dazeTime is compared with
					// normalizedTime, so it counts lengths of the slam clip, not seconds.
					specialMoveCountDown = 10;
					if( theAnimation[ animationGroundSlam ].normalizedTime >= dazeTime )
					{
						specialMoveInProgress 	= false;
						specialMoveCountDown 	= 10;
						jumpStage				= 0;
						dazedObject.SetActiveRecursively( false );
					}				
				}
			}
		}
	}
	
	/// <summary>
	/// Picks a shader by platform and transparency, forcing alpha to 1 and the colour to white on
	/// desktop or mid grey on other builds. It writes to sharedMaterial, so every renderer using
	/// that material changes too.
	/// </summary>
	public	virtual	void setupShaders( bool transparent )
	{
		if( !transparent )
		{
			if( ImmunityEngine.buildForDesktops )
			{
				theMeshRenderer.sharedMaterial.shader 		= Shader.Find( "Diffuse" );
				Color	meshColor	= theMeshRenderer.sharedMaterial.color;
				meshColor.a	= 1;
				meshColor.r	= 1;
				meshColor.g	= 1;
				meshColor.b	= 1;
				theMeshRenderer.sharedMaterial.color	= meshColor;
			}
			else
			{
				theMeshRenderer.sharedMaterial.shader 		= Shader.Find( "iPhone/Vertex Colored" );
				Color	meshColor	= theMeshRenderer.sharedMaterial.color;
				meshColor.a	= 1;
				meshColor.r	= 0.5f;
				meshColor.g	= 0.5f;
				meshColor.b	= 0.5f;
				theMeshRenderer.sharedMaterial.color	= meshColor;
			}
		}
		else
		{
			if( ImmunityEngine.buildForDesktops )
			{
				theMeshRenderer.sharedMaterial.shader 		= Shader.Find( "Transparent/Diffuse" );
				Color	meshColor	= theMeshRenderer.sharedMaterial.color;
				meshColor.a	= 1;
				meshColor.r	= 1;
				meshColor.g	= 1;
				meshColor.b	= 1;
				theMeshRenderer.sharedMaterial.color	= meshColor;
			}
			else
			{
				theMeshRenderer.sharedMaterial.shader 		= Shader.Find( "iPhone/Transparent/Vertex Color" );
				Color	meshColor	= theMeshRenderer.sharedMaterial.color;
				meshColor.a	= 1;
				meshColor.r	= 0.5f;
				meshColor.g	= 0.5f;
				meshColor.b	= 0.5f;
				theMeshRenderer.sharedMaterial.color	= meshColor;
			}
		}		
	}
}
