/*
 * Spawns a wave of enemies once the Player comes near this point and tears the point down when the
 * wave is finished. Awake looks up the spawn manager, the player, the ninja sense indicator and
 * the speech object by name. LateUpdate then checks the player's distance on a timer. On the first
 * approach it runs the approach actions. While the player stays in range and SpawnManager wants
 * more enemies, it instantiates a random enemy prefab at a random spawn point and tags the enemy's
 * AI with this point. Kills reported through EnemyKilled count toward
 * destroyPointWhenEnemiesReach. Reaching that count runs the destroy-time actions and destroys
 * this game object.
 */
using UnityEngine;
 
[System.Serializable]
public class SpawnPoint : MonoBehaviour {
 
	public string name;
	public GameObject[] enemiesToSpawn;
	public GameObject[] spawnPoints;
	
	public DamageReciever enemiesShouldAttackOverride;
	public bool enemiesShouldAttackRandomizer = true;
	public bool noSpawnPointsLeft;
	
	public int enemiesKilled;
	public int killCount;
	
	public GameObject creationPrefab;
	
	public float SpawnDelayCountdown;
	private SpawnManager spawnManager;
	
	private GameObject thePlayer;
	private PlayerController thePlayerController;
	
	private int enemyPrefabRandomizer;
	private int spawnPointRandomizer;
	
	public bool firstApproach = false;
	
	private GameObject ninjaSenseIndicator;
	private NinjaSpeech ninjaSpeech;
	private float ninjaSenseCounter = 3;
	private bool ninjaSenseEnd;
	
	public Transform alsoCheckThisObjectProximity;
	public float secondsToCheckPlayerDistance = 2;
	public float playerDistanceProximity = 25;
	public float AddToProximityWhenActive = 5;
	
	private float playerDistanceCheck;
	private float lastPlayerDistance;
	private float lastObjectDistance;
	private bool playerInRange;
	
	private int selectedEnemy;
	private int selectedSpawn;
	
	void Awake() {
		_ = "";
		// Every lookup uses a fixed scene name; if an object is missing, the GetComponent call on
		// the null result throws.
		spawnManager = (SpawnManager)GameObject.Find("SpawnManager").GetComponent(typeof(SpawnManager));
		thePlayer = GameObject.Find("Player");
		thePlayerController = (PlayerController)thePlayer.GetComponent(typeof(PlayerController));
		ninjaSenseIndicator = GameObject.Find("NinjaSense_Indicator");
		ninjaSpeech = (NinjaSpeech)GameObject.Find("Ninja Speech").GetComponent(typeof(NinjaSpeech));
	}
	
	void Start() {
		// The indicator starts hidden; LateUpdate shows it for a few seconds after the first
		// approach.
		ninjaSenseIndicator.renderer.enabled = false;
		if (triggerCoinActivationAtStart) CoinActivation();
		// Clearing justStarted after the start-time CoinActivation means the end-of-wave call
		// never disables coin objects.
		justStarted = false;
		// This scales the wave size once. For example, with a limit of 10, a legacy device gets 5
		// and a desktop gets 20; (int) truncates, so 5 becomes 2. Limits of 0 (no limit) and 1 are
		// left alone.
		if (ImmunityEngine.usingOlderDevice && destroyPointWhenEnemiesReach > 1) destroyPointWhenEnemiesReach = (int)(destroyPointWhenEnemiesReach/divideEnemyCountOnLegacyDevicesBy);
		if (ImmunityEngine.buildForDesktops && destroyPointWhenEnemiesReach > 1) destroyPointWhenEnemiesReach = (int)(destroyPointWhenEnemiesReach * timesEnemyCountOnDesktopBy);
	}
	
