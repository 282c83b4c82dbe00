/*
 * Spawns copies of a prefab at a fixed transform on a timer, while the game is unpaused, the
 * player is in range and fewer than a cap of Enemy-tagged objects exist. Each frame it recounts
 * enemies, runs the timer down and, when it expires, spawns at most one enemy. After a set number
 * of spawns it can unload unused assets.
 */
using UnityEngine;

[System.Serializable]
public class DebugCreateEnemies : MonoBehaviour {
	public GameObject enemyToCreate;
	public Transform createLocation;
	public float createEveryXSeconds = 1.0f;
	public int maxEnemiesAtATime = 8;
	public float creationDistance = 10;
	
	public bool allowAppGarbageCollection;
	public int enemiesBeforeCleanup = 12;
	
	private GameObject thePlayer;
	private GameObject[] enemyList;
	private int enemyCount;

	private float timeLeft = 1.0f;
	
	private int enemiesCreated;
	private int garbageCleanup;
	
	void Start () {
		thePlayer = GameObject.Find("Player");
		timeLeft = createEveryXSeconds;
		// Integer halving, so a cap of 8 becomes 4 and 7 becomes 3.
		if (ImmunityEngine.usingOlderDevice == true)
			maxEnemiesAtATime /= 2;
		
		garbageCleanup = enemiesBeforeCleanup;
	}
	
	void Update () {
		enemyList = GameObject.FindGameObjectsWithTag("Enemy");
		enemyCount = enemyList.Length;

		if (ImmunityEngine.pauseGame == false) {
			if (timeLeft > 0)
				timeLeft -= Time.deltaTime;
			else if (Vector3.Distance(transform.position, thePlayer.transform.position) < creationDistance) {
				// Reset before the cap check, so a spawn blocked by the cap still waits a full
				// interval.
				timeLeft = createEveryXSeconds;
				
				if (enemyToCreate != null && createLocation != null && (enemyCount < maxEnemiesAtATime)) {
					GameObject newEnemy = (GameObject)Instantiate(enemyToCreate, createLocation.position, createLocation.rotation);
					if (newEnemy.GetComponent<AI_Controller_Simple>() != null) {
						AI_Controller_Simple newEnemyAI = newEnemy.GetComponent<AI_Controller_Simple>();
						newEnemyAI.autoRespawnLocation = createLocation;
					}
					enemiesCreated += 1;
					garbageCleanup -= 1;
				}			
			}
			if ((garbageCleanup <= 0) && (allowAppGarbageCollection == true)) {
				garbageCleanup = enemiesBeforeCleanup;
				Resources.UnloadUnusedAssets();
			}	
		}
	}
}
