/*
 * Exercises spawn points, the SpawnManager's enemy cap, death and respawn handling, and the timed
 * survival arena against a simulated player loop. Each test builds a scene from the Level and
 * Graveyard helpers, then advances time with PlayerLoop.Run or Frame. It moves the player or deals
 * damage and asserts on spawn point counters, scene objects, UI bars and PlayerPrefs. Device and
 * pause settings live in ImmunityEngine statics that outlast a test, so tests that change them set
 * them back. Every scenario ends by checking that PlayerLoop.errors stayed empty.
 */
using UnityEngine;
using Xunit;

// Where enemies come from and what ends a fight: spawn points that raise ghouls when the player comes near and end
// when their wave is killed, the SpawnManager's cap on enemies, the timed arena and its victory screen.
public class SpawnTests : Host
{
	/// <summary>
	/// Set by Level and read by most tests to move the player, deal damage from its transform, or
	/// check health, focus, lives and respawn point.
	/// </summary>
	PlayerController player;
	NinjaSpeech speech;
	/// <summary>
	/// Found by spawn points through the name "NinjaSense_Indicator"; the first test expects it on
	/// while the player approaches and off again a few seconds later.
	/// </summary>
	Renderer indicator;

	// EnemyAITests' level, with the NinjaSense indicator and the ninja's speech the spawn points talk to.
	void Level(Vector3 playerAt)
	{
		player = EnemyAITests.Level();
		player.transform.position = playerAt;
		// The object's name is what makes it the indicator, so renaming it would leave the
		// approach test's enabled checks with nothing to follow.
		indicator = (Renderer)new GameObject("NinjaSense_Indicator").AddComponent(typeof(Renderer));
		speech = Add<NinjaSpeech>("Ninja Speech");
		// Gives the speech object an AudioSource; a test that plays death sounds through it relies
		// on this.
		speech.gameObject.AddComponent(typeof(AudioSource));
	}

	// A spawn point whose ghouls rise at two graves, one either side of it.
	static SpawnPoint Graveyard(string name, Vector3 at, int enemies)
	{
		// The "SpawnPoint" tag is set as the object is created, before the component is added.
		SpawnPoint point = (SpawnPoint)new GameObject(name) { tag = "SpawnPoint" }.AddComponent(typeof(SpawnPoint));
		point.transform.position = at;
		point.spawnPoints = new[] { new GameObject(name + " Grave A"), new GameObject(name + " Grave B") };
		// Two graves 5 units to the left and right of the point; tests match a ghoul's
		// autoRespawnLocation against this array.
		point.spawnPoints[0].transform.position = at + new Vector3(-5, 0, 0);
		point.spawnPoints[1].transform.position = at + new Vector3(5, 0, 0);
		// The single enemy type comes from EnemyAITests.Ghoul, so a test can change canAttack or
		// deathMaterial on enemiesToSpawn[0] before any ghoul is raised.
		point.enemiesToSpawn = new[] { EnemyAITests.Ghoul().gameObject };
		// Wave size: the point is expected to end once this many enemies are killed, and 0 is used
		// for a point that never ends.
		point.destroyPointWhenEnemiesReach = enemies;
		return point;
	}

	/// <summary>
	/// Collects every live object tagged "Enemy" and returns its AI_Controller_Simple; the array is
	/// empty when there are none, which the assertions rely on.
	/// </summary>
	static AI_Controller_Simple[] Ghouls()
	{
		GameObject[] found = GameObject.FindGameObjectsWithTag("Enemy");
		AI_Controller_Simple[] ghouls = new AI_Controller_Simple[found.Length];
		for (int i = 0; i < found.Length; i++) ghouls[i] = (AI_Controller_Simple)found[i].GetComponent(typeof(AI_Controller_Simple));
		return ghouls;
	}

	/// <summary>
	/// Looks the manager up by the name "SpawnManager" on each call, so it gets whatever Level or a
	/// test created under that name.
	/// </summary>
	static SpawnManager Manager() { return (SpawnManager)GameObject.Find("SpawnManager").GetComponent(typeof(SpawnManager)); }

	static DamageReciever Reciever(Component of) { return (DamageReciever)of.GetComponent(typeof(DamageReciever)); }

