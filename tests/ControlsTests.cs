/*
 * Drives the in-game touch and keyboard controls through scripted frames and checks what they do
 * to the player, the buttons and the menu. Each test builds the objects it needs with Add, feeds
 * touches, buttons or axes to PlayerLoop, and steps time with Frame or Run. Most tests share the
 * Level scene, whose fields below are filled by Level and read by the asserts. The statics reset
 * in the constructor and in Dispose keep one test's build flags, pause state and screen from
 * leaking into the next. Touch coordinates are screen pixels on the 480 x 320 screen that Level
 * assumes.
 */
using UnityEngine;
using Xunit;

// The touch joystick, the kunai swipe and the four buttons (Controls), the button handle, the older stand-alone buttons,
// the menu's keyboard highlight, and the per-device button set-ups.
public class ControlsTests : Host, System.IDisposable
{
	/// <summary>
	/// Set by Level; the tests read its transform, flags, stats and current animation name.
	/// </summary>
	PlayerController player;
	/// <summary>
	/// The Controls component under test, also set by Level; its own GUITexture is the joystick
	/// pad.
	/// </summary>
	Controls controls;
	/// <summary>
	/// The kunai aim line on the camera. Its two points are allocated up front because the swipe
	/// writes into linePoints[1].
	/// </summary>
	VectorLine line;
	/// <summary>
	/// The Ninja Speech source; a playing clip here means the player was told he lacks focus.
	/// </summary>
	AudioSource voice;

	// The engine's statics outlive a test: each test starts from a plain mobile build, unpaused, and leaves it so.
	public ControlsTests() { Defaults(); }
	/// <summary>
	/// Runs after each test so that statics set inside the test, such as buildForDesktops or
	/// pauseGame, are cleared even when an assert fails.
	/// </summary>
	public void Dispose() { Defaults(); }

	/// <summary>
	/// Restores every engine static the tests change. Both the constructor and Dispose call it, so
	/// the order of tests does not matter.
	/// </summary>
	static void Defaults()
	{
		ImmunityEngine.buildForDesktops = false;
		ImmunityEngine.buildForAndroid = false;
		ImmunityEngine.buildForHD = false;
		ImmunityEngine.useKeyboard = false;
		ImmunityEngine.pauseGame = false;
		ImmunityEngine.timenow = 0;
		Controls.reset = false;
		ScreenController.currentScreen = 0;
		ScreenController.fadeIn = true;
	}

	/// <summary>
	/// Makes a 50 x 50 GUI texture with its lower-left corner at (x, y). A touch at (x + 25, y +
	/// 25) lands on its centre, which is where the tests press.
	/// </summary>
	static GUITexture Button(string name, float x, float y)
	{
		GUITexture button = Add<GUITexture>(name);
		button.pixelInset = new Rect(x, y, 50, 50);
		return button;
	}

	/// <summary>
	/// Named placeholder art, so asserts can use Assert.Same to tell which texture a button shows.
	/// </summary>
	static Texture2D Art(string name) { return new Texture2D { name = name }; }

	// A level as its scene has it, on a 480 x 320 screen: the Player, the Camera with the kunai line, the Ninja Speech voice,
	// and "Controls": the joystick at the lower left, attack (385, 45), jump (445, 45), special (385, 105), kunai (445, 105).
	void Level()
	{
		player = Add<PlayerController>("Player");
		player.gameObject.AddComponent(typeof(Animation));
		player.gameObject.AddComponent(typeof(CameraRelativeControl));
		((Kunai)player.gameObject.AddComponent(typeof(Kunai))).kunaiPrefab = PlayerLoop.Prefab("Kunai");
		line = (VectorLine)Add<Camera>("Camera").gameObject.AddComponent(typeof(VectorLine));
		line.linePoints = new Vector2[2];
		voice = Add<AudioSource>("Ninja Speech");
		((NinjaSpeech)voice.gameObject.AddComponent(typeof(NinjaSpeech))).focusSounds = new[] { "More Focus" };
		// Registers the clip under the path the focus warning loads, so voice.clip can be compared
		// with Resources.Load.
		PlayerLoop.Resource("Audio/Speech/NinjaGuy/Focus/More Focus", new AudioClip());
		controls = Add<Controls>("Controls");
		// The pad starts at (40, 40) with size 80, so its half-size is 40. Touch offsets from its
		// centre are divided by that 40.
		controls.guiTexture.pixelInset = new Rect(40, 40, 80, 80);
		controls.attackButton = Button("Attack Button", 360, 20);
		controls.jumpButton = Button("Jump Button", 420, 20);
		controls.specialButton = Button("Special Button", 360, 80);
		controls.kunaiButton = Button("Kunai Button", 420, 80);
		controls.kunaiStartUI = Button("Kunai Start", 0, 0);
		controls.kunaiEndUI = Button("Kunai End", 0, 0);
		controls.attackNormalTexture = Art("Attack");
		controls.attackRolloverTexture = Art("Attack Lit");
		controls.jumpNormalTexture = Art("Jump");
		controls.jumpRolloverTexture = Art("Jump Lit");
		controls.kunaiNormalTexture = Art("Kunai");
		controls.kunaiRolloverTexture = Art("Kunai Lit");
		controls.specialNormalTexture = Art("Special");
		controls.specialRolloverTexture = Art("Special Lit");
		// One frame lets Start run on every component before any touch is fed.
		PlayerLoop.Frame(0.1f);
	}

	/// <summary>
	/// Replaces the whole touch list with this one finger and advances one 0.1 s frame. Any finger
	/// not named counts as lifted.
	/// </summary>
	static void Touch(int finger, float x, float y, TouchPhase phase)
	{
		PlayerLoop.Touches(PlayerLoop.Touch(finger, x, y, phase));
		PlayerLoop.Frame(0.1f);
	}

