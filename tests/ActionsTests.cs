/*
 * Checks the level scripts from start to finish. Each fact builds a small scene from plain
 * GameObjects and the components under test, runs it through PlayerLoop.Run or PlayerLoop.Frame,
 * and asserts on positions, active flags, destroyed objects, audio and player stats. Destroyed
 * objects compare equal to null. The static helpers below make the pieces that recur: a tagged
 * player, a joystick-driven walker, a camera zone, coins, effect prefabs and hidden objects.
 * Engine settings live in statics, so the constructor puts them back before every fact. Most facts
 * end by asserting that PlayerLoop.errors is empty.
 */
using UnityEngine;
using Xunit;

public class ActionsTests : Host
{
	/// <summary>
	/// xUnit makes a new instance for each fact, so this runs before every one. Without it, the
	/// statics set here would carry a pause, an older-device flag, a language or a zone's camera
	/// rotation from one fact into the next.
	/// </summary>
	public ActionsTests()
	{
		ImmunityEngine.pauseGame = false;
		ImmunityEngine.usingOlderDevice = false;
		ImmunityEngine.timenow = 0;
		ImmunityEngine.language = "English";
		// Zones overwrite these statics, and no component resets them, so each fact starts from no
		// rotation and the field's initial speed of 0.8.
		CameraZoneRotation.RotationX = CameraZoneRotation.RotationY = CameraZoneRotation.RotationZ = 0;
		CameraZoneRotation.speed = 0.8f;
	}

	/// <summary>
	/// Makes a "Player"-tagged object at the given point with an Animation beside its
	/// PlayerController. It returns the controller so facts can read playerStats and references.
	/// </summary>
	static PlayerController Player(Vector3 at)
	{
		GameObject player = new GameObject("Player") { tag = "Player" };
		player.transform.position = at;
		player.AddComponent(typeof(Animation));
		return (PlayerController)player.AddComponent(typeof(PlayerController));
	}

	// The Player at the origin, run by the joystick through CameraRelativeControl, and the level camera the zones set.
	static Controls WalkingPlayer()
	{
		// The joystick is disabled and facts set its position by hand instead; (1, 0) walks the
		// player toward the zone at x = 3.
		Controls joystick = Add<Controls>("Controls");
		joystick.enabled = false;
		// The "Camera" object carries ZoomCamera, which takes the zoom limits of the zone the
		// player is in; the camera-zone fact parents it to a rotating rig.
		Add<ZoomCamera>("Camera");
		Player(Vector3.zero).gameObject.AddComponent(typeof(CameraRelativeControl));
		return joystick;
	}

	// A camera zone three units to the right of the origin, two units wide.
	static AI_Pathfinder_Tracker Zone(string name)
	{
		AI_Pathfinder_Tracker zone = Add<AI_Pathfinder_Tracker>(name);
		// The bare Collider gives the zone something the walking player can enter.
		zone.gameObject.AddComponent(typeof(Collider));
		zone.transform.position = new Vector3(3, 0, 0);
		zone.transform.localScale = new Vector3(2, 2, 2);
		return zone;
	}

	/// <summary>
	/// isActive is the coin's own collecting flag and is separate from its object's active state.
	/// The coin-zone fact expects a coin whose object is active but whose isActive is false.
	/// </summary>
	static CoinCollider Coin(string name, Vector3 at, bool active)
	{
		CoinCollider coin = Add<CoinCollider>(name);
		coin.gameObject.tag = "Coin";
		coin.transform.position = at;
		coin.isActive = active;
		return coin;
	}

	static GameObject Effect(string name)
	{
		// The "Effect" tag lets facts count every clone with FindGameObjectsWithTag. The empty
		// counts taken before anything is made show that the prefab itself is not found.
		GameObject prefab = PlayerLoop.Prefab(name);
		prefab.tag = "Effect";
		return prefab;
	}

	static GameObject Hidden(string name)
	{
		GameObject hidden = new GameObject(name);
		// Starts inactive, so a fact can check that something activates it.
		hidden.active = false;
		return hidden;
	}

	static DS_ObjectCreation Create(GameObject prefab, Transform at, string find)
	{
		// With createLocation null, the clone appears at the creating object's position. When
		// findGameObjectLocation is not empty, it names an object whose position is used instead,
		// even over createLocation.
		return new DS_ObjectCreation { createObject = prefab, createLocation = at, findGameObjectLocation = find };
	}