	/// <summary>
	/// Every point can get this call, so the parentSpawnPoint check counts only enemies this point
	/// spawned. enemiesKilled drives destruction and can be reset, but killCount is never reset
	/// here.
	/// </summary>
	public void EnemyKilled(AI_Controller_Simple theController) {
		if (theController.parentSpawnPoint == this) {
			enemiesKilled ++;
			killCount ++;
			theController.spawnKill();
		}
	}
	
	/// <summary>
	/// These fields hold the working state of the stall check near the end of LateUpdate.
	/// </summary>
	private float debugCountdown = 1;
	private GameObject[] debugCreatedEnemies;
	private int debugEnemyCount = 0;
	private AI_Controller_Simple debugController;
	private float debugNoSpawnLocationCount = 10;
	
	public string _;
	
	void LateUpdate () {
		
		// Before the first approach, FindNewSpawnLocation runs every frame. After it, the call
		// waits out the initial 10 seconds and then runs every 4.5 seconds.
		if (firstApproach && debugNoSpawnLocationCount > 0) debugNoSpawnLocationCount -= Time.deltaTime;
		else if (!firstApproach || debugNoSpawnLocationCount <= 0) {
			debugNoSpawnLocationCount = 4.5f;
			FindNewSpawnLocation();
		}
		
		// After the first approach, the indicator shows for ninjaSenseCounter seconds (3 by
		// default). ninjaSenseEnd then keeps it hidden for good.
		if (ninjaSenseCounter > 0 && firstApproach && !ninjaSenseEnd) {
			ninjaSenseCounter -= Time.deltaTime;
			ninjaSenseIndicator.renderer.enabled = true;
		} else if (ninjaSenseCounter <= 0 && firstApproach && !ninjaSenseEnd) {
			ninjaSenseEnd = true;
			ninjaSenseCounter = 0;
			ninjaSenseIndicator.renderer.enabled = false;
		}
		
		// The spawn delay counts down only after the first approach and while the game is not
		// paused.
		if (SpawnDelayCountdown > 0 && firstApproach && !ImmunityEngine.pauseGame) SpawnDelayCountdown -= Time.deltaTime;
		
		//	Possible Game Killer - Every Frame Check
		if (ImmunityEngine.count % 15 != 0) {
			// Distance checks wait until ImmunityEngine.timenow passes 2 and then run once every
			// secondsToCheckPlayerDistance seconds, not every frame.
			if (ImmunityEngine.timenow > 2) {
				if (playerDistanceCheck >= 0) playerDistanceCheck -= Time.deltaTime;
				else {
					lastPlayerDistance = Vector3.Distance(transform.position, thePlayer.transform.position);
					if (alsoCheckThisObjectProximity != null) lastObjectDistance = Vector3.Distance(transform.position, alsoCheckThisObjectProximity.transform.position);
					// The player counts as in range when within playerDistanceProximity of this
					// point. If alsoCheckThisObjectProximity is set, that object must also be
					// within the same radius of this point.
					if (lastPlayerDistance < playerDistanceProximity && (alsoCheckThisObjectProximity == null || (alsoCheckThisObjectProximity != null && lastObjectDistance < playerDistanceProximity))) {
						// The approach actions run only once, because firstApproach is never set
						// back to false.
						if (!firstApproach) {
							firstApproach = true;
							if (playNinjaGuyApproachSpeech) ninjaSpeech.isApproachingEnemies = true;
							ActivateObjectsOnApproach();
							CreateObjectsOnApproach();
							if (setThisPlayerSpawnPointOnDestroy != null && alsoUseThisSpawnPointOnApproach) thePlayerController.references.spawn = setThisPlayerSpawnPointOnDestroy;
						}
						playerInRange = true;
						// The latest in-range point becomes the manager's current one; on destroy
						// it is cleared only if it is still this point.
						spawnManager.currentSpawnPoint = this;
						// The radius grows only once, because the bonus is then zeroed. With 25
						// and 5, the player must stay within 30 to remain in range.
						playerDistanceProximity = playerDistanceProximity + AddToProximityWhenActive;
						AddToProximityWhenActive = 0;
					} else {
						playerInRange = false;
					}
					playerDistanceCheck = secondsToCheckPlayerDistance;
				}
			}
				
			// At most one enemy spawns per frame, and only after Time.time passes 2 seconds.
			if (playerInRange && SpawnDelayCountdown <= 0 && SpawnManager.moreEnemiesNeeded && !ImmunityEngine.pauseGame && Time.time > 2) {
				selectedEnemy = 0;
				selectedSpawn = 0;
				// A limit of 0 means no cap. Otherwise spawning stops when enemiesCreated reaches
				// the limit: with a limit of 6 and 6 created, 6 - 6 = 0 and nothing spawns. The
				// int Random.Range excludes its upper bound, so the indices stay inside the
				// arrays.
				if ((destroyPointWhenEnemiesReach - enemiesCreated >= 1 || destroyPointWhenEnemiesReach == 0) && enemiesToSpawn.Length > 0 && spawnPoints.Length > 0) {
					selectedEnemy = Random.Range(0, enemiesToSpawn.Length);
					selectedSpawn = Random.Range(0, spawnPoints.Length);
					// If the chosen point was destroyed, this moves selectedSpawn to the first
					// non-null entry, or flags noSpawnPointsLeft when there is none.
					if (spawnPoints[selectedSpawn] == null) FindNewSpawnLocation();
					if (enemiesToSpawn[selectedEnemy] != null && spawnPoints[selectedSpawn] != null) {
						var enemy = (GameObject)Instantiate(enemiesToSpawn[selectedEnemy], spawnPoints[selectedSpawn].transform.position, spawnPoints[selectedSpawn].transform.rotation);				
						// Tagging the AI with this point lets EnemyKilled count its death here and
						// lets the stall check find it.
						if ((AI_Controller_Simple)enemy.GetComponent(typeof(AI_Controller_Simple)) != null) {
							var enemyAI = (AI_Controller_Simple)enemy.GetComponent(typeof(AI_Controller_Simple));
							enemyAI.parentSpawnPoint = this;
							enemyAI.autoRespawnLocation = spawnPoints[selectedSpawn].transform;
							enemyAI.hasSpawnPoint = true;
							// With the randomizer off, every spawned enemy targets the override;
							// with it on, about half of them do.
							if (enemiesShouldAttackOverride != null) {
								if (!enemiesShouldAttackRandomizer) {
									enemyAI.theTarget = enemiesShouldAttackOverride.gameObject;
									enemyAI.theTargetTransform = enemiesShouldAttackOverride.gameObject.transform;
									enemyAI.targetDamageReciever = enemiesShouldAttackOverride;
								} else if (randomBoolean()) {
									enemyAI.theTarget = enemiesShouldAttackOverride.gameObject;
									enemyAI.theTargetTransform = enemiesShouldAttackOverride.gameObject.transform;
									enemyAI.targetDamageReciever = enemiesShouldAttackOverride;
								}
							}
						}
						if (creationPrefab != null) {
							var creationThing = (GameObject)Instantiate(creationPrefab, spawnPoints[selectedSpawn].transform.position, spawnPoints[selectedSpawn].transform.rotation);
							if ((HitGrowFade)creationThing.GetComponent(typeof(HitGrowFade)) != null) {
								var creationThingFade = (HitGrowFade)creationThing.GetComponent(typeof(HitGrowFade));
								// The creation effect is given the new enemy as its target.
								creationThingFade.target = enemy.transform;
							}
						}
						// Only spawns that actually instantiated an enemy count toward the limit.
						enemiesCreated ++;
					}
				}
			}
			
			// The point is torn down when the kill limit is met, or when it has no spawn points at
			// all; both cases respect doNotDestroyThisSpawnPoint. It is also torn down when
			// FindNewSpawnLocation found every point null, and that case ignores the flag.
			if ((enemiesKilled >= destroyPointWhenEnemiesReach && destroyPointWhenEnemiesReach != 0 && !doNotDestroyThisSpawnPoint) || (spawnPoints.Length == 0 && !doNotDestroyThisSpawnPoint) || noSpawnPointsLeft ) {
				
				if (playNinjaGuyVictorySpeech) ninjaSpeech.defeatedEnemyWave = true;
				
				if (createTheseObjectsOnDestroy.Length > 0) {
					for (int i = 0; i < createTheseObjectsOnDestroy.Length; i++) {
						if (createTheseObjectsOnDestroy[i].createObject != null) {
							// Each object is created at its own createLocation, or at this point
							// when none is given.
							Transform theCreateLocation = transform;
							if (createTheseObjectsOnDestroy[i].createLocation != null) theCreateLocation = createTheseObjectsOnDestroy[i].createLocation;
							var theInstantiatedThing = (GameObject)Instantiate(createTheseObjectsOnDestroy[i].createObject, theCreateLocation.position, theCreateLocation.rotation);
						}
					}
				}
				
				if (activateTheseObjectsOnDestroy != null) {
					foreach (GameObject go in activateTheseObjectsOnDestroy) {
						if (go != null) go.SetActiveRecursively(true);
					}
				}
				
				if (destroyTheseObjectsOnDestroy.Length > 0) {
					foreach (GameObject go in destroyTheseObjectsOnDestroy) {
						if (go != null) Destroy(go);
					}
				}
				
				// The player's respawn location moves here whether or not it was already set on
				// approach.
				if (setThisPlayerSpawnPointOnDestroy != null) thePlayerController.references.spawn = setThisPlayerSpawnPointOnDestroy;
				if (spawnManager.currentSpawnPoint == this) spawnManager.currentSpawnPoint = null;
				// Approach objects and emitters are switched off only where the matching
				// deactivate flags allow.
				DeactivateObjectsOnApproach();
				// justStarted is already false here, so this call can only deactivate colliders
				// and activate the named group; it never hides coins.
				if (triggerCoinActivationAtEnd) CoinActivation();
				// Destroy takes effect after this frame's updates, so the checks below still run
				// this frame.
				Destroy(this.gameObject);
			}
			
			// This guards against a stalled wave. When the limit has been reached but the manager
			// still wants enemies, it counts the live Enemy-tagged objects from this point once a
			// second. If none remain, enemiesCreated drops to enemiesKilled so the missing enemies
			// can spawn again. For example, with a limit of 8, 8 created and 6 killed but none
			// alive, created becomes 6 and two more spawn.
			if (enemiesCreated >= destroyPointWhenEnemiesReach && destroyPointWhenEnemiesReach != 0 && SpawnManager.moreEnemiesNeeded && spawnManager.currentSpawnPoint == this) {
				if (debugCountdown > 0) debugCountdown -= Time.deltaTime;
				else {
					debugCountdown = 1;
					debugEnemyCount = 0;
					debugController = null;
					debugCreatedEnemies = GameObject.FindGameObjectsWithTag("Enemy");
					foreach (GameObject go in debugCreatedEnemies) {
						if ((AI_Controller_Simple)go.GetComponent(typeof(AI_Controller_Simple)) != null) {
							debugController = (AI_Controller_Simple)go.GetComponent(typeof(AI_Controller_Simple));
							if (debugController.parentSpawnPoint == this) debugEnemyCount ++;
						}
					}
					if (debugEnemyCount == 0) enemiesCreated = enemiesKilled;
					debugCountdown = 1;
					debugEnemyCount = 0;
					debugController = null;
				}
			}
		}
		// Resetting both counters every frame keeps the limit from ever being reached, so the
		// point never destroys itself by kills.
		if (neverEndingEnemies ) {
			enemiesCreated = 0;
			enemiesKilled = 0;
		}
	}
	
