/*
 * Drive the main menu components frame by frame at 1/30 s steps, with clicks, touches and input
 * axes fed through PlayerLoop, and check alpha values, loaded levels, saved preferences and
 * ScreenController's static selection. The constructor resets the static ImmunityEngine and
 * ScreenController state before each test, because those statics outlive a single test. Builders
 * such as LevelCover, ArenaCard, EpisodeMenuFade and EpisodeScreen lay out one screen each. They
 * place GUITextures in screen pixels and colliders at z 5, so that clicks at known pixels land on
 * them. Several fixtures store the objects they create in fields for the test to check afterwards.
 */
using UnityEngine;
using Xunit;

// The main menu: its screens and fades, the episode, level and arena pickers, its buttons, the ninja on the title
// screen and the unlock notification. The screen is 480 x 320; the main camera sits at the origin looking along z.
public class MenuScreensTests : Host
{
	/// <summary>
	/// One frame at 30 frames a second, used for every single-frame step below.
	/// </summary>
	const float Step = 1 / 30f;

	/// <summary>
	/// xUnit builds a new instance for each test, so this reset runs before every test. It leaves
	/// screen 0 showing with fade-in on, episode, level and arena 0, English, a HiRes device, and
	/// no pause, purchase or double-click block.
	/// </summary>
	public MenuScreensTests()
	{
		ImmunityEngine.pauseGame = ImmunityEngine.purchaseInProgress = false;
		ImmunityEngine.buildForHD = ImmunityEngine.buildForAndroid = ImmunityEngine.buildForDesktops = false;
		ImmunityEngine.usingOlderDevice = ImmunityEngine.debugiPhone3 = false;
		ImmunityEngine.BlockDoubleClick = 0;
		ImmunityEngine.deviceClass = DeviceClass.HiRes;
		ImmunityEngine.language = "English";
		ScreenController.currentScreen = 0;
		ScreenController.fadeIn = true;
		ScreenController.selectedEpisode = ScreenController.selectedLevel = ScreenController.selectedArena = 0;
	}

	// A GUITexture centred on the screen point (x, y).
	static GUITexture Gui(string name, float x, float y, float w = 40, float h = 40)
	{
		return Place(Add<GUITexture>(name), x, y, w, h);
	}

	/// <summary>
	/// Converts the pixel centre to viewport units and centres a w × h inset on it. For example
	/// (240, 40, 100, 40) gives position (0.5, 0.125) and inset (-50, -20, 100, 40).
	/// </summary>
	static GUITexture Place(GUITexture gui, float x, float y, float w = 40, float h = 40)
	{
		gui.transform.position = new Vector3(x / Screen.width, y / Screen.height, 0);
		gui.pixelInset = new Rect(-w / 2, -h / 2, w, h);
		return gui;
	}

	static void Alpha(GUITexture gui, float a)
	{
		// Color is a struct, so it must be copied, changed and assigned back for the new alpha to
		// take effect.
		Color c = gui.color;
		c.a = a;
		gui.color = c;
	}

	static void MainCamera()
	{
		// The "MainCamera" tag is what lets Camera.main find this camera for the screen rays.
		Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
	}

	static AudioSource Sfx()
	{
		// Returns the audio source that global sound effects play through. Tests compare its clip
		// to confirm which sound was played.
		return Add<GlobalAudioSFX>("SFX").audio;
	}

	// A mesh in front of the camera that taps and clicks can hit: at z = 5, a screen point (x, y) looks at
	// world x = (x - 240) / 55.4 and y = (y - 160) / 55.4.
	static T Mesh<T>(string name, float x, float y) where T : Component
	{
		T mesh = Add<T>(name);
		mesh.transform.position = new Vector3(x, y, 5);
		// A scale of 2 × 2 at z 5 spans about ±55 pixels around the mesh's screen point, so a
		// click at that point hits the added collider.
		mesh.transform.localScale = new Vector3(2, 2, 0.2f);
		mesh.gameObject.AddComponent(typeof(Collider));
		return mesh;
	}

	static Texture2D Art(string path)
	{
		Texture2D art = new Texture2D();
		// Registers the texture under the path, so the tests can use Assert.Same to check that
		// this exact object was loaded.
		PlayerLoop.Resource(path, art);
		return art;
	}

	static LevelsClass Level(string name, bool locked = true, params string[] keys)
	{
		// Cover art sits under "Covers/" plus the name, and the level to load is the name itself.
		// The legacy path, buy key and arena key start empty, and locked defaults to true.
		return new LevelsClass { levelName = name, uiFilePath = "Covers/" + name, uiFilePathLegacy = "", locked = locked, unlockedWithKeys = keys,
			buyKey = "", ARENA_CURRENT_KEY = "", levelToLoad = name, _ = "" };
	}

	// ---------------------------------------------------------------- level select (screen 2)

	AudioSource sfx;

	/// <summary>
	/// Builds screen 2: one "Bamboo" episode holding the given levels, the cover mesh at the screen
	/// centre, a fade with menuID 2, play and buy buttons along the bottom, and arrows at both
	/// sides. The cover's x limits are ±1 and its spawn points ±4.
	/// </summary>
	LevelSelectTransitions LevelCover(params LevelsClass[] levels)
	{
		sfx = Sfx();
		MainCamera();
		Add<Levels>("GAME DATA").episodes = new[] { new EpisodeClass { episodeName = "Bamboo", levels = levels } };
		Add<Renderer>("Level Shadow");
		LevelSelectTransitions cover = Mesh<LevelSelectTransitions>("Level Cover", 0, 0);
		cover.theScreenFade = Add<ScreenFade>("Level Screen");
		cover.theScreenFade.menuID = 2;
		cover.playButton = Gui("Play Button", 240, 40, 100, 40);
		cover.buyButton = Gui("Buy Button", 400, 40);
		cover.buyInfo = Gui("Buy Info", 400, 90);
		cover.theLock = Add<Renderer>("Lock");
		cover.leftArrow = Gui("Left Arrow", 40, 160);
		cover.rightArrow = Gui("Right Arrow", 440, 160);
		cover.theLevelMaterial = Add<Renderer>("Level Preview");
		cover.layerMask = 1;
		cover.theMode = 1;
		cover.leftLimitX = -1;
		cover.rightLimitX = 1;
		cover.leftSpawnX = -4;
		cover.rightSpawnX = 4;
		cover.theSound = new AudioClip();
		return cover;
	}

	[Fact]
	public void LevelSelectShowsTheChosenLevelAndItsPlayButtonStartsIt()
	{
		ScreenController.currentScreen = 2;
		ScreenController.selectedLevel = 1;
		Texture2D dojo = Art("Covers/Dojo");
		LevelSelectTransitions cover = LevelCover(Level("Bamboo"), Level("Dojo"), Level("Roof"));
		// The play button starts fully clear. A click after 0.5 s is ignored, and only after
		// another 0.6 s, once its alpha has risen to about 0.5, does a click load the level and
		// play theSound.
		Alpha(cover.playButton, 0);
		PlayerLoop.Run(0.5f);
		// selectedLevel 1 picks the second level, so the Dojo art must be on both the cover and
		// the preview renderer.
		Assert.Same(dojo, cover.renderer.sharedMaterial.mainTexture);
		Assert.Same(dojo, cover.theLevelMaterial.sharedMaterial.mainTexture);
		PlayerLoop.Click(240, 40);
		PlayerLoop.Frame(Step);
		Assert.Equal("", PlayerLoop.loadedLevel);

		PlayerLoop.Run(0.6f);
		Assert.InRange(cover.playButton.color.a, 0.5f, 0.52f);
		PlayerLoop.Click(240, 40);
		PlayerLoop.Frame(Step);
		Assert.Equal("Dojo", PlayerLoop.loadedLevel);
		Assert.Same(cover.theSound, sfx.clip);
		Assert.Empty(PlayerLoop.errors);
	}

	// The player leaves the level screen, and the lock is checked again each time it opens.
	static void Reopen(int level)
	{
		// One frame away on screen 1 and one frame back on screen 2 is enough for the cover to
		// pick up the new selectedLevel and recheck its keys.
		ScreenController.currentScreen = 1;
		PlayerLoop.Frame(Step);
		ScreenController.selectedLevel = level;
		ScreenController.currentScreen = 2;
		PlayerLoop.Frame(Step);
	}