	[Fact]
	public void ActionCreatesItsObjectsOnceAfterTwoSecondsWhileNotPaused()
	{
		Action action = Add<Action>("Level Start");
		action.transform.position = new Vector3(1, 0, 0);
		Transform spot = new GameObject("Spot").transform, marker = new GameObject("Marker").transform;
		spot.position = new Vector3(0, 0, 5);
		marker.position = new Vector3(0, 0, 9);
		GameObject smoke = Effect("Smoke");
		action.actions.atStart.create = new[] { Create(smoke, null, ""), Create(smoke, spot, ""), Create(smoke, spot, "Marker") };
		// 1.9 s of 0.1 s frames falls just short of the two-second wait, so nothing exists yet.
		PlayerLoop.Run(1.9f, 0.1f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Effect"));
		// The paused second must not count; if it did, 1.9 + 1 s would pass the wait.
		ImmunityEngine.pauseGame = true;
		PlayerLoop.Run(1f, 0.1f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Effect"));
		ImmunityEngine.pauseGame = false;
		// Unpaused time reaches 2.9 s. Each create has run once and is expected in array order:
		// the action's own (1, 0, 0), Spot's (0, 0, 5), and Marker's (0, 0, 9) in place of Spot's.
		PlayerLoop.Run(1f, 0.1f);
		GameObject[] made = GameObject.FindGameObjectsWithTag("Effect");
		Assert.Equal(3, made.Length);
		Assert.Equal(new Vector3(1, 0, 0), made[0].transform.position);
		Assert.Equal(new Vector3(0, 0, 5), made[1].transform.position);
		Assert.Equal(new Vector3(0, 0, 9), made[2].transform.position);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void TimedActionsRepeatEveryFewSecondsUpToTheirLimit()
	{
		Action waves = Add<Action>("Waves"), sparks = Add<Action>("Sparks");
		// Waves may repeat at most three times. Sparks has no limit and also runs at its first
		// update.
		waves.actions.timed.options.repeatLimit = 3;
		sparks.actions.timed.options.runAtFirstUpdate = true;
		foreach (Action action in new[] { waves, sparks })
		{
			GameObject prefab = PlayerLoop.Prefab(action.name);
			prefab.tag = action.name;
			action.actions.timed.useTimedActions = true;
			action.actions.timed.options.everyXSeconds = 1;
			action.actions.timed.actions.create = new[] { Create(prefab, null, "") };
		}
		// At 2.5 s only Sparks has fired, once; Waves has not yet run at all.
		PlayerLoop.Run(2.5f, 0.1f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Waves"));
		Assert.Single(GameObject.FindGameObjectsWithTag("Sparks"));
		PlayerLoop.Run(1f, 0.1f);
		Assert.Single(GameObject.FindGameObjectsWithTag("Waves"));
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Sparks").Length);
		// By 13.5 s Waves has stopped at its limit of three. Sparks keeps firing about once a
		// second with no limit, so only a lower bound is checked for it.
		PlayerLoop.Run(10f, 0.1f);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Waves").Length);
		Assert.True(GameObject.FindGameObjectsWithTag("Sparks").Length > 8);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ActionActivatesObjectsByReferenceByNameAndCoinGroups()
	{
		Player(Vector3.zero);
		GameObject secret = Hidden("Secret Door"), wall = new GameObject("Wall"), coins = new GameObject("Bonus Coins");
		CoinCollider[] bonus = { Coin("Coin 1", new Vector3(0, 0, 50), false), Coin("Coin 2", new Vector3(0, 0, 52), false) };
		foreach (CoinCollider coin in bonus)
		{
			coin.transform.parent = coins.transform;
			// Both the children's objects and their isActive flags start off; activating the coin
			// group is expected to switch on both.
			coin.gameObject.active = false;
		}
		Action action = Add<Action>("Open Up");
		action.actions.atStart.activation.gameObjects = new[] { new ImmunityActionsActivation_gameObjects { @object = secret, activate = true } };
		action.actions.atStart.activation.findAndActivate = new[] { new ImmunityActionsActivation_findAndActivate { find = "Wall", activate = false } };
		// The empty group name must be passed over without an error while "Bonus Coins" is still
		// found.
		action.actions.atStart.activation.activateCoinGroup = new[] { "", "Bonus Coins" };
		PlayerLoop.Run(2.5f, 0.1f);
		Assert.True(secret.active);
		Assert.False(wall.active);
		foreach (CoinCollider coin in bonus) Assert.True(coin.gameObject.active && coin.isActive);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ActionTriggersADistanceTriggerOpensADoorAndStopsAnEmitter()
	{
		GameObject reward = Hidden("Reward");
		DistanceTrigger gate = Add<DistanceTrigger>("Gate Trigger");
		// The target sits 500 units away, so distance alone never sets the gate off; only the
		// action's trigger entry can.
		gate.theTarget = new GameObject("Far Away").transform;
		gate.theTarget.position = new Vector3(500, 0, 0);
		gate.activateTheseObjects = new[] { reward };
		DoorOpen door = Add<DoorOpen>("Gate");
		door.moveOffset = new Vector3(0, 3, 0);
		ParticleEmitter sparks = Add<ParticleEmitter>("Sparks");
		Action action = Add<Action>("Lever");
		action.actions.atStart.triggers.findDistanceTriggers = new[] { new ImmunityActionsTriggers_findAndTrigger { findDistanceTrigger = "Gate Trigger", trigger = true } };
		action.actions.atStart.triggers.findDoors = new[] { new ImmunityActionsTriggers_findDoor { findDoor = "Gate", open = true } };
		action.actions.atStart.triggers.findEmitters = new[] { new ImmunityActionsTriggers_findEmitter { findEmitter = "Sparks", emit = false } };
		// At 2.5 s the emitter has already stopped, but the reward is still hidden. The triggered
		// gate shows it only later, and by 5.5 s it is also expected to have destroyed itself.
		PlayerLoop.Run(2.5f, 0.1f);
		Assert.False(sparks.emit);
		Assert.False(reward.active);
		PlayerLoop.Run(3f, 0.1f);
		Assert.True(reward.active);
		Assert.Null(GameObject.Find("Gate Trigger"));
		// The door starts at the origin, so after opening it stands exactly at moveOffset.
		Assert.Equal(new Vector3(0, 3, 0), door.transform.position);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ActionSetsTheInterfaceHiderButtonsOrNotesThatThereIsNone()
	{
		Action early = Add<Action>("Tutorial Early");
		early.actions.atStart.UI.modifyInterface = true;
		PlayerLoop.Run(2.1f, 0.1f);
		// With no "Interface Hider" object, the UI changes are skipped and only this note is
		// logged, with the calling action's name in brackets.
		Assert.Contains("NOTE: RunImmunityActions - Skipping UI mods because 'Interface Hider' cant be found. Action called from (Tutorial Early)", PlayerLoop.log);

		UI_Controller ui = Add<UI_Controller>("The UI");
		ui.enabled = false;
		ui.jumpButton = Add<GUITexture>("Jump Button");
		ui.attackButton = Add<GUITexture>("Attack Button");
		ui.specialButton = Add<GUITexture>("Special Button");
		Add<Controls>("Controls").enabled = false;
		Add<GUITexture>("HandlerButton");
		Add<InterfaceHider>("Interface Hider");
		// One frame lets InterfaceHider hide the buttons, which the attack button's inactive state
		// shows.
		PlayerLoop.Frame(0.1f);
		Assert.False(ui.attackButton.gameObject.active);
		Action tutorial = Add<Action>("Tutorial Attack");
		tutorial.actions.atStart.UI.modifyInterface = true;
		tutorial.actions.atStart.UI.showAttack = true;
		tutorial.actions.atStart.UI.showSpecial = true;
		// The second action is expected to run within 0.2 s of being added, 2.2 s into the run.
		// Jump was not asked for, so it stays hidden while attack and special are shown.
		PlayerLoop.Run(0.2f, 0.1f);
		Assert.False(ui.jumpButton.gameObject.active);
		Assert.True(ui.attackButton.gameObject.active);
		Assert.True(ui.specialButton.gameObject.active);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ActionDestroysObjectsByReferenceAndByName()
	{
		GameObject rock = new GameObject("Rock"), log = new GameObject("Log"), tree = new GameObject("Tree");
		Action action = Add<Action>("Clear Path");
		// The null reference and the name that matches nothing must both be passed over without an
		// error. Tree is named nowhere and stays.
		action.actions.atStart.destroy.gameObjects = new[] { rock, null };
		action.actions.atStart.destroy.findAndDestroy = new[] { "Log", "Nothing Called This" };
		PlayerLoop.Run(2.5f, 0.1f);
		// These checks rely on UnityEngine.Object's ==, under which a destroyed object equals
		// null.
		Assert.True(rock == null && log == null);
		Assert.True(tree != null);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ActionPlaysItsSoundOnItsOwnSourceElseThroughTheGlobalSFX()
	{
		AudioClip gong = new AudioClip();
		// Registers the clip so that loading "Audio/SFX/Gong" returns it; both actions name that
		// path.
		PlayerLoop.Resource("Audio/SFX/Gong", gong);
		GlobalAudioSFX sfx = Add<GlobalAudioSFX>("SFX");
		AudioSource own = Add<AudioSource>("Temple Bell");
		// This action shares its object with an AudioSource and is expected to play through it.
		// The other action has no source and falls back to the GlobalAudioSFX source.
		Action local = (Action)own.gameObject.AddComponent(typeof(Action));
		local.actions.atStart.audio.loadSound = "Audio/SFX/Gong";
		local.actions.atStart.audio.volume = 0.6f;
		local.actions.atStart.audio.pitch = 1.2f;
		Action global = Add<Action>("Distant Gong");
		global.actions.atStart.audio.loadSound = "Audio/SFX/Gong";
		global.actions.atStart.audio.volume = 0.3f;
		global.actions.atStart.audio.pitch = 0.8f;
		PlayerLoop.Run(2.5f, 0.1f);
		// A new AudioClip's length is infinite, so AudioSource.Advance never stops either source
		// and both still play when checked.
		Assert.True(own.isPlaying);
		Assert.Same(gong, own.clip);
		Assert.Equal((0.6f, 1.2f), (own.volume, own.pitch));
		AudioSource shared = sfx.audio;
		Assert.True(shared.isPlaying);
		Assert.Same(gong, shared.clip);
		Assert.Equal((0.3f, 0.8f), (shared.volume, shared.pitch));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ActionFreesUnusedAssetsThroughTheGarbageCollectPrefab()
	{
		GameObject collector = PlayerLoop.Prefab("App Garbage Collect");
		collector.AddComponent(typeof(ApplicationGarbageCollect));
		// The prefab is registered at the resources path the action loads from; its clone carries
		// Unity's "(Clone)" suffix.
		PlayerLoop.Resource("Prefabs/Engine Stuff/App Garbage Collect", collector);
		Action action = Add<Action>("Level Loaded");
		action.actions.atStart.engine.freeUnusedAssets = true;
		// At 2.1 s the action has made the clone, which has not yet freed anything.
		PlayerLoop.Run(2.1f, 0.1f);
		Assert.NotNull(GameObject.Find("App Garbage Collect(Clone)"));
		Assert.Equal(0, PlayerLoop.unloadedAssets);
		// 2.2 s later the clone has freed unused assets once and destroyed itself.
		PlayerLoop.Run(2.2f, 0.1f);
		Assert.Equal(1, PlayerLoop.unloadedAssets);
		Assert.Null(GameObject.Find("App Garbage Collect(Clone)"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ActionRunsItsDisableActionsWhenSwitchedOffAndItsDestroyActionsWhenDestroyed()
	{
		GameObject off = Effect("Switched Off"), gone = Effect("Gone");
		Action lamp = Add<Action>("Lamp"), crate = Add<Action>("Crate");
		foreach (Action action in new[] { lamp, crate })
		{
			action.actions.onDisable.create = new[] { Create(off, null, "") };
			action.actions.onDestroy.create = new[] { Create(gone, null, "") };
		}
		crate.transform.position = new Vector3(0, 0, 4);
		PlayerLoop.Frame(0.1f);
		// Disabling runs the disable actions at once, without waiting for a frame, and leaves the
		// destroy actions alone.
		lamp.enabled = false;
		Assert.NotNull(GameObject.Find("Switched Off(Clone)"));
		Assert.Null(GameObject.Find("Gone(Clone)"));
		// Destroy takes effect at the next frame, so the checks come after one; the clone appears
		// where the crate stood, at (0, 0, 4).
		Object.Destroy(crate.gameObject);
		PlayerLoop.Frame(0.1f);
		// The two effects are the lamp's Switched Off clone and the crate's Gone clone, so
		// destroying the crate is not expected to make a Switched Off clone of its own.
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Effect").Length);
		Assert.Equal(new Vector3(0, 0, 4), GameObject.Find("Gone(Clone)").transform.position);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void EnteringACameraZoneTurnsTheCameraRigAndSetsTheZoom()
	{
		Controls joystick = WalkingPlayer();
		Transform camera = GameObject.Find("Camera").transform;
		GameObject rig = new GameObject("Camera Rig");
		rig.AddComponent(typeof(CameraZoneRotation));
		// The rig carries CameraZoneRotation and the camera carries ZoomCamera, so rotation and
		// zoom are read from separate transforms.
		camera.parent = rig.transform;
		AI_Pathfinder_Tracker first = Zone("Start Zone");
		first.transform.position = new Vector3(0, 0, 30);
		// The start zone sits at z = 30, out of the walk's path, and applies from the start.
		first.useThisZoneAtStart = true;
		first.cameraXRotation = 20;
		first.cameraZoomMinDistance = -4;
		first.cameraZoomMaxDistance = -3;
		first.cameraSpeed = 2;
		AI_Pathfinder_Tracker bridge = Zone("Bridge Zone");
		bridge.cameraXRotation = 20;
		bridge.cameraYRotation = 90;
		bridge.cameraZoomMinDistance = -2;
		bridge.cameraZoomMaxDistance = -2;
		bridge.cameraSpeed = 2;
		PlayerLoop.Run(5f, 0.1f);
		// xUnit's third argument is the number of decimal places, so the angle must round to 20.0.
		Assert.Equal(20, rig.transform.eulerAngles.x, 1);
		Assert.Equal(0, rig.transform.eulerAngles.y, 1);
		// -4 is what ZoomCamera's Clamp gives for its initial zoom of -5 between the limits -4 and
		// -3.
		Assert.Equal(-4, camera.localPosition.z, 2);

		// Walking right for 0.6 s takes the player into the bridge zone at x = 3; the joystick is
		// then released so the player stays inside.
		joystick.position = new Vector2(1, 0);
		PlayerLoop.Run(0.6f, 0.1f);
		joystick.position = Vector2.zero;
		// CameraZoneRotation.Turn takes the shortest way, so from yaw 0 the rig turns +90 rather
		// than -270. Each LateUpdate closes a share of speed × deltaTime of the angle left, so the
		// rig nears 90 without passing it.
		PlayerLoop.Run(5f, 0.1f);
		Assert.Equal(20, rig.transform.eulerAngles.x, 1);
		Assert.Equal(90, rig.transform.eulerAngles.y, 1);
		// The bridge's limits are both -2, so Clamp gives -2 whatever the zoom value is.
		Assert.Equal(-2, camera.localPosition.z, 2);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void EnteringAZoneActivatesItsCoinGroupOnceAndStopsTheOtherCoins()
	{
		Controls joystick = WalkingPlayer();
		AI_Pathfinder_Tracker zone = Zone("Coin Zone");
		Collectable_COIN_ActivateObjects activator = (Collectable_COIN_ActivateObjects)zone.gameObject.AddComponent(typeof(Collectable_COIN_ActivateObjects));
		activator.coinGroupToActivate = "Bonus Coins";
		// With a collider on its object, the activator waits for the player to enter: 0.2 s in,
		// the bonus coin is still off and the stray coin still collects.
		activator.deactivateAllCoinsAtStart = true;
		activator.disableGameObjectsAtStart = true;
		CoinCollider stray = Coin("Stray Coin", new Vector3(0, 0, 60), true);
		GameObject group = new GameObject("Bonus Coins");
		CoinCollider bonus = Coin("Bonus Coin", new Vector3(0, 0, 50), false);
		bonus.transform.parent = group.transform;
		bonus.gameObject.active = false;
		PlayerLoop.Run(0.2f, 0.1f);
		Assert.False(bonus.gameObject.active);
		Assert.True(stray.isActive);

		joystick.position = new Vector2(1, 0);
		// Entering switches on the group's coin and its isActive flag. The stray coin's object
		// stays on but stops collecting, and only the activator component is removed, so the zone
		// object remains.
		PlayerLoop.Run(0.6f, 0.1f);
		Assert.True(bonus.gameObject.active && bonus.isActive);
		Assert.True(stray.gameObject.active);
		Assert.False(stray.isActive);
		Assert.Null(zone.GetComponent(typeof(Collectable_COIN_ActivateObjects)));
		Assert.NotNull(GameObject.Find("Coin Zone"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void EnteringAZoneSetsOffItsTrapsBreakablesAndObjects()
	{
		Controls joystick = WalkingPlayer();
		AI_Pathfinder_Tracker zone = Zone("Trap Zone");
		TriggerTraps traps = (TriggerTraps)zone.gameObject.AddComponent(typeof(TriggerTraps));
		TriggerBreakableObjects breakables = (TriggerBreakableObjects)zone.gameObject.AddComponent(typeof(TriggerBreakableObjects));
		Projectile spikes = Add<Projectile>("Spike Trap");
		spikes.transform.position = new Vector3(0, 0, 40);
		BreakableObjects wall = Add<BreakableObjects>("Cracked Wall");
		// Null entries must be passed over. deActivateAtStart switches each listed component off
		// until the zone is entered, when triggerValue switches it back on.
		traps.triggerTraps = new[] { spikes, null };
		traps.deActivateAtStart = traps.triggerValue = true;
		breakables.triggerBreakables = new[] { wall, null };
		breakables.deActivateAtStart = breakables.triggerValue = true;
		GameObject plank = Hidden("Plank");
		plank.transform.parent = new GameObject("Bridge").transform;
		// The hidden Plank under "Bridge" is expected to come on with it, and the name found
		// nowhere must be passed over without an error.
		zone.activateTheseObjectsOnEnter = new[] { "Bridge", "Not In This Level" };
		PlayerLoop.Run(0.2f, 0.1f);
		Assert.False(spikes.enabled || wall.enabled || plank.active);

		joystick.position = new Vector2(1, 0);
		PlayerLoop.Run(0.6f, 0.1f);
		Assert.True(spikes.enabled && wall.enabled && plank.active);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void CoinActivatorWithoutAColliderSetsUpTheCoinsAtStartThenGoes()
	{
		Player(Vector3.zero);
		CoinCollider loose = Coin("Loose Coin", new Vector3(0, 0, 60), true);
		GameObject group = new GameObject("First Coins");
		CoinCollider first = Coin("First Coin", new Vector3(0, 0, 50), false);
		first.transform.parent = group.transform;
		Collectable_COIN_ActivateObjects activator = Add<Collectable_COIN_ActivateObjects>("Coin Setup");
		activator.deactivateAllCoinsAtStart = true;
		activator.disableGameObjectsAtStart = true;
		activator.coinGroupToActivate = "First Coins";
		activator.destroyObjectWhenDone = true;
		// Without a collider, the activator does its whole job in the first frame. The loose coin
		// is switched off entirely, the named group's coin is switched on, and
		// destroyObjectWhenDone removes Coin Setup.
		PlayerLoop.Frame(0.1f);
		Assert.False(loose.gameObject.active || loose.isActive);
		Assert.True(first.gameObject.active && first.isActive);
		Assert.Null(GameObject.Find("Coin Setup"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ActiveCoinNearThePlayerIsCollectedWithItsSoundAndSparkle()
	{
		GlobalAudioSFX sfx = Add<GlobalAudioSFX>("SFX");
		PlayerController player = Player(Vector3.zero);
		// The sleeping coin is nearer, at x = 1, but its isActive is false, so only the coin at x
		// = 2 is collected.
		CoinCollider coin = Coin("Coin", new Vector3(2, 0, 0), true), sleeping = Coin("Sleeping Coin", new Vector3(1, 0, 0), false);
		foreach (CoinCollider c in new[] { coin, sleeping })
		{
			c.coinSound = new AudioClip();
			c.DestroyPrefab = Effect("Coin Sparkle");
		}
		// The coin's clip plays on the shared SFX source, and its DestroyPrefab appears where the
		// coin was.
		PlayerLoop.Run(0.4f, 0.1f);
		Assert.Equal(1, player.playerStats.coins);
		Assert.True(sfx.audio.isPlaying);
		Assert.Same(coin.coinSound, sfx.audio.clip);
		Assert.True(coin == null);
		Assert.Equal(new Vector3(2, 0, 0), GameObject.Find("Coin Sparkle(Clone)").transform.position);
		Assert.NotNull(GameObject.Find("Sleeping Coin"));

		// On an older device the second coin still counts, but no second sparkle is made; the
		// single effect left is the first coin's.
		ImmunityEngine.usingOlderDevice = true;
		sleeping.isActive = true;
		PlayerLoop.Run(0.4f, 0.1f);
		Assert.Equal(2, player.playerStats.coins);
		Assert.True(sleeping == null);
		Assert.Single(GameObject.FindGameObjectsWithTag("Effect"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void CoinLeftNearbyExpiresAfterItsTimeToLiveNotCountingPauses()
	{
		PlayerController player = Player(Vector3.zero);
		CoinCollider coin = Coin("Coin", new Vector3(10, 0, 0), true);
		// At x = 10 the coin is out of reach, yet its time to live starts within 0.5 s.
		coin.timeToLive = 3;
		coin.DestroyPrefab = Effect("Coin Puff");
		PlayerLoop.Run(0.5f, 0.1f);
		Assert.True(coin.triggerTimeToLive);
		// The 5 paused seconds do not count toward the 3. The coin survives them and 2 more
		// unpaused seconds, then goes within the next second.
		ImmunityEngine.pauseGame = true;
		PlayerLoop.Run(5f, 0.1f);
		Assert.True(coin != null);
		ImmunityEngine.pauseGame = false;
		PlayerLoop.Run(2f, 0.1f);
		Assert.True(coin != null);
		PlayerLoop.Run(1f, 0.1f);
		Assert.True(coin == null);
		// An expired coin leaves its DestroyPrefab at its own position and adds no coin.
		Assert.Equal(new Vector3(10, 0, 0), GameObject.Find("Coin Puff(Clone)").transform.position);
		Assert.Equal(0, player.playerStats.coins);
		Assert.Empty(PlayerLoop.errors);
	}

	static HeartCollider Heart(string name, float x)
	{
		// The Renderer is added first so that glowRenderer can be the heart's own renderer.
		HeartCollider heart = (HeartCollider)Add<Renderer>(name).gameObject.AddComponent(typeof(HeartCollider));
		heart.transform.position = new Vector3(x, 0, 0);
		heart.glowRenderer = heart.renderer;
		heart.lifeSound = new AudioClip();
		heart.DestroyPrefab = Effect("Heart Burst");
		return heart;
	}

	[Fact]
	public void HeartNearThePlayerGivesALifeWithAVoiceAndABurst()
	{
		GlobalAudioSFX sfx = Add<GlobalAudioSFX>("SFX");
		PlayerController player = Player(Vector3.zero);
		NinjaSpeech speech = Add<NinjaSpeech>("Ninja Speech");
		AudioSource voice = (AudioSource)speech.gameObject.AddComponent(typeof(AudioSource));
		speech.extraLifeSounds = new[] { "OneUp" };
		AudioClip oneUp = new AudioClip();
		// The voice clip is loaded from the NinjaGuy ExtraLife folder plus the name given in
		// extraLifeSounds.
		PlayerLoop.Resource("Audio/Speech/NinjaGuy/ExtraLife/OneUp", oneUp);
		HeartCollider near = Heart("Heart", 3), far = Heart("Far Heart", 10);
		// Within 0.4 s the heart at x = 3 is taken and the one at x = 10 is left. The burst is
		// expected one unit below the taken heart, at y = -1.
		PlayerLoop.Run(0.4f, 0.1f);
		Assert.Equal(4, player.playerStats.lives);
		Assert.Same(near.lifeSound, sfx.audio.clip);
		Assert.True(voice.isPlaying);
		Assert.Same(oneUp, voice.clip);
		Assert.Equal(new Vector3(3, -1, 0), GameObject.Find("Heart Burst(Clone)").transform.position);
		Assert.True(near == null);
		Assert.True(far != null);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void DistanceTriggerFiresItsEventsAtTheFirstScanWithThePlayerNear()
	{
		PlayerController player = Player(new Vector3(50, 0, 0));
		Transform checkpoint = new GameObject("Checkpoint").transform, spot = new GameObject("Spot").transform;
		spot.position = new Vector3(0, 0, 7);
		GameObject rock = new GameObject("Rock"), bridge = Hidden("Bridge");
		DistanceTrigger trigger = Add<DistanceTrigger>("Bridge Trigger");
		trigger.createTheseObjects = new[] { Create(Effect("Dust"), spot, "") };
		trigger.destroyTheseObjects = new[] { rock };
		trigger.activateTheseObjects = new[] { bridge };
		trigger.setPlayerSpawnPoint = checkpoint;
		// The first frame runs with the player 50 units away; the player is then placed at x = 10
		// without walking.
		PlayerLoop.Frame(0.1f);
		player.transform.position = new Vector3(10, 0, 0);
		// Nothing has happened 4.6 s in and everything has by 5.4 s, so the trigger is expected to
		// act within that window rather than the moment the player is near.
		PlayerLoop.Run(4.5f, 0.1f);
		Assert.False(bridge.active);
		Assert.True(rock != null);
		PlayerLoop.Run(0.8f, 0.1f);
		Assert.True(bridge.active);
		Assert.True(rock == null);
		Assert.Equal(new Vector3(0, 0, 7), GameObject.Find("Dust(Clone)").transform.position);
		// Besides its events, the trigger makes Checkpoint the player's spawn point and then
		// destroys itself.
		Assert.Same(checkpoint, player.references.spawn);
		Assert.True(trigger == null);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void DistanceTriggerSetOffEvenInAPauseFadesItsRendererBeforeGoing()
	{
		// The pause stays on for the whole fact. Setting triggered by hand makes the trigger act
		// regardless, and regardless of its target being 500 units away.
		ImmunityEngine.pauseGame = true;
		GameObject bridge = Hidden("Bridge");
		DistanceTrigger trigger = Add<Renderer>("Glowing Rune").gameObject.AddComponent(typeof(DistanceTrigger)) as DistanceTrigger;
		trigger.theTarget = new GameObject("Far Away").transform;
		trigger.theTarget.position = new Vector3(500, 0, 0);
		trigger.activateTheseObjects = new[] { bridge };
		trigger.FadeRendererBeforeDestroy = trigger.renderer;
		trigger.triggered = true;
		PlayerController player = Player(Vector3.zero);
		trigger.setPlayerSpawnPoint = new GameObject("Shrine").transform;
		PlayerLoop.Run(0.2f, 0.1f);
		Assert.True(bridge.active);
		Assert.Same(trigger.setPlayerSpawnPoint, player.references.spawn);
		// The material starts white with alpha 1 and has faded to 0.6 after 0.2 s. Reading
		// material gets the renderer's own copy, which Renderer makes once and then keeps
		// returning.
		Assert.Equal(0.6f, trigger.renderer.material.color.a, 3);
		// The trigger is still there at 0.5 s and gone by 0.7 s.
		PlayerLoop.Run(0.3f, 0.1f);
		Assert.True(trigger != null);
		PlayerLoop.Run(0.2f, 0.1f);
		Assert.True(trigger == null);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void GarbageCollectForLegacyDevicesOnlyFreesNothingOnNewerOnesButStillGoes()
	{
		ApplicationGarbageCollect collect = Add<ApplicationGarbageCollect>("Legacy Collect");
		collect.legacyDeviceOnly = true;
		// Not an older device: after 2.2 s nothing has been freed, yet the component's object is
		// gone.
		PlayerLoop.Run(2.2f, 0.1f);
		Assert.Equal(0, PlayerLoop.unloadedAssets);
		Assert.True(collect == null);

		ImmunityEngine.usingOlderDevice = true;
		Add<ApplicationGarbageCollect>("Legacy Collect").legacyDeviceOnly = true;
		// On an older device the single unload comes between 1.9 and 2.2 s.
		PlayerLoop.Run(1.9f, 0.1f);
		Assert.Equal(0, PlayerLoop.unloadedAssets);
		PlayerLoop.Run(0.3f, 0.1f);
		Assert.Equal(1, PlayerLoop.unloadedAssets);
	}

	[Fact]
	public void ZoneOptimizationShowsItsZoneOnlyWhileThePlayerIsNear()
	{
		Add<ImmunityEngine>("Engine");
		PlayerController player = Player(Vector3.zero);
		GameObject cave = new GameObject("Cave");
		cave.transform.position = new Vector3(20, 0, 0);
		ZoneOptimization culler = Add<ZoneOptimization>("Cave Culler");
		culler.theZone = cave.transform;
		// The cave is 20 units from the player. It is still shown at 0.8 s and hidden by 1.3 s,
		// then shown again within 0.3 s once the player stands 4 units away.
		PlayerLoop.Run(0.8f, 0.1f);
		Assert.True(cave.active);
		PlayerLoop.Run(0.5f, 0.1f);
		Assert.False(cave.active);
		player.transform.position = new Vector3(16, 0, 0);
		PlayerLoop.Run(0.3f, 0.1f);
		Assert.True(cave.active);
		Assert.Empty(PlayerLoop.errors);
	}

	static LocalizeSimpleText Localized(string english)
	{
		GUIText text = Add<GUIText>("Tap To Start");
		// The text starts at pixel offset (10, 10). English adds (1, 2), or (3, 4) on the hi-res
		// path, and androidOffsetsOnly is cleared for both.
		text.pixelOffset = new Vector2(10, 10);
		LocalizeSimpleText localize = (LocalizeSimpleText)text.gameObject.AddComponent(typeof(LocalizeSimpleText));
		LocalizeSimpleTexts texts = localize.localizations.english;
		texts.theString = english;
		texts.newFont = new Font();
		texts.newHiResFont = new Font();
		texts.androidOffsetsOnly = false;
		texts.offset = new Vector2(1, 2);
		texts.hiResOffset = new Vector2(3, 4);
		return localize;
	}

	[Fact]
	public void LocalizedTextTakesTheStringFontAndOffsetOfAnAllowedLanguage()
	{
		ImmunityEngine.language = "French";
		LocalizeSimpleText localize = Localized("Tap to start");
		LocalizeSimpleTexts french = localize.localizations.french;
		french.allowThisLanguage = true;
		french.theString = "Touchez pour commencer";
		french.newFont = new Font();
		french.newHiResFont = new Font();
		french.androidOffsetsOnly = false;
		french.offset = new Vector2(-2, 0);
		// guiText is read before the frame because the localizer removes its own component during
		// it.
		GUIText text = localize.guiText;
		PlayerLoop.Frame(0.1f);
		Assert.Equal("Touchez pour commencer", text.text);
		Assert.Same(french.newFont, text.font);
		Assert.Same(french.newFont.material, text.material);
		// French offset (-2, 0) added to (10, 10) gives (8, 10), and the text's material becomes
		// the new font's material.
		Assert.Equal(new Vector2(8, 10), text.pixelOffset);
		Assert.Null(text.GetComponent(typeof(LocalizeSimpleText)));
		// After applying the language, the localizer removes its component and frees unused assets
		// once.
		Assert.Equal(1, PlayerLoop.unloadedAssets);
		// A second frame leaves the offset at (8, 10), so the offset is added only once.
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Vector2(8, 10), text.pixelOffset);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void LocalizedTextFallsBackToEnglishForALanguageNotAllowed()
	{
		ImmunityEngine.language = "German";
		// This iPad model at 1024 × 768 is the device the fact uses to reach the hi-res font and
		// offset.
		PlayerLoop.Device(RuntimePlatform.IPhonePlayer, "iPad2,1", 1024, 768);
		LocalizeSimpleText localize = Localized("Tap to start");
		localize.localizations.german.theString = "Tippen zum Starten";
		LocalizeSimpleTexts english = localize.localizations.english;
		GUIText text = localize.guiText;
		// German has a string but is not allowed, so English is used. That means its string, its
		// hi-res font, and its hi-res offset: (10, 10) + (3, 4) = (13, 14).
		PlayerLoop.Frame(0.1f);
		Assert.Equal("Tap to start", text.text);
		Assert.Same(english.newHiResFont, text.font);
		Assert.Equal(new Vector2(13, 14), text.pixelOffset);
		Assert.Empty(PlayerLoop.errors);
	}
}
