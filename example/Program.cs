// The start: does the host's part only. It builds one level's scene in code from the game's own scripts,
// runs the frame loop for some simulated seconds with scripted touches, and prints what changes.
using System;
using UnityEngine;

static class Program
{
	static Controls controls;

	/// <summary>
	/// Runs 750 frames of 1/30 s, which is 25 simulated seconds, feeding the scripted touches
	/// before each frame and printing the state line only when it differs from the one before.
	/// </summary>
	static void Main()
	{
		PlayerLoop.Reset();
		// Generation maps "iPhone3,1" to "iPhone4", so the engine line prints that generation.
		PlayerLoop.Device(RuntimePlatform.IPhonePlayer, "iPhone3,1", 480, 320);
		Build();
		Console.WriteLine("Engine: " + ImmunityEngine.currentiPhoneGeneration + ", " + ImmunityEngine.deviceClass + " device, language " + ImmunityEngine.language + ", run speed " + Time.timeScale);
		string before = "";
		for (int frame = 1; frame <= 30 * 25; frame++)
		{
			Script(frame);
			PlayerLoop.Frame(1 / 30f);
			string now = State();
			if (now != before) Console.WriteLine("t=" + (frame / 30f).ToString("F2") + "s  " + now);
			before = now;
		}
		foreach (string error in PlayerLoop.errors) Console.WriteLine("error: " + error);
	}

	/// <summary>
	/// Each component gets a fresh GameObject with the given name, so scripts that look objects up
	/// by name find it.
	/// </summary>
	static T Add<T>(string name) where T : Component
	{
		return (T)new GameObject(name).AddComponent(typeof(T));
	}

