/*
 * Tests for level scripts: a garbage collection timer, splash screens, a thrown kunai, doors,
 * movers, pulsing effects, activation triggers and the arena set-up. Each test builds objects with
 * Add<T> or new GameObject, advances time through PlayerLoop.Run, which takes a span and an
 * optional step, or through PlayerLoop.Frame for one frame, and then checks transforms, flags, the
 * level PlayerLoop recorded as loaded, and its error and log lists. The Door, ArenaWith and
 * Sleeping helpers build shared starting states. The Arena tests also reset Arena's static fields
 * before they run, so earlier tests cannot leak into them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests : Host
{
	[Fact]
	public void GarbageCollectManagerCollectsEveryThirtiethFrame()
	{
		// The component type is looked up by its assembly-qualified name and added to a new
		// object.
		new GameObject("GC").AddComponent(System.Type.GetType("GarbageCollectManager, Assembly-CSharp"));
		// Generation-2 collection counts give a before and after reading. The first 29 thirtieths
		// of a second must add no collection, and the thirtieth frame must add exactly one.
		int before = System.GC.CollectionCount(2);
		PlayerLoop.Run(29 / 30f);
		int at29 = System.GC.CollectionCount(2);
		PlayerLoop.Frame(1 / 30f);
		Assert.Equal(at29 + 1, System.GC.CollectionCount(2));
		Assert.True(at29 - before <= 0);
	}

	[Fact]
	public void SplashSceneLoadsTheMenuAfterItsDelay()
	{
		SplashScene splash = Add<SplashScene>("Splash");
		// The menu must not load at 1.9 s but must have loaded by 2.1 s, so the splash delay lies
		// between the two. After the load the splash object itself is gone.
		PlayerLoop.Run(1.9f);
		Assert.Equal("", PlayerLoop.loadedLevel);
		PlayerLoop.Run(0.2f);
		Assert.Equal("Main Menu", PlayerLoop.loadedLevel);
		Assert.Null(GameObject.Find("Splash"));
	}

	[Fact]
	public void SplashSceneWaitsLongerWhenTapJoyIsThere()
	{
		// An object named "TapJoy" only has to exist. With it present the load must not happen by
		// 5.5 s but must happen by 6.1 s.
		new GameObject("TapJoy");
		Add<SplashScene>("Splash");
		PlayerLoop.Run(5.5f);
		Assert.Equal("", PlayerLoop.loadedLevel);
		PlayerLoop.Run(0.6f);
		Assert.Equal("Main Menu", PlayerLoop.loadedLevel);
	}

	[Fact]
	public void SplashSequencerShowsEachPrefabInTurnThenLoadsTheLevel()
	{
		SplashSequencer seq = Add<SplashSequencer>("Sequencer");
		seq.thePrefabs = new[] { PlayerLoop.Prefab("Logo"), PlayerLoop.Prefab("Studio") };
		seq.levelToLoadOnEnd = "Menu";
		// The first prefab must be showing by 2.1 s. Destroying each clone moves the sequencer on.
		// The first move also unloads unused assets once, and destroying the last clone loads
		// levelToLoadOnEnd.
		PlayerLoop.Run(2.1f);
		GameObject logo = GameObject.Find("Logo(Clone)");
		Assert.NotNull(logo);
		Object.Destroy(logo);
		PlayerLoop.Run(0.1f);
		Assert.NotNull(GameObject.Find("Studio(Clone)"));
		Assert.Equal(1, PlayerLoop.unloadedAssets);
		Object.Destroy(GameObject.Find("Studio(Clone)"));
		PlayerLoop.Run(0.1f);
		Assert.Equal("Menu", PlayerLoop.loadedLevel);
	}

	[Fact]
	public void ThrownKunaiFliesForwardThenDiesAndFreesThePlayersThrow()
	{
		Kunai playerKunai = Add<Kunai>("Player");
		// The player's isThrowingKunai is set first, so the test can watch the dying kunai clear
		// it.
		playerKunai.isThrowingKunai = true;
		TimeToDie kunai = Add<TimeToDie>("Kunai");
		kunai.destroyPrefab = PlayerLoop.Prefab("Poof");
		kunai.prefabOffset = new Vector3(0, 1, 0);
		PlayerLoop.Run(1f);
		// After one second the kunai's z must be about 15, so it travels roughly 15 units a second
		// forward.
		Assert.InRange(kunai.transform.position.z, 14.5f, 15.5f);
		Assert.True(playerKunai.isThrowingKunai);
		// At 2.1 s in total the kunai is gone and the player may throw again. The Poof clone sits
		// at y 1, the kunai's y of 0 plus prefabOffset.
		PlayerLoop.Run(1.1f);
		Assert.Null(GameObject.Find("Kunai"));
		Assert.False(playerKunai.isThrowingKunai);
		GameObject poof = GameObject.Find("Poof(Clone)");
		Assert.Equal(1f, poof.transform.position.y, 3);
	}

	[Fact]
	public void SplashSceneWaitsForItsObjectToGo()
	{
		SplashScene splash = Add<SplashScene>("Splash");
		splash.waitForObject = new GameObject("Intro Movie");
		PlayerLoop.Run(3f);
		Assert.Equal("", PlayerLoop.loadedLevel);
		Object.Destroy(splash.waitForObject);
		PlayerLoop.Run(0.1f);
		Assert.Equal("Main Menu", PlayerLoop.loadedLevel);
	}

	[Fact]
	public void DoorControllerOpensAndClosesDoorsByNameThenGoes()
	{
		DoorOpen gate = Add<DoorOpen>("Gate");
		DoorOpen back = Add<DoorOpen>("Back Door");
		back.openDoor = true;
		DoorController trigger = Add<DoorController>("Door Trigger");
		// Each name list holds an unknown name, "Nowhere", which must be skipped without logging
		// an error. The trigger object is gone after a single frame.
		trigger.openTheseDoors = new[] { "Gate", "Nowhere" };
		trigger.closeTheseDoors = new[] { "Back Door", "Nowhere" };
		PlayerLoop.Frame(0.1f);
		Assert.True(gate.openDoor);
		Assert.False(back.openDoor);
		Assert.Null(GameObject.Find("Door Trigger"));
		Assert.Empty(PlayerLoop.errors);
	}

	/// <summary>
	/// Door with a start position of (1, 0, 0) and a moveOffset of 3 upwards, used by the door
	/// tests below.
	/// </summary>
	static DoorOpen Door()
	{
		DoorOpen door = Add<DoorOpen>("Door");
		door.transform.position = new Vector3(1, 0, 0);
		door.moveOffset = new Vector3(0, 3, 0);
		return door;
	}

	[Fact]
	public void DoorSlidesOpenAfterTheLevelsStartThenBackWhenClosed()
	{
		DoorOpen door = Door();
		door.openDoor = true;
		// For the first 2 s, run in 0.25 s steps, the door stays put. The first step after that
		// raises it 0.75, so it moves 3 units a second. It then stops exactly at the offset, 3,
		// and closing retraces the same rate back to 0.
		PlayerLoop.Run(2f, 0.25f);
		Assert.Equal(new Vector3(1, 0, 0), door.transform.position);
		PlayerLoop.Frame(0.25f);
		Assert.Equal(0.75f, door.transform.position.y, 3);
		PlayerLoop.Run(1f, 0.25f);
		Assert.Equal(new Vector3(1, 3, 0), door.transform.position);
		door.openDoor = false;
		PlayerLoop.Frame(0.25f);
		Assert.Equal(2.25f, door.transform.position.y, 3);
		PlayerLoop.Run(1f, 0.25f);
		Assert.Equal(new Vector3(1, 0, 0), door.transform.position);
	}

	[Fact]
	public void DoorMovesTheTransformItIsGiven()
	{
		DoorOpen door = Door();
		Transform panel = new GameObject("Panel").transform;
		door.theTransform = panel;
		door.openDoor = true;
		// With theTransform set, the panel moves from its own start (the origin) to (0, 3, 0) and
		// the door's own transform stays at (1, 0, 0).
		PlayerLoop.Run(3.5f, 0.25f);
		Assert.Equal(new Vector3(0, 3, 0), panel.position);
		Assert.Equal(new Vector3(1, 0, 0), door.transform.position);
	}

	[Fact]
	public void SpringDoorEasesTowardsItsGoal()
	{
		DoorOpen door = Door();
		door.springMode = true;
		door.theSpeed = 2;
		door.openDoor = true;
		// In spring mode each step covers speed times step of the remaining gap: 3 × 2 × 0.25 =
		// 1.5 in the first moving step. The next step adds half of the remaining 1.5, which gives
		// 2.25.
		PlayerLoop.Run(2.25f, 0.25f);
		Assert.Equal(1.5f, door.transform.position.y, 3);
		PlayerLoop.Frame(0.25f);
		Assert.Equal(2.25f, door.transform.position.y, 3);
	}

	[Fact]
	public void AutoTriggeredDoorKeepsOpeningAndClosing()
	{
		DoorOpen door = Door();
		door.autoTrigger = true;
		PlayerLoop.Run(2f, 0.25f);
		List<float> heights = new List<float>();
		// Samples 6 s in 0.25 s frames after the 2 s wait. The door must reach the top (3), come
		// back to 0 and then reach 3 again, without anything setting openDoor.
		for (int i = 0; i < 24; i++) { PlayerLoop.Frame(0.25f); heights.Add(door.transform.position.y); }
		int top = heights.IndexOf(3), bottom = heights.FindIndex(top, h => h == 0);
		Assert.True(top > 0 && bottom > top);
		Assert.Contains(3f, heights.GetRange(bottom, heights.Count - bottom));
	}

	[Fact]
	public void DoorShowsItsCompanionObjectOnlyWhileOpen()
	{
		DoorOpen door = Door();
		door.toggleGameObject = new GameObject("Open Door Glow");
		PlayerLoop.Frame(0.1f);
		// The companion object is switched off while the door is closed and on in the first frame
		// after openDoor is set.
		Assert.False(door.toggleGameObject.active);
		door.openDoor = true;
		PlayerLoop.Frame(0.1f);
		Assert.True(door.toggleGameObject.active);
	}

	[Fact]
	public void LeftAndRightMoverPatrolsBetweenItsEnds()
	{
		LeftAndRightMover mover = Add<LeftAndRightMover>("Saw");
		// theLeftPos is the larger x here. Over 2 s in 0.1 s frames x must stay within [-1, 1],
		// reach 1, drop below 0 and reach 1 again.
		mover.theLeftPos = 1;
		mover.theRightPos = -1;
		mover.theSpeed = 0.5f;
		List<float> xs = new List<float>();
		for (int i = 0; i < 20; i++) { PlayerLoop.Frame(0.1f); xs.Add(mover.transform.localPosition.x); }
		Assert.All(xs, x => Assert.InRange(x, -1f, 1f));
		int left = xs.IndexOf(1), back = xs.FindIndex(left, x => x < 0);
		Assert.True(left > 0 && back > left);
		Assert.Contains(1f, xs.GetRange(back, xs.Count - back));
	}

	[Fact]
	public void ShimmerScalePulsesBetweenItsScales()
	{
		ShimmerScale shimmer = Add<ShimmerScale>("Pickup Glow");
		shimmer.growSpeed = 1;
		// most is taken from the first 30 frames (1.5 s) and least from the last 30. The scale
		// peaks near 1.5 and dips back near 1, and x and z stay equal in every frame.
		float most = 0, least = 9;
		for (int i = 0; i < 60; i++)
		{
			PlayerLoop.Frame(0.05f);
			Vector3 s = shimmer.transform.localScale;
			Assert.Equal(s.x, s.z, 4);
			if (i < 30) most = System.Math.Max(most, s.x); else least = System.Math.Min(least, s.x);
		}
		Assert.InRange(most, 1.5f, 1.55f);
		Assert.InRange(least, 0.95f, 1.05f);
	}

	[Fact]
	public void PortalPulsesItsTexture()
	{
		Renderer portal = Add<Renderer>("Portal");
		PortalSFX sfx = (PortalSFX)portal.gameObject.AddComponent(typeof(PortalSFX));
		PlayerLoop.Run(1f, 0.25f);
		Vector2 scale = portal.sharedMaterial.mainTextureScale;
		// After 1 s the texture scale is (cos 1 × 0.5 + 1, sin 1 × 0.5 + 1), about (1.270, 1.421):
		// a circle of radius 0.5 around 1 that is driven by elapsed time.
		Assert.Equal(System.Math.Cos(1) * 0.5 + 1, scale.x, 3);
		Assert.Equal(System.Math.Sin(1) * 0.5 + 1, scale.y, 3);
	}

	[Fact]
	public void ActivateObjectWakesAHiddenObjectAndHidesOthersThenGoes()
	{
		Renderer boss = Add<Renderer>("Boss");
		boss.enabled = false;
		// Both the renderer and the object start off, so the trigger must switch on the object
		// and, through activateRenderer, its renderer too.
		boss.gameObject.active = false;
		Renderer wall = Add<Renderer>("Fake Wall");
		activateobject trigger = Add<activateobject>("Boss Trigger");
		trigger.@object = boss.gameObject;
		trigger.activateRenderer = true;
		// The null entry must be skipped without an error while the wall's renderer is disabled.
		trigger.disableRenderers = new[] { wall, null };
		PlayerLoop.Frame(0.1f);
		Assert.True(boss.gameObject.active);
		Assert.True(boss.enabled);
		Assert.False(wall.enabled);
		Assert.Null(GameObject.Find("Boss Trigger"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ActivateObjectFindsByNameAndSwitchesChildrenOnlyWhenRecursive()
	{
		GameObject bridge = new GameObject("Bridge"), planks = new GameObject("Planks");
		planks.transform.parent = bridge.transform;
		GameObject gate = new GameObject("Gate"), bars = new GameObject("Bars");
		bars.transform.parent = gate.transform;
		activateobject off = Add<activateobject>("Off");
		off.objectToFind = "Bridge";
		off.activateToggle = false;
		off.activateRecursively = true;
		activateobject plain = Add<activateobject>("Plain");
		plain.objectToFind = "Gate";
		plain.activateToggle = false;
		PlayerLoop.Frame(0.1f);
		// Both parents are switched back on by hand after the triggers ran. Planks stays off
		// because the bridge was switched off recursively. Bars is back on because the gate was
		// switched off on its own.
		bridge.active = true;
		gate.active = true;
		Assert.False(planks.active);
		Assert.True(bars.active);
	}

	[Fact]
	public void ToggleEmittersSwitchesItsEmittersThenGoes()
	{
		ParticleEmitter smoke = Add<ParticleEmitter>("Smoke"), sparks = Add<ParticleEmitter>("Sparks");
		ToggleEmitters toggle = Add<ToggleEmitters>("Stop Fire");
		// The null in the middle must be passed over and both real emitters stopped. The trigger
		// then removes its own object.
		toggle.theEmitters = new[] { smoke, null, sparks };
		PlayerLoop.Frame(0.1f);
		Assert.False(smoke.emit);
		Assert.False(sparks.emit);
		Assert.Null(GameObject.Find("Stop Fire"));
		Assert.Empty(PlayerLoop.errors);
	}

	// Arena's work is in Awake, so its fields are filled while its object is inactive, as a scene load does.
	static Arena ArenaWith(params GameObject[] ai)
	{
		GameObject go = new GameObject("Arena");
		go.active = false;
		Arena arena = (Arena)go.AddComponent(typeof(Arena));
		arena.arenaAiObjects = ai;
		go.active = true;
		return arena;
	}

	/// <summary>
	/// Creates an object that starts inactive, so the test can see Arena switch it on.
	/// </summary>
	static GameObject Sleeping(string name)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		return go;
	}

	[Fact]
	public void ArenaTakesItsSaveKeyAndStartsItsAI()
	{
		// currentKey is static, so it is cleared before the run. The level is loaded a frame ahead
		// so that its name is known when Arena's Awake reads it.
		Arena.currentKey = null;
		Application.LoadLevel("Arena Dojo");
		PlayerLoop.Frame(0.1f);
		PlayerPrefs.SetString("ARENA_CURRENT_KEY", "ARENA_DOJO");
		GameObject ai = Sleeping("Arena AI");
		// With a saved key and exactly one AI object, Arena copies the key and level name into its
		// statics, switches the AI on and records it as currentAIObject.
		ArenaWith(ai);
		Assert.Equal("ARENA_DOJO", Arena.currentKey);
		Assert.Equal("Arena Dojo", Arena.arenaName);
		Assert.True(ai.active);
		Assert.Same(ai, Arena.currentAIObject);
	}

	[Fact]
	public void ArenaWithoutAKeyOrWithSeveralAIsStartsNothing()
	{
		// currentAIObject is cleared first so that a value left by another test cannot satisfy the
		// null check. Here the missing-key message is logged, and with two AI objects neither is
		// switched on.
		Arena.currentAIObject = null;
		GameObject a = Sleeping("AI A"), b = Sleeping("AI B");
		ArenaWith(a, b);
		Assert.Contains("ARENA - No Arena Key Was Found. This level cannot be saved.", PlayerLoop.log);
		Assert.False(a.active || b.active);
		Assert.Null(Arena.currentAIObject);
	}
}