	public bool doNotDestroyThisSpawnPoint;
	
	public bool neverEndingEnemies;
	
	/// <summary>
	/// Both scale factors are applied only once, in Start.
	/// </summary>
	public float divideEnemyCountOnLegacyDevicesBy = 2;
	public float timesEnemyCountOnDesktopBy = 2;
	
	public int enemiesCreated;
	/// <summary>
	/// Zero means unlimited spawns and no destruction by kills.
	/// </summary>
	public int destroyPointWhenEnemiesReach;
 
	public Transform setThisPlayerSpawnPointOnDestroy;
	
	/// <summary>
	/// When set, the player's spawn also moves to setThisPlayerSpawnPointOnDestroy on first
	/// approach, not only at destruction.
	/// </summary>
	public bool alsoUseThisSpawnPointOnApproach = true;
	public ParticleEmitter[] activateTheseEmittersOnApproach;
	public bool deactivateEmittersWhenDone = true;
	
	public GameObject[] activateTheseObjectsOnApproach;
	public bool deactivateObjectsWhenDone = true;
	public GameObject[] activateTheseObjectsOnDestroy;
	
	public DS_ObjectCreation[] createTheseObjectsOnApproach;
	
	public DS_ObjectCreation[] createTheseObjectsOnDestroy;
	