	/// <summary>
	/// Clears all touches and advances one frame, which lets the controls act on a finger that has
	/// just ended.
	/// </summary>
	static void Release()
	{
		PlayerLoop.Touches();
		PlayerLoop.Frame(0.1f);
	}

	[Fact]
	public void JoystickComesUnderTheThumbAndRunsThePlayerUntilLetGo()
	{
		Level();
		// The pad recentres under the thumb: (100 - 40, 90 - 40) gives (60, 50), and the stick
		// reads zero.
		Touch(0, 100, 90, TouchPhase.Began);
		Assert.Equal(new Rect(60, 50, 80, 80), controls.guiTexture.pixelInset);
		Assert.Equal(Vector2.zero, controls.position);
		Touch(0, 130, 70, TouchPhase.Moved);
		// The thumb is at offset (30, -20) from the touch point. Divided by the 40 px half-size,
		// that gives (0.75, -0.5).
		Assert.Equal(new Vector2(0.75f, -0.5f), controls.position);
		Touch(0, 200, 200, TouchPhase.Moved);
		// Going past the pad's reach drags the pad: it moves 40 px on each axis and the stick is
		// held at (1, 1).
		Assert.Equal(new Rect(100, 90, 80, 80), controls.guiTexture.pixelInset);
		Assert.Equal(new Vector2(1, 1), controls.position);
		PlayerLoop.Frame(0.1f);
		Assert.True(player.transform.position.x > 0.5f);
		// Stick (1, 1) turns the player to the normalised diagonal, so x and z are both 1 /
		// sqrt(2), or about 0.7071.
		Assert.Equal(0.7071f, player.transform.forward.x, 3);
		Assert.Equal(0.7071f, player.transform.forward.z, 3);

		Touch(0, 200, 200, TouchPhase.Ended);
		Assert.Equal(Vector2.zero, controls.position);
		// Letting go zeroes the stick and returns the pad to where the thumb first came down.
		Assert.Equal(new Rect(60, 50, 80, 80), controls.guiTexture.pixelInset);
		Release();
		Vector3 stopped = player.transform.position;
		PlayerLoop.Run(0.5f, 0.1f);
		Assert.Equal(stopped, player.transform.position);
		// The idle pad fades out: after 0.5 s its alpha has reached zero.
		Assert.True(controls.guiTexture.color.a <= 0);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void JoystickLetsGoWhileThePlayerFalls()
	{
		Level();
		// Starts the player 20 units up so that he falls during the frames below.
		player.transform.position = new Vector3(0, 20, 0);
		Touch(0, 100, 90, TouchPhase.Began);
		Touch(0, 140, 90, TouchPhase.Moved);
		Assert.Equal(new Vector2(1, 0), controls.position);
		for (int i = 0; i < 4; i++) Touch(0, 140, 90, TouchPhase.Stationary);
		Assert.True(player.flags.falling);
		// A fall drops the stick and puts the pad back even though the finger is still held.
		Assert.Equal(Vector2.zero, controls.position);
		Assert.Equal(new Rect(60, 50, 80, 80), controls.guiTexture.pixelInset);
	}

	[Fact]
	public void KunaiSwipeDrawsTheAimThenThrowsThatWay()
	{
		Level();
		Touch(1, 240, 100, TouchPhase.Began);
		Touch(1, 300, 160, TouchPhase.Moved);
		// Both markers are 50 px textures centred on the swipe ends: (240 - 25, 100 - 25) and (300
		// - 25, 160 - 25).
		Assert.Equal(new Rect(215, 75, 50, 50), controls.kunaiStartUI.pixelInset);
		Assert.Equal(new Rect(275, 135, 50, 50), controls.kunaiEndUI.pixelInset);
		Assert.True(line.drawLines);
		// The line's end is the finger in viewport units: 300 / 480 across and 160 / 320 up.
		Assert.Equal(300 / 480f, line.linePoints[1].x, 4);
		Assert.Equal(160 / 320f, line.linePoints[1].y, 4);
		// Nothing is thrown while the finger is still down.
		Assert.Null(GameObject.Find("Kunai(Clone)"));

		Touch(1, 300, 160, TouchPhase.Ended);
		Release();
		Vector3 aim = new Vector3(0.7071f, 0, 0.7071f);
		// The swipe went (+60, +60), so the kunai and the player face the ground diagonal,
		// (0.7071, 0, 0.7071).
		Assert.Equal(aim, GameObject.Find("Kunai(Clone)").transform.forward);
		Assert.Equal(aim, player.transform.forward);
		// The throw leaves 90 focus.
		Assert.Equal(90f, player.playerStats.focus);
		Assert.Same(controls.kunaiRolloverTexture, controls.kunaiButton.texture);
		PlayerLoop.Run(1f, 0.1f);
		// After 1 s the aim line is hidden again and the kunai button shows its normal art.
		Assert.False(line.drawLines);
		Assert.Same(controls.kunaiNormalTexture, controls.kunaiButton.texture);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void KunaiSwipeTurnsThePlayerToWhatItPointsAt()
	{
		Level();
		GameObject.Find("Camera").transform.position = new Vector3(0, 0, -10);
		// Only layer 9 is ray-cast against for the swipe, and the scarecrow is put on that layer.
		controls.kunaiLayerMask = 1 << 9;
		GameObject scarecrow = Add<Collider>("Scarecrow").gameObject;
		scarecrow.layer = 9;
		scarecrow.transform.position = new Vector3(4.33f, 0, 10);
		scarecrow.transform.localScale = new Vector3(2, 2, 2);
		Touch(1, 300, 60, TouchPhase.Began);
		Touch(1, 300, 160, TouchPhase.Moved);
		Touch(1, 300, 160, TouchPhase.Ended);
		// the ray from the camera meets the scarecrow's front at (4.11, 0, 9)
		Assert.Equal(0.416f, player.transform.forward.x, 2);
		// Normalising (4.11, 0, 9) gives a length of about 9.894, so the facing is about (0.415,
		// 0, 0.910).
		Assert.Equal(0.909f, player.transform.forward.z, 2);
		Assert.True(player.flags.kunaiAttacking);
	}

	[Fact]
	public void KunaiSwipeWantsALongSwipeFocusAndTheKunaiShown()
	{
		Level();
		Touch(1, 240, 100, TouchPhase.Began);
		// A (30, 20) swipe is too short, so the kunai attack never starts.
		Touch(1, 270, 120, TouchPhase.Moved);
		Touch(1, 270, 120, TouchPhase.Ended);
		Release();
		Assert.False(player.flags.kunaiAttacking);

		controls.kunaiBlock = true;
		Touch(1, 240, 100, TouchPhase.Began);
		// While kunaiBlock is set, a touch is not taken as a swipe: kunaiID keeps -1, which means
		// no kunai finger is held.
		Assert.Equal(-1, controls.kunaiID);
		Release();

		controls.kunaiBlock = false;
		player.playerStats.focus = 10;
		Touch(1, 240, 100, TouchPhase.Began);
		// With focus at 10 the swipe is refused at once, and the ninja asks for more focus
		// instead.
		Assert.Equal(-1, controls.kunaiID);
		Assert.True(voice.isPlaying);
		Assert.Same(Resources.Load("Audio/Speech/NinjaGuy/Focus/More Focus"), voice.clip);
		Touch(1, 300, 200, TouchPhase.Moved);
		Touch(1, 300, 200, TouchPhase.Ended);
		Release();
		Assert.Null(GameObject.Find("Kunai(Clone)"));
		// Even a full-length swipe then throws nothing and takes no focus.
		Assert.Equal(10f, player.playerStats.focus);
	}

	[Fact]
	public void KunaiSwipeEndingWhileAnotherFingerStaysDownFreesTheButtons()
	{
		Level();
		Touch(1, 240, 100, TouchPhase.Began);
		// In one frame the joystick finger begins and the kunai finger ends.
		PlayerLoop.Touches(PlayerLoop.Touch(0, 100, 90, TouchPhase.Began), PlayerLoop.Touch(1, 270, 120, TouchPhase.Ended));
		PlayerLoop.Frame(0.1f);
		// The kunai finger is released even though another touch is still on the screen.
		Assert.Equal(-1, controls.kunaiID);
		PlayerLoop.Touches(PlayerLoop.Touch(0, 100, 90, TouchPhase.Stationary), PlayerLoop.Touch(2, 385, 45, TouchPhase.Began));
		PlayerLoop.Frame(0.1f);
		// A new finger on the attack button is then taken as an attack, so the ended swipe no
		// longer holds the buttons.
		Assert.True(player.flags.attacking);
	}

	[Fact]
	public void NinjaAsksForFocusAgainOnceHisWordsHaveEnded()
	{
		Level();
		// Sets the engine clock to 5 and makes the focus clip 1 s long, so the test can see the
		// warning stop and then play again.
		ImmunityEngine.timenow = 5;
		PlayerLoop.Resource("Audio/Speech/NinjaGuy/Focus/More Focus", PlayerLoop.Clip(1));
		player.playerStats.focus = 10;
		Touch(1, 240, 100, TouchPhase.Began);
		Release();
		Assert.True(voice.isPlaying);
		PlayerLoop.Run(1f, 0.1f);
		// After the clip's 1 s the voice has stopped.
		Assert.False(voice.isPlaying);
		Touch(1, 240, 100, TouchPhase.Began);
		Release();
		// A second refused swipe speaks again once the first warning has finished.
		Assert.True(voice.isPlaying);
	}

	[Fact]
	public void AttackButtonMakesTheIdlePlayerAttack()
	{
		Level();
		// (385, 45) is the centre of the attack button at (360, 20). The rollover art shows while
		// it is pressed.
		Touch(2, 385, 45, TouchPhase.Began);
		Assert.Same(controls.attackRolloverTexture, controls.attackButton.texture);
		Release();
		Assert.Equal("Attack 1", player.animationNames.currentAnimation);
		Assert.True(controls.isAttacking);
		// The attack is over after 1.6 s, and the button goes back to its normal art.
		PlayerLoop.Run(1.6f, 0.1f);
		Assert.False(player.flags.attacking);
		Assert.False(controls.isAttacking);
		Assert.Same(controls.attackNormalTexture, controls.attackButton.texture);
		Assert.Empty(PlayerLoop.errors);
	}

	// The thumb holds the joystick to the right until the player runs.
	void RunRight()
	{
		// Moving to (140, 90) is a +40 offset, which is stick (1, 0), a full push right.
		Touch(0, 100, 90, TouchPhase.Began);
		Touch(0, 140, 90, TouchPhase.Moved);
		Touch(0, 140, 90, TouchPhase.Stationary);
		Touch(0, 140, 90, TouchPhase.Stationary);
		// Two frames of holding are enough to reach the running animation.
		Assert.Equal("Running 3", player.animationNames.currentAnimation);
	}

	void TapAttackWhileRunning()
	{
		// The joystick finger stays down while finger 2 taps attack in the same frame. One more
		// frame follows so that the attack takes effect.
		PlayerLoop.Touches(PlayerLoop.Touch(0, 140, 90, TouchPhase.Stationary), PlayerLoop.Touch(2, 385, 45, TouchPhase.Began));
		PlayerLoop.Frame(0.1f);
		Touch(0, 140, 90, TouchPhase.Stationary);
	}

	[Fact]
	public void AttackWhileRunningIsARunningAttack()
	{
		Level();
		RunRight();
		TapAttackWhileRunning();
		Assert.Equal("Running Attack", player.animationNames.currentAnimation);
		Assert.True(controls.isMoveAttacking);
	}

	[Fact]
	public void AttackWhileRunningWithoutFocusStopsTheRunForAStandingAttack()
	{
		Level();
		RunRight();
		// With only 5 focus, a running attack is not affordable.
		player.playerStats.focus = 5;
		TapAttackWhileRunning();
		Vector3 stoppedAt = player.transform.position;
		Touch(0, 140, 90, TouchPhase.Stationary);
		Assert.Equal("Attack 1", player.animationNames.currentAnimation);
		Touch(0, 140, 90, TouchPhase.Stationary);
		// The player stays where the attack stopped him, even with the stick still held right.
		Assert.Equal(stoppedAt, player.transform.position);
		// The standing attack costs no focus.
		Assert.Equal(5f, player.playerStats.focus);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void JumpButtonJumpsAndAttackInTheAirIsAJumpAttack()
	{
		Level();
		Touch(3, 445, 45, TouchPhase.Began);
		Release();
		Assert.True(player.transform.position.y > 0);
		Assert.Same(controls.jumpRolloverTexture, controls.jumpButton.texture);
		// startJump is cleared once the jump has begun.
		Assert.False(controls.startJump);
		Touch(2, 385, 45, TouchPhase.Began);
		Release();
		// Attack pressed in the air gives a jump attack, which leaves 90 focus.
		Assert.Equal("Jump Attack", player.animationNames.currentAnimation);
		Assert.Equal(90f, player.playerStats.focus);
		PlayerLoop.Run(1f, 0.1f);
		// After 1 s the player is back on the ground at y = 0.
		Assert.Equal(0f, player.transform.position.y);
		Assert.False(player.flags.jumpAttacking);
		Assert.Same(controls.jumpNormalTexture, controls.jumpButton.texture);

		player.playerStats.focus = 5;
		Touch(3, 445, 45, TouchPhase.Began);
		Release();
		Touch(2, 385, 45, TouchPhase.Began);
		Release();
		// With 5 focus the jump attack is refused. The jump carries on, and the voice asks for
		// focus.
		Assert.Equal("Jump Full", player.animationNames.currentAnimation);
		Assert.True(voice.isPlaying);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void KunaiButtonThrowsForFocusAndLightsUpForAWhile()
	{
		Level();
		// (445, 105) is the centre of the kunai button at (420, 80).
		Touch(4, 445, 105, TouchPhase.Began);
		Release();
		Assert.NotNull(GameObject.Find("Kunai(Clone)"));
		Assert.Equal(90f, player.playerStats.focus);
		Assert.Same(controls.kunaiRolloverTexture, controls.kunaiButton.texture);
		PlayerLoop.Run(1f, 0.1f);
		Assert.Same(controls.kunaiNormalTexture, controls.kunaiButton.texture);
		// After 1 s the kunai is no longer counted as being thrown.
		Assert.False(((Kunai)player.GetComponent(typeof(Kunai))).isThrowingKunai);
	}

	[Fact]
	public void SpecialButtonCostsItsFocusAndTheButtonsDimWithoutIt()
	{
		Level();
		// Before any special, the special button is drawn at 0.35 alpha.
		Assert.Equal(0.35f, controls.specialButton.color.a);
		Touch(5, 385, 105, TouchPhase.Began);
		Release();
		Assert.Equal("Special Attack", player.animationNames.currentAnimation);
		// The special attack leaves 25 focus.
		Assert.Equal(25f, player.playerStats.focus);
		// At 25 focus the special button dims to 0.1 but the kunai button stays at 0.35, so each
		// button dims by its own cost.
		Assert.Equal(0.1f, controls.specialButton.color.a);
		Assert.Equal(0.35f, controls.kunaiButton.color.a);
		PlayerLoop.Run(1.5f, 0.1f);
		Assert.False(player.flags.specialAttacking);

		Touch(5, 385, 105, TouchPhase.Began);
		Release();
		// A second special at 25 focus is refused, and the ninja asks for focus.
		Assert.False(player.flags.specialAttacking);
		Assert.Equal(25f, player.playerStats.focus);
		Assert.True(voice.isPlaying);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void DesktopKeysJumpAndAttackWithTheButtonsHidden()
	{
		ImmunityEngine.buildForDesktops = true;
		Texture2D blank = Art("DesktopBlank");
		// On desktop builds, every button art is swapped for the texture loaded from this path.
		PlayerLoop.Resource("UI/DesktopUI/DesktopBlank", blank);
		Level();
		Assert.Same(blank, controls.jumpNormalTexture);
		Assert.Same(blank, controls.specialRolloverTexture);
		Assert.Equal(0f, controls.attackButton.color.a);
		Assert.Equal(0f, controls.kunaiButton.color.a);
		// On desktops the touch buttons and the joystick pad are hidden with zero alpha.
		Assert.Equal(0f, controls.guiTexture.color.a);

		// Each key is pressed for one frame and released on the next; the action is checked after
		// the release.
		PlayerLoop.Button("Jump", true);
		PlayerLoop.Frame(0.1f);
		PlayerLoop.Button("Jump", false);
		PlayerLoop.Frame(0.1f);
		Assert.True(player.flags.jumping);
		// Fire1 attacks, which in the air is a jump attack.
		PlayerLoop.Button("Fire1", true);
		PlayerLoop.Frame(0.1f);
		PlayerLoop.Button("Fire1", false);
		PlayerLoop.Frame(0.1f);
		Assert.Equal("Jump Attack", player.animationNames.currentAnimation);
		PlayerLoop.Run(1f, 0.1f);

		// Fire2 throws a kunai.
		PlayerLoop.Button("Fire2", true);
		PlayerLoop.Frame(0.1f);
		PlayerLoop.Button("Fire2", false);
		PlayerLoop.Frame(0.1f);
		Assert.NotNull(GameObject.Find("Kunai(Clone)"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ControlsIgnoreTouchesWhilePausedOrDazed()
	{
		Level();
		ImmunityEngine.pauseGame = true;
		Touch(2, 385, 45, TouchPhase.Began);
		Touch(0, 100, 90, TouchPhase.Began);
		Release();
		// While paused, neither a button touch nor the joystick does anything.
		Assert.False(player.flags.attacking);
		Assert.False(controls.joystickIsMoving);

		ImmunityEngine.pauseGame = false;
		// A dazed player also ignores the attack button and stays in the "Dazed" animation.
		player.dazePlayer(3);
		Touch(2, 385, 45, TouchPhase.Began);
		Release();
		Assert.False(player.flags.attacking);
		Assert.Equal("Dazed", player.animationNames.currentAnimation);
	}

	// The handle beside the buttons, on "HandlerButton", 20 px left of and 10 px below the attack button.
	GUITexture Handle()
	{
		GUITexture handle = Button("HandlerButton", 380, 10);
		// Only the handle's own rect is changed to 40 x 20. ControlButtonsHandler is given the
		// attack, jump and special buttons to move.
		handle.pixelInset = new Rect(380, 10, 40, 20);
		ControlButtonsHandler handler = (ControlButtonsHandler)handle.gameObject.AddComponent(typeof(ControlButtonsHandler));
		handler.attack = controls.attackButton;
		handler.jump = controls.jumpButton;
		handler.special = controls.specialButton;
		return handle;
	}

	[Fact]
	public void ButtonHandleBringsTheButtonsBackWhereTheyWereSaved()
	{
		Level();
		PlayerPrefs.SetInt("UI_BUTTON_HANDLE_X", 500);
		PlayerPrefs.SetInt("UI_BUTTON_HANDLE_Y", 100);
		GUITexture handle = Handle();
		PlayerLoop.Frame(0.1f);
		// The saved point (500, 100) comes back as (440, 39). That is the handle's position.
		Assert.Equal(new Rect(440, 39, 40, 20), handle.pixelInset);
		// Each button keeps its offset from the handle: attack at handle + (-20, +10), and jump
		// and special 60 px further right or up.
		Assert.Equal(new Rect(420, 49, 50, 50), controls.attackButton.pixelInset);
		Assert.Equal(new Rect(480, 49, 50, 50), controls.jumpButton.pixelInset);
		Assert.Equal(new Rect(420, 109, 50, 50), controls.specialButton.pixelInset);
	}

	[Fact]
	public void ButtonHandleDragsTheButtonsAlongAndSavesWhereTheyWent()
	{
		Level();
		GUITexture handle = Handle();
		PlayerLoop.Frame(0.1f);
		// The handle idles at 0.1 alpha and shows 0.5 while held.
		Assert.Equal(0.1f, handle.color.a);
		Touch(0, 390, 15, TouchPhase.Began);
		Assert.Equal(0.5f, handle.color.a);
		Touch(0, 420, 30, TouchPhase.Moved);
		// The finger moved (+30, +15), and the handle moved by the same amount. The attack button
		// follows at (410 - 20, 25 + 10).
		Assert.Equal(new Rect(410, 25, 40, 20), handle.pixelInset);
		Assert.Equal(new Rect(390, 35, 50, 50), controls.attackButton.pixelInset);
		Assert.Equal(new Rect(390, 95, 50, 50), controls.specialButton.pixelInset);
		Touch(0, 300, 200, TouchPhase.Moved);
		// Dragging far up and left stops the handle at (360, 39).
		Assert.Equal(new Rect(360, 39, 40, 20), handle.pixelInset);
		Touch(0, 300, 200, TouchPhase.Ended);
		// The position is saved to PlayerPrefs only when the finger ends.
		Assert.Equal(360, PlayerPrefs.GetInt("UI_BUTTON_HANDLE_X"));
		Assert.Equal(39, PlayerPrefs.GetInt("UI_BUTTON_HANDLE_Y"));
		Release();
		Assert.Equal(0.1f, handle.color.a);
		Action reset = Add<Action>("Tutorial Reset");
		// An Action that resets UI locations puts the handle and buttons back at their scene
		// positions.
		reset.actions.atStart.UI.modifyInterface = reset.actions.atStart.UI.resetLocations = true;
		PlayerLoop.Run(2.1f, 0.1f);
		Assert.Equal(new Rect(380, 10, 40, 20), handle.pixelInset);
		Assert.Equal(new Rect(360, 20, 50, 50), controls.attackButton.pixelInset);
		// The reset does not change the saved PlayerPrefs position.
		Assert.Equal(360, PlayerPrefs.GetInt("UI_BUTTON_HANDLE_X"));
		ImmunityEngine.pauseGame = true;
		PlayerLoop.Frame(0.1f);
		// While the game is paused, the handle is hidden.
		Assert.Equal(0f, handle.color.a);
	}

	[Fact]
	public void ButtonHandleTripleTapPutsItBackSavesItAndHoldsTheControlsForHalfASecond()
	{
		Level();
		PlayerPrefs.SetInt("UI_BUTTON_HANDLE_X", 500);
		PlayerPrefs.SetInt("UI_BUTTON_HANDLE_Y", 100);
		GUITexture handle = Handle();
		for (int tap = 0; tap < 3; tap++)
		{
			// (450, 45) is inside the handle after it is restored to (440, 39).
			Touch(0, 450, 45, TouchPhase.Began);
			Release();
		}
		// Three taps restore the default layout, save it, and set tempIgnore.
		Assert.True(controls.tempIgnore);
		Assert.Equal(new Rect(380, 10, 40, 20), handle.pixelInset);
		Assert.Equal(new Rect(360, 20, 50, 50), controls.attackButton.pixelInset);
		Assert.Equal(380, PlayerPrefs.GetInt("UI_BUTTON_HANDLE_X"));
		Assert.Equal(10, PlayerPrefs.GetInt("UI_BUTTON_HANDLE_Y"));
		Touch(2, 385, 45, TouchPhase.Began);
		Release();
		// While tempIgnore is set, a press on the attack button does nothing.
		Assert.False(player.flags.attacking);
		PlayerLoop.Run(0.5f, 0.1f);
		// tempIgnore clears within 0.5 s, and the attack button works again.
		Assert.False(controls.tempIgnore);
		Touch(2, 385, 45, TouchPhase.Began);
		Assert.True(player.flags.attacking);
	}

	[Fact]
	public void OldAttackButtonAttacksStandingOrRunning()
	{
		// The stand-alone AttackButton needs only a player with an Animation; it is not part of
		// Controls.
		PlayerController player = Add<PlayerController>("Player");
		player.gameObject.AddComponent(typeof(Animation));
		GUITexture button = Button("Attack Button", 360, 20);
		AttackButton attack = (AttackButton)button.gameObject.AddComponent(typeof(AttackButton));
		attack.normalTexture = Art("Attack");
		attack.rolloverTexture = Art("Attack Lit");
		PlayerLoop.Frame(0.1f);
		Touch(0, 385, 45, TouchPhase.Began);
		Assert.Same(attack.rolloverTexture, button.texture);
		Release();
		Assert.Equal("Attack 1", player.animationNames.currentAnimation);
		// After 2 s the attack has ended, and the button shows its normal art again.
		PlayerLoop.Run(2f, 0.1f);
		Assert.Same(attack.normalTexture, button.texture);
		Assert.False(attack.isAttacking);

		for (int i = 0; i < 3; i++)
		{
			// Moves the player 0.2 units each frame by hand so that the stand-alone button sees
			// him as moving.
			player.transform.position += new Vector3(0.2f, 0, 0);
			PlayerLoop.Frame(0.1f);
		}
		player.transform.position += new Vector3(0.2f, 0, 0);
		Touch(0, 385, 45, TouchPhase.Began);
		Release();
		// An attack while the player moves is a running attack.
		Assert.Equal("Running Attack", player.animationNames.currentAnimation);
		Assert.True(attack.isMoveAttacking);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void OldKunaiButtonThrowsOnceUntilTheKunaiIsBack()
	{
		PlayerController player = Add<PlayerController>("Player");
		player.gameObject.AddComponent(typeof(Animation));
		Kunai kunai = (Kunai)player.gameObject.AddComponent(typeof(Kunai));
		kunai.kunaiPrefab = PlayerLoop.Prefab("Kunai");
		// Tagging the prefab lets FindGameObjectsWithTag count the thrown copies.
		kunai.kunaiPrefab.tag = "Projectile";
		GUITexture button = Button("Kunai Button", 420, 80);
		KunaiButton throwButton = (KunaiButton)button.gameObject.AddComponent(typeof(KunaiButton));
		throwButton.kunaiNormalTexture = Art("Kunai");
		throwButton.kunaiRolloverTexture = Art("Kunai Lit");
		PlayerLoop.Frame(0.1f);
		Touch(0, 445, 105, TouchPhase.Began);
		Assert.Same(throwButton.kunaiRolloverTexture, button.texture);
		Release();
		Assert.Single(GameObject.FindGameObjectsWithTag("Projectile"));
		PlayerLoop.Run(1.6f, 0.1f);
		Assert.Same(throwButton.kunaiNormalTexture, button.texture);
		Touch(0, 445, 105, TouchPhase.Began);
		Release();
		// While isThrowingKunai is still set, a second press does not throw.
		Assert.Single(GameObject.FindGameObjectsWithTag("Projectile"));
		kunai.isThrowingKunai = false;
		Touch(0, 445, 105, TouchPhase.Began);
		Release();
		// Clearing the flag by hand allows the next throw.
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Projectile").Length);
	}

	[Fact]
	public void MenuHighlightMovesWithTheKeysAndPressesTheChosenButton()
	{
		Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
		GUITexture play = Button("Play", 200, 200), options = Button("Options", 200, 140), quit = Button("Quit", 200, 80);
		((MainMenuButton)play.gameObject.AddComponent(typeof(MainMenuButton))).loadThisLevel = "Level 1";
		((MainMenuButton)options.gameObject.AddComponent(typeof(MainMenuButton))).screenToLoad = 3;
		((MainMenuButton)quit.gameObject.AddComponent(typeof(MainMenuButton))).quitGame = true;
		DesktopButtonControls highlight = Add<DesktopButtonControls>("Highlight");
		highlight.buttons = new[] { play, options, quit };
		highlight.moveClip = new AudioClip();
		highlight.selectClip = new AudioClip();
		// Each menu button gets a different MainMenuButton action, so the screen change shows
		// which button was pressed. The 2.1 s run comes before the highlight is checked.
		PlayerLoop.Run(2.1f, 0.1f);
		// The highlight sits 60 px left of the first button at the button's own height.
		Assert.Equal(new Rect(140, 200, 50, 50), highlight.guiTexture.pixelInset);

		PlayerLoop.Axis("Vertical", 1);
		PlayerLoop.Run(0.3f, 0.1f);
		// Up from index 0 wraps to the last button, index 2, and plays the move clip.
		Assert.Equal(2, highlight.currentButton);
		Assert.Same(highlight.moveClip, highlight.audio.clip);
		PlayerLoop.Axis("Vertical", -1);
		PlayerLoop.Run(0.3f, 0.1f);
		PlayerLoop.Axis("Vertical", -1);
		PlayerLoop.Run(0.3f, 0.1f);
		// Down from 2 wraps to 0, and the next down goes to 1, the Options button at y 140.
		Assert.Equal(1, highlight.currentButton);
		Assert.Equal(new Rect(140, 140, 50, 50), highlight.guiTexture.pixelInset);

		PlayerLoop.KeyUp(KeyCode.Return);
		PlayerLoop.Run(0.2f, 0.1f);
		// Return presses Options, which changes to screen 3 without loading a level or quitting.
		Assert.Equal(3, ScreenController.currentScreen);
		Assert.Same(highlight.selectClip, highlight.audio.clip);
		Assert.Equal("", PlayerLoop.loadedLevel);
		Assert.False(PlayerLoop.quit);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void MenuHighlightInARowMovesRightToTheNextButtonAndLeftBack()
	{
		DesktopButtonControls highlight = Add<DesktopButtonControls>("Highlight");
		highlight.buttons = new[] { Button("Back", 100, 40), Button("Play", 200, 40), Button("Next", 300, 40) };
		// With buttonsAreVertical off, the horizontal axis moves the highlight instead of the
		// vertical one.
		highlight.buttonsAreVertical = false;
		PlayerLoop.Axis("Horizontal", 1);
		PlayerLoop.Run(0.3f, 0.1f);
		Assert.Equal(1, highlight.currentButton);
		PlayerLoop.Axis("Horizontal", -1);
		PlayerLoop.Run(0.3f, 0.1f);
		Assert.Equal(0, highlight.currentButton);
	}

	[Fact]
	public void AndroidDisplayControlsResizesItsPieceForItsScreenThenNudgesIt()
	{
		ImmunityEngine.buildForAndroid = true;
		// The device's 800 x 480 matches the component's xRes and yRes below.
		PlayerLoop.Device(RuntimePlatform.Android, "Nexus", 800, 480);
		Texture2D big = Art("Jump Android");
		PlayerLoop.Resource("UI/Android/Jump", big);
		AndroidDisplay_Controls display = Add<AndroidDisplay_Controls>("Jump Button Android");
		display.theGUI = Button("Jump Button", 420, 20);
		display.theGUIText = Add<GUIText>("Jump Label");
		display.theGUIText.pixelOffset = new Vector2(5, 5);
		display.xRes = 800;
		display.yRes = 480;
		display.moveX = 20;
		display.moveY = -5;
		display.sizeX = display.sizeY = 96;
		display.updateOffsetX = 3;
		display.loadNewTexture = "UI/Android/Jump";
		display.newFont = new Font();
		PlayerLoop.Frame(0.1f);
		// The button moves by (20, -5) from (420, 20), giving (440, 15), and takes the 96 x 96
		// size and the loaded art.
		Assert.Equal(new Rect(440, 15, 96, 96), display.theGUI.pixelInset);
		// The label moves by the same amount: (5, 5) + (20, -5) gives (25, 0).
		Assert.Equal(new Vector2(25, 0), display.theGUIText.pixelOffset);
		Assert.Same(big, display.theGUI.texture);
		Assert.Same(display.newFont, display.theGUIText.font);
		PlayerLoop.Run(0.3f, 0.1f);
		// After 0.3 s the extra x offset of 3 is added once, to both the button and the label, and
		// the component removes itself.
		Assert.Equal(new Rect(443, 15, 96, 96), display.theGUI.pixelInset);
		Assert.Equal(new Vector2(28, 0), display.theGUIText.pixelOffset);
		Assert.Null(GameObject.Find("Jump Button Android").GetComponent(typeof(AndroidDisplay_Controls)));
	}

	[Fact]
	public void AndroidDisplayControlsOnlyForItsScreenOrBiggerAndOnlyOnAndroid()
	{
		ImmunityEngine.buildForAndroid = true;
		// The device is 1280 x 800, larger than the 800 x 480 both components target.
		PlayerLoop.Device(RuntimePlatform.Android, "Tablet", 1280, 800);
		AndroidDisplay_Controls bigger = Add<AndroidDisplay_Controls>("Any Bigger");
		bigger.andAllBiggerResolutions = true;
		AndroidDisplay_Controls exact = Add<AndroidDisplay_Controls>("Exact");
		foreach (AndroidDisplay_Controls d in new[] { bigger, exact })
		{
			d.theGUI = Button(d.name + " Button", 10, 10);
			d.xRes = 800;
			d.yRes = 480;
			d.sizeX = d.sizeY = 96;
		}
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Rect(10, 10, 96, 96), bigger.theGUI.pixelInset);
		// Only the component with andAllBiggerResolutions set resizes. The other needs an exact
		// match and keeps its 50 x 50.
		Assert.Equal(new Rect(10, 10, 50, 50), exact.theGUI.pixelInset);

		ImmunityEngine.buildForAndroid = false;
		AndroidDisplay_Controls ios = Add<AndroidDisplay_Controls>("iOS");
		ios.theGUI = Button("iOS Button", 10, 10);
		ios.andAllBiggerResolutions = true;
		ios.sizeX = ios.sizeY = 96;
		PlayerLoop.Frame(0.1f);
		// Off Android nothing is changed, and the component still removes itself.
		Assert.Equal(new Rect(10, 10, 50, 50), ios.theGUI.pixelInset);
		Assert.Null(GameObject.Find("iOS").GetComponent(typeof(AndroidDisplay_Controls)));
	}

	[Fact]
	public void AndroidDisplayBasicMovesAndResizesItsPieceOnAndroidOnly()
	{
		ImmunityEngine.buildForAndroid = true;
		AndroidDisplay_basic display = Add<AndroidDisplay_basic>("Health Bar Android");
		// With setupAtStart off, the adjustment still happens on the first frame.
		display.setupAtStart = false;
		display.theGUI = Button("Health Bar", 10, 280);
		display.theGUIText = Add<GUIText>("Lives");
		display.moveX = 4;
		display.moveY = -8;
		display.sizeX = 120;
		display.sizeY = 16;
		display.loadNewTexture = "UI/Android/Health Bar";
		Texture2D androidArt = Art("Health Bar Android");
		PlayerLoop.Resource("UI/Android/Health Bar", androidArt);
		PlayerLoop.Frame(0.1f);
		// (10 + 4, 280 - 8) gives (14, 272), with the 120 x 16 size.
		Assert.Equal(new Rect(14, 272, 120, 16), display.theGUI.pixelInset);
		// The label starts at a zero offset, so it ends at just the move (4, -8).
		Assert.Equal(new Vector2(4, -8), display.theGUIText.pixelOffset);
		Assert.Same(androidArt, display.theGUI.texture);
		Assert.Null(GameObject.Find("Health Bar Android").GetComponent(typeof(AndroidDisplay_basic)));

		ImmunityEngine.buildForAndroid = false;
		AndroidDisplay_basic ios = Add<AndroidDisplay_basic>("Health Bar iOS");
		ios.theGUI = Button("Health Bar 2", 10, 280);
		ios.sizeX = 120;
		ios.loadNewTexture = "UI/Android/Health Bar";
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Rect(10, 280, 50, 50), ios.theGUI.pixelInset);
		// Off Android, the art path is not loaded and the piece keeps no texture.
		Assert.Null(ios.theGUI.texture);
		Assert.Null(GameObject.Find("Health Bar iOS").GetComponent(typeof(AndroidDisplay_basic)));
	}

	[Fact]
	public void AndroidReplaceButtonsGivesTheControlsItsButtonArt()
	{
		Add<ImmunityEngine>("Engine");
		ImmunityEngine.buildForAndroid = true;
		PlayerLoop.Device(RuntimePlatform.Android, "Nexus", 800, 480);
		Level();
		// The Android art is added to the same object as Controls, after Level has set its own
		// art.
		Android_ReplaceButtons android = (Android_ReplaceButtons)controls.gameObject.AddComponent(typeof(Android_ReplaceButtons));
		android.xRes = 800;
		android.yRes = 480;
		android.jumpNormalTexture = Art("Jump Android");
		android.attackNormalTexture = Art("Attack Android");
		android.attackRolloverTexture = Art("Attack Android Lit");
		android.specialNormalTexture = Art("Special Android");
		PlayerLoop.Frame(0.1f);
		Assert.Same(android.jumpNormalTexture, controls.jumpButton.texture);
		Assert.Same(android.specialNormalTexture, controls.specialButton.texture);
		// After its first frame the component has copied the art and removed itself.
		Assert.Null(controls.GetComponent(typeof(Android_ReplaceButtons)));
		Touch(2, 385, 45, TouchPhase.Began);
		// Later presses use the replaced rollover art.
		Assert.Same(android.attackRolloverTexture, controls.attackButton.texture);
	}

	[Fact]
	public void DesktopControlsMovesItsPieceOnDesktops()
	{
		ImmunityEngine.buildForDesktops = true;
		Texture2D wide = Art("Focus Desktop");
		PlayerLoop.Resource("UI/DesktopUI/Focus", wide);
		Desktop_Controls desktop = Add<Desktop_Controls>("Focus Bar Desktop");
		desktop.theGUI = Button("Focus Bar", 10, 260);
		desktop.theGUIText = Add<GUIText>("Focus Label");
		desktop.RepositionForDesktop = true;
		desktop.moveX = 30;
		desktop.moveY = 20;
		desktop.sizeX = 200;
		desktop.sizeY = 24;
		desktop.loadNewTexture = "UI/DesktopUI/Focus";
		PlayerLoop.Frame(0.1f);
		// (10 + 30, 260 + 20) gives (40, 280), at the 200 x 24 size.
		Assert.Equal(new Rect(40, 280, 200, 24), desktop.theGUI.pixelInset);
		Assert.Equal(new Vector2(30, 20), desktop.theGUIText.pixelOffset);
		Assert.Same(wide, desktop.theGUI.texture);
		Assert.NotNull(GameObject.Find("Focus Bar Desktop"));
		// The object stays, but the component removes itself after its one adjustment.
		Assert.Null(GameObject.Find("Focus Bar Desktop").GetComponent(typeof(Desktop_Controls)));
	}

	[Fact]
	public void DesktopControlsLeavesOtherBuildsAloneOrTakesItsObjectAway()
	{
		Desktop_Controls keep = Add<Desktop_Controls>("Keyboard Hint");
		keep.theGUI = Button("Hint", 10, 10);
		keep.RepositionForDesktop = true;
		keep.sizeX = 200;
		keep.loadNewTexture = "UI/DesktopUI/Hint";
		PlayerLoop.Resource("UI/DesktopUI/Hint", Art("Hint"));
		Add<Desktop_Controls>("Desktop Only").destroyGameObjectOnNonDesktops = true;
		PlayerLoop.Frame(0.1f);
		// Without a desktop build, the piece is neither moved nor given new art.
		Assert.Equal(new Rect(10, 10, 50, 50), keep.theGUI.pixelInset);
		Assert.Null(keep.theGUI.texture);
		Assert.Null(GameObject.Find("Keyboard Hint").GetComponent(typeof(Desktop_Controls)));
		// destroyGameObjectOnNonDesktops removes the whole object, not only the component.
		Assert.Null(GameObject.Find("Desktop Only"));
	}
}
