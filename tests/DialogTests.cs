using UnityEngine;
using Xunit;

// In a level: conversations (DialogController with its DialogScreens) shown by the HUD's speech bubble (UI_Controller),
// tutorial pop-ups and the level status card. The screen is 480 x 320.
public class DialogTests : Host
{
	/// <summary>
	/// One frame at 30 frames per second.
	/// </summary>
	const float Step = 1 / 30f;

	PlayerController player;
	UI_Controller ui;
	AudioListenerManager listener;
	NinjaSpeech speech;

	public DialogTests()
	{
		// These are static and outlive each test instance, so every test resets them before it
		// builds a level.
		ImmunityEngine.pauseGame = ImmunityEngine.useKeyboard = ImmunityEngine.useLocalizations = ImmunityEngine.usingOlderDevice = false;
		ImmunityEngine.language = "English";
	}

	// A GUITexture centred on the screen point (x, y).
	static GUITexture Gui(string name, float x, float y, float w = 60, float h = 60)
	{
		GUITexture gui = Add<GUITexture>(name);
		// GUITexture positions are screen fractions. For example, x 440 on the 480 px screen is
		// about 0.917. The inset then centres a w x h box on that point.
		gui.transform.position = new Vector3(x / Screen.width, y / Screen.height, 0);
		gui.pixelInset = new Rect(-w / 2, -h / 2, w, h);
		return gui;
	}

	static void Alpha(GUITexture gui, float a)
	{
		Color c = gui.color;
		c.a = a;
		gui.color = c;
	}

	// The level as the dialog finds it: the engine with its audio listener, the player standing on the ground,
	// the touch controls and "The UI" with the speech bubble and the iPhone (or Android) HUD.
	void Level(bool android = false)
	{
		GameObject engine = new GameObject("Engine"), audio = new GameObject("Audio");
		engine.AddComponent(typeof(ImmunityEngine));
		audio.transform.parent = engine.transform;
		listener = (AudioListenerManager)audio.AddComponent(typeof(AudioListenerManager));
		ImmunityEngine.buildForAndroid = android;

		GameObject ninja = new GameObject("Player");
		ninja.AddComponent(typeof(Animation));
		ninja.AddComponent(typeof(AudioSource));
		ninja.AddComponent(typeof(Kunai));
		player = (PlayerController)ninja.AddComponent(typeof(PlayerController));
		player.references.specialRenderer = Add<Renderer>("Whirlwind");
		speech = Add<NinjaSpeech>("Ninja Speech");
		speech.gameObject.AddComponent(typeof(AudioSource));
		speech.deathSounds = new[] { "Argh" };
		Add<AudioSource>("Whirlwind_SFX");
		Add<Camera>("Camera").gameObject.AddComponent(typeof(VectorLine));

		Controls controls = Add<Controls>("Controls");
		controls.jumpButton = Gui("Jump Button", 440, 60);
		controls.attackButton = Gui("Attack Button", 370, 60);
		controls.kunaiButton = Gui("Kunai Button", 440, 130);
		controls.specialButton = Gui("Special Button", 370, 130);
		controls.kunaiStartUI = Gui("Kunai Start", 0, 0);
		controls.kunaiEndUI = Gui("Kunai End", 0, 0);

		ui = Add<UI_Controller>("The UI");
		ui.gameObject.AddComponent(typeof(AudioSource));
		ui.attackButton = controls.attackButton;
		ui.jumpButton = controls.jumpButton;
		ui.kunaiButton = controls.kunaiButton;
		ui.specialButton = controls.specialButton;
		ui.controls = controls.guiTexture;
		ui.speechBackground = Gui("Speech Background", 240, 60, 400, 100);
		ui.speechPortrait = Gui("Speech_Portrait", 80, 60, 64, 64);
		// The portrait's resting x of 20 is the value it slides back to after a page turn.
		ui.speechPortrait.pixelInset = new Rect(20, -32, 64, 64);
		ui.speechActorName = Add<GUIText>("Speech_ActorName");
		ui.speechTextA = Add<GUIText>("Speech_TextA");
		ui.speechTextB = Add<GUIText>("Speech_TextB");
		ui.speechTextC = Add<GUIText>("Speech_TextC");
		ui.skipDialogButton = Gui("SkipDialogButton", 440, 280);
		ui.skipDialogStandardTexture = new Texture2D();
		ui.skipDialogRolloverTexture = new Texture2D();
		ui.iphoneFocusBar = Gui("Focus Bar", 60, 300);
		ui.iphoneHealthBar = Gui("Health Bar", 60, 280);
		ui.iphoneHudImage = Gui("HUD", 40, 290);
		ui.iphoneLivesAndCoins = Add<GUIText>("Lives And Coins");
		ui.iphoneLivesAndCoinsShadow = Add<GUIText>("Lives And Coins Shadow");
		ui.androidFocusBar = Gui("Android Focus Bar", 60, 300);
		ui.androidHealthBar = Gui("Android Health Bar", 60, 280);
		ui.androidHudImage = Gui("Android HUD", 40, 290);
		ui.androidJoystickRing = Gui("Android Joystick Ring", 60, 60);
		ui.androidLivesAndCoins = Add<GUIText>("Android Lives And Coins");
		ui.androidLivesAndCoinsShadow = Add<GUIText>("Android Lives And Coins Shadow");
	}