	[Fact]
	public void LevelStaysLockedUntilAllItsKeysAreSaved()
	{
		PlayerPrefs.SetInt("DOJO_DONE", 1);
		ScreenController.currentScreen = 2;
		ScreenController.selectedLevel = 2;
		// Roof needs both DOJO_DONE, which is saved, and ROOF_KEY, which is not, so it stays
		// locked. The lock shows at full alpha and the play button stays dim at about 0.14.
		LevelSelectTransitions cover = LevelCover(Level("Bamboo"), Level("Dojo", false, "NEVER_SAVED"), Level("Roof", true, "DOJO_DONE", "ROOF_KEY"));
		PlayerLoop.Run(1f);
		Assert.True(cover.isLocked);
		Assert.Equal(1f, cover.theLock.material.color.a);
		Assert.InRange(cover.playButton.color.a, 0.13f, 0.15f);
		// A click on the play button and a RemoteHit message must both be ignored while the level
		// is locked.
		PlayerLoop.Click(240, 40);
		PlayerLoop.Frame(Step);
		cover.gameObject.SendMessage("RemoteHit", null);
		PlayerLoop.Frame(Step);
		Assert.Equal("", PlayerLoop.loadedLevel);

		// Bamboo has locked = true but no keys, and it opens. Dojo has locked = false and an
		// unsaved key, and it also opens. Once ROOF_KEY is saved, Roof unlocks, the lock fades out
		// and RemoteHit loads it.
		Reopen(0);
		Assert.False(cover.isLocked);
		Reopen(1);
		Assert.False(cover.isLocked);
		PlayerPrefs.SetInt("ROOF_KEY", 1);
		Reopen(2);
		Assert.False(cover.isLocked);
		PlayerLoop.Run(1.2f);
		Assert.True(cover.theLock.material.color.a <= 0);
		Assert.InRange(cover.playButton.color.a, 0.5f, 0.52f);
		cover.gameObject.SendMessage("RemoteHit", null);
		PlayerLoop.Frame(Step);
		Assert.Equal("Roof", PlayerLoop.loadedLevel);
	}

	[Fact]
	public void LevelBuyButtonShowsUntilTheLevelIsOwnedAndOnlyAnswersAPress()
	{
		ScreenController.currentScreen = 2;
		LevelsClass roof = Level("Roof");
		roof.buyKey = "BOUGHT_ROOF";
		LevelSelectTransitions cover = LevelCover(roof);
		// The buy button starts clear and fades up to about 0.5 because BOUGHT_ROOF is not saved.
		Alpha(cover.buyButton, 0);
		PlayerLoop.Run(1f);
		Assert.InRange(cover.buyButton.color.a, 0.5f, 0.53f);
		// Pressing it tints the red channel to 0.8 and plays theSound. After 0.6 s red is back to
		// 0.5, and the press neither saves the key nor loads a level.
		PlayerLoop.Click(400, 40);
		PlayerLoop.Frame(Step);
		Assert.Equal(0.8f, cover.buyButton.color.r);
		Assert.Same(cover.theSound, sfx.clip);
		PlayerLoop.Run(0.6f);
		Assert.Equal(0.5f, cover.buyButton.color.r);
		Assert.False(PlayerPrefs.HasKey("BOUGHT_ROOF"));
		Assert.Equal("", PlayerLoop.loadedLevel);

		// Once the key exists, reopening the screen fades the buy button out.
		PlayerPrefs.SetInt("BOUGHT_ROOF", 1);
		Reopen(0);
		PlayerLoop.Run(1f);
		Assert.True(cover.buyButton.color.a <= 0);
	}