	[Fact]
	public void PlayerComingNearAGraveyardRaisesItsGhoulsAtItsGraves()
	{
		// The graveyard sits at z 10 and the player starts at z -40, 50 units away, so the first 3
		// s run is expected to raise nothing.
		Level(new Vector3(0, 0, -40));
		SpawnPoint graveyard = Graveyard("Graveyard", new Vector3(0, 0, 10), 3);
		// The dust prefab is given a Renderer and a HitGrowFade so the test can find the instance
		// later and check what it follows.
		graveyard.creationPrefab = PlayerLoop.Prefab("Raise Dust");
		graveyard.creationPrefab.AddComponent(typeof(Renderer));
		graveyard.creationPrefab.AddComponent(typeof(HitGrowFade));
		GameObject fog = new GameObject("Grave Fog");
		// The fog starts inactive, so seeing it active later proves the approach switched it on.
		fog.active = false;
		graveyard.activateTheseObjectsOnApproach = new[] { fog };
		PlayerLoop.Run(3f, 0.1f);
		Assert.Empty(Ghouls());
		Assert.False(graveyard.firstApproach || fog.active || indicator.enabled);
		Assert.Null(Manager().currentSpawnPoint);

		// At z 2 the player is 8 units from the graveyard, close enough for an approach within the
		// next 2.1 s.
		player.transform.position = new Vector3(0, 0, 2);
		PlayerLoop.Run(2.1f, 0.1f);
		Assert.True(graveyard.firstApproach);
		Assert.True(speech.isApproachingEnemies);
		Assert.True(fog.active);
		Assert.True(indicator.enabled);
		Assert.Same(graveyard, Manager().currentSpawnPoint);
		AI_Controller_Simple[] ghouls = Ghouls();
		// A wave size of 3 gives three ghouls at once, and enemiesCreated matches the live count.
		Assert.Equal(3, ghouls.Length);
		Assert.Equal(3, graveyard.enemiesCreated);
		foreach (AI_Controller_Simple ghoul in ghouls)
		{
			Assert.Same(graveyard, ghoul.parentSpawnPoint);
			Assert.True(ghoul.hasSpawnPoint);
			// Every ghoul's respawn location is one of the two graves from Graveyard.
			Assert.Contains(ghoul.autoRespawnLocation.gameObject, graveyard.spawnPoints);
		}
		HitGrowFade dust = (HitGrowFade)GameObject.Find("Raise Dust(Clone)").GetComponent(typeof(HitGrowFade));
		// The raise dust is tied to the first ghoul that Ghouls() returns.
		Assert.Same(ghouls[0].transform, dust.target);

		PlayerLoop.Run(3f, 0.1f);
		// Three more seconds pass: the indicator is off again, no ghoul has gone, and the ghouls
		// have hurt the player, whose health is below 100.
		Assert.False(indicator.enabled);
		Assert.Equal(3, Ghouls().Length);
		Assert.True(player.playerStats.health < 100);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void KillingTheWholeWaveEndsTheGraveyardWithItsRewards()
	{
		// At the origin the player is 10 units from the graveyard, so the wave is raised without
		// any move.
		Level(Vector3.zero);
		SpawnPoint graveyard = Graveyard("Graveyard", new Vector3(0, 0, 10), 2);
		GameObject fog = new GameObject("Grave Fog"), bridge = new GameObject("Bridge"), gate = new GameObject("Gate");
		bridge.active = false;
		graveyard.activateTheseObjectsOnApproach = new[] { fog };
		// The null entry checks that a missing object in the destroy list is skipped; the
		// empty-errors check at the end would catch a failure.
		graveyard.activateTheseObjectsOnDestroy = new[] { null, bridge };
		graveyard.destroyTheseObjectsOnDestroy = new[] { gate };
		graveyard.createTheseObjectsOnDestroy = new[] { new DS_ObjectCreation { createObject = PlayerLoop.Prefab("Treasure") } };
		Transform checkpoint = new GameObject("Checkpoint").transform;
		graveyard.setThisPlayerSpawnPointOnDestroy = checkpoint;
		// With this off, the player's spawn stays null during the approach and is set to the
		// checkpoint only when the wave ends.
		graveyard.alsoUseThisSpawnPointOnApproach = false;
		graveyard.triggerCoinActivationAtEnd = true;
		graveyard.coinGroupToActivate = "Reward Coins";
		// The coin sits inside a group named to match coinGroupToActivate and starts inactive, so
		// only the end-of-wave coin activation can turn it on.
		GameObject coin = EnemyAITests.Under(new GameObject("Reward Coins"), new GameObject("Coin") { tag = "Coin" });
		coin.transform.position = new Vector3(0, 0, 60);
		CoinCollider coinCollider = (CoinCollider)coin.AddComponent(typeof(CoinCollider));
		coin.active = false;
		PlayerLoop.Run(3f, 0.1f);
		AI_Controller_Simple[] ghouls = Ghouls();
		Assert.Equal(2, ghouls.Length);
		Assert.Null(player.references.spawn);

		// Ten damage is more than the 5 health a risen ghoul is later shown to have, so one call
		// kills it.
		Reciever(ghouls[0]).transferDamage(10, player.transform, false, 0, 0);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(1, graveyard.killCount);
		Assert.Equal(1, graveyard.enemiesKilled);
		// Focus climbs from 53 after this kill to 56 after the next, 3 per ordinary kill; the
		// escort test measures against this.
		Assert.Equal(53, player.playerStats.focus);
		Assert.NotNull(GameObject.Find("Ghoul Corpse(Clone)"));
		// One kill of a wave of two leaves the graveyard standing.
		Assert.NotNull(GameObject.Find("Graveyard"));

		Reciever(ghouls[1]).transferDamage(10, player.transform, false, 0, 0);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(2, graveyard.killCount);
		Assert.Equal(56, player.playerStats.focus);
		// The second kill reaches the wave size of 2: the point is destroyed and every destroy
		// reward appears, including the treasure at its position (0, 0, 10).
		Assert.Null(GameObject.Find("Graveyard"));
		Assert.True(speech.defeatedEnemyWave);
		Assert.Equal(new Vector3(0, 0, 10), GameObject.Find("Treasure(Clone)").transform.position);
		Assert.True(bridge.active);
		Assert.True(gate == null);
		Assert.False(fog.active);
		Assert.Same(checkpoint, player.references.spawn);
		Assert.Null(Manager().currentSpawnPoint);
		Assert.True(coin.active && coinCollider.isActive);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void GraveyardWithNoWaveSizeKeepsRaisingGhoulsAndStays()
	{
		Level(Vector3.zero);
		// A wave size of 0 never ends the point, so ghouls keep coming; after 3 s more than three
		// exist and each one is still alive.
		SpawnPoint graveyard = Graveyard("Graveyard", new Vector3(0, 0, 10), 0);
		PlayerLoop.Run(3f, 0.1f);
		Assert.True(graveyard != null);
		Assert.Equal(graveyard.enemiesCreated, Ghouls().Length);
		Assert.True(graveyard.enemiesCreated > 3);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void EachGhoulOfAWaveKilledInTurnFadesThenGoesAndTheWaveEnds()
	{
		Level(Vector3.zero);
		SpawnPoint graveyard = Graveyard("Graveyard", new Vector3(0, 0, 10), 3);
		AI_Controller_Simple prefab = (AI_Controller_Simple)graveyard.enemiesToSpawn[0].GetComponent(typeof(AI_Controller_Simple));
		// Ghouls that cannot attack leave the player untouched, so the timing of each death fade
		// is the only thing under test.
		prefab.canAttack = false;
		// Each grave is made a child of the graveyard for this test.
		foreach (GameObject grave in graveyard.spawnPoints) grave.transform.parent = graveyard.transform;
		PlayerLoop.Run(3f, 0.1f);
		AI_Controller_Simple[] ghouls = Ghouls();
		Assert.Equal(3, ghouls.Length);
		foreach (AI_Controller_Simple ghoul in ghouls)
		{
			Reciever(ghoul).transferDamage(10, player.transform, false, 0, 0);
			PlayerLoop.Run(1f, 0.1f);
			Assert.Equal(1, ghoul.deathMode);
			// One second after the kill the ghoul is dying with alpha between 0.9 and 0.95, while
			// the prefab's deathMaterial still reads 1, so the fade is not applied to the prefab's
			// material.
			Assert.InRange(ghoul.theMeshRenderer.material.color.a, 0.9f, 0.95f);
			Assert.Equal(1f, prefab.deathMaterial.color.a);
			// The further 2.5 s gives the ghoul time to be removed before the next one is hit; the
			// third removal reaches the wave size and the graveyard goes.
			PlayerLoop.Run(2.5f, 0.1f);
		}
		Assert.All(ghouls, ghoul => Assert.True(ghoul == null));
		Assert.Null(GameObject.Find("Graveyard"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void GhoulKilledEarlyInABigWaveRisesAgainAtAGrave()
	{
		Level(Vector3.zero);
		// The iPhone3GS cap of 8 (see SpawnManagerWantsEnemiesUntilItsDeviceClassIsFull) holds
		// this wave of 16 to eight live ghouls.
		ImmunityEngine.currentiPhoneGeneration = "iPhone3GS";
		SpawnPoint graveyard = Graveyard("Graveyard", new Vector3(0, 0, 10), 16);
		((AI_Controller_Simple)graveyard.enemiesToSpawn[0].GetComponent(typeof(AI_Controller_Simple))).canAttack = false;
		PlayerLoop.Run(3f, 0.1f);
		AI_Controller_Simple[] ghouls = Ghouls();
		// Eight ghouls of a 16 wave: the cap, not the wave size, limits how many are up at once.
		Assert.Equal(8, ghouls.Length);
		AI_Controller_Simple ghoul = ghouls[0];
		Reciever(ghoul).transferDamage(10, player.transform, false, 0, 0);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(1, ghoul.deathMode);
		Assert.Equal(1, graveyard.killCount);
		// With 15 kills still needed, the dead ghoul comes back instead of going: after 3.5 s it
		// is alive with 5 health, restored material and shader, and takes hits again.
		PlayerLoop.Run(3.5f, 0.1f);
		Assert.Equal(0, ghoul.deathMode);
		Assert.Equal(5, ghoul.health);
		Assert.Equal("Ghoul Skin", ghoul.theMeshRenderer.material.mainTexture.name);
		Assert.Equal("iPhone/Vertex Colored", ghoul.theMeshRenderer.material.shader.name);
		Assert.Equal(1, ghoul.theMeshRenderer.material.color.a);
		Assert.False(Reciever(ghoul).ignoreMeleeDamage || Reciever(ghoul).ignoreProjectiles);
		Assert.True(ghoul.transform.position.z > 6);
		// The rise adds one to enemiesCreated, 8 to 9, while the live count stays at 8.
		Assert.Equal(9, graveyard.enemiesCreated);
		Assert.Equal(8, Ghouls().Length);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void GhoulsLostWithoutAKillAreRaisedAgain()
	{
		Level(Vector3.zero);
		SpawnPoint graveyard = Graveyard("Graveyard", new Vector3(0, 0, 10), 2);
		((AI_Controller_Simple)graveyard.enemiesToSpawn[0].GetComponent(typeof(AI_Controller_Simple))).deathMaterial = null;
		PlayerLoop.Run(3f, 0.1f);
		// Moving every ghoul 200 units away makes them vanish on the next frame without being
		// killed.
		foreach (AI_Controller_Simple ghoul in Ghouls()) ghoul.transform.position = new Vector3(0, 0, 200);
		PlayerLoop.Frame(0.1f);
		Assert.Empty(Ghouls());
		// Losing them this way adds neither kills nor creations, so after 1.5 s two ghouls are
		// back, enemiesCreated is still 2 and the graveyard stands.
		Assert.Equal(2, graveyard.enemiesCreated);
		PlayerLoop.Run(1.5f, 0.1f);
		Assert.Equal(2, Ghouls().Length);
		Assert.Equal(2, graveyard.enemiesCreated);
		Assert.Equal(0, graveyard.killCount);
		Assert.NotNull(GameObject.Find("Graveyard"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void GhoulsOfAnEscortWaveGoForBillyAndPayTripleFocus()
	{
		// Billy stands between the graveyard at z 5 and the player at z 14, and the randomizer is
		// off so every ghoul takes the override target.
		Level(new Vector3(0, 0, 14));
		AI_Controller_Follow billy = EnemyAITests.Billy(new Vector3(0, 0, 8));
		SpawnPoint graveyard = Graveyard("Graveyard", new Vector3(0, 0, 5), 2);
		graveyard.enemiesShouldAttackOverride = Reciever(billy);
		graveyard.enemiesShouldAttackRandomizer = false;
		PlayerLoop.Run(3f, 0.1f);
		AI_Controller_Simple[] ghouls = Ghouls();
		Assert.Equal(2, ghouls.Length);
		foreach (AI_Controller_Simple ghoul in ghouls)
		{
			Assert.Same(billy.gameObject, ghoul.theTarget);
			Assert.Same(Reciever(billy), ghoul.targetDamageReciever);
		}
		PlayerLoop.Run(3f, 0.1f);
		Assert.True(billy.stats.health < 100);
		// Only Billy takes damage; the player keeps full health.
		Assert.Equal(100, player.playerStats.health);

		Reciever(ghouls[0]).transferDamage(10, player.transform, false, 0, 0);
		PlayerLoop.Frame(0.1f);
		// Focus reaches 59 from the same starting focus that gave 53 for a plain kill, so this one
		// escort kill adds 9, three times the ordinary 3.
		Assert.Equal(59, player.playerStats.focus);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void AtTheStartASpawnPointCanPutTheLevelsCoinsAwayUntilLater()
	{
		// At z -100 the player never nears the graveyard, so only its start-time coin handling
		// happens.
		Level(new Vector3(0, 0, -100));
		SpawnPoint graveyard = Graveyard("Graveyard", new Vector3(0, 0, 10), 2);
		graveyard.triggerCoinActivationAtStart = true;
		graveyard.deactivateAllCoinsAtStart = true;
		graveyard.disableGameObjectsAtStart = true;
		CoinCollider coin = (CoinCollider)new GameObject("Coin") { tag = "Coin" }.AddComponent(typeof(CoinCollider));
		// One coin is marked active and the other is left as it is; after one frame both objects
		// are inactive and the first is no longer marked active.
		coin.isActive = true;
		CoinCollider other = (CoinCollider)new GameObject("Coin") { tag = "Coin" }.AddComponent(typeof(CoinCollider));
		PlayerLoop.Frame(0.1f);
		Assert.False(coin.isActive || coin.gameObject.active || other.gameObject.active);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void WaveSizeIsHalvedOnOlderDevicesAndDoubledOnDesktops()
	{
		Level(new Vector3(0, 0, -100));
		ImmunityEngine.usingOlderDevice = true;
		// An older device halves each wave size, 10 to 5, while a wave of 1 stays at 1 rather than
		// going to 0.
		SpawnPoint big = Graveyard("Big Graveyard", new Vector3(0, 0, 10), 10), lone = Graveyard("Lone Grave", new Vector3(0, 0, 30), 1);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(5, big.destroyPointWhenEnemiesReach);
		Assert.Equal(1, lone.destroyPointWhenEnemiesReach);

		ImmunityEngine.usingOlderDevice = false;
		ImmunityEngine.buildForDesktops = true;
		// A point created after buildForDesktops is set has its 10 doubled to 20; the flag is
		// cleared afterwards because it is static and would carry into later tests.
		SpawnPoint desktop = Graveyard("Desktop Graveyard", new Vector3(0, 0, 50), 10);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(20, desktop.destroyPointWhenEnemiesReach);
		ImmunityEngine.buildForDesktops = false;
	}

	[Fact]
	public void SpawnPointOnlyTargetsTakeHitsWhileTheirFightIsOn()
	{
		Level(new Vector3(0, 0, -100));
		SpawnPoint graveyard = Graveyard("Graveyard", new Vector3(0, 0, 10), 2);
		SpawnPoint crypt = Graveyard("Crypt", new Vector3(0, 0, 200), 2);
		// Both crates stand at (50, 0, 50), far from either spawn point, so only the spawn points'
		// state decides whether a hit counts.
		DamageReciever totem = Reciever(EnemyCrate("Totem"));
		totem.onlyActiveWithSpawnPoints = true;
		DamageReciever seal = Reciever(EnemyCrate("Crypt Seal"));
		seal.onlyActiveWithSpawnPoints = true;
		seal.onlyActiveWithThisSpawnPoint = crypt;
		PlayerLoop.Run(3f, 0.1f);
		totem.transferDamage(10, player.transform, false, 0, 0);
		seal.transferDamage(10, player.transform, false, 0, 0);
		PlayerLoop.Frame(0.1f);
		// Before any fight has started the totem survives its hit.
		Assert.NotNull(GameObject.Find("Totem"));

		player.transform.position = Vector3.zero;
		PlayerLoop.Run(2.1f, 0.1f);
		Assert.Same(graveyard, Manager().currentSpawnPoint);
		totem.transferDamage(10, player.transform, false, 0, 0);
		seal.transferDamage(10, player.transform, false, 0, 0);
		PlayerLoop.Frame(0.1f);
		// With the graveyard's fight on, the totem breaks, but the seal, tied to the still idle
		// crypt at z 200, survives.
		Assert.Null(GameObject.Find("Totem"));
		Assert.NotNull(GameObject.Find("Crypt Seal"));
		Assert.Empty(PlayerLoop.errors);
	}

	static BreakableObjects EnemyCrate(string name)
	{
		BreakableObjects crate = (BreakableObjects)new GameObject(name) { tag = "Breakable" }.AddComponent(typeof(BreakableObjects));
		crate.transform.position = new Vector3(50, 0, 50);
		return crate;
	}

	// The SpawnManager alone with some enemies, on the device the statics describe.
	static bool MoreEnemiesWanted(int enemies, string generation, bool older, bool desktop)
	{
		PlayerLoop.Reset();
		// timenow 5 is past the load-time wait, so the cap decides the answer.
		ImmunityEngine.timenow = 5;
		ImmunityEngine.currentiPhoneGeneration = generation;
		ImmunityEngine.usingOlderDevice = older;
		ImmunityEngine.buildForDesktops = desktop;
		Add<SpawnManager>("SpawnManager");
		// Bare objects tagged "Enemy" are enough for the manager to count.
		for (int i = 0; i < enemies; i++) new GameObject("Ghoul") { tag = "Enemy" };
		PlayerLoop.Frame(0.1f);
		// The device flags are cleared straight after the frame so the next call and later tests
		// start from a plain device.
		ImmunityEngine.usingOlderDevice = ImmunityEngine.buildForDesktops = false;
		return SpawnManager.moreEnemiesNeeded;
	}

	[Fact]
	public void SpawnManagerWantsEnemiesUntilItsDeviceClassIsFull()
	{
		// Caps traced from the pairs below: the unknown device allows 12 (11 wants more, 12 is
		// full, as on iPad), iPhone3GS 8, an older device 6 and a desktop build 24;
		// currentBufferCount reports the cap in force.
		Assert.True(MoreEnemiesWanted(11, "Unknown", false, false));
		Assert.Equal(12, SpawnManager.currentBufferCount);
		Assert.Equal(11, SpawnManager.enemies.Length);
		Assert.False(MoreEnemiesWanted(12, "iPad", false, false));
		Assert.True(MoreEnemiesWanted(7, "iPhone3GS", false, false));
		Assert.Equal(8, SpawnManager.currentBufferCount);
		Assert.False(MoreEnemiesWanted(8, "iPhone3GS", false, false));
		Assert.True(MoreEnemiesWanted(5, "iPhone3G", true, false));
		Assert.Equal(6, SpawnManager.currentBufferCount);
		Assert.False(MoreEnemiesWanted(6, "iPhone3G", true, false));
		Assert.True(MoreEnemiesWanted(23, "Unknown", false, true));
		Assert.Equal(24, SpawnManager.currentBufferCount);
		Assert.False(MoreEnemiesWanted(24, "Unknown", false, true));
	}

	[Fact]
	public void SpawnManagerScalesItsCapsWaitsForTheLevelToLoadAndLeavesBreakablesOut()
	{
		PlayerLoop.Reset();
		ImmunityEngine.currentiPhoneGeneration = "Unknown";
		ImmunityEngine.usingOlderDevice = ImmunityEngine.buildForDesktops = false;
		// With timenow 0.5 the manager does not ask for enemies yet, though 5 is under the 0.5 ×
		// 12 = 6 cap.
		ImmunityEngine.timenow = 0.5f;
		SpawnManager.moreEnemiesNeeded = false;
		GameObject go = new GameObject("SpawnManager");
		// The object stays inactive while the multiplier and breakable flag are set, so both are
		// in place before the component first runs.
		go.active = false;
		SpawnManager manager = (SpawnManager)go.AddComponent(typeof(SpawnManager));
		manager.enemyMultiplyer = 0.5f;
		manager.thisSceneUsesBreakableObjects = true;
		go.active = true;
		for (int i = 0; i < 5; i++) new GameObject("Ghoul") { tag = "Enemy" };
		PlayerLoop.Frame(0.1f);
		Assert.Equal(6, SpawnManager.currentBufferCount);
		Assert.False(SpawnManager.moreEnemiesNeeded);

		ImmunityEngine.timenow = 5;
		// At timenow 5 the manager wants more: the three IgnoreEnemyCount barrels do not count
		// toward the cap of 6, and a sixth ghoul fills it.
		for (int i = 0; i < 3; i++) new GameObject("Barrel") { tag = "Enemy" }.AddComponent(typeof(IgnoreEnemyCount));
		PlayerLoop.Frame(0.1f);
		Assert.True(SpawnManager.moreEnemiesNeeded);
		new GameObject("Ghoul") { tag = "Enemy" };
		PlayerLoop.Frame(0.1f);
		Assert.False(SpawnManager.moreEnemiesNeeded);
	}

	[Fact]
	public void PlayerComingBackToLifeBringsTheRespawnObjects()
	{
		Level(Vector3.zero);
		Transform checkpoint = new GameObject("Checkpoint").transform;
		checkpoint.position = new Vector3(10, 0, 0);
		// The player will come back at this checkpoint at (10, 0, 0).
		player.references.spawn = checkpoint;
		Transform altar = new GameObject("Altar").transform;
		altar.position = new Vector3(0, 0, 30);
		Manager().createTheseObjectsOnRespawn = new[] {
			new DS_ObjectCreation { createObject = PlayerLoop.Prefab("Healing Light"), findGameObjectLocation = "Altar" },
			new DS_ObjectCreation { createObject = PlayerLoop.Prefab("Torch"), createLocation = checkpoint, findGameObjectLocation = "" } };
		speech.deathSounds = new[] { "Argh" };
		PlayerLoop.Frame(0.1f);
		// 150 damage takes the player past the 100 health seen elsewhere.
		player.InflictDamage(150, null);
		// At 1.9 s after death nothing has come back yet; by 2.1 s the player is at the checkpoint
		// and both respawn objects are in place.
		PlayerLoop.Run(1.9f, 0.1f);
		Assert.Null(GameObject.Find("Healing Light(Clone)"));
		PlayerLoop.Run(0.2f, 0.1f);
		Assert.Equal(checkpoint.position, player.transform.position);
		Assert.Equal(altar.position, GameObject.Find("Healing Light(Clone)").transform.position);
		Assert.Equal(checkpoint.position, GameObject.Find("Torch(Clone)").transform.position);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void DebugCreateEnemiesBringsGhoulsNearThePlayerUpToItsLimit()
	{
		// At z -50 the player is 58 units from the door at z 8, so nothing is made during the
		// first 3 s.
		Level(new Vector3(0, 0, -50));
		DebugCreateEnemies creator = Add<DebugCreateEnemies>("Ghoul Maker");
		AI_Controller_Simple prefab = EnemyAITests.Ghoul();
		prefab.canAttack = false;
		creator.enemyToCreate = prefab.gameObject;
		creator.createLocation = new GameObject("Ghoul Door").transform;
		creator.createLocation.position = new Vector3(0, 0, 8);
		creator.maxEnemiesAtATime = 2;
		creator.allowAppGarbageCollection = true;
		// With cleanup allowed after 2 enemies, making the second ghoul is what brings
		// unloadedAssets from 0 to 1.
		creator.enemiesBeforeCleanup = 2;
		PlayerLoop.Run(3f, 0.1f);
		Assert.Empty(Ghouls());

		// 13 units from the door a ghoul is made on the next frame, a second follows within 1.1 s,
		// and the limit of 2 holds for the next 2.2 s.
		player.transform.position = new Vector3(0, 0, -5);
		PlayerLoop.Frame(0.1f);
		AI_Controller_Simple[] ghouls = Ghouls();
		Assert.Single(ghouls);
		Assert.Same(creator.createLocation, ghouls[0].autoRespawnLocation);
		Assert.Equal(0, PlayerLoop.unloadedAssets);
		PlayerLoop.Run(1.1f, 0.1f);
		Assert.Equal(2, Ghouls().Length);
		Assert.Equal(1, PlayerLoop.unloadedAssets);
		PlayerLoop.Run(2.2f, 0.1f);
		Assert.Equal(2, Ghouls().Length);

		// With no spawn point of its own, a killed ghoul rises again at the door it came from.
		Reciever(ghouls[0]).transferDamage(10, player.transform, false, 0, 0);
		PlayerLoop.Run(3.2f, 0.1f);
		Assert.Equal(0, ghouls[0].deathMode);
		Assert.Equal(5, ghouls[0].health);
		// It comes back with 5 health within a unit of the door at z 8, and the total stays at 2.
		Assert.InRange(ghouls[0].transform.position.z, 7f, 8f);
		Assert.Equal(2, Ghouls().Length);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void RespawnCleanupClearsLeftoversPutsThingsBackAndGoes()
	{
		new GameObject("Broken Bridge");
		new GameObject("Old Corpse");
		Transform ledge = new GameObject("Ledge").transform;
		ledge.position = new Vector3(4, 2, 0);
		RespawnCleanup cleanup = Add<RespawnCleanup>("Respawn Cleanup");
		cleanup.transform.position = new Vector3(1, 0, 1);
		// "Nothing" matches no object; the empty-errors check shows the missing name is passed
		// over.
		cleanup.destroyTheseObjects = new[] { "Broken Bridge", "Old Corpse", "Nothing" };
		cleanup.createTheseObjects = new[] {
			new DS_ObjectCreation { createObject = PlayerLoop.Prefab("Bridge"), findGameObjectLocation = "Ledge" },
			new DS_ObjectCreation { createObject = PlayerLoop.Prefab("Crate"), findGameObjectLocation = "" } };
		PlayerLoop.Frame(0.1f);
		Assert.Null(GameObject.Find("Broken Bridge"));
		Assert.Null(GameObject.Find("Old Corpse"));
		Assert.Equal(ledge.position, GameObject.Find("Bridge(Clone)").transform.position);
		// The crate has no object name to find and appears at the cleanup object's own position,
		// (1, 0, 1).
		Assert.Equal(new Vector3(1, 0, 1), GameObject.Find("Crate(Clone)").transform.position);
		// After its one frame of work the cleanup object has destroyed itself.
		Assert.Null(GameObject.Find("Respawn Cleanup"));
		Assert.Empty(PlayerLoop.errors);
	}

	// The survival arena: "Arena Setup/Arena Timed Battle" tracking two spawn points that keep their ghouls coming.
	Arena_Timed_Battle SurvivalArena(int kills, int moreKills)
	{
		Level(new Vector3(0, 0, -100));
		// The arena key becomes part of the saved score's PlayerPrefs key,
		// ARENA_3_SURVIVAL_BATTLE.
		Arena.currentKey = "ARENA_3";
		// The intro and victory prefabs appear at this "Origin" object's position, (0, 5, 0).
		new GameObject("Origin").transform.position = new Vector3(0, 5, 0);
		foreach (SpawnPoint point in new[] { Graveyard("North Pit", new Vector3(0, 0, 40), 0), Graveyard("South Pit", new Vector3(0, 0, -40), 0) })
		{
			point.doNotDestroyThisSpawnPoint = true;
			point.neverEndingEnemies = true;
			// Starting kills are set per pit, so the arena's total starts at kills + moreKills.
			point.killCount = point.gameObject.name == "North Pit" ? kills : moreKills;
		}
		Arena_Timed_Battle arena = (Arena_Timed_Battle)EnemyAITests.Under(new GameObject("Arena Setup"), new GameObject("Arena Timed Battle")).AddComponent(typeof(Arena_Timed_Battle));
		arena.introPrefab = PlayerLoop.Prefab("Survive!");
		// The null victory entry checks that an empty slot is skipped.
		arena.victoryPrefabs = new[] { PlayerLoop.Prefab("Victory"), null };
		return arena;
	}

	[Fact]
	public void TimedArenaCountsTheKillsForTwoMinutesThenSavesTheHighScore()
	{
		Arena_Timed_Battle arena = SurvivalArena(4, 3);
		player.playerStats.lives = 1;
		Extra_UI_Controller ui = (Extra_UI_Controller)GameObject.Find("The UI").GetComponent(typeof(Extra_UI_Controller));
		PlayerLoop.Frame(0.5f);
		// Starting the arena sets lives from 1 to 3.
		Assert.Equal(3, player.playerStats.lives);
		Assert.Equal(new Vector3(0, 5, 0), GameObject.Find("Survive!(Clone)").transform.position);
		// Kills begin at 4 + 3 = 7 and show both as the bar B subtitle and as its value.
		Assert.Equal(7, arena.kills);
		Assert.Equal("Kills x 7", ui.barB.subtitle);
		Assert.Equal(7, ui.barB.currentValue);
		Assert.Equal(barMode.Hidden, ui.barB.barMode);
		Assert.True(ui.barB.isActive);
		Assert.Equal("Time Left: 2:00", ui.barA.subtitle);
		Assert.Equal(barMode.Timer, ui.barA.barMode);
		// Bar A counts down from 120 s; after the first 0.5 s frame it holds 119.5 and still reads
		// 2:00.
		Assert.Equal(119.5f, ui.barA.currentValue);
		Assert.Equal(2.4f, ui.barA.standardDivider, 3);
		Assert.True(ui.barA.isActive);

		((SpawnPoint)GameObject.Find("North Pit").GetComponent(typeof(SpawnPoint))).killCount = 6;
		PlayerLoop.Run(60f, 0.5f);
		Assert.Equal(9, arena.kills);
		Assert.Equal("Time Left: 1:00", ui.barA.subtitle);
		// The score is not saved while the fight runs; only after the full 120 s are the pits
		// removed and 9 saved.
		Assert.False(PlayerPrefs.HasKey("ARENA_3_SURVIVAL_BATTLE"));
		PlayerLoop.Run(60f, 0.5f);
		Assert.Null(GameObject.Find("North Pit"));
		Assert.Null(GameObject.Find("South Pit"));
		Assert.Equal(9, PlayerPrefs.GetInt("ARENA_3_SURVIVAL_BATTLE"));
		Assert.True(arena.scoreBeaten);
		Assert.Equal("I just got a new high score in  with 9 kills on NinjaGuy!", PlayerPrefs.GetString("SOCIAL_POST"));
		Assert.Equal(new Vector3(0, 5, 0), GameObject.Find("Victory(Clone)").transform.position);
		Assert.Equal("Time Left: 0:00", ui.barA.subtitle);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void TimedArenaKeepsABetterScoreAndStopsCountingOnceThePlayerIsOutOfLives()
	{
		Arena_Timed_Battle arena = SurvivalArena(4, 3);
		// A stored best of 10 is above anything this run reaches, so the saved score and social
		// post must stay untouched.
		PlayerPrefs.SetInt("ARENA_3_SURVIVAL_BATTLE", 10);
		PlayerLoop.Frame(0.5f);
		player.playerStats.lives = 0;
		((SpawnPoint)GameObject.Find("North Pit").GetComponent(typeof(SpawnPoint))).killCount = 6;
		PlayerLoop.Run(121f, 1f);
		// With no lives left, the later North Pit kills are not counted and the total stays at 7,
		// yet the victory prefab still appears at the end.
		Assert.Equal(7, arena.kills);
		Assert.Equal(10, PlayerPrefs.GetInt("ARENA_3_SURVIVAL_BATTLE"));
		Assert.False(arena.scoreBeaten);
		Assert.False(PlayerPrefs.HasKey("SOCIAL_POST"));
		Assert.NotNull(GameObject.Find("Victory(Clone)"));
		Assert.Empty(PlayerLoop.errors);
	}

	static GUITexture Overlay(string name) { return (GUITexture)new GameObject(name).AddComponent(typeof(GUITexture)); }

	[Fact]
	public void ArenaVictoryScreenPausesDimsShowsTheKillsAndMovesOn()
	{
		Arena_Timed_Battle arena = SurvivalArena(0, 0);
		GameObject hud = new GameObject("Arena HUD");
		GameObject leftover = new GameObject("Leftover Ghoul") { tag = "Enemy" };
		// Starting kills of 0 and 0 are overwritten with 7 below, so the screen's kill text is
		// known.
		PlayerLoop.Frame(0.5f);
		arena.kills = 7;
		Arena_Timed_Battle_Victory victory = Add<Arena_Timed_Battle_Victory>("Victory");
		victory.theGUI = Overlay("Victory Banner");
		victory.theGUI2 = Overlay("Victory Kills");
		victory.theBlack = Overlay("Black");
		victory.killCount = (GUIText)new GameObject("Kill Count").AddComponent(typeof(GUIText));
		victory.guiSetup.theHeight = 128;
		victory.guiSetup.timeUntilEnd = 1;
		// At the black stage the HUD is found by name and every "Enemy" tagged object, here the
		// leftover, is destroyed.
		victory.destroyTheseObjectsOnBlack = new[] { new destroyTheseObjects { objectNameToFind = "Arena HUD", DestroyObjectsByTag = "Enemy" } };
		victory.createTheseObjectsOnDestroy = new[] { new DS_ObjectCreation { createObject = PlayerLoop.Prefab("Back To Menu") } };
		PlayerLoop.Frame(0.1f);
		// The victory screen pauses the game on its first frame, starting with the black overlay
		// clear and the banner at zero width.
		Assert.True(ImmunityEngine.pauseGame);
		Assert.Equal("Kills: 7", victory.killCount.text);
		Assert.Equal(0, victory.theBlack.color.a);
		Assert.Equal(0, victory.theGUI.pixelInset.width);
		Assert.Equal(new Vector3(0.5f, 0.5f, 1000), victory.transform.localPosition);
		// The test unpauses so time can pass; 0.8 s later the screen has paused the game again
		// while the black is still clear.
		ImmunityEngine.pauseGame = false;
		PlayerLoop.Run(0.8f, 0.1f);
		Assert.True(ImmunityEngine.pauseGame);
		Assert.Equal(0, victory.theBlack.color.a);

		PlayerLoop.Run(2.3f, 0.1f);
		// The black reaches 0.5 alpha, the named and tagged objects are gone, and assets are
		// unloaded once.
		Assert.Equal(0.5f, victory.theBlack.color.a);
		Assert.True(hud == null && leftover == null);
		Assert.Equal(1, PlayerLoop.unloadedAssets);
		PlayerLoop.Run(1.4f, 0.1f);
		Assert.Equal(0.5f, victory.theGUI.color.a);
		// theHeight 128 gives a 256 by 128 banner centred on its anchor, at (-128, -64).
		Assert.Equal(new Rect(-128, -64, 256, 128), victory.theGUI.pixelInset);
		PlayerLoop.Run(1.4f, 0.1f);
		Assert.Equal(0.5f, victory.theGUI2.color.a);
		Assert.Equal(1, victory.killCount.material.color.a);
		Assert.Equal(1, victory.killCount.material.color.r);
		Assert.Null(GameObject.Find("Back To Menu(Clone)"));
		// After 3 more seconds the banner, the kills and their text have faded to 0 and the menu
		// prefab exists, still paused.
		PlayerLoop.Run(3f, 0.1f);
		Assert.Equal(0, victory.theGUI.color.a);
		Assert.Equal(0, victory.theGUI2.color.a);
		Assert.Equal(0, victory.killCount.material.color.a);
		Assert.NotNull(GameObject.Find("Back To Menu(Clone)"));
		Assert.True(ImmunityEngine.pauseGame);
		// pauseGame is static, so it is cleared here to keep later tests unpaused.
		ImmunityEngine.pauseGame = false;
		Assert.Empty(PlayerLoop.errors);
	}
}