	public GameObject[] destroyTheseObjectsOnApproach;
	public GameObject[] destroyTheseObjectsOnDestroy;
	
	public bool triggerCoinActivationAtStart;
	public bool triggerCoinActivationAtEnd;
	public DistanceTrigger[] triggerLocationsAtStart;
	
	public bool playNinjaGuyVictorySpeech = true;
	public bool playNinjaGuyApproachSpeech = true;
	
	public bool deactivateAllCoinsAtStart;
	public bool disableGameObjectsAtStart;
	
	/// <summary>
	/// The name of a scene object whose children get their CoinCollider turned on; an empty string
	/// skips this step.
	/// </summary>
	public string coinGroupToActivate;
	public bool destroyObjectWhenDone;
	
	
	/// <summary>
	/// This is true only until Start finishes, which limits the coin hiding to the start-time
	/// CoinActivation call.
	/// </summary>
	private bool justStarted = true;
	
	/// <summary>
	/// Runs once, at first approach. Each array is read through .Length, so it must not be null;
	/// null entries inside it are skipped.
	/// </summary>
	void ActivateObjectsOnApproach() {
		if (activateTheseObjectsOnApproach.Length > 0) {
			foreach (GameObject go in activateTheseObjectsOnApproach) {
				if (go != null) go.SetActiveRecursively(true);
			}
		}
		
		if (activateTheseEmittersOnApproach.Length > 0) {
			foreach (var go in activateTheseEmittersOnApproach) {
				if (go != null) go.emit = true;
			}
		}
		
		if (destroyTheseObjectsOnApproach.Length > 0) {
			foreach (GameObject go in destroyTheseObjectsOnApproach) {
				if (go != null) Destroy(go);
			}
		}
		
		if (triggerLocationsAtStart.Length > 0) {
			foreach (var go in triggerLocationsAtStart) {
				if (go != null) go.triggered = true;
			}
		}
		
		
		
	}
 