	static void Build()
	{
		// Object names here matter: CameraRelativeControl finds "Camera" and "Controls" by name,
		// and PlayerController finds "Ninja Speech" and "SpawnManager", whenever their references
		// are empty.
		Add<ImmunityEngine>("Engine");
		Add<GlobalAudioSFX>("Global Audio");
		GameObject camera = new GameObject("Camera") { tag = "MainCamera" };
		camera.AddComponent(typeof(Camera));
		((VectorLine)camera.AddComponent(typeof(VectorLine))).linePoints = new Vector2[2];
		camera.transform.position = new Vector3(0, 8, -10);
		NinjaSpeech speech = Add<NinjaSpeech>("Ninja Speech");
		speech.gameObject.AddComponent(typeof(AudioSource));
		speech.deathSounds = speech.focusSounds = speech.extraLifeSounds = new[] { "1" };

		GameObject player = new GameObject("Player") { tag = "Player" };
		player.AddComponent(typeof(Animation));
		player.AddComponent(typeof(PlayerController));
		player.AddComponent(typeof(CameraRelativeControl));
		((DamageReciever)player.AddComponent(typeof(DamageReciever))).hitPause = 1.5f;
		// The kunai prefab is what the Kunai component throws when PlayerController's kunai branch
		// calls ThrowKunai.
		GameObject kunai = PlayerLoop.Prefab("Kunai");
		kunai.AddComponent(typeof(TimeToDie));
		((Kunai)player.AddComponent(typeof(Kunai))).kunaiPrefab = kunai;

		controls = Add<Controls>("Controls");
		// The joystick area spans x 20 to 100 and y 20 to 100 around (60, 60); each button below
		// is a 60-pixel square starting at the given corner.
		controls.guiTexture.pixelInset = new Rect(20, 20, 80, 80);
		controls.jumpButton = Button("Jump Button", 400, 20);
		controls.attackButton = Button("Attack Button", 330, 20);
		controls.kunaiButton = Button("Kunai Button", 400, 100);
		controls.specialButton = Button("Special Button", 330, 100);
		controls.kunaiStartUI = Button("Kunai Start", 0, 0);
		controls.kunaiEndUI = Button("Kunai End", 0, 0);

		Add<HealthAndFocus>("Health Bar").gameObject.AddComponent(typeof(GUITexture));
		HealthAndFocus focusBar = Add<HealthAndFocus>("Focus Bar");
		focusBar.isFocus = true;
		focusBar.gameObject.AddComponent(typeof(GUITexture));
		Add<LivesAndCoins>("Lives And Coins").gameObject.AddComponent(typeof(GUIText));

		GameObject coins = new GameObject("Coin Group");
		for (int i = 0; i < 2; i++)
		{
			CoinCollider coin = Add<CoinCollider>("Coin");
			coin.transform.parent = coins.transform;
			// The coins sit at x = 6 and 9, on the player's path to the right.
			coin.transform.position = new Vector3(6 + 3 * i, 0, 0);
			coin.DestroyPrefab = PlayerLoop.Prefab("Coin Sparkle");
		}
		Add<Collectable_COIN_ActivateObjects>("Coin Activator").coinGroupToActivate = "Coin Group";

		// Tagged "Breakable" so HitWhatIsInReach finds it; its health of 15 lies between one and
		// two default 10-point strikes, and at x 8.5 it stands between the coins.
		GameObject crate = new GameObject("Crate") { tag = "Breakable" };
		((BreakableObjects)crate.AddComponent(typeof(BreakableObjects))).health = 15;
		crate.transform.position = new Vector3(8.5f, 0, 0);

		GameObject dart = PlayerLoop.Prefab("Dart");
		Projectile hurts = (Projectile)dart.AddComponent(typeof(Projectile));
		hurts.hitPlayer = true;
		hurts.hitEnemies = false;
		hurts.useDistanceNotPhysics = true;
		// At 25 damage, one dart leaves a player at full health with 75.
		hurts.projectileDamage = 25;
		((TimeToDie)dart.AddComponent(typeof(TimeToDie))).moveSpeed = 10;
		ShootProjectiles trap = Add<ShootProjectiles>("Dart Trap");
		trap.projectilePrefab = dart;
		trap.shootEveryXsecs = 4;
		// The trap stands 12 units up the z axis, turned 180 degrees to face back toward the path
		// along z = 0, and stays off until Script turns it on.
		trap.transform.position = new Vector3(7, 0, 12);
		trap.transform.eulerAngles = new Vector3(0, 180, 0);
		trap.enabled = false;

		// A graveyard far down the level: ghouls rise at its graves (its own children) when the player comes near.
		Add<SpawnManager>("SpawnManager");
		Add<Extra_UI_Controller>("The UI");
		Add<Renderer>("NinjaSense_Indicator");
		SpawnPoint graveyard = Add<SpawnPoint>("Graveyard");
		graveyard.transform.position = new Vector3(7, 0, -30);
		// The graveyard lies 30 units down z, far outside its 12-unit proximity until the player
		// walks there.
		graveyard.playerDistanceProximity = 12;
		graveyard.destroyPointWhenEnemiesReach = 1;
		graveyard.spawnPoints = new[] { new GameObject("Grave A"), new GameObject("Grave B") };
		graveyard.spawnPoints[0].transform.position = new Vector3(4, 0, -30);
		graveyard.spawnPoints[1].transform.position = new Vector3(10, 0, -30);
		foreach (GameObject grave in graveyard.spawnPoints) grave.transform.parent = graveyard.transform;
		graveyard.enemiesToSpawn = new[] { Ghoul() };
	}

	// The ghoul prefab as the inspector fills it.
	static GameObject Ghoul()
	{
		GameObject prefab = PlayerLoop.Prefab("Ghoul");
		prefab.tag = "Enemy";
		prefab.AddComponent(typeof(CharacterController));
		prefab.AddComponent(typeof(DamageReciever));
		AI_Controller_Simple ghoul = (AI_Controller_Simple)prefab.AddComponent(typeof(AI_Controller_Simple));
		ghoul.theAnimation = (Animation)prefab.AddComponent(typeof(Animation));
		GameObject mesh = PlayerLoop.Prefab("Ghoul Mesh"), shadow = PlayerLoop.Prefab("Ghoul Shadow");
		mesh.transform.parent = shadow.transform.parent = prefab.transform;
		ghoul.theMeshRenderer = (Renderer)mesh.AddComponent(typeof(SkinnedMeshRenderer));
		ghoul.theMesh = mesh.transform;
		ghoul.theShadow = (Renderer)shadow.AddComponent(typeof(Renderer));
		ghoul.standardMaterial = new Material();
		ghoul.deathMaterial = new Material();
		ghoul.theCorpse = PlayerLoop.Prefab("Ghoul Corpse");
		ghoul.animationAttacks = new[] { "Attack 1" };
		ghoul.AttackPower = 10;
		ghoul.health = 20;
		return prefab;
	}