	[Fact]
	public void LevelArrowsAndDragsBrowseTheEpisodesLevels()
	{
		ScreenController.currentScreen = 2;
		Texture2D dojo = Art("Covers/Dojo");
		LevelSelectTransitions cover = LevelCover(Level("Bamboo"), Level("Dojo"), Level("Roof"));
		Alpha(cover.rightArrow, 0);
		// On the first level the left arrow fades out and the right arrow rises to about 0.5. A
		// click on the left arrow there leaves selectedLevel at 0.
		PlayerLoop.Run(2f);
		Assert.Equal(0f, cover.rightArrow.color.a);
		PlayerLoop.Run(1f);
		Assert.True(cover.leftArrow.color.a <= 0);
		Assert.InRange(cover.rightArrow.color.a, 0.5f, 0.53f);
		PlayerLoop.Click(40, 160);
		PlayerLoop.Run(1f);
		Assert.Equal(0, ScreenController.selectedLevel);

		// The right-arrow click lights the arrow above 0.9 red. Within 1.2 s level 1 and its Dojo
		// art are shown, and after another 1.2 s the cover has settled at x 0 with theMode back to
		// 1.
		PlayerLoop.Click(440, 160);
		PlayerLoop.Frame(Step);
		Assert.True(cover.rightArrow.color.r > 0.9f);
		PlayerLoop.Run(1.2f);
		Assert.Equal(1, ScreenController.selectedLevel);
		Assert.Same(dojo, cover.renderer.sharedMaterial.mainTexture);
		PlayerLoop.Run(1.2f);
		Assert.Equal(1, cover.theMode);
		Assert.Equal(0f, cover.transform.position.x);

		// A drag 100 pixels to the right goes back one level, to 0, and the cover settles at x 0
		// again.
		PlayerLoop.Touches(PlayerLoop.Touch(0, 200, 160, TouchPhase.Began));
		PlayerLoop.Frame(Step);
		PlayerLoop.Touches(PlayerLoop.Touch(0, 300, 160, TouchPhase.Moved));
		PlayerLoop.Frame(Step);
		PlayerLoop.Touches();
		PlayerLoop.Run(2.5f);
		Assert.Equal(0, ScreenController.selectedLevel);
		Assert.Equal(0f, cover.transform.position.x);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void LevelDoubleClickOnTheCoverStartsItUnlessDoubleClicksAreBlocked()
	{
		ScreenController.currentScreen = 2;
		LevelSelectTransitions cover = LevelCover(Level("Bamboo"));
		PlayerLoop.Run(0.5f);
		// With BlockDoubleClick set, two clicks in a row on the cover do nothing.
		ImmunityEngine.BlockDoubleClick = 1;
		PlayerLoop.Click(240, 160);
		PlayerLoop.Frame(Step);
		PlayerLoop.Click(240, 160);
		PlayerLoop.Frame(Step);
		Assert.Equal("", PlayerLoop.loadedLevel);

		ImmunityEngine.BlockDoubleClick = 0;
		// The 1 s pause separates these clicks from the blocked pair. Then the first click alone
		// does nothing and the second loads the level.
		PlayerLoop.Run(1f);
		PlayerLoop.Click(240, 160);
		PlayerLoop.Frame(Step);
		Assert.Equal("", PlayerLoop.loadedLevel);
		PlayerLoop.Click(240, 160);
		PlayerLoop.Frame(Step);
		Assert.Equal("Bamboo", PlayerLoop.loadedLevel);
	}

	// ---------------------------------------------------------------- arena select (screen 3)

	static LevelsClass Arena(string name, string key, params string[] keys)
	{
		// An arena is a locked level that also carries the key saved as ARENA_CURRENT_KEY when it
		// is played.
		LevelsClass arena = Level(name, true, keys);
		arena.ARENA_CURRENT_KEY = key;
		return arena;
	}

	/// <summary>
	/// Builds screen 3 the same way as LevelCover but from Levels.arenas, with menuID 3, and adds a
	/// kill-count text whose starting colour has alpha 0.
	/// </summary>
	ArenaSelectTransitions ArenaCard(params LevelsClass[] arenas)
	{
		sfx = Sfx();
		MainCamera();
		Add<Levels>("GAME DATA").arenas = arenas;
		Add<Renderer>("Level Shadow");
		ArenaSelectTransitions card = Mesh<ArenaSelectTransitions>("Arena Select", 0, 0);
		card.theScreenFade = Add<ScreenFade>("Arena Screen");
		card.theScreenFade.menuID = 3;
		card.playButton = Gui("Arena Play Button", 240, 40, 100, 40);
		card.arenaKillCount = Add<GUIText>("Arena Kill Count");
		card.arenaKillCountColor = new Color(1, 0.8f, 0, 0);
		card.theLock = Add<Renderer>("Arena Lock");
		card.leftArrow = Gui("Arena Left Arrow", 40, 160);
		card.rightArrow = Gui("Arena Right Arrow", 440, 160);
		card.theLevelMaterial = Add<Renderer>("Arena Preview");
		card.layerMask = 1;
		card.theMode = 1;
		card.leftLimitX = -1;
		card.rightLimitX = 1;
		card.leftSpawnX = -4;
		card.rightSpawnX = 4;
		card.theSound = new AudioClip();
		return card;
	}

	[Fact]
	public void ArenaPlayButtonSavesWhichArenaIsPlayedAndStartsIt()
	{
		ScreenController.currentScreen = 3;
		ScreenController.selectedArena = 1;
		PlayerPrefs.SetString("ARENA_CURRENT_KEY", "ARENA_DOJO");
		Texture2D roof = Art("Covers/Roof Arena");
		ArenaSelectTransitions card = ArenaCard(Arena("Dojo Arena", "ARENA_DOJO"), Arena("Roof Arena", "ARENA_ROOF"));
		// The card's own selectedArena is set as well as the static one, so both agree on the
		// second arena from the start.
		card.selectedArena = 1;
		PlayerLoop.Run(0.5f);
		Assert.Same(roof, card.renderer.sharedMaterial.mainTexture);
		Assert.Same(roof, card.theLevelMaterial.sharedMaterial.mainTexture);
		// Playing replaces the previously saved ARENA_DOJO with this arena's key, saves
		// AUTO_MAINMENU_ARENA as 1 and loads the level named after the arena.
		PlayerLoop.Click(240, 40);
		PlayerLoop.Frame(Step);
		Assert.Equal("ARENA_ROOF", PlayerPrefs.GetString("ARENA_CURRENT_KEY"));
		Assert.Equal(1, PlayerPrefs.GetInt("AUTO_MAINMENU_ARENA"));
		Assert.Equal("Roof Arena", PlayerLoop.loadedLevel);
		Assert.Same(card.theSound, sfx.clip);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ArenaStaysLockedUntilItsKeysAreSavedAndTheArrowLeadsToTheNext()
	{
		ScreenController.currentScreen = 3;
		PlayerPrefs.SetInt("HOG_KING_BEATEN", 1);
		ArenaSelectTransitions card = ArenaCard(Arena("Dojo Arena", "ARENA_DOJO", "SUMO_BEATEN"), Arena("Roof Arena", "ARENA_ROOF", "HOG_KING_BEATEN"));
		// sharedMaterial.color is a struct copy, so the lock is hidden by assigning the modified
		// copy back. This lets the test watch the lock fade up.
		Color hidden = card.theLock.sharedMaterial.color;
		hidden.a = 0;
		card.theLock.sharedMaterial.color = hidden;
		// The first arena needs SUMO_BEATEN, which is never saved, so it is locked. Its lock
		// reaches full alpha, the left arrow is gone and the right arrow sits at exactly 0.5.
		PlayerLoop.Run(3.2f);
		Assert.True(card.isLocked);
		Assert.True(card.leftArrow.color.a <= 0);
		Assert.Equal(0.5f, card.rightArrow.color.a);
		Assert.True(card.theLock.sharedMaterial.color.a >= 1);
		Assert.InRange(card.playButton.color.a, 0.13f, 0.15f);
		PlayerLoop.Click(240, 40);
		PlayerLoop.Frame(Step);
		card.gameObject.SendMessage("RemoteHit", null);
		PlayerLoop.Frame(Step);
		Assert.Equal("", PlayerLoop.loadedLevel);

		// The right arrow moves to the second arena, whose HOG_KING_BEATEN key is saved. Its lock
		// and the right arrow fade out because it is the last arena, while the left arrow and play
		// button rise.
		PlayerLoop.Click(440, 160);
		PlayerLoop.Run(1.2f);
		Assert.Equal(1, ScreenController.selectedArena);
		Assert.False(card.isLocked);
		PlayerLoop.Run(1.2f);
		Assert.True(card.theLock.sharedMaterial.color.a <= 0);
		Assert.True(card.rightArrow.color.a <= 0);
		Assert.InRange(card.leftArrow.color.a, 0.5f, 0.53f);
		Assert.True(card.playButton.color.a >= 0.5f);
		card.gameObject.SendMessage("RemoteHit", null);
		PlayerLoop.Frame(Step);
		Assert.Equal("Roof Arena", PlayerLoop.loadedLevel);
		Assert.Equal(1, PlayerPrefs.GetInt("AUTO_MAINMENU_ARENA"));
	}

	[Fact]
	public void ArenaCardOpensOnTheSelectedArenaWithItsLock()
	{
		ScreenController.currentScreen = 3;
		ScreenController.selectedArena = 2;
		Texture2D temple = Art("Covers/Arena Temple");
		// The third arena's SUMO_BEATEN key is never saved here, so the card opens on it locked
		// and ignores RemoteHit.
		ArenaSelectTransitions card = ArenaCard(Arena("Dojo Arena", "ARENA_DOJO"), Arena("Roof Arena", "ARENA_ROOF"), Arena("Arena Temple", "ARENA_TEMPLE", "SUMO_BEATEN"));
		PlayerLoop.Run(1f);
		Assert.Same(temple, card.renderer.sharedMaterial.mainTexture);
		Assert.True(card.isLocked);
		card.gameObject.SendMessage("RemoteHit", null);
		PlayerLoop.Frame(Step);
		Assert.Equal("", PlayerLoop.loadedLevel);
	}

	[Fact]
	public void ArenaCardShowsTheSurvivalKillsOfTheArenaDraggedTo()
	{
		ScreenController.currentScreen = 3;
		ScreenController.selectedArena = 1;
		// The kill count is stored under an arena's key plus "_SURVIVAL_BATTLE". Only the Dojo
		// arena has one.
		PlayerPrefs.SetInt("ARENA_DOJO_SURVIVAL_BATTLE", 42);
		ArenaSelectTransitions card = ArenaCard(Arena("Dojo Arena", "ARENA_DOJO"), Arena("Roof Arena", "ARENA_ROOF"));
		card.selectedArena = 1;
		PlayerLoop.Run(0.5f);
		// On the Roof arena, which has no saved count, the text stays empty and the colour is left
		// as given.
		Assert.Equal(new Color(1, 0.8f, 0, 0), card.arenaKillCount.material.color);
		Assert.Equal("", card.arenaKillCount.text);

		// Dragging 100 pixels right moves to arena 0. Its count then reads "Kills: 42" at alpha
		// 0.7.
		PlayerLoop.Touches(PlayerLoop.Touch(0, 200, 160, TouchPhase.Began));
		PlayerLoop.Frame(Step);
		PlayerLoop.Touches(PlayerLoop.Touch(0, 300, 160, TouchPhase.Moved));
		PlayerLoop.Frame(Step);
		PlayerLoop.Touches();
		PlayerLoop.Run(2.5f);
		Assert.Equal(0, ScreenController.selectedArena);
		Assert.Equal(0f, card.transform.position.x);
		Assert.Equal("Kills: 42", card.arenaKillCount.text);
		Assert.Equal(0.7f, card.arenaKillCount.material.color.a);

		// Leaving for screen 1 switches the kill-count object off.
		ScreenController.currentScreen = 1;
		PlayerLoop.Frame(Step);
		Assert.False(card.arenaKillCount.gameObject.active);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ArenaDoubleClickOnTheCardStartsIt()
	{
		ScreenController.currentScreen = 3;
		ArenaSelectTransitions card = ArenaCard(Arena("Dojo Arena", "ARENA_DOJO"));
		PlayerLoop.Run(0.5f);
		// The first click on the card only registers, and the second in the next frame loads the
		// arena and saves its key.
		PlayerLoop.Click(240, 160);
		PlayerLoop.Frame(Step);
		Assert.Equal("", PlayerLoop.loadedLevel);
		PlayerLoop.Click(240, 160);
		PlayerLoop.Frame(Step);
		Assert.Equal("Dojo Arena", PlayerLoop.loadedLevel);
		Assert.Equal("ARENA_DOJO", PlayerPrefs.GetString("ARENA_CURRENT_KEY"));
	}

	// ---------------------------------------------------------------- screen controller, screen fades, menu data

	static ImmunityEngine Engine()
	{
		return Add<ImmunityEngine>("Engine");
	}

	[Fact]
	public void ScreenControllerReopensTheMenuWhereTheLastLevelLeftIt()
	{
		// These four saved values let the menu reopen where a level left it. ScreenController
		// copies them into its statics and into the arena card, forces fadeIn on, and then deletes
		// all four keys.
		PlayerPrefs.SetInt("AUTO_MAINMENU_EPISODE", 1);
		PlayerPrefs.SetInt("AUTO_MAINMENU_LEVEL", 2);
		PlayerPrefs.SetInt("AUTO_MAINMENU_ARENA", 1);
		PlayerPrefs.SetInt("AUTO_MAINMENU_SCREEN", 3);
		ScreenController.fadeIn = false;
		Add<Levels>("Levels");
		Add<ScreenController>("Screen Controller");
		ArenaSelectTransitions card = ArenaCard(Arena("Dojo Arena", "ARENA_DOJO"), Arena("Roof Arena", "ARENA_ROOF"));
		PlayerLoop.Frame(Step);
		Assert.Equal(3, ScreenController.currentScreen);
		Assert.True(ScreenController.fadeIn);
		Assert.Equal(1, ScreenController.selectedEpisode);
		Assert.Equal(2, ScreenController.selectedLevel);
		Assert.Equal(1, ScreenController.selectedArena);
		Assert.Equal(1, card.selectedArena);
		foreach (string key in new[] { "AUTO_MAINMENU_EPISODE", "AUTO_MAINMENU_LEVEL", "AUTO_MAINMENU_ARENA", "AUTO_MAINMENU_SCREEN" })
			Assert.False(PlayerPrefs.HasKey(key));

		// A later controller finds no saved keys and uses its startScreen of 1. The episode
		// selection keeps its static value of 1.
		Add<ScreenController>("Next Menu Visit").startScreen = 1;
		PlayerLoop.Frame(Step);
		Assert.Equal(1, ScreenController.currentScreen);
		Assert.Equal(1, ScreenController.selectedEpisode);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ScreenControllerShowsTheSavedNotificationOnce()
	{
		Engine();
		PlayerPrefs.SetString("AUTO_MAINMENU_NOTIFICATION", "Roof Arena unlocked!");
		ArenaCard(Arena("Dojo Arena", "ARENA_DOJO"));
		Add<Levels>("Levels");
		// The prefab carries a texture, audio, a Notification whose theText is a child GUIText,
		// and the "Notification" tag. It is registered both as a resource path and as the
		// controller's notificationPrefab.
		GameObject prefab = PlayerLoop.Prefab("Unlock Notification");
		prefab.AddComponent(typeof(GUITexture));
		prefab.AddComponent(typeof(AudioSource));
		GameObject text = PlayerLoop.Prefab("Text");
		text.transform.parent = prefab.transform;
		((Notification)prefab.AddComponent(typeof(Notification))).theText = (GUIText)text.AddComponent(typeof(GUIText));
		prefab.tag = "Notification";
		PlayerLoop.Resource("Prefabs/Engine Stuff/Unlock Notification", prefab);
		ScreenController menu = Add<ScreenController>("Screen Controller");
		menu.notificationPrefab = prefab;
		menu.origin = new GameObject("Notification Spot").transform;
		menu.origin.position = new Vector3(0.5f, 0.8f, 0);
		// In the first frame one copy appears at the origin's position and the saved message key
		// is deleted. Later frames must not spawn a second copy.
		PlayerLoop.Frame(Step);
		GameObject shown = GameObject.Find("Unlock Notification(Clone)");
		Assert.Equal(new Vector3(0.5f, 0.8f, 0), shown.transform.position);
		Assert.False(PlayerPrefs.HasKey("AUTO_MAINMENU_NOTIFICATION"));
		PlayerLoop.Run(1.5f);
		Assert.Equal("Roof Arena unlocked!", ((Notification)shown.GetComponent(typeof(Notification))).theText.text);
		Assert.Single(GameObject.FindGameObjectsWithTag("Notification"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ScreenControllerFreesMemoryASecondAfterEachScreenFadesIn()
	{
		ArenaCard(Arena("Dojo Arena", "ARENA_DOJO"));
		Add<Levels>("Levels");
		Add<ScreenController>("Screen Controller");
		// Unused assets are unloaded once between 0.8 s and 1.2 s after the screen starts fading
		// in.
		PlayerLoop.Run(0.8f);
		Assert.Equal(0, PlayerLoop.unloadedAssets);
		PlayerLoop.Run(0.4f);
		Assert.Equal(1, PlayerLoop.unloadedAssets);

		// No further unload happens while fadeIn is off. Turning it back on restarts the
		// one-second wait, so the second unload also falls between 0.8 s and 1.2 s.
		ScreenController.fadeIn = false;
		PlayerLoop.Run(1.5f);
		Assert.Equal(1, PlayerLoop.unloadedAssets);
		ScreenController.fadeIn = true;
		PlayerLoop.Run(0.8f);
		Assert.Equal(1, PlayerLoop.unloadedAssets);
		PlayerLoop.Run(0.4f);
		Assert.Equal(2, PlayerLoop.unloadedAssets);
	}

	GUITexture title, hiddenTitle;
	GUIText caption;
	Renderer board, backdrop, sign;
	Material lit, unlit;

	/// <summary>
	/// Builds screen 1's fade with two title textures at opacity 0.4, the second marked noFadeIn,
	/// plus a caption at 0.8, a board material at 1, a backdrop that starts hidden and a sign that
	/// swaps materials. The parts are kept in fields for the fade tests.
	/// </summary>
	ScreenFade EpisodeMenuFade()
	{
		ScreenFade fade = Add<ScreenFade>("Episode Screen");
		fade.menuID = 1;
		title = Gui("Title", 240, 280);
		hiddenTitle = Gui("Title Glow", 240, 280);
		caption = Add<GUIText>("Caption");
		board = Add<Renderer>("Board");
		backdrop = Add<Renderer>("Backdrop");
		backdrop.enabled = false;
		sign = Add<Renderer>("Sign");
		lit = new Material();
		unlit = new Material();
		fade.theGuiObjects = new[] { new GUITextureSetup { theGuiTexture = title, opacity = 0.4f }, new GUITextureSetup { theGuiTexture = hiddenTitle, opacity = 0.4f, noFadeIn = true } };
		fade.theGuiTexts = new[] { new GUITextSetup { theGuiText = caption, opacity = 0.8f } };
		fade.theMaterials = new[] { new GUIMaterialSetup { theRenderer = board, opacity = 1 } };
		fade.hideRenderers = new[] { backdrop };
		fade.MaterialSwapping = new[] { new GUIMaterialSwapper { theRenderer = sign, activeMaterial = lit, deactivatedMaterial = unlit } };
		return fade;
	}

	[Fact]
	public void ScreenFadeBringsItsMenuInUpToEachElementsOpacity()
	{
		ScreenController.currentScreen = 1;
		ScreenFade fade = EpisodeMenuFade();
		// In the first frame on its screen the fade shows hidden renderers and swaps in the active
		// material.
		PlayerLoop.Frame(Step);
		Assert.True(backdrop.enabled);
		Assert.Same(lit, sign.sharedMaterial);
		PlayerLoop.Run(0.5f);
		// About 0.53 s in, every element shares one alpha between 0.2 and 0.3. This is below the
		// lowest opacity, 0.4, so none has reached its own limit yet.
		Assert.InRange(title.color.a, 0.2f, 0.3f);
		Assert.Equal(title.color.a, caption.material.color.a);
		Assert.Equal(title.color.a, board.sharedMaterial.color.a);
		PlayerLoop.Run(2f);
		// Once opacityCounter reaches 1, each element rests at its own opacity. The noFadeIn title
		// stays at 0.
		Assert.Equal(1f, fade.opacityCounter);
		Assert.Equal(0.4f, title.color.a);
		Assert.Equal(0f, hiddenTitle.color.a);
		Assert.Equal(0.8f, caption.material.color.a);
		Assert.Equal(1f, board.sharedMaterial.color.a);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ScreenFadeFadesOutForTheNextScreenThenHidesItsMenu()
	{
		ScreenController.currentScreen = 1;
		ScreenFade fade = EpisodeMenuFade();
		PlayerLoop.Run(2.5f);
		// Switching to screen 2 with fadeIn off starts the fade-out. After 1 s the counter is
		// about 0.5, the caption follows it, and the title stays at its own 0.4 because the
		// counter is still above that.
		ScreenController.currentScreen = 2;
		ScreenController.fadeIn = false;
		PlayerLoop.Run(1f);
		Assert.InRange(fade.opacityCounter, 0.45f, 0.55f);
		Assert.Equal(0.4f, title.color.a);
		Assert.Equal(fade.opacityCounter, caption.material.color.a);
		Assert.False(ScreenController.fadeIn);
		Assert.True(title.enabled);

		// By 2.2 s the fade has finished. The fade sets fadeIn back on, disables every element,
		// hides the backdrop again and puts back the deactivated material.
		PlayerLoop.Run(1.2f);
		Assert.True(ScreenController.fadeIn);
		Assert.True(caption.material.color.a <= 0.02f);
		Assert.False(title.enabled);
		Assert.False(caption.enabled);
		Assert.False(backdrop.enabled);
		Assert.Same(unlit, sign.sharedMaterial);
	}

	static EpisodeClass Episode(string name, int levels)
	{
		LevelsClass[] list = new LevelsClass[levels];
		// Level names are the episode name plus a 1-based number, such as "Roof 1" to "Roof 5".
		for (int i = 0; i < levels; i++) list[i] = Level(name + " " + (i + 1));
		return new EpisodeClass { episodeName = name, levels = list };
	}

	[Fact]
	public void LevelTextInfoNumbersTheLevelOnTheLevelScreen()
	{
		Add<Levels>("Levels").episodes = new[] { Episode("Bamboo", 3), Episode("Roof", 5) };
		ScreenController.currentScreen = 2;
		ScreenController.selectedEpisode = 1;
		// Episode 1 is Roof with 5 levels. Level index 3 is shown 1-based as "4 / 5" on both
		// texts, with the shadow black and the main text white.
		ScreenController.selectedLevel = 3;
		LevelTextInfo number = Add<LevelTextInfo>("Level Number");
		LevelTextInfo shadow = Add<LevelTextInfo>("Level Number Shadow");
		shadow.isShadow = true;
		PlayerLoop.Frame(Step);
		Assert.Equal("4 / 5", number.guiText.text);
		Assert.Equal("4 / 5", shadow.guiText.text);
		Assert.Equal(Color.black, shadow.guiText.material.color);
		Assert.Equal(Color.white, number.guiText.material.color);

		// Off the level screen the text is not updated, so the stale "4 / 5" remains even though
		// selectedLevel changed.
		ScreenController.currentScreen = 1;
		ScreenController.selectedLevel = 0;
		PlayerLoop.Frame(Step);
		Assert.Equal("4 / 5", number.guiText.text);
	}

	[Fact]
	public void LevelsUseTheSmallCoversOnAndroid()
	{
		ImmunityEngine.buildForAndroid = true;
		LevelsClass bamboo = Level("Bamboo"), dojo = Level("Dojo"), arena = Level("Dojo Arena");
		// On an Android build a non-empty legacy path replaces uiFilePath. Dojo's legacy path is
		// empty, so it keeps its normal cover.
		bamboo.uiFilePathLegacy = "Covers/Small/Bamboo";
		arena.uiFilePathLegacy = "Covers/Small/Dojo Arena";
		Levels android = Add<Levels>("Levels");
		android.episodes = new[] { new EpisodeClass { episodeName = "Bamboo", levels = new[] { bamboo, dojo } } };
		android.arenas = new[] { arena };
		PlayerLoop.Frame(Step);
		Assert.Equal("Covers/Small/Bamboo", bamboo.uiFilePath);
		Assert.Equal("Covers/Dojo", dojo.uiFilePath);
		Assert.Equal("Covers/Small/Dojo Arena", arena.uiFilePath);

		// Off Android the legacy path is ignored and the normal cover stays.
		ImmunityEngine.buildForAndroid = false;
		LevelsClass roof = Level("Roof");
		roof.uiFilePathLegacy = "Covers/Small/Roof";
		Add<Levels>("Levels HD").episodes = new[] { new EpisodeClass { episodeName = "Roof", levels = new[] { roof } } };
		PlayerLoop.Frame(Step);
		Assert.Equal("Covers/Roof", roof.uiFilePath);
	}

	[Fact]
	public void MenuOrSocialOpensTheSocialSetupOnlyTheFirstTime()
	{
		MenuOrSocial first = Add<MenuOrSocial>("Start");
		first.levelToLoad = "Main Menu";
		first.ifKeyDoesNotExist = "SOCIAL_SHOWN";
		first.loadThisLevelInstead = "Social Setup";
		// Without SOCIAL_SHOWN saved, the alternative level loads and the key is saved as "true".
		// A second instance then finds the key and loads the normal level.
		PlayerLoop.Frame(Step);
		Assert.Equal("Social Setup", PlayerLoop.loadedLevel);
		Assert.Equal("true", PlayerPrefs.GetString("SOCIAL_SHOWN"));

		MenuOrSocial again = Add<MenuOrSocial>("Start");
		again.levelToLoad = "Main Menu";
		again.ifKeyDoesNotExist = "SOCIAL_SHOWN";
		again.loadThisLevelInstead = "Social Setup";
		PlayerLoop.Frame(Step);
		Assert.Equal("Main Menu", PlayerLoop.loadedLevel);
	}

	// ---------------------------------------------------------------- episode select (screen 1)

	EpisodeList list;
	TouchEpisode one, two;

	/// <summary>
	/// Places a card at world x on the list with its own lock icon. At z 5, x ±1.5 shows at screen
	/// x 240 ± 1.5 × 55.4, about 157 and 323.
	/// </summary>
	TouchEpisode EpisodeCard(string name, int id, float x)
	{
		TouchEpisode card = Mesh<TouchEpisode>(name, x, 0);
		card.episodeID = id;
		card.lockIcon = new GameObject(name + " Lock");
		card.layerMask = 1;
		card.theSound = new AudioClip();
		return card;
	}

	// Episode 1 is at screen point (157, 160), episode 2 at (323, 160). The list scrolls between y -1 and 1;
	// scrolled to at or below 0 it picks episode 1, above it episode 2.
	void EpisodeScreen()
	{
		sfx = Sfx();
		MainCamera();
		Gui("Episode Next Button", 440, 40);
		Gui("Episode Back Button", 40, 40);
		list = Add<EpisodeList>("Episode List");
		// awayValue and closeValue are the list's x while off and on its screen. topScreen and
		// bottomScreen bound its y, and it starts at defaultScreen, -1.
		list.awayValue = 2;
		list.closeValue = 0;
		list.topScreen = 1;
		list.bottomScreen = -1;
		list.defaultScreen = -1;
		one = EpisodeCard("Episode 1", 1, -1.5f);
		two = EpisodeCard("Episode 2", 2, 1.5f);
		list.episode1 = one.gameObject;
		list.episode2 = two.gameObject;
	}

	[Fact]
	public void EpisodeListSlidesInOnItsScreenAndAwayOnOthers()
	{
		EpisodeScreen();
		ScreenController.currentScreen = 1;
		PlayerLoop.Frame(Step);
		// In the first frame the list has moved 2 × Step in from x 2 toward 0, at y -1. It reaches
		// 0 within 1.2 s and returns to 2 once another screen is current.
		Assert.Equal(new Vector3(2 - 2 * Step, -1, 0), list.transform.position);
		PlayerLoop.Run(1.2f);
		Assert.Equal(0f, list.transform.position.x);
		ScreenController.currentScreen = 2;
		PlayerLoop.Run(1.2f);
		Assert.Equal(2f, list.transform.position.x);
	}

	[Fact]
	public void EpisodeListScrollsByDragArrowsAndWheelWithinItsEnds()
	{
		EpisodeScreen();
		ScreenController.currentScreen = 1;
		PlayerLoop.Frame(Step);
		// Dragging 100 pixels up takes y from -1 to -0.3, which is 0.007 per pixel, and marks the
		// list as scrolling. A 1-pixel move clears that flag.
		PlayerLoop.Touches(PlayerLoop.Touch(0, 60, 200, TouchPhase.Began));
		PlayerLoop.Frame(Step);
		PlayerLoop.Touches(PlayerLoop.Touch(0, 60, 300, TouchPhase.Moved));
		PlayerLoop.Frame(Step);
		Assert.Equal(-0.3f, list.transform.position.y, 4);
		Assert.True(list.isScrolling);
		PlayerLoop.Touches(PlayerLoop.Touch(0, 60, 301, TouchPhase.Moved));
		PlayerLoop.Frame(Step);
		Assert.False(list.isScrolling);
		// A further 300 pixels would pass topScreen, so y is held at 1.
		PlayerLoop.Touches(PlayerLoop.Touch(0, 60, 601, TouchPhase.Moved));
		PlayerLoop.Frame(Step);
		Assert.Equal(1f, list.transform.position.y);

		PlayerLoop.Touches();
		// The vertical axis at 1 lowers y by 0.02 in one frame. A scroll-wheel value of 5 pushes
		// it past the bottom, where it is held at -1.
		PlayerLoop.Axis("Vertical", 1);
		PlayerLoop.Frame(Step);
		Assert.Equal(0.98f, list.transform.position.y, 4);
		PlayerLoop.Axis("Vertical", 0);
		PlayerLoop.Axis("Mouse ScrollWheel", 5);
		PlayerLoop.Frame(Step);
		Assert.Equal(-1f, list.transform.position.y);
	}

	[Fact]
	public void EpisodeListPicksTheEpisodeItIsScrolledTo()
	{
		EpisodeScreen();
		two.gameObject.AddComponent(typeof(AudioSource));
		two.remoteClip = new AudioClip();
		ScreenController.currentScreen = 1;
		ScreenController.selectedLevel = 2;
		PlayerLoop.Run(0.2f);
		// Sitting at the default position alone does not set an episode.
		Assert.Equal(0, ScreenController.selectedEpisode);
		// Scrolling to the second card's range selects episode 2, resets selectedLevel to 0 and
		// plays that card's remoteClip on its own audio source.
		PlayerLoop.Axis("Mouse ScrollWheel", -2);
		PlayerLoop.Frame(Step);
		PlayerLoop.Axis("Mouse ScrollWheel", 0);
		Assert.Equal(2, ScreenController.selectedEpisode);
		Assert.Equal(0, ScreenController.selectedLevel);
		Assert.Same(two.remoteClip, two.audio.clip);
		Assert.True(two.audio.isPlaying);

		// Off its own screen the list leaves a selection made elsewhere unchanged.
		ScreenController.currentScreen = 2;
		ScreenController.selectedEpisode = 1;
		PlayerLoop.Frame(Step);
		Assert.Equal(1, ScreenController.selectedEpisode);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void EpisodeClickPicksItAndASecondClickOpensItsLevels()
	{
		EpisodeScreen();
		// Episode 2 is locked, but its only unlock key is saved, so its lock icon goes away. It
		// still draws at 0.4 while unselected and episode 1 draws at 1.
		PlayerPrefs.SetInt("EPISODE_1_DONE", 1);
		two.episodeLocked = true;
		two.episodeUnlockKeys = new[] { "EPISODE_1_DONE" };
		ScreenController.currentScreen = 1;
		ScreenController.selectedEpisode = 1;
		ScreenController.selectedLevel = 3;
		PlayerLoop.Run(0.2f);
		Assert.Equal(1, ScreenController.selectedEpisode);
		Assert.Equal(1f, one.renderer.sharedMaterial.color.a);
		Assert.Equal(0.4f, two.renderer.sharedMaterial.color.a);
		Assert.False(two.lockIcon.active);

		// The first click selects episode 2, resets the level, brings it to full alpha and plays
		// its sound. A second click opens screen 2 and turns fadeIn off.
		PlayerLoop.Click(323, 160);
		PlayerLoop.Frame(Step);
		Assert.Equal(2, ScreenController.selectedEpisode);
		Assert.Equal(0, ScreenController.selectedLevel);
		Assert.Equal(1f, two.renderer.sharedMaterial.color.a);
		Assert.Same(two.theSound, sfx.clip);
		PlayerLoop.Click(323, 160);
		PlayerLoop.Frame(Step);
		Assert.Equal(2, ScreenController.currentScreen);
		Assert.False(ScreenController.fadeIn);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void EpisodeShortTapPicksItADoubleTapOpensItAndALongPressDoesNothing()
	{
		EpisodeScreen();
		ScreenController.currentScreen = 1;
		ScreenController.selectedEpisode = 1;
		PlayerLoop.Run(0.2f);
		// A touch held for 0.3 s before it ends counts as a long press and changes nothing.
		PlayerLoop.Touches(PlayerLoop.Touch(0, 323, 160, TouchPhase.Stationary));
		PlayerLoop.Run(0.3f);
		PlayerLoop.Touches(PlayerLoop.Touch(0, 323, 160, TouchPhase.Ended));
		PlayerLoop.Frame(Step);
		Assert.Equal(1, ScreenController.selectedEpisode);

		// A Began touch followed by an Ended touch on the next frame selects episode 2 and plays
		// its sound, without leaving screen 1.
		PlayerLoop.Touches(PlayerLoop.Touch(0, 323, 160, TouchPhase.Began));
		PlayerLoop.Frame(Step);
		PlayerLoop.Touches(PlayerLoop.Touch(0, 323, 160, TouchPhase.Ended));
		PlayerLoop.Frame(Step);
		Assert.Equal(2, ScreenController.selectedEpisode);
		Assert.Same(two.theSound, sfx.clip);
		Assert.Equal(1, ScreenController.currentScreen);

		PlayerLoop.Touches();
		PlayerLoop.Frame(Step);
		// A Began touch given a count of 2 opens the selected episode's level screen.
		PlayerLoop.Touches(PlayerLoop.Touch(0, 323, 160, TouchPhase.Began, 2));
		PlayerLoop.Frame(Step);
		Assert.Equal(2, ScreenController.currentScreen);
		Assert.Equal(2, ScreenController.selectedEpisode);
		Assert.False(ScreenController.fadeIn);
	}

	[Fact]
	public void LockedEpisodeStaysDimAndCannotBePicked()
	{
		EpisodeScreen();
		PlayerPrefs.SetInt("EPISODE_1_DONE", 1);
		two.episodeLocked = true;
		// SUMO_BEATEN is not saved, so episode 2 stays locked, shows its lock icon and logs which
		// key it could not find.
		two.episodeUnlockKeys = new[] { "EPISODE_1_DONE", "SUMO_BEATEN" };
		ScreenController.currentScreen = 1;
		ScreenController.selectedEpisode = 1;
		PlayerLoop.Run(0.2f);
		Assert.True(two.episodeLocked);
		Assert.True(two.lockIcon.active);
		Assert.False(one.lockIcon.active);
		Assert.Equal(0.4f, two.renderer.sharedMaterial.color.a);
		Assert.Contains("Level 'Episode 2' couldn't find key: SUMO_BEATEN", PlayerLoop.log);

		// Neither a click nor the wheel can select it. If selectedEpisode is set to it from
		// outside, it is reset to 0.
		PlayerLoop.Click(323, 160);
		PlayerLoop.Frame(Step);
		PlayerLoop.Axis("Mouse ScrollWheel", -2);
		PlayerLoop.Frame(Step);
		Assert.Equal(1, ScreenController.selectedEpisode);
		ScreenController.selectedEpisode = 2;
		PlayerLoop.Frame(Step);
		Assert.Equal(0, ScreenController.selectedEpisode);
	}

	// ---------------------------------------------------------------- buttons

	static GUITextureOptimization OptimizedButton()
	{
		// Every art path has a purchase-time counterpart under purchases, and the device settings
		// decide which of the three is loaded.
		GUITextureOptimization button = Add<GUITextureOptimization>("Play Button");
		button.filePath = "UI/Menu UI/Buttons/Play";
		button.filePathHD = "UI/Menu UI/Buttons/Play HD";
		button.filePathAndroid800x480 = "UI/Menu UI/Buttons/Play Android";
		button.purchases.filePath = "UI/Menu UI/Buttons/Wait";
		button.purchases.filePathHD = "UI/Menu UI/Buttons/Wait HD";
		button.purchases.filePathAndroid800x480 = "UI/Menu UI/Buttons/Wait Android";
		return button;
	}

	[Fact]
	public void OptimizedButtonLoadsTheArtForTheDeviceOnce()
	{
		// A HiRes device gets the HD art and a Legacy device the plain art. The first button keeps
		// its HD art after the device class changes, so the art is chosen only once.
		Texture2D hd = Art("UI/Menu UI/Buttons/Play HD"), legacy = Art("UI/Menu UI/Buttons/Play"), android = Art("UI/Menu UI/Buttons/Play Android");
		GUITextureOptimization hiRes = OptimizedButton();
		PlayerLoop.Frame(Step);
		Assert.Same(hd, hiRes.guiTexture.texture);

		ImmunityEngine.deviceClass = DeviceClass.Legacy;
		GUITextureOptimization old = OptimizedButton();
		PlayerLoop.Frame(Step);
		Assert.Same(legacy, old.guiTexture.texture);
		Assert.Same(hd, hiRes.guiTexture.texture);

		// On an Android build a 1024 × 600 device gets the Android art, while a 480 × 320 Android
		// device is expected to get no texture at all.
		ImmunityEngine.buildForAndroid = true;
		PlayerLoop.Device(RuntimePlatform.Android, "Galaxy Tab", 1024, 600);
		GUITextureOptimization tablet = OptimizedButton();
		PlayerLoop.Frame(Step);
		Assert.Same(android, tablet.guiTexture.texture);
		PlayerLoop.Device(RuntimePlatform.Android, "Small Phone", 480, 320);
		GUITextureOptimization phone = OptimizedButton();
		PlayerLoop.Frame(Step);
		Assert.Null(phone.guiTexture.texture);
	}

	[Fact]
	public void OptimizedButtonShowsThePurchaseArtWhileAPurchaseRuns()
	{
		Texture2D play = Art("UI/Menu UI/Buttons/Play HD"), wait = Art("UI/Menu UI/Buttons/Wait HD");
		GUITextureOptimization button = OptimizedButton();
		// With purchases active, the button shows the purchase art only while purchaseInProgress
		// is set and switches back when it clears.
		button.purchases.activate = true;
		PlayerLoop.Frame(Step);
		Assert.Same(play, button.guiTexture.texture);
		ImmunityEngine.purchaseInProgress = true;
		PlayerLoop.Frame(Step);
		Assert.Same(wait, button.guiTexture.texture);
		ImmunityEngine.purchaseInProgress = false;
		PlayerLoop.Frame(Step);
		Assert.Same(play, button.guiTexture.texture);
	}

	[Fact]
	public void OptimizedButtonStartsClearAndDropsItsArtWhenHidden()
	{
		Texture2D nothing = Art("UI/Menu UI/Buttons/Nothing");
		GUITextureOptimization button = OptimizedButton();
		// zeroOpacityAtStart makes the first frame clear. Once the texture is disabled, its art is
		// replaced by the "Nothing" texture.
		button.zeroOpacityAtStart = true;
		PlayerLoop.Frame(Step);
		Assert.Equal(0f, button.guiTexture.color.a);
		button.guiTexture.enabled = false;
		PlayerLoop.Frame(Step);
		Assert.Same(nothing, button.guiTexture.texture);
	}

	static MainMenuButton MenuButton(string name, float x, float y)
	{
		MainMenuButton button = Add<MainMenuButton>(name);
		Place(button.guiTexture, x, y, 100, 40);
		button.theSound = new AudioClip();
		return button;
	}

	[Fact]
	public void MenuButtonClickOpensItsScreenOnceTheMenuHasSettled()
	{
		MainCamera();
		AudioSource sound = Sfx();
		MainMenuButton arenas = MenuButton("Arenas Button", 240, 160);
		arenas.screenToLoad = 3;
		ScreenController.currentScreen = 1;
		// A click at 1.9 s is ignored. A click after 2.1 s opens screen 3, turns fadeIn off, plays
		// the sound and tints the button to 0.8 grey at alpha 0.5, and red returns to 0.5 after
		// 0.6 s.
		PlayerLoop.Run(1.9f);
		PlayerLoop.Click(240, 160);
		PlayerLoop.Frame(Step);
		Assert.Equal(1, ScreenController.currentScreen);

		PlayerLoop.Run(0.2f);
		PlayerLoop.Click(240, 160);
		PlayerLoop.Frame(Step);
		Assert.Equal(3, ScreenController.currentScreen);
		Assert.False(ScreenController.fadeIn);
		Assert.Same(arenas.theSound, sound.clip);
		Assert.Equal(new Color(0.8f, 0.8f, 0.8f, 0.5f), arenas.guiTexture.color);
		PlayerLoop.Run(0.6f);
		Assert.Equal(0.5f, arenas.guiTexture.color.r);

		// A click in the frame right after the screen is set back to 1 does not change the screen.
		ScreenController.currentScreen = 1;
		PlayerLoop.Click(240, 160);
		PlayerLoop.Frame(Step);
		Assert.Equal(1, ScreenController.currentScreen);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void MenuButtonQuitsOnARemoteHitAndLoadsItsLevelOnATouch()
	{
		MainCamera();
		Sfx();
		MainMenuButton quit = MenuButton("Quit Button", 240, 60);
		quit.quitGame = true;
		// The quit button is fully clear yet still quits on RemoteHit. A Began touch on the play
		// button loads its level.
		Alpha(quit.guiTexture, 0);
		MainMenuButton play = MenuButton("Play Button", 240, 160);
		play.loadThisLevel = "Bamboo Forest";
		PlayerLoop.Run(2.1f);
		quit.gameObject.SendMessage("RemoteHit", null);
		PlayerLoop.Frame(Step);
		Assert.True(PlayerLoop.quit);

		PlayerLoop.Touches(PlayerLoop.Touch(0, 240, 160, TouchPhase.Began));
		PlayerLoop.Frame(Step);
		Assert.Equal("Bamboo Forest", PlayerLoop.loadedLevel);
	}

	[Fact]
	public void MenuButtonIgnoresPressesWhileFaintPausedOrBuying()
	{
		MainCamera();
		Sfx();
		MainMenuButton play = MenuButton("Play Button", 240, 160);
		play.loadThisLevel = "Bamboo Forest";
		PlayerLoop.Run(2.1f);
		// Each press is blocked for a different reason: alpha 0.3, then the pause flag, then a
		// purchase in progress. None of them loads the level.
		Alpha(play.guiTexture, 0.3f);
		PlayerLoop.Click(240, 160);
		PlayerLoop.Frame(Step);
		Alpha(play.guiTexture, 0.5f);
		ImmunityEngine.pauseGame = true;
		PlayerLoop.Click(240, 160);
		PlayerLoop.Frame(Step);
		ImmunityEngine.pauseGame = false;
		ImmunityEngine.purchaseInProgress = true;
		PlayerLoop.Touches(PlayerLoop.Touch(0, 240, 160, TouchPhase.Began));
		PlayerLoop.Frame(Step);
		Assert.Equal("", PlayerLoop.loadedLevel);
	}

	// ---------------------------------------------------------------- social status, title ninja, notification

	[Fact]
	public void SocialStatusShowsTheStatusInThePlayersLanguage()
	{
		ImmunityEngine.language = "French";
		SocialStatus french = Add<SocialStatus>("Social Status");
		SocialTexts fr = french.localizations.french;
		// French is allowed, so both French lines are joined by " \n" and the text takes newFont
		// and its material.
		fr.allowThisLanguage = true;
		fr.twitterNotActive = " - Twitter n'est pas actif.";
		fr.facebookNotActive = " - Facebook n'est pas actif.";
		fr.newFont = new Font();
		PlayerLoop.Frame(Step);
		Assert.Equal(" - Twitter n'est pas actif. \n - Facebook n'est pas actif.", french.guiText.text);
		Assert.Same(fr.newFont, french.guiText.font);
		Assert.Same(fr.newFont.material, french.guiText.material);

		// German is not allowed here, so the English default text is shown exactly, trailing
		// spaces included, even though a German string was set.
		ImmunityEngine.language = "German";
		SocialStatus german = Add<SocialStatus>("Social Status");
		german.localizations.german.twitterNotActive = " - Twitter ist nicht aktiv.";
		PlayerLoop.Frame(Step);
		Assert.Equal(" - Twitter is NOT active.  \n - Facebook is NOT active. ", german.guiText.text);
	}

	[Fact]
	public void SocialStatusShiftsItsTextOnlyWhenOffsetsAreNotForAndroidOnly()
	{
		// On a 960 × 640 iPhone the hiResOffset is used, and on a 480 × 320 one the plain offset.
		// With the offsets left as Android-only, the text stays unshifted.
		PlayerLoop.Device(RuntimePlatform.IPhonePlayer, "iPhone3,1", 960, 640);
		SocialStatus retina = Add<SocialStatus>("Social Status");
		retina.localizations.english.androidOffsetsOnly = false;
		retina.localizations.english.offset = new Vector2(5, 5);
		retina.localizations.english.hiResOffset = new Vector2(10, 20);
		PlayerLoop.Run(0.1f);
		Assert.Equal(new Vector2(10, 20), retina.guiText.pixelOffset);

		PlayerLoop.Device(RuntimePlatform.IPhonePlayer, "iPhone1,2", 480, 320);
		SocialStatus small = Add<SocialStatus>("Social Status");
		small.localizations.english.androidOffsetsOnly = false;
		small.localizations.english.offset = new Vector2(5, 5);
		SocialStatus android = Add<SocialStatus>("Social Status");
		android.localizations.english.offset = new Vector2(5, 5);
		PlayerLoop.Run(0.1f);
		Assert.Equal(new Vector2(5, 5), small.guiText.pixelOffset);
		Assert.Equal(Vector2.zero, android.guiText.pixelOffset);
	}

	static string Playing(Animation anim)
	{
		// Names the first animation state at full weight, or null if none is at full weight.
		foreach (AnimationState state in anim) if (state.weight == 1) return state.name;
		return null;
	}

	TouchNinjaGuy NinjaGuy()
	{
		MainCamera();
		Sfx();
		GameObject stand = new GameObject("Ninja Guy");
		// The ninja hangs under a stand at z 5 turned to 300 degrees, so the test can read the
		// stand's turn. It has one hit sound and one taunt path.
		stand.transform.position = new Vector3(0, 0, 5);
		stand.transform.eulerAngles = new Vector3(0, 300, 0);
		TouchNinjaGuy ninja = Add<TouchNinjaGuy>("Ninja");
		ninja.transform.parent = stand.transform;
		ninja.transform.localPosition = Vector3.zero;
		ninja.gameObject.AddComponent(typeof(Collider));
		ninja.hitSounds = new[] { new AudioClip() };
		ninja.ninjaTaunts = new[] { "Audio/Speech/NinjaGuy/Taunt" };
		ninja.animation.Play("Idle 01");
		return ninja;
	}

	[Fact]
	public void TitleNinjaTakesAHitWhenTouchedThenGoesBackToIdle()
	{
		TouchNinjaGuy ninja = NinjaGuy();
		ninja.ignoreIfThisGUIwasTouched = Gui("Options Button", 440, 40);
		// Neither state is at full weight before the touch, so the check afterwards shows that the
		// touch itself set a hit state.
		ninja.animation["Idle 01"].weight = 0.7f;
		ninja.animation["Hit 1"].weight = 0.3f;
		PlayerLoop.Frame(Step);
		PlayerLoop.Touches(PlayerLoop.Touch(0, 240, 160, TouchPhase.Began));
		PlayerLoop.Frame(Step);
		PlayerLoop.Touches();
		Assert.Contains(Playing(ninja.animation), new[] { "Hit 1", "Hit 2" });
		// A hit plays the hit sound at pitch 1.2, and after 1.5 s the ninja is back at idle.
		Assert.Same(ninja.hitSounds[0], ninja.audio.clip);
		Assert.Equal(1.2f, ninja.audio.pitch);
		Assert.True(ninja.audio.isPlaying);
		PlayerLoop.Run(1.5f);
		Assert.Equal("Idle 01", Playing(ninja.animation));

		// A touch made while screen 1 is current, and a click on the ignored GUI texture, must
		// both leave the ninja idle.
		ScreenController.currentScreen = 1;
		PlayerLoop.Touches(PlayerLoop.Touch(0, 240, 160, TouchPhase.Began));
		PlayerLoop.Frame(Step);
		ScreenController.currentScreen = 0;
		ninja.ignoreIfThisGUIwasTouched = Gui("Big Button", 240, 160);
		PlayerLoop.Frame(Step);
		PlayerLoop.Touches();
		PlayerLoop.Click(240, 160);
		PlayerLoop.Frame(Step);
		Assert.Equal("Idle 01", Playing(ninja.animation));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void TitleNinjaTauntsOnTheFourthTouchLookingAtThePlayerUntilTheTauntEnds()
	{
		AudioClip taunt = new AudioClip();
		PlayerLoop.Resource("Audio/Speech/NinjaGuy/Taunt", taunt);
		TouchNinjaGuy ninja = NinjaGuy();
		PlayerLoop.Frame(Step);
		// Three hits, each followed by 1.5 s, leave the ninja idle. The fourth touch starts a
		// talking state with the taunt clip loaded from its path.
		for (int hit = 0; hit < 3; hit++)
		{
			PlayerLoop.Click(240, 160);
			PlayerLoop.Run(1.5f);
		}
		Assert.Equal("Idle 01", Playing(ninja.animation));
		PlayerLoop.Click(240, 160);
		PlayerLoop.Frame(Step);
		Assert.Contains(Playing(ninja.animation), new[] { "Talking", "Talking 2" });
		Assert.Same(taunt, ninja.audio.clip);
		PlayerLoop.Run(0.5f);
		Assert.Contains(Playing(ninja.animation), new[] { "Talking", "Talking 2" });
		// During the taunt the stand turns from 300 to between 334 and 337.4 degrees in half a
		// second.
		Assert.InRange(ninja.transform.parent.eulerAngles.y, 334f, 337.4f);

		// Stopping the audio ends the taunt. The ninja goes back to idle, the stand turns back to
		// about 300, and the next touch is a hit again.
		ninja.audio.Stop();
		PlayerLoop.Frame(Step);
		Assert.Equal("Idle 01", Playing(ninja.animation));
		PlayerLoop.Run(0.5f);
		Assert.InRange(ninja.transform.parent.eulerAngles.y, 298f, 300.1f);
		PlayerLoop.Click(240, 160);
		PlayerLoop.Frame(Step);
		Assert.Contains(Playing(ninja.animation), new[] { "Hit 1", "Hit 2" });
	}

	[Fact]
	public void TitleNinjaTauntEndsWithItsClip()
	{
		// The taunt clip is 2 s long. Still talking 1.5 s after the fourth touch but idle at 2.5 s
		// shows that the taunt ends with its clip.
		PlayerLoop.Resource("Audio/Speech/NinjaGuy/Taunt", PlayerLoop.Clip(2));
		TouchNinjaGuy ninja = NinjaGuy();
		PlayerLoop.Frame(Step);
		for (int hit = 0; hit < 4; hit++)
		{
			PlayerLoop.Click(240, 160);
			PlayerLoop.Run(1.5f);
		}
		Assert.Contains(Playing(ninja.animation), new[] { "Talking", "Talking 2" });
		PlayerLoop.Run(1f);
		Assert.Equal("Idle 01", Playing(ninja.animation));
	}

	Notification UnlockNotification()
	{
		Engine();
		Notification note = Add<Notification>("Unlock Notification");
		note.gameObject.AddComponent(typeof(GUITexture));
		((AudioSource)note.gameObject.AddComponent(typeof(AudioSource))).clip = new AudioClip();
		note.theText = Add<GUIText>("Notification Text");
		return note;
	}

	[Fact]
	public void NotificationFadesInHoldsThenFadesOutAndGoes()
	{
		Notification note = UnlockNotification();
		note.theStringLineA = "Roof Arena unlocked!";
		GUITexture card = note.guiTexture;
		ImmunityEngine engine = (ImmunityEngine)GameObject.Find("Engine").GetComponent(typeof(ImmunityEngine));
		// The pause flag is set here so the test can see the notification clear it.
		ImmunityEngine.pauseGame = true;
		// For the first second nothing shows: the card is clear, the text is grey 0.4 with alpha 0
		// and no sound plays.
		PlayerLoop.Run(1f);
		Assert.Equal(0f, card.color.a);
		Assert.Equal(new Color(0.4f, 0.4f, 0.4f, 0), note.theText.material.color);
		Assert.False(note.audio.isPlaying);

		// By 2.3 s the sound plays, the pause is cleared, the engine marks a notification active,
		// the card sits at 0.5 and the text at full alpha.
		PlayerLoop.Run(1.3f);
		Assert.True(note.audio.isPlaying);
		Assert.False(ImmunityEngine.pauseGame);
		Assert.True(engine.notifications.isActive);
		Assert.Equal(0.5f, card.color.a);
		Assert.Equal(1f, note.theText.material.color.a);
		Assert.Equal("Roof Arena unlocked!", note.theText.text);
		// The card still holds 0.5 at 3.8 s. By 6.3 s the object is gone and the engine's flag is
		// cleared.
		PlayerLoop.Run(1.5f);
		Assert.Equal(0.5f, card.color.a);
		PlayerLoop.Run(2.5f);
		Assert.Null(GameObject.Find("Unlock Notification"));
		Assert.False(engine.notifications.isActive);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void NotificationPutsEachOfSeveralLinesOnItsOwnLine()
	{
		Notification note = UnlockNotification();
		note.theStringLineA = "Episode 2 unlocked!";
		note.theStringLineB = "The Roof awaits.";
		PlayerLoop.Frame(Step);
		// Each set line is followed by a newline, and a trailing blank line follows them.
		Assert.Equal("Episode 2 unlocked!\nThe Roof awaits.\n\n", note.theText.text);
	}
}