	/// <summary>
	/// Reverses only the approach activations and emitters; objects destroyed or created on
	/// approach are not restored.
	/// </summary>
	void DeactivateObjectsOnApproach() {
		if (activateTheseObjectsOnApproach.Length > 0 && deactivateObjectsWhenDone) {
			foreach (GameObject go in activateTheseObjectsOnApproach) {
				if (go != null) go.SetActiveRecursively(false);
			}
		}
		
		if (activateTheseEmittersOnApproach.Length > 0 && deactivateEmittersWhenDone) {
			foreach (var go in activateTheseEmittersOnApproach) {
				if (go != null) go.emit = false;
			}
		}
		
	}
	
	/// <summary>
	/// Entries with no createObject are skipped; the spawned objects are not tracked afterwards.
	/// </summary>
	void CreateObjectsOnApproach() {
		if (createTheseObjectsOnApproach.Length > 0) {
			for (int i = 0; i < createTheseObjectsOnApproach.Length; i++) {
				if (createTheseObjectsOnApproach[i].createObject != null) {
					Transform theCreateLocation = transform;
					if (createTheseObjectsOnApproach[i].createLocation != null) theCreateLocation = createTheseObjectsOnApproach[i].createLocation;
					var theInstantiatedThing = (GameObject)Instantiate(createTheseObjectsOnApproach[i].createObject, theCreateLocation.position, theCreateLocation.rotation);
				}
			}
		}
	}
	
