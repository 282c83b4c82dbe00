/*
 * Builds a touch-controlled level with a camera, the player, a speech object and on-screen
 * buttons. It then drives the player through joystick drags, button taps and direct damage calls.
 * Touch positions fall inside the pixel rectangles Level gives each control, so each test follows
 * input from Controls through to PlayerController's flags, animation name, health, focus and
 * lives. Each test calls Level first and checks its assertions after a set stretch of simulated
 * time.
 */
using UnityEngine;
using Xunit;

// The player ninja as a level joins it: Controls (the touch joystick and buttons) sets the flags,
// PlayerController and CameraRelativeControl on the "Player" act on them.
public class PlayerControllerTests : Host
{
	/// <summary>
	/// Set by Level and read by the tests: the player's controller, the touch controls, and the
	/// speech object whose audio the death test checks.
	/// </summary>
	PlayerController player;
	Controls controls;
	NinjaSpeech speech;

	// A level's player, camera, speech and touch controls, as the scene holds them; 480x320 screen.
	void Level()
	{
		// These ImmunityEngine flags are static and outlive a test, so each level sets them back
		// to touch input, unpaused, on a newer device.
		ImmunityEngine.buildForDesktops = false;
		ImmunityEngine.useKeyboard = false;
		ImmunityEngine.pauseGame = false;
		ImmunityEngine.usingOlderDevice = false;
		GameObject camera = new GameObject("Camera") { tag = "MainCamera" };
		camera.AddComponent(typeof(Camera));
		camera.AddComponent(typeof(VectorLine));
		speech = (NinjaSpeech)new GameObject("Ninja Speech").AddComponent(typeof(NinjaSpeech));
		speech.gameObject.AddComponent(typeof(AudioSource));
		speech.deathSounds = new[] { "Argh" };
		speech.focusSounds = new[] { "Focus" };
		GameObject go = new GameObject("Player") { tag = "Player" };
		go.AddComponent(typeof(Animation));
		player = (PlayerController)go.AddComponent(typeof(PlayerController));
		go.AddComponent(typeof(CameraRelativeControl));
		go.AddComponent(typeof(DamageReciever));
		((Kunai)go.AddComponent(typeof(Kunai))).kunaiPrefab = PlayerLoop.Prefab("Kunai");
		controls = (Controls)new GameObject("Controls").AddComponent(typeof(Controls));
		// The joystick covers pixels 20 to 100 on both axes, centred at (60,60) where drags start.
		// Each button is 60 pixels square, so the taps at (420,40), (350,40), (420,120) and
		// (350,120) land on jump, attack, kunai and special.
		controls.guiTexture.pixelInset = new Rect(20, 20, 80, 80);
		controls.jumpButton = Button("Jump", 400, 20);
		controls.attackButton = Button("Attack", 330, 20);
		controls.kunaiButton = Button("Kunai Button", 400, 100);
		controls.specialButton = Button("Special", 330, 100);
		controls.kunaiStartUI = Button("Kunai Start", 0, 0);
		controls.kunaiEndUI = Button("Kunai End", 0, 0);
		PlayerLoop.Run(0.5f);
	}

	static GUITexture Button(string name, float x, float y)
	{
		GUITexture button = (GUITexture)new GameObject(name).AddComponent(typeof(GUITexture));
		button.pixelInset = new Rect(x, y, 60, 60);
		return button;
	}

	/// <summary>
	/// Sends one frame with a single Began touch and then clears all touches, so a control sees one
	/// fresh press and no held finger.
	/// </summary>
	void Tap(float x, float y)
	{
		PlayerLoop.Touches(PlayerLoop.Touch(0, x, y, TouchPhase.Began));
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Touches();
	}

