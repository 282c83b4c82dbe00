/*
 * Counts the enemies in the scene and publishes, through static fields, whether more are needed,
 * compared with a buffer size picked for the device class. Awake scales every buffer size by
 * enemyMultiplyer. Start picks one buffer and the matching device class from engine device flags.
 * After the first second, each Update recounts enemies and sets moreEnemiesNeeded. Respawn is a
 * coroutine that creates configured objects and, after a one-second wait, moves listed transforms
 * to a respawn point.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class SpawnManager : MonoBehaviour {
	/// <summary>
	/// Static, so every SpawnManager instance writes to the same fields.
	/// </summary>
	public static GameObject[] enemies;
	public static bool moreEnemiesNeeded;
	
	public static int currentBufferCount;

	public SpawnPoint currentSpawnPoint;
	
	public float enemyMultiplyer = 1.0f;
	public int enemyBufferCount = 8;
	public int enemyBufferCountLowRes = 6;
	public int enemyBufferCountHiRes = 12;
	public int enemyBufferDesktop = 24;
	
	public float aiSceneDestroyProximity;
	
	public Transform[] respawnWithPlayer;
	public DS_ObjectCreation[] createTheseObjectsOnRespawn;
		
	public bool thisSceneUsesBreakableObjects = false;
		
	private GameObject[] scanEnemies;
	private int scanCount;
	private int totalEnemies;
		
	public float sceneDropOff = -1;
	
	private GameObject[] static_enemies;
	private bool static_moreEnemiesNeeded;
	private int static_currentBufferCount;
	
	/// <summary>
	/// Stays Legacy until Start chooses a class.
	/// </summary>
	private DeviceClass deviceClass = DeviceClass.Legacy;
	
	void Awake() {
		// The cast truncates: with a multiplier of 0.7, a buffer of 8 becomes 5, since 5.6 is cut
		// down.
		enemyBufferCount = (int)(enemyBufferCount * enemyMultiplyer);
		enemyBufferCountLowRes = (int)(enemyBufferCountLowRes * enemyMultiplyer);
		enemyBufferCountHiRes = (int)(enemyBufferCountHiRes * enemyMultiplyer);
		enemyBufferDesktop = (int)(enemyBufferDesktop * enemyMultiplyer);
	}
	
	void Update () {
		if (ImmunityEngine.timenow > 1) { //give the scene time to load
			// Without breakable objects every tagged object counts; otherwise null entries and
			// objects carrying IgnoreEnemyCount are skipped.
			if (thisSceneUsesBreakableObjects == false) {
				enemies = GameObject.FindGameObjectsWithTag("Enemy");
				totalEnemies = enemies.Length;
			} else {
				scanEnemies = GameObject.FindGameObjectsWithTag("Enemy");
				scanCount = 0;
				if (scanEnemies != null && scanEnemies.Length > 0) {
					for (int i = 0; i < scanEnemies.Length; i++) {
						if (scanEnemies[i] != null && scanEnemies[i].GetComponent<IgnoreEnemyCount>() == null)
							scanCount += 1;
					}
				}
				totalEnemies = scanCount;
			}

			// Compares the count with the buffer for the class chosen in Start: a HiRes buffer of
			// 12 with 11 enemies sets the flag true, and with 12 enemies sets it false.
			if ((deviceClass == DeviceClass.Standard) && (totalEnemies < enemyBufferCount))
				moreEnemiesNeeded = true;
			else if ((deviceClass == DeviceClass.Legacy) && (totalEnemies < enemyBufferCountLowRes))
				moreEnemiesNeeded = true;
			else if ((deviceClass == DeviceClass.HiRes) && (totalEnemies < enemyBufferCountHiRes))
				moreEnemiesNeeded = true;
			else if ((deviceClass == DeviceClass.Desktop) && (totalEnemies < enemyBufferDesktop))
				moreEnemiesNeeded = true;
			else
				moreEnemiesNeeded = false;
			
		}
		

		// publicize variables for Unity Inspector in Editor Only
		if (Application.isEditor) {
			static_enemies = enemies;
			static_moreEnemiesNeeded = moreEnemiesNeeded;
			static_currentBufferCount = currentBufferCount;
		}		
	}
	
	void Start () {
		// Checked first, so a listed device generation wins over usingOlderDevice unless building
		// for desktops.
		if ((ImmunityEngine.currentiPhoneGeneration == "Unknown" || ImmunityEngine.currentiPhoneGeneration == "iPhone4" 
		|| ImmunityEngine.currentiPhoneGeneration == "iPod4" || ImmunityEngine.currentiPhoneGeneration == "iPad")
			&& ImmunityEngine.buildForDesktops == false) {
			currentBufferCount = enemyBufferCountHiRes;
			deviceClass = DeviceClass.HiRes;
			print("SPAWNMANAGER - Using Hi-Res Device - Enemies On Screen At Once: " + currentBufferCount.ToString());
		} else if (ImmunityEngine.usingOlderDevice == false && ImmunityEngine.buildForDesktops == false) {
			currentBufferCount = enemyBufferCount;
			deviceClass = DeviceClass.Standard;
			print("SPAWNMANAGER - Using Standard (3GS Range) Device - Enemies On Screen At Once: " + currentBufferCount.ToString());
		} else if (ImmunityEngine.buildForDesktops == true) {
			currentBufferCount = enemyBufferDesktop;
			deviceClass = DeviceClass.Desktop;
			print("SPAWNMANAGER - Desktop Build - Enemies On Screen At Once: " + currentBufferCount.ToString());
		} else if (ImmunityEngine.usingOlderDevice == true) {
			currentBufferCount = enemyBufferCountLowRes;
			deviceClass = DeviceClass.Legacy;
			print("SPAWNMANAGER - Using Legacy Device - Enemies On Screen At Once: " + currentBufferCount.ToString());
		} else {
			currentBufferCount = enemyBufferCountHiRes;
			deviceClass = DeviceClass.HiRes;
			print("SPAWNMANAGER - UNKNOWN DEVICE!! - Using HiRes Device - Enemies On Screen At Once: " + currentBufferCount.ToString());
		}
	}
	
	/// <summary>
	/// Needs StartCoroutine for the wait to take effect. Objects in createTheseObjectsOnRespawn are
	/// created at once, placed at a found object, else createLocation, else this transform.
	/// </summary>
	public IEnumerator Respawn (Transform respawnLocation) {
		print(gameObject.name + ": Respawn Function Called");

		if (createTheseObjectsOnRespawn.Length > 0) {
			for (int k = 0; k < createTheseObjectsOnRespawn.Length; k++) {
				Transform tempTransform = transform;
				if (createTheseObjectsOnRespawn[k].createLocation != null)
					tempTransform = createTheseObjectsOnRespawn[k].createLocation;
						
				if (GameObject.Find(createTheseObjectsOnRespawn[k].findGameObjectLocation) != null)
					tempTransform = GameObject.Find(createTheseObjectsOnRespawn[k].findGameObjectLocation).transform;

				GameObject createdObject = (GameObject)Instantiate(createTheseObjectsOnRespawn[k].createObject, tempTransform.position, tempTransform.rotation); 					
			}
		}

		if (respawnWithPlayer.Length > 0) {
			print("SPAWNMANAGER - recieved PlayerRespawn Function .. ( Waiting 1 Second ..");
			// Only position is moved, after the one-second delay, and only when there are
			// transforms to move.
			yield return new WaitForSeconds(1);
			for (int i = 0; i < respawnWithPlayer.Length; i++) {
				print("SPAWNMANAGER - Respawning " + respawnWithPlayer[i].name + " to " + respawnLocation.gameObject.name);
				respawnWithPlayer[i].position = respawnLocation.position;
			}
		}
	}
}