	private GameObject theGroup;
	private GameObject[] deactivatedCoins;
	
	/// <summary>
	/// With deactivateAllCoinsAtStart, every Coin-tagged object's CoinCollider is switched off.
	/// With disableGameObjectsAtStart, those objects are also hidden, but only during Start. After
	/// that, the named group, if found, is activated along with its children's colliders.
	/// </summary>
	void CoinActivation() {
		if (deactivateAllCoinsAtStart || disableGameObjectsAtStart) {
			deactivatedCoins = GameObject.FindGameObjectsWithTag("Coin");
			if (deactivatedCoins.Length > 0) {
				foreach (GameObject go in deactivatedCoins) {
					if ((CoinCollider)go.GetComponent(typeof(CoinCollider)) != null) {
						if (deactivateAllCoinsAtStart) {
							var CoinColliderScript = (CoinCollider)go.GetComponent(typeof(CoinCollider));
							CoinColliderScript.isActive = false;
						}
						if (disableGameObjectsAtStart && justStarted) go.gameObject.SetActiveRecursively(false);
					}
				}
			}
		}
		if (coinGroupToActivate != "") {
			theGroup = GameObject.Find(coinGroupToActivate);
			if (theGroup != null) {
				theGroup.SetActiveRecursively(true);
				// Iterating a Transform visits only its direct children, so deeper coins keep
				// their current isActive.
				foreach (Transform child in theGroup.transform) {
					if ((CoinCollider)child.gameObject.GetComponent(typeof(CoinCollider)) != null) {
						var theChildCollider = (CoinCollider)child.gameObject.GetComponent(typeof(CoinCollider));
						theChildCollider.isActive = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Selects the first non-null spawn point; for example, [null, A, B] selects index 1. If every
	/// entry is null it sets noSpawnPointsLeft, which makes LateUpdate destroy the point. An empty
	/// array leaves the flag unset.
	/// </summary>
	void FindNewSpawnLocation() {
		var firstSpawnIndex = -1;
		var spawnIndex = 0;
		if (spawnPoints.Length > 0) {
			foreach (GameObject go in spawnPoints) {
				if (firstSpawnIndex == -1 && go != null) {
					firstSpawnIndex = spawnIndex;
					selectedSpawn = spawnIndex;
				}
				spawnIndex ++;
			}
			if (firstSpawnIndex == -1) {
				noSpawnPointsLeft = true;
				print(gameObject.name + " - No Spawn Points Left");
			}
		}
	}
	
	/// <summary>
	/// Picks any entry at random and returns null if that entry has been destroyed; callers need a
	/// non-empty spawnPoints array.
	/// </summary>
	public Transform GetNewSpawnLocation() {
		selectedSpawn = Random.Range(0, spawnPoints.Length);
		if (spawnPoints[selectedSpawn] != null) return spawnPoints[selectedSpawn].transform;
		return null;
	}
	
	/// <summary>
	/// Random.value lies in [0, 1], so this returns true about half the time.
	/// </summary>
	bool randomBoolean () {
     if (Random.value >= 0.5) {
         return true;
     }
     return false;
 }
	
}
