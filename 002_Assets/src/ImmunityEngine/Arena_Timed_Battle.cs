/*
 * Runs a timed survival round. Start finds the player, the UI and the spawn points, and resets
 * lives and kills. Each unpaused Update counts the timer down, totals kills from the spawn points
 * and fills two UI bars. When the whole seconds reach zero, it destroys the spawn points once,
 * saves the high score, prepares a social post and spawns the victory prefabs.
 */
using UnityEngine;

[System.Serializable]
public class Arena_Timed_Battle : MonoBehaviour {
	private PlayerController player;
	private Extra_UI_Controller advUI;

	private string currentArena;
	private string saveCode = "_SURVIVAL_BATTLE";
	private bool startIntro;

	public GameObject[] trackSpawnPoints;

	private float secsToFight = 120.0f;
	private bool deleteFlag;

	private int intSecsLeft;
	private int maxTime;
	public int kills;

	public GameObject introPrefab;
	public GameObject[] victoryPrefabs;
	public Transform locationForPrefabs;
	public bool scoreBeaten;


	public void Start(){
		player = (PlayerController)GameObject.Find("Player").GetComponent(typeof(PlayerController));
		advUI = (Extra_UI_Controller)GameObject.Find("The UI").GetComponent(typeof(Extra_UI_Controller));
		
		// Copies the static key Arena.Awake reads from PlayerPrefs; SaveArenaStats builds the
		// score key from it.
		currentArena = Arena.currentKey;
		
		if(locationForPrefabs == null) locationForPrefabs = (Transform)GameObject.Find("Origin").GetComponent(typeof(Transform));
		
		// Whole seconds of the round (120), used later for the timer bar divider.
		maxTime = (int)secsToFight;
		if(trackSpawnPoints.Length == 0) trackSpawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
		
		player.playerStats.lives = 3;
		kills = 0;
	}

	public void Update(){
		if(startIntro == false){
			startIntro = true;
			if(introPrefab != null) Instantiate (introPrefab, locationForPrefabs.position, locationForPrefabs.rotation);
		}
		
		if(ImmunityEngine.pauseGame == false){
			// Truncated before the decrement, so 0.9 seconds left already counts as 0 and ends the
			// round.
			intSecsLeft = (int)secsToFight;
			if(secsToFight > 0) secsToFight -= Time.deltaTime;
			
			if(intSecsLeft > 0){
				if(trackSpawnPoints.Length > 0 && player.playerStats.lives > 0){
					// Rebuilt each frame as the sum of every spawn point's killCount, so the total
					// freezes once time runs out or the player has no lives left.
					kills = 0;
					foreach(GameObject _point in trackSpawnPoints){
						if(_point != null && (SpawnPoint)_point.GetComponent(typeof(SpawnPoint)) != null){
							SpawnPoint _spawnPoint = (SpawnPoint)_point.GetComponent(typeof(SpawnPoint));
							kills += _spawnPoint.killCount;
						}
					}
				}
			}else{
				// deleteFlag makes this block run once; SaveArenaStats must come before
				// SetupSocialNetworks because the post depends on scoreBeaten.
				if(trackSpawnPoints.Length > 0 && deleteFlag == false){
					foreach(GameObject _point in trackSpawnPoints){
						Destroy(_point);
					}
					deleteFlag = true;
					SaveArenaStats();
					SetupSocialNetworks();
					
					if(victoryPrefabs.Length > 0){
						foreach(GameObject _obj in victoryPrefabs){
							if(_obj != null) Instantiate(_obj, locationForPrefabs.position, locationForPrefabs.rotation);
						}
					}
				}
			}
			advUI.barB.barMode = barMode.Hidden;
			advUI.barB.subtitle = "Kills x " + kills;
			advUI.barB.minValue = 0;
			advUI.barB.maxValue = 1000000;
			advUI.barB.currentValue = kills;
			advUI.barB.isActive = true;
			
			advUI.barA.barMode= barMode.Timer;
			advUI.barA.subtitle = "Time Left: " + ImmunityEngine.SecsToTimeString(intSecsLeft);
			advUI.barA.minValue = 0;
			advUI.barA.maxValue = 180;
			advUI.barA.currentValue = secsToFight;
			// With 120 seconds this gives 120 / 50 = 2.4.
			advUI.barA.standardDivider = (maxTime * 1.0f) / 50;
			advUI.barA.isActive = true;
		}
	}

	public void SaveArenaStats(){
		//Save Progress
		if(currentArena != string.Empty){
			string scoreKey = currentArena + saveCode;
			if(scoreKey != saveCode){
				if(PlayerPrefs.HasKey(scoreKey)){
					int _oldScore = PlayerPrefs.GetInt(scoreKey, kills);
					// Only a strictly higher kill count replaces the stored score; a tie leaves
					// scoreBeaten false.
					if(_oldScore < kills){
						scoreBeaten = true;
						PlayerPrefs.DeleteKey(scoreKey);
						PlayerPrefs.SetInt(scoreKey, kills);
						print(gameObject.name + " - Deleting and then saving " + scoreKey + " with value: " + kills);
					}
				}else{
					// A first saved score always counts as beaten, even with zero kills.
					scoreBeaten = true;
					PlayerPrefs.SetInt(scoreKey, kills);
					print(gameObject.name + " - Setting " + scoreKey + " with value: " + kills);
				}
			}else{
				print(gameObject.name + " - ARENA_KEY value not set");
			}
		}
	}

	public void SetupSocialNetworks(){
		print(gameObject.name + ": Setting up Social Post for " + ("Arena Timed Battle"));
		// Needs a scene object with this exact name; the previous SOCIAL_POST is replaced only
		// when the score was beaten.
		if(GameObject.Find("Arena Timed Battle") != null){
			if(scoreBeaten == true){
				if(PlayerPrefs.HasKey("SOCIAL_POST")){
					PlayerPrefs.DeleteKey("SOCIAL_POST");
					print(gameObject.name + " - previous SOCIAL_POST Deleted.");
				}
				PlayerPrefs.SetString("SOCIAL_POST", "I just got a new high score in " + Application.loadedLevelName + " with " + kills.ToString() + " kills on NinjaGuy!");
				print(gameObject.name + ": SOCIAL POST Setup complete for " + Application.loadedLevelName + " - (Arena Timed Battle)");
			}else{
				print(gameObject.name + ": SOCIAL POST Skipping - score was not beaten " + "Arena Timed Battle");
			}
		}else{
			print(gameObject.name + ": SOCIAL POST Error - couldn't find " + "Arena Timed Battle");
		}	
	}
}