	static GUITexture Button(string name, float x, float y)
	{
		GUITexture button = Add<GUITexture>(name);
		button.pixelInset = new Rect(x, y, 60, 60);
		return button;
	}

	// What the player does, frame by frame: walk right with the joystick over the coins, jump,
	// strike the crate twice, throw a kunai, take a dart from the trap, then walk down to the graveyard and fight its ghoul.
	static void Script(int frame)
	{
		// Frame 30 touches the joystick centre, frames 31 to 84 hold the finger 35 pixels to its
		// right, and frame 85 lifts it.
		if (frame == 30) PlayerLoop.Touches(PlayerLoop.Touch(0, 60, 60, TouchPhase.Began));
		if (frame > 30 && frame < 85) PlayerLoop.Touches(PlayerLoop.Touch(0, 95, 60, TouchPhase.Moved));
		if (frame == 85) PlayerLoop.Touches();
		// Each tap lasts one frame and is lifted on the next: (420, 40) lies in the jump button's
		// inset, (350, 40) in the attack button's and (420, 120) in the kunai button's, so this
		// jumps at frame 95, attacks at 150 and 190 and throws at 225.
		if (frame == 95 || frame == 150 || frame == 190 || frame == 225) PlayerLoop.Touches(PlayerLoop.Touch(1, frame == 95 ? 420 : frame == 225 ? 420 : 350, frame == 225 ? 120 : 40, TouchPhase.Began));
		if (frame == 96 || frame == 151 || frame == 191 || frame == 226) PlayerLoop.Touches();
		// The trap is on from 8 to 10 seconds.
		if (frame == 240) GameObject.Find("Dart Trap").GetComponent<ShootProjectiles>().enabled = true;
		if (frame == 300) GameObject.Find("Dart Trap").GetComponent<ShootProjectiles>().enabled = false;
		if (frame == 330) PlayerLoop.Touches(PlayerLoop.Touch(0, 60, 60, TouchPhase.Began));
		// Holds the stick 35 pixels below its centre from frame 331 to 479, five seconds.
		if (frame > 330 && frame < 480) PlayerLoop.Touches(PlayerLoop.Touch(0, 60, 25, TouchPhase.Moved));
		if (frame == 480) PlayerLoop.Touches();
		// After frame 500, a one-frame attack tap comes every ten frames: 510, 520 and so on.
		if (frame > 500 && frame % 10 == 0) PlayerLoop.Touches(PlayerLoop.Touch(1, 350, 40, TouchPhase.Began));
		if (frame > 500 && frame % 10 == 1) PlayerLoop.Touches();
	}

	static string State()
	{
		PlayerController player = (PlayerController)GameObject.Find("Player").GetComponent(typeof(PlayerController));
		Vector3 p = player.transform.position;
		BreakableObjects crate = GameObject.Find("Crate") != null ? GameObject.Find("Crate").GetComponent<BreakableObjects>() : null;
		// Positions are rounded to the nearest even unit so small drifts do not print a new line;
		// Math.Round sends halves to the even number, so x = 5 gives 2.5, rounds to 2 and shows as
		// 4.
		return "player at (" + Math.Round(p.x / 2) * 2 + ", " + Math.Round(p.y) + ", " + Math.Round(p.z / 2) * 2 + ")  " + player.animationNames.currentAnimation
			+ "  health " + player.playerStats.health + "  focus " + player.playerStats.focus
			+ "  HUD: health bar " + GameObject.Find("Health Bar").guiTexture.pixelInset.width + "px, focus bar " + GameObject.Find("Focus Bar").guiTexture.pixelInset.width
			+ "px, lives/coins " + GameObject.Find("Lives And Coins").guiText.text.Replace("\n", " ")
			+ "  crate " + (crate != null ? "health " + crate.health : "broken") + "  enemies " + GameObject.FindGameObjectsWithTag("Enemy").Length;
	}
}