	[Fact]
	public void MovesWithTheJoystickRelativeToTheCameraThenStands()
	{
		Level();
		// The camera is yawed 90 degrees. Dragging from (60,60) up to (60,100) pushes the stick
		// forward relative to the camera, so the player is expected to run along world +x, 4 to
		// 5.1 units in one second, and to face +x.
		GameObject.Find("Camera").transform.eulerAngles = new Vector3(0, 90, 0);
		PlayerLoop.Touches(PlayerLoop.Touch(0, 60, 60, TouchPhase.Began));
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Touches(PlayerLoop.Touch(0, 60, 100, TouchPhase.Moved));
		PlayerLoop.Run(1f);
		Vector3 p = player.transform.position;
		Assert.InRange(p.x, 4f, 5.1f);
		Assert.InRange(p.z, -0.1f, 0.1f);
		Assert.Equal("Running 3", player.animationNames.currentAnimation);
		Assert.Equal(1, Vector3.Dot(player.transform.forward, new Vector3(1, 0, 0)), 2);
		// After the stick is released, the player is expected to stop within 0.2 s, go idle, and
		// keep its x to the nearest unit.
		PlayerLoop.Touches();
		PlayerLoop.Run(0.2f);
		Assert.Equal(p.x, player.transform.position.x, 0);
		Assert.Equal("Idle 2", player.animationNames.currentAnimation);
		Assert.True(player.flags.idle);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void JumpsOnTheJumpButtonAndLands()
	{
		Level();
		Tap(420, 40);
		// Controls.startJump is expected to be cleared once the jump starts. At 0.3 s the player
		// is above y 1; by 0.9 s it is back at 0 playing the landing animation, and by 2 s it is
		// idle.
		PlayerLoop.Run(0.3f);
		Assert.True(player.flags.jumping);
		Assert.False(controls.startJump);
		Assert.True(player.transform.position.y > 1);
		Assert.Equal("Jump Full", player.animationNames.currentAnimation);
		PlayerLoop.Run(0.6f);
		Assert.False(player.flags.jumping);
		Assert.Equal(0, player.transform.position.y);
		Assert.Equal("Jump Land", player.animationNames.currentAnimation);
		PlayerLoop.Run(1.1f);
		Assert.Equal("Idle 2", player.animationNames.currentAnimation);
	}

	[Fact]
	public void AttackButtonStrikesWhatIsInFrontInACombo()
	{
		Level();
		// Unity's default forward is +z, so the crate at z 1.5 is in front of the player and the
		// one at z -1.5 is behind; both start at 25 health.
		BreakableObjects crate = (BreakableObjects)new GameObject("Crate") { tag = "Breakable" }.AddComponent(typeof(BreakableObjects));
		crate.health = 25;
		crate.transform.position = new Vector3(0, 0, 1.5f);
		BreakableObjects behind = (BreakableObjects)new GameObject("Behind") { tag = "Breakable" }.AddComponent(typeof(BreakableObjects));
		behind.health = 25;
		behind.transform.position = new Vector3(0, 0, -1.5f);
		PlayerLoop.Run(0.3f);
		Tap(350, 40);
		PlayerLoop.Frame(1 / 30f);
		Assert.True(player.flags.attacking);
		Assert.Equal("Attack 1", player.animationNames.currentAnimation);
		// Each strike takes 10 health: the crate goes from 25 to 15 on the first hit, while the
		// one behind stays at 25.
		Assert.Equal(15, crate.health);
		Assert.Equal(25, behind.health);
		PlayerLoop.Run(1.1f);
		Assert.False(player.flags.attacking);
		Assert.Equal("Idle 2", player.animationNames.currentAnimation);
		// A second tap after the player has returned to idle is expected to play "Attack 2" and
		// take the crate from 15 to 5, so the combo step survives the return to idle.
		Tap(350, 40);
		PlayerLoop.Frame(1 / 30f);
		Assert.Equal("Attack 2", player.animationNames.currentAnimation);
		Assert.Equal(5, crate.health);
	}

	[Fact]
	public void TakesAHitFacingTheAttackerAndRecovers()
	{
		Level();
		// The attacker stands at x 3, so after 30 damage the player is expected to be at 70 health
		// and to face +x, toward it.
		Transform enemy = new GameObject("Enemy").transform;
		enemy.position = new Vector3(3, 0, 0);
		((DamageReciever)player.GetComponent(typeof(DamageReciever))).transferDamage(30, enemy, false, 0, 0);
		Assert.Equal(70, player.playerStats.health);
		Assert.True(player.flags.isHit);
		Assert.Equal("Hit", player.animationNames.currentAnimation);
		Assert.Equal(1, Vector3.Dot(player.transform.forward, new Vector3(1, 0, 0)), 2);
		PlayerLoop.Run(1.1f);
		Assert.False(player.flags.isHit);
		Assert.Equal("Idle 2", player.animationNames.currentAnimation);
	}

	[Fact]
	public void DiesAtZeroHealthLosesALifeAndComesBackAtTheSpawn()
	{
		Level();
		Transform spawn = new GameObject("Checkpoint").transform;
		spawn.position = new Vector3(10, 0, 5);
		SpawnManager manager = (SpawnManager)new GameObject("SpawnManager").AddComponent(typeof(SpawnManager));
		Transform pet = new GameObject("Pet").transform;
		manager.respawnWithPlayer = new[] { pet };
		player.references.spawn = spawn;
		PlayerLoop.Resource("Audio/Speech/NinjaGuy/Death/Argh", new AudioClip());

		// 150 damage on 100 health is expected to stop at 0, not -50, and to play the death line
		// registered just above. While dead, further damage and a daze are expected to change
		// nothing.
		player.InflictDamage(150, null);
		Assert.True(player.flags.isDead);
		Assert.Equal(0, player.playerStats.health);
		Assert.Equal("Death", player.animationNames.currentAnimation);
		Assert.True(speech.audio.isPlaying);
		player.InflictDamage(10, null);
		player.dazePlayer(3);
		Assert.Equal(0, player.playerStats.health);
		Assert.False(player.dazed.isDazed);

		// After 2.1 s the player respawns at the checkpoint with one life fewer (2) and full
		// health. The pet listed in respawnWithPlayer is expected there about a second later.
		PlayerLoop.Run(2.1f);
		Assert.False(player.flags.isDead);
		Assert.Equal(2, player.playerStats.lives);
		Assert.Equal(100, player.playerStats.health);
		Assert.Equal(new Vector3(10, 0, 5), player.transform.position);
		PlayerLoop.Run(1.1f);
		Assert.Equal(new Vector3(10, 0, 5), pet.position);

		// With one life left, dying is expected to end at 0 lives, with the player still dead
		// after 3 s and no respawn.
		player.playerStats.lives = 1;
		player.InflictDamage(100, null);
		PlayerLoop.Run(3f);
		Assert.True(player.flags.isDead);
		Assert.Equal(0, player.playerStats.lives);
	}

	[Fact]
	public void ADazeStopsThePlayerUntilItRunsOut()
	{
		Level();
		// During a 1 s daze, the stick is pushed right from (60,60) to (90,60), yet x stays 0
		// through 0.8 s. By 1.3 s the daze is over and the same held stick moves the player past x
		// 0.5.
		player.dazePlayer(1f);
		PlayerLoop.Touches(PlayerLoop.Touch(0, 60, 60, TouchPhase.Began));
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Touches(PlayerLoop.Touch(0, 90, 60, TouchPhase.Moved));
		PlayerLoop.Run(0.8f);
		Assert.True(player.dazed.isDazed);
		Assert.Equal("Dazed", player.animationNames.currentAnimation);
		Assert.Equal(0, player.transform.position.x);
		PlayerLoop.Run(0.5f);
		Assert.False(player.dazed.isDazed);
		Assert.True(player.transform.position.x > 0.5f);
	}

	[Fact]
	public void KunaiAndSpecialButtonsSpendFocus()
	{
		Level();
		BreakableObjects far = (BreakableObjects)new GameObject("Barrel") { tag = "Breakable" }.AddComponent(typeof(BreakableObjects));
		far.health = 100;
		far.transform.position = new Vector3(-4, 0, 0);
		// The special's sound is looked up by this object's name, and the test later checks that
		// its audio is playing.
		GameObject whirlwind = new GameObject("Whirlwind_SFX");
		((AudioSource)whirlwind.AddComponent(typeof(AudioSource))).clip = new AudioClip();
		player.references.specialRenderer = (Renderer)new GameObject("Whirlwind").AddComponent(typeof(Renderer));
		player.references.specialRenderer.enabled = false;

		// The kunai tap is expected to spawn a clone of the prefab and leave focus at 90.
		Tap(420, 120);
		PlayerLoop.Frame(1 / 30f);
		Assert.Equal("Kunai", player.animationNames.currentAnimation);
		Assert.NotNull(GameObject.Find("Kunai(Clone)"));
		Assert.Equal(90, player.playerStats.focus);
		PlayerLoop.Run(1.5f);

		// The special takes focus from 90 to 15, a cost of 75. It shows the whirlwind renderer,
		// plays the Whirlwind_SFX audio, and takes 30 from the barrel 4 units away; the renderer
		// and the flag clear within 1.1 s.
		Tap(350, 120);
		PlayerLoop.Frame(1 / 30f);
		Assert.Equal("Special Attack", player.animationNames.currentAnimation);
		Assert.Equal(15, player.playerStats.focus);
		Assert.True(player.references.specialRenderer.enabled);
		Assert.True(((AudioSource)whirlwind.GetComponent(typeof(AudioSource))).isPlaying);
		Assert.Equal(70, far.health);
		PlayerLoop.Run(1.1f);
		Assert.False(player.references.specialRenderer.enabled);
		Assert.False(player.flags.specialAttacking);

		// With only 15 focus left, below the 75 the special just cost, a further tap is expected
		// to start nothing and spend nothing.
		speech.audio.Stop();
		Tap(350, 120);
		Assert.False(player.flags.specialAttacking);
		Assert.Equal(15, player.playerStats.focus);
	}

	[Fact]
	public void AttackWhileRunningWithoutFocusStopsTheRunFirst()
	{
		Level();
		// A second finger taps attack at (350,40) while the first holds the stick. With focus at 5
		// this gives a plain "Attack 1"; with 50 it gives "Running Attack", so the running attack
		// needs more than 5 focus.
		player.playerStats.focus = 5;
		PlayerLoop.Touches(PlayerLoop.Touch(0, 60, 60, TouchPhase.Began));
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Touches(PlayerLoop.Touch(0, 100, 60, TouchPhase.Moved));
		PlayerLoop.Run(0.3f);
		Assert.Equal("Running 3", player.animationNames.currentAnimation);
		PlayerLoop.Touches(PlayerLoop.Touch(0, 100, 60, TouchPhase.Moved), PlayerLoop.Touch(1, 350, 40, TouchPhase.Began));
		PlayerLoop.Run(0.1f);
		Assert.True(player.flags.attacking);
		Assert.False(player.flags.moveAttacking);
		Assert.Equal("Attack 1", player.animationNames.currentAnimation);

		player.playerStats.focus = 50;
		PlayerLoop.Touches();
		PlayerLoop.Run(1.2f);
		PlayerLoop.Touches(PlayerLoop.Touch(0, 60, 60, TouchPhase.Began));
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Touches(PlayerLoop.Touch(0, 100, 60, TouchPhase.Moved));
		PlayerLoop.Run(0.3f);
		PlayerLoop.Touches(PlayerLoop.Touch(0, 100, 60, TouchPhase.Moved), PlayerLoop.Touch(1, 350, 40, TouchPhase.Began));
		PlayerLoop.Run(0.1f);
		Assert.True(player.flags.moveAttacking);
		Assert.Equal("Running Attack", player.animationNames.currentAnimation);
	}

	[Fact]
	public void OffTheGroundWithoutAJumpItStartsFallingThenFalls()
	{
		Level();
		// Placed at y 30 with no jump, the player is expected to enter startedFalling within 0.2 s
		// and switch to falling by 0.7 s. By 2.7 s it should be grounded at y 0 with both flags
		// clear.
		player.transform.position = new Vector3(0, 30, 0);
		PlayerLoop.Run(0.2f);
		Assert.True(player.flags.startedFalling);
		Assert.False(player.flags.falling);
		Assert.Equal("Started Falling", player.animationNames.currentAnimation);
		PlayerLoop.Run(0.5f);
		Assert.True(player.flags.falling);
		Assert.Equal("Falling", player.animationNames.currentAnimation);
		PlayerLoop.Run(2f);
		Assert.False(player.flags.falling || player.flags.startedFalling);
		Assert.Equal(0, player.transform.position.y);
	}

	[Fact]
	public void AnimationEndEventResetsToIdle()
	{
		Level();
		// With pc set to the player, calling ResetIdle in the middle of an attack is expected to
		// clear attacking and attackFlag and return the player to idle.
		PlayerAnimationCatcher catcher = (PlayerAnimationCatcher)new GameObject("Ninja Model").AddComponent(typeof(PlayerAnimationCatcher));
		catcher.pc = player;
		Tap(350, 40);
		PlayerLoop.Frame(1 / 30f);
		Assert.True(player.flags.attacking);
		catcher.ResetIdle();
		Assert.False(player.flags.attacking || player.flags.attackFlag);
		Assert.Equal("Idle 2", player.animationNames.currentAnimation);
	}
}