	static DialogController Dialog(string name)
	{
		DialogController dialog = Add<DialogController>(name);
		dialog.gameObject.tag = "DialogController";
		return dialog;
	}

	// A screen shown for two seconds, then the next one, or the end when next is 0.
	static DialogScreen Page(DialogController dialog, int id, string actor, string line, int next)
	{
		DialogScreen page = (DialogScreen)dialog.gameObject.AddComponent(typeof(DialogScreen));
		page.dialogID = id;
		page.screen.actorName = actor;
		page.screen.textLineA = line;
		page.navigation.secondsToDisplay = 2;
		page.navigation.screenToLoadNext = next;
		// A page with no next screen is the last one.
		page.navigation.endDialogAfterThis = next == 0;
		return page;
	}

	// The dialog starts 1.5 s into the level (1.6 s of real time at the engine's speed) and the bubble is up 1 s later.
	static void UntilTheBubbleIsUp()
	{
		// 1.6 s plus 1 s is 2.6 s, so 2.8 s leaves a little slack.
		PlayerLoop.Run(2.8f);
	}

	[Fact]
	public void DialogStartsOnceThePlayerStandsReadyAndSwapsTheHudForTheSpeechBubble()
	{
		Level();
		AudioClip welcome = new AudioClip();
		PlayerLoop.Resource("Audio/Speech/Sensei/Welcome", welcome);
		DialogController dialog = Dialog("Sensei Talk");
		DialogScreen first = Page(dialog, 1, "Sensei", "Welcome, young ninja.", 2);
		first.screen.soundToLoad = "Audio/Speech/Sensei/Welcome";
		first.screen.soundPitch = 0.9f;
		first.screen.portrait = new Texture2D();
		Page(dialog, 2, "Sensei", "Now show me your moves.", 0);
		// 1.3 s is still before the 1.6 s start. 0.5 s later, at 1.8 s, the dialog has begun.
		PlayerLoop.Run(1.3f);
		Assert.False(ui.speechActive);
		Assert.False(ImmunityEngine.pauseGame);
		Assert.False(ui.speechTextA.enabled);

		PlayerLoop.Run(0.5f);
		Assert.True(ui.speechActive);
		Assert.True(ImmunityEngine.pauseGame);
		Assert.Same(ui.transform, listener.theTarget);
		Assert.True(speech.dialogPlaying);
		PlayerLoop.Run(1f);
		Assert.True(ui.readyForDialog);
		Assert.False(ui.attackButton.enabled);
		// Faded-out controls reach an alpha of 0 or below and are also disabled.
		Assert.True(ui.attackButton.color.a <= 0);
		Assert.False(ui.iphoneHealthBar.enabled);
		Assert.True(ui.speechTextA.enabled);
		Assert.Equal(0.5f, ui.speechBackground.color.a);
		Assert.Equal(1f, ui.speechTextA.material.color.a);
		Assert.Equal("Sensei", ui.speechActorName.text);
		Assert.Equal("Welcome, young ninja.", ui.speechTextA.text);
		Assert.Same(first.screen.portrait, ui.speechPortrait.texture);
		Assert.Same(welcome, ui.audio.clip);
		Assert.Equal(0.9f, ui.audio.pitch);
		Assert.True(ui.audio.isPlaying);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void DialogScreenWaitsForTheUIsVoiceToSpeak()
	{
		Level();
		// The frame lets the destroy take effect before the dialog exists, so the dialog starts
		// with no voice on "The UI".
		Object.Destroy(ui.audio);
		PlayerLoop.Frame(Step);
		AudioClip welcome = new AudioClip();
		PlayerLoop.Resource("Audio/Speech/Sensei/Welcome", welcome);
		Page(Dialog("Sensei Talk"), 1, "Sensei", "Welcome, young ninja.", 0).screen.soundToLoad = "Audio/Speech/Sensei/Welcome";
		UntilTheBubbleIsUp();
		// Without an AudioSource the page's text is not filled in. It appears once one is added.
		Assert.Equal("", ui.speechTextA.text);
		AudioSource voice = (AudioSource)ui.gameObject.AddComponent(typeof(AudioSource));
		PlayerLoop.Run(1.1f);
		Assert.Equal("Welcome, young ninja.", ui.speechTextA.text);
		Assert.Same(welcome, voice.clip);
		Assert.True(voice.isPlaying);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void DialogWaitsForThePlayerToLand()
	{
		Level();
		// A player 3 units up is not standing, so the dialog holds even past its usual start.
		player.transform.position = new Vector3(0, 3, 0);
		Page(Dialog("Sensei Talk"), 1, "Sensei", "Welcome, young ninja.", 0);
		PlayerLoop.Run(2.5f);
		Assert.False(ui.speechActive);
		player.transform.position = Vector3.zero;
		PlayerLoop.Frame(Step);
		Assert.True(ui.speechActive);
	}

	[Fact]
	public void DialogRevivesAPlayerWhoDiedJustBeforeIt()
	{
		Level();
		Page(Dialog("Sensei Talk"), 1, "Sensei", "Welcome, young ninja.", 0);
		// 1.4 s is just before the 1.6 s start. The player dies here, and the dialog brings him
		// back with 1 health.
		PlayerLoop.Run(1.4f);
		player.playerStats.health = 0;
		PlayerLoop.Frame(Step);
		Assert.True(player.flags.isDead);
		PlayerLoop.Run(0.3f);
		Assert.True(ui.speechActive);
		Assert.Equal(1, player.playerStats.health);
		Assert.False(player.flags.isDead);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void DialogTurnsThePageWithThePortraitSlidingOutAndBack()
	{
		Level();
		DialogController dialog = Dialog("Sensei Talk");
		DialogScreen first = Page(dialog, 1, "Sensei", "Welcome, young ninja.", 2);
		DialogScreen second = Page(dialog, 2, "Sensei", "Now show me your moves.", 0);
		UntilTheBubbleIsUp();
		// Partway into the turn from the first 2 s page, the portrait has slid left of 20, faded
		// below 0.5, and still shows the old line.
		PlayerLoop.Run(1.5f);
		Assert.True(ui.changingScreen);
		Assert.True(ui.speechPortrait.pixelInset.x < 20);
		Assert.True(ui.speechPortrait.color.a < 0.5f);
		Assert.Equal("Welcome, young ninja.", ui.speechTextA.text);

		PlayerLoop.Run(2.5f);
		Assert.False(first.isActive);
		Assert.True(second.isActive);
		Assert.Equal("Now show me your moves.", ui.speechTextA.text);
		Assert.False(ui.changingScreen);
		Assert.True(ui.readyForDialog);
		Assert.Equal(1f, ui.speechTextA.material.color.a);
		Assert.Equal(0.5f, ui.speechPortrait.color.a);
		// When the turn is done, the portrait is back near its resting x of 20 at its full 0.5
		// alpha.
		Assert.InRange(ui.speechPortrait.pixelInset.x, 18f, 20f);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void DialogEndsAndHandsTheControlsBack()
	{
		Level();
		Page(Dialog("Sensei Talk"), 1, "Sensei", "Go!", 0);
		UntilTheBubbleIsUp();
		// After the single 2 s page the dialog object is destroyed, but the game stays paused
		// while the HUD returns.
		PlayerLoop.Run(2f);
		Assert.Null(GameObject.Find("Sensei Talk"));
		Assert.False(ui.speechActive);
		Assert.Null(listener.theTarget);
		Assert.False(speech.dialogPlaying);
		Assert.True(PlayerLoop.unloadedAssets >= 1);
		Assert.True(ImmunityEngine.pauseGame);

		PlayerLoop.Run(3.5f);
		Assert.False(ImmunityEngine.pauseGame);
		Assert.True(ui.readyForPlayer);
		Assert.False(ui.speechTextA.enabled);
		Assert.False(ui.speechBackground.enabled);
		Assert.True(ui.attackButton.enabled);
		Assert.True(ui.iphoneHealthBar.enabled);
		// Buttons come back at about 0.35 alpha and the health bar at about 0.5.
		Assert.InRange(ui.attackButton.color.a, 0.33f, 0.36f);
		Assert.InRange(ui.iphoneHealthBar.color.a, 0.48f, 0.51f);
		Assert.Equal(1f, ui.iphoneLivesAndCoins.material.color.a);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void OnAndroidTheDialogHidesTheJoystickRingAndBringsItBack()
	{
		Level(android: true);
		Page(Dialog("Sensei Talk"), 1, "Sensei", "Go!", 0);
		UntilTheBubbleIsUp();
		Assert.False(ui.androidJoystickRing.enabled);
		Assert.True(ui.androidJoystickRing.color.a <= 0);
		PlayerLoop.Run(5.5f);
		Assert.True(ui.readyForPlayer);
		Assert.True(ui.androidJoystickRing.enabled);
		Assert.InRange(ui.androidHealthBar.color.a, 0.48f, 0.51f);
		// On Android the joystick ring returns at the same alpha as the health bar.
		Assert.Equal(ui.androidHealthBar.color.a, ui.androidJoystickRing.color.a);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void TouchingSkipAfterASecondCutsTheScreenShort()
	{
		Level();
		DialogScreen page = Page(Dialog("Sensei Talk"), 1, "Sensei", "A very long speech ...", 0);
		page.navigation.secondsToDisplay = 30;
		UntilTheBubbleIsUp();
		// The skip button sits at 440, 280, at about 0.36 alpha.
		Assert.InRange(ui.skipDialogButton.color.a, 0.35f, 0.37f);
		PlayerLoop.Touches(PlayerLoop.Touch(0, 440, 280, TouchPhase.Began));
		PlayerLoop.Frame(Step);
		PlayerLoop.Touches();
		// A touch as the bubble comes up is ignored, so the 30 s page is not shortened.
		Assert.True(page.navigation.secondsToDisplay > 20);

		PlayerLoop.Run(0.5f);
		// Half a second later the same touch ends the whole dialog and shows the rollover texture.
		PlayerLoop.Touches(PlayerLoop.Touch(0, 440, 280, TouchPhase.Began));
		PlayerLoop.Frame(Step);
		PlayerLoop.Touches();
		PlayerLoop.Frame(Step);
		Assert.Same(ui.skipDialogRolloverTexture, ui.skipDialogButton.texture);
		Assert.Null(GameObject.Find("Sensei Talk"));
		Assert.False(ui.speechActive);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void OnDesktopsAnyKeySkipsAndAnUnskippableScreenHidesTheSkipButton()
	{
		Level();
		ImmunityEngine.useKeyboard = true;
		DialogController dialog = Dialog("Sensei Talk");
		Page(dialog, 1, "Sensei", "Press a key.", 2).navigation.secondsToDisplay = 30;
		DialogScreen last = Page(dialog, 2, "Sensei", "Listen to the end.", 0);
		last.actions.allowDialogToBeSkipped = false;
		last.navigation.secondsToDisplay = 30;
		UntilTheBubbleIsUp();
		PlayerLoop.Run(0.5f);
		// The key press skips the skippable first page.
		PlayerLoop.Key("space", true);
		PlayerLoop.Frame(Step);
		PlayerLoop.Key("space", false);
		PlayerLoop.Run(3f);
		Assert.Equal("Listen to the end.", ui.speechTextA.text);
		// A page with allowDialogToBeSkipped off hides the skip button, and a key press leaves its
		// 30 s untouched.
		Assert.True(ui.skipDialogButton.color.a <= 0);
		PlayerLoop.Key("space", true);
		PlayerLoop.Frame(Step);
		Assert.True(last.navigation.secondsToDisplay > 20);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void DialogScreenRunsItsStartAndEndActions()
	{
		Level();
		GameObject sensei = new GameObject("Sensei"), glow = new GameObject("Sensei Glow");
		glow.transform.parent = sensei.transform;
		glow.active = false;
		new GameObject("Sensei Spot").transform.position = new Vector3(3, 0, 4);
		new GameObject("Training Wall");
		new GameObject("Checkpoint 2").transform.position = new Vector3(9, 0, 0);
		GameObject exit = new GameObject("Exit Door");
		exit.active = false;
		GameObject intro = new GameObject("Intro Movie");
		intro.tag = "FMV";
		intro.AddComponent(typeof(FMV_Manager));
		Transform scrollSpot = new GameObject("Scroll Spot").transform;
		scrollSpot.position = new Vector3(1, 1, 1);

		DialogScreen page = Page(Dialog("Sensei Talk"), 1, "Sensei", "Take this scroll.", 0);
		DS_Actions actions = page.actions;
		// Start objects are placed at the object found by name. The end scroll uses createLocation
		// instead.
		actions.createObjectsAtStart = new[] { new DS_ObjectCreation { createObject = PlayerLoop.Prefab("Smoke"), findGameObjectLocation = "Sensei Spot" } };
		actions.activateTheseObjectsAtStart = new[] { "Sensei" };
		actions.createObjectsAtEnd = new[] { new DS_ObjectCreation { createObject = PlayerLoop.Prefab("Scroll"), createLocation = scrollSpot, findGameObjectLocation = "" } };
		actions.findAndDestroyTheseObjectsOnDestroy = new[] { "Training Wall" };
		actions.activateTheseObjectsOnDestroy = new[] { exit };
		actions.findAndSetNewPlayerSpawnPoint = "Checkpoint 2";
		actions.StopAllFmvSequences = true;
		// By 2 s the page has started, so only the start actions have run.
		PlayerLoop.Run(2f);
		Assert.Equal(new Vector3(3, 0, 4), GameObject.Find("Smoke(Clone)").transform.position);
		Assert.True(glow.active);
		Assert.NotNull(GameObject.Find("Training Wall"));
		Assert.NotNull(GameObject.Find("Intro Movie"));

		// By 5 s the 2 s page has ended and the end actions have run.
		PlayerLoop.Run(3f);
		// The start objects were created exactly once.
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), go => go.name == "Smoke(Clone)");
		Assert.Equal(new Vector3(1, 1, 1), GameObject.Find("Scroll(Clone)").transform.position);
		Assert.Null(GameObject.Find("Training Wall"));
		Assert.True(exit.active);
		Assert.Same(GameObject.Find("Checkpoint 2").transform, player.references.spawn);
		Assert.Null(GameObject.Find("Intro Movie"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void DialogShowsItsLinesAndVoiceInThePlayersLanguage()
	{
		Level();
		ImmunityEngine.useLocalizations = true;
		ImmunityEngine.language = "German";
		AudioClip german = new AudioClip();
		PlayerLoop.Resource("Audio/Speech/Sensei/Willkommen", german);
		DialogScreen page = Page(Dialog("Sensei Talk"), 1, "Sensei", "Welcome, young ninja.", 0);
		page.localization.german = new DS_Language { actorName = "Meister", textLineA = "Willkommen, junger Ninja.", textLineB = "", textLineC = "",
			changeAudio = true, soundToLoad = "Audio/Speech/Sensei/Willkommen", soundPitch = 1.1f };
		// The French line is set but should not show, because the language is German.
		page.localization.french.textLineA = "Bienvenue, jeune ninja.";
		UntilTheBubbleIsUp();
		Assert.Equal("Meister", ui.speechActorName.text);
		Assert.Equal("Willkommen, junger Ninja.", ui.speechTextA.text);
		Assert.Same(german, ui.audio.clip);
		Assert.Equal(1.1f, ui.audio.pitch);
	}

	[Fact]
	public void ANewDialogTellsTheRunningOneToStopAndFollowsIt()
	{
		Level();
		Page(Dialog("Sensei Talk"), 1, "Sensei", "Welcome, young ninja.", 0).navigation.secondsToDisplay = 30;
		UntilTheBubbleIsUp();
		DialogController next = Dialog("Alarm");
		Page(next, 1, "Guard", "Intruders on the roof!", 0);
		PlayerLoop.Frame(Step);
		// Two frames are enough for the running dialog to be destroyed once a new one exists.
		PlayerLoop.Frame(Step);
		Assert.Null(GameObject.Find("Sensei Talk"));
		Assert.False(ui.speechActive);

		// The new dialog then runs through its own start and shows its first line.
		PlayerLoop.Run(5f);
		Assert.True(ui.speechActive);
		Assert.True(ui.readyForDialog);
		Assert.Equal("Intruders on the roof!", ui.speechTextA.text);
		Assert.Empty(PlayerLoop.errors);
	}

	// ---------------------------------------------------------------- tutorial pop-up

	UI_Popup Popup(UIP_EndTrigger trigger)
	{
		UI_Popup popup = Add<UI_Popup>(trigger + " Tutorial");
		popup.references.icon = Gui("Attack Icon", 0, 0, 64, 64);
		popup.references.icon.transform.position = Vector3.zero;
		popup.references.icon.pixelInset = new Rect(0, 0, 64, 64);
		popup.references.darkLeft = Gui("Dim Left", 0, 0);
		popup.references.darkRight = Gui("Dim Right", 0, 0);
		popup.options.dimAllignment = UIP_DimOptions.Left;
		popup.options.endTrigger = trigger;
		// The expected inset x of 208 is 50% of 480 less half the 64 px icon. The y of 256 is 320
		// less 64, the top edge for a fully visible icon, even though 150% was asked for.
		popup.iconPosition.iphonePercentage = new Vector2(50, 150);
		popup.desktopText.text = "Tap the sword to attack!";
		return popup;
	}

	[Fact]
	public void PopupDimsTheScreenThenShowsItsIconAndCaptionAfterTwoSeconds()
	{
		Level();
		UI_Popup popup = Popup(UIP_EndTrigger.Attack);
		// The popup moves itself back to the origin on its first frame.
		popup.transform.position = new Vector3(4, 4, 4);
		PlayerLoop.Frame(Step);
		Assert.Equal(Vector3.zero, popup.transform.position);
		Assert.Equal(new Rect(0, 0, 32, 320), popup.references.darkLeft.pixelInset);
		Assert.Equal(160f, popup.references.darkRight.pixelInset.x);
		Assert.Equal(336f, popup.references.darkRight.pixelInset.width, 3);
		Assert.Equal(new Rect(208, 256, 64, 64), popup.references.icon.pixelInset);
		// Nothing is visible for the first 2 s. By 3.5 s the dim halves are at 0.4 and the icon is
		// at 0.5.
		PlayerLoop.Run(2f);
		Assert.Equal(0f, popup.references.darkLeft.color.a);
		Assert.Equal(0f, popup.references.icon.color.a);

		PlayerLoop.Run(1.5f);
		Assert.Equal(0.4f, popup.references.darkLeft.color.a);
		Assert.Equal(0.4f, popup.references.darkRight.color.a);
		Assert.Equal(0.5f, popup.references.icon.color.a);
		Assert.Contains("Tap the sword to attack!", PlayerLoop.shown);
		Assert.False(popup.flags.endTrigger);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void PopupGoesWhenThePlayerDoesWhatItAsksRunningItsActions()
	{
		Level();
		new GameObject("Training Wall");
		UI_Popup attack = Popup(UIP_EndTrigger.Attack);
		attack.actions.atStart.create = new[] { new DS_ObjectCreation { createObject = PlayerLoop.Prefab("Training Dummy"), findGameObjectLocation = "" } };
		attack.actions.atEnd.destroy.findAndDestroy = new[] { "Training Wall" };
		UI_Popup jump = Popup(UIP_EndTrigger.Jump);
		PlayerLoop.Run(3.5f);
		Assert.NotNull(GameObject.Find("Training Dummy(Clone)"));
		Assert.False(attack.flags.endTrigger);

		// A touch on the attack button at 370, 60 makes the player attack. That ends only the
		// Attack popup and leaves the Jump one.
		PlayerLoop.Touches(PlayerLoop.Touch(0, 370, 60, TouchPhase.Began));
		PlayerLoop.Frame(Step);
		PlayerLoop.Touches();
		PlayerLoop.Frame(Step);
		Assert.True(player.flags.attacking);
		Assert.True(attack.flags.endTrigger);
		Assert.False(jump.flags.endTrigger);
		PlayerLoop.Run(1.5f);
		Assert.Null(GameObject.Find("Training Wall"));
		Assert.Null(GameObject.Find("Attack Tutorial"));
		Assert.NotNull(GameObject.Find("Jump Tutorial"));
		// The start actions created the dummy exactly once.
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), go => go.name == "Training Dummy(Clone)");
		Assert.Empty(PlayerLoop.errors);
	}

	// ---------------------------------------------------------------- level status card

	GameStatusUI StatusCard()
	{
		GameStatusUI status = Add<GameStatusUI>("Level Complete");
		status.theGUI = Gui("Complete Card", 240, 160);
		status.theGUI2 = Gui("Complete Title", 240, 160);
		status.theBlack = Gui("Black", 240, 160);
		// These sizes give the final inset. x is -200 / 2 + 10 = -90, and y is -100 / 2 = -50.
		status.guiSetup.theWidth = 200;
		status.guiSetup.theHeight = 100;
		status.guiSetup.xOffset = 10;
		return status;
	}

	[Fact]
	public void GameStatusPausesTheGameDimsTheScreenAndClearsTheLevel()
	{
		Texture2D black = new Texture2D();
		PlayerLoop.Resource("UI/Other/Black", black);
		new GameObject("Enemy Spawner");
		GameObject arrows = new GameObject("Arrow Trap");
		new GameObject("Ninja A").tag = "Enemy";
		new GameObject("Ninja B").tag = "Enemy";
		GameStatusUI status = StatusCard();
		status.transform.eulerAngles = new Vector3(0, 90, 0);
		status.destroyTheseObjectsOnBlack = new[] {
			new destroyTheseObjects { objectNameToFind = "Enemy Spawner", DestroyObjectsByTag = "" },
			new destroyTheseObjects { objectToDelete = arrows, DestroyObjectsByTag = "Enemy" } };
		PlayerLoop.Frame(Step);
		Assert.True(ImmunityEngine.pauseGame);
		Assert.Same(black, status.theBlack.texture);
		// The card moves itself to the screen centre at depth 1000 and drops any rotation.
		Assert.Equal(new Vector3(0.5f, 0.5f, 1000), status.transform.position);
		Assert.Equal(Vector3.zero, status.transform.eulerAngles);
		// The card starts at zero size at the xOffset of 10, fully transparent.
		Assert.Equal(new Rect(10, 0, 0, 0), status.theGUI.pixelInset);
		Assert.Equal(0f, status.theGUI.color.a);

		// Cleared by hand to show that the running card pauses the game again.
		ImmunityEngine.pauseGame = false;
		PlayerLoop.Run(1.5f);
		Assert.True(ImmunityEngine.pauseGame);
		// The black fades in over about 2 s to 0.5. Only then are the listed objects destroyed, by
		// name, by reference and by tag.
		Assert.InRange(status.theBlack.color.a, 0.2f, 0.3f);
		Assert.NotNull(GameObject.Find("Enemy Spawner"));
		PlayerLoop.Run(0.6f);
		Assert.Equal(0.5f, status.theBlack.color.a);
		Assert.Null(GameObject.Find("Enemy Spawner"));
		Assert.Null(GameObject.Find("Arrow Trap"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
		Assert.Equal(1, PlayerLoop.unloadedAssets);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void GameStatusCardGrowsHoldsFadesThenBringsTheNextObjects()
	{
		GameStatusUI status = StatusCard();
		Transform menuSpot = new GameObject("Menu Spot").transform;
		menuSpot.position = new Vector3(0, 2, 0);
		status.createTheseObjectsOnDestroy = new[] { new DS_ObjectCreation { createObject = PlayerLoop.Prefab("Retry Menu"), createLocation = menuSpot } };
		// At 2.3 s the card is still growing toward 200 wide, and the title is not yet shown.
		PlayerLoop.Run(2.3f);
		Assert.InRange(status.theGUI.pixelInset.width, 1f, 199f);
		Assert.Equal(0f, status.theGUI2.color.a);
		PlayerLoop.Run(1f);
		Assert.Equal(new Rect(-90, -50, 200, 100), status.theGUI.pixelInset);
		Assert.Equal(0.5f, status.theGUI.color.a);
		PlayerLoop.Run(1f);
		Assert.Equal(new Rect(-90, -50, 200, 100), status.theGUI2.pixelInset);
		Assert.Equal(0.5f, status.theGUI2.color.a);
		// The card holds at 0.5 alpha, and the end objects are not created until both fades
		// finish.
		PlayerLoop.Run(1.2f);
		Assert.Equal(0.5f, status.theGUI.color.a);
		Assert.Null(GameObject.Find("Retry Menu(Clone)"));

		PlayerLoop.Run(1.8f);
		Assert.Equal(0f, status.theGUI.color.a);
		Assert.Equal(0f, status.theGUI2.color.a);
		Assert.Equal(0.5f, status.theBlack.color.a);
		Assert.Equal(new Vector3(0, 2, 0), GameObject.Find("Retry Menu(Clone)").transform.position);
		PlayerLoop.Run(1f);
		// The end objects are created exactly once.
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), go => go.name == "Retry Menu(Clone)");

		// The end objects load the main menu: its engine starts it unpaused, and its buttons answer.
		Assert.True(ImmunityEngine.pauseGame);
		Application.LoadLevel("Main Menu");
		// The level load applies on the next frame, before the menu objects are added.
		PlayerLoop.Frame(Step);
		Add<ImmunityEngine>("Engine");
		Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
		MainMenuButton arenas = Add<MainMenuButton>("Arenas Button");
		arenas.screenToLoad = 3;
		// The button covers the whole 480 x 320 screen, so the click at its centre lands on it.
		arenas.guiTexture.pixelInset = new Rect(0, 0, 480, 320);
		ScreenController.currentScreen = 1;
		ScreenController.fadeIn = true;
		PlayerLoop.Click(240, 160);
		PlayerLoop.Frame(Step);
		Assert.Equal(3, ScreenController.currentScreen);
		Assert.Empty(PlayerLoop.errors);
	}
}
