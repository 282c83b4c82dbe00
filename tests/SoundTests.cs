/*
 * Covers four things: the soundtrack manager's choice of track, the custom-music toggle, the pause
 * menu, and the global sound-effect player. For the pause menu it checks input, muting, cursor and
 * level loading. Tests build the scene with Music and PauseMenu and feed keys, buttons, axes,
 * clicks and touches through PlayerLoop. They then check which track plays, the ImmunityEngine
 * pause flags, Time.timeScale and the loaded level. Keyboard and mouse pause tests first run about
 * 3.5 s, while the touch tests pause on their first frame.
 */
using UnityEngine;
using Xunit;

public class SoundTests : Host
{
	/// <summary>
	/// xUnit builds a new instance for each test, but the ImmunityEngine, ScreenController and
	/// SoundTrack statics carry over. The constructor therefore resets them: unpaused, desktop
	/// build, normal speed, English, faded in, custom music off.
	/// </summary>
	public SoundTests()
	{
		ImmunityEngine.pauseGame = false;
		ImmunityEngine.pauseScreenVisible = false;
		ImmunityEngine.buildForDesktops = true;
		ImmunityEngine.originalRuntimeSpeed = 1;
		ImmunityEngine.language = "English";
		ScreenController.fadeIn = true;
		SoundTrack.ToggleCustomMusic(false);
	}

	// The "SoundTrack Manager" with its four tracks, each at its own volume.
	static SoundTrack Music()
	{
		SoundTrack music = Add<SoundTrack>("SoundTrack Manager");
		music.idleMusic = Track("Idle Music", 0.8f);
		music.battleMusic = Track("Battle Music", 0.9f);
		music.dialogMusic = Track("Dialog Music", 0.5f);
		music.customMusic = Track("Custom Music", 0.7f);
		return music;
	}

	static AudioSource Track(string name, float volume)
	{
		AudioSource track = Add<AudioSource>(name);
		track.clip = new AudioClip();
		track.volume = volume;
		return track;
	}

	/// <summary>
	/// Returns the one track that is playing, or null if none is, and fails the test if two tracks
	/// play at once.
	/// </summary>
	static AudioSource Playing(SoundTrack music)
	{
		AudioSource playing = null;
		foreach (AudioSource track in new[] { music.idleMusic, music.battleMusic, music.dialogMusic, music.customMusic })
			if (track.isPlaying) { Assert.Null(playing); playing = track; }
		return playing;
	}

	[Fact]
	public void SoundTrackPlaysIdleBattleOrDialogMusicAtItsOwnVolume()
	{
		SoundTrack music = Music();
		UI_Controller ui = Add<UI_Controller>("The UI");
		ui.enabled = false;
		PlayerLoop.Frame(0.1f);
		Assert.Same(music.idleMusic, Playing(music));
		Assert.Equal(0.8f, music.idleMusic.volume);

		// An object tagged Enemy is expected to switch to battle music on the next frame.
		// speechActive then takes priority over battle, and once both are gone idle music returns
		// within 0.2 s.
		GameObject hog = new GameObject("Hog") { tag = "Enemy" };
		PlayerLoop.Frame(0.1f);
		Assert.Same(music.battleMusic, Playing(music));
		ui.speechActive = true;
		PlayerLoop.Frame(0.1f);
		Assert.Same(music.dialogMusic, Playing(music));
		Assert.Equal(0.5f, music.dialogMusic.volume);
		ui.speechActive = false;
		Object.Destroy(hog);
		PlayerLoop.Run(0.2f, 0.1f);
		Assert.Same(music.idleMusic, Playing(music));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void CustomMusicToggleSwitchesThePlayersOwnMusicOnAndOff()
	{
		SoundTrack music = Music();
		new GameObject("Hog") { tag = "Enemy" };
		// The toggle is expected to log its setting, remove its own object, and switch to the
		// custom track even with an enemy present. A second toggle, with toggleCustomMusic left
		// false, returns to battle music.
		Add<CustomMusicToggle>("Custom Music On").toggleCustomMusic = true;
		PlayerLoop.Run(0.2f, 0.1f);
		Assert.Contains("Custom Music On: turning custom music to True", PlayerLoop.log);
		Assert.Null(GameObject.Find("Custom Music On"));
		Assert.Same(music.customMusic, Playing(music));
		Assert.Equal(0.7f, music.customMusic.volume);

		Add<CustomMusicToggle>("Custom Music Off");
		PlayerLoop.Run(0.2f, 0.1f);
		Assert.Null(GameObject.Find("Custom Music Off"));
		Assert.Same(music.battleMusic, Playing(music));
		Assert.Empty(PlayerLoop.errors);
	}

	// The level's pause object: the pause update script, the pause menu (off until paused) and the cursor hider,
	// with the pause button in the top right corner.
	static PauseMenuScript PauseMenu()
	{
		GameObject pause = new GameObject("Pause");
		PauseUpdateScript update = (PauseUpdateScript)pause.AddComponent(typeof(PauseUpdateScript));
		PauseMenuScript menu = (PauseMenuScript)pause.AddComponent(typeof(PauseMenuScript));
		menu.enabled = false;
		PauseMenutexts english = menu.localizations.english;
		english.resume = "Resume";
		english.restart = "Restart";
		english.mainMenu = "Main Menu";
		english.restartThisLevel = "Restart this level?";
		english.backToMainMenu = "Back to the main menu?";
		english.no = "No";
		english.yes = "Yes";
		pause.AddComponent(typeof(HideCursorScript));
		// The position is in viewport units and the inset in pixels. On a 480x320 screen the
		// button covers x 432 to 464 and y 288 to 320; on 1024x768 it covers x 921.6 to 953.6 and
		// y 691.2 to 723.2. The touch at (440,300) and the click at (930,700) land inside.
		update.pauseGui = Add<GUITexture>("Pause Button");
		update.pauseGui.transform.position = new Vector3(0.9f, 0.9f, 0);
		update.pauseGui.pixelInset = new Rect(0, 0, 32, 32);
		return menu;
	}

	[Fact]
	public void PauseMenuMutesTheMusicAndShowsTheCursorUntilResumed()
	{
		SoundTrack music = Music();
		PauseMenuScript menu = PauseMenu();
		HideCursorScript hider = (HideCursorScript)menu.GetComponent(typeof(HideCursorScript));
		// Escape held through the first second is expected not to pause. After release and 2.5 s
		// more, a fresh press opens the menu, disables the cursor hider, sets timeScale to 0 and
		// mutes all four tracks.
		PlayerLoop.Key("escape", true);
		PlayerLoop.Run(1f);
		Assert.False(menu.enabled);
		Assert.False(Screen.showCursor);
		PlayerLoop.Key("escape", false);
		PlayerLoop.Run(2.5f);
		PlayerLoop.Key("escape", true);
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Key("escape", false);
		Assert.True(menu.enabled && !hider.enabled);
		Assert.True(ImmunityEngine.pauseGame && ImmunityEngine.pauseScreenVisible);
		Assert.Equal(0, Time.timeScale);
		foreach (AudioSource track in new[] { music.idleMusic, music.battleMusic, music.dialogMusic, music.customMusic }) Assert.Equal(0, track.volume);
		// The cursor is expected to show within a second of pausing, and idle volume stays 0 while
		// paused.
		PlayerLoop.Run(1f);
		Assert.True(Screen.showCursor);
		Assert.Contains("Resume", PlayerLoop.shown);
		Assert.Equal(0, music.idleMusic.volume);

		// (300,70) hits Resume. The menu closes and timeScale returns to 1 on that frame, but
		// pauseGame clears and the cursor hides only on the next frame, when idle music resumes at
		// 0.8.
		PlayerLoop.Click(300, 70);
		PlayerLoop.Frame(1 / 30f);
		Assert.False(menu.enabled);
		Assert.True(hider.enabled);
		Assert.False(ImmunityEngine.pauseScreenVisible);
		Assert.Equal(1, Time.timeScale);
		PlayerLoop.Frame(1 / 30f);
		Assert.False(ImmunityEngine.pauseGame);
		Assert.False(Screen.showCursor);
		Assert.Same(music.idleMusic, Playing(music));
		Assert.Equal(0.8f, music.idleMusic.volume);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void PauseMenuByKeyboardRestartsTheLevelOnceConfirmed()
	{
		Application.LoadLevel("Dojo");
		PlayerLoop.Frame(0);
		PauseMenuScript menu = PauseMenu();
		((PauseUpdateScript)menu.GetComponent(typeof(PauseUpdateScript))).pauseGui = null;
		// With pauseGui cleared, the test opens the menu through the "Pause" button input instead.
		PlayerLoop.Run(3.5f);
		PlayerLoop.Click(440, 300);
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Button("Pause", true);
		PlayerLoop.Button("Pause", false);
		PlayerLoop.Frame(1 / 30f);
		Assert.True(menu.enabled);

		// One step down on Vertical moves from Resume to Restart, and Fire1 opens its
		// confirmation. A second down and Fire1 confirms: the current level "Dojo" reloads, the
		// Pause object is destroyed, and the pause flags and cursor are cleared.
		PlayerLoop.Axis("Vertical", -1);
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Run(0.3f);
		PlayerLoop.Button("Fire1", true);
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Button("Fire1", false);
		PlayerLoop.Frame(1 / 30f);
		Assert.Contains("Restart this level?", PlayerLoop.shown);
		Assert.True(menu.enabled);

		PlayerLoop.Run(0.6f);
		PlayerLoop.Axis("Vertical", -1);
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Run(0.3f);
		PlayerLoop.Button("Fire1", true);
		PlayerLoop.Frame(1 / 30f);
		Assert.Equal("Dojo", PlayerLoop.loadedLevel);
		Assert.Null(GameObject.Find("Pause"));
		Assert.False(ImmunityEngine.pauseGame || ImmunityEngine.pauseScreenVisible || Screen.showCursor);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void PauseMenuMainMenuButtonAsksFirstThenLoadsTheMainMenu()
	{
		// On a 1024x768 desktop with the high-resolution skin, (700,188) is the Main Menu button
		// and (700,298) an answer that closes the question. Clicking (700,188) again while the
		// question shows confirms it and loads "Main Menu".
		PlayerLoop.Device(RuntimePlatform.OSXPlayer, "Desktop", 1024, 768);
		PauseMenuScript menu = PauseMenu();
		menu.hiResSkin = new GUISkin();
		PlayerLoop.Run(3.5f);
		PlayerLoop.Click(930, 700);
		PlayerLoop.Frame(1 / 30f);
		Assert.True(menu.enabled);

		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Click(700, 188);
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Frame(1 / 30f);
		Assert.Contains("Back to the main menu?", PlayerLoop.shown);
		PlayerLoop.Click(700, 298);
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Frame(1 / 30f);
		Assert.DoesNotContain("Back to the main menu?", PlayerLoop.shown);
		Assert.True(menu.enabled);

		PlayerLoop.Click(700, 188);
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Click(700, 188);
		PlayerLoop.Frame(1 / 30f);
		Assert.Equal("Main Menu", PlayerLoop.loadedLevel);
		Assert.False(ImmunityEngine.pauseGame || ImmunityEngine.pauseScreenVisible || Screen.showCursor);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void TouchingThePauseButtonPausesAtOnceAndItLightsUpAfterwards()
	{
		PauseMenuScript menu = PauseMenu();
		GUITexture button = GameObject.Find("Pause Button").guiTexture;
		// A touch on the pause button is expected to pause within that same frame.
		PlayerLoop.Touches(PlayerLoop.Touch(0, 440, 300, TouchPhase.Began));
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Touches();
		Assert.True(menu.enabled);
		Assert.True(ImmunityEngine.pauseScreenVisible);

		// A Pause press 0.2 s after pausing is expected to be ignored, while one about 1.7 s after
		// pausing resumes the game.
		PlayerLoop.Run(0.2f);
		PlayerLoop.Button("Pause", true);
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Button("Pause", false);
		Assert.True(menu.enabled);
		PlayerLoop.Run(1.5f);
		PlayerLoop.Button("Pause", true);
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Button("Pause", false);
		Assert.False(menu.enabled);
		// One frame after resuming, the button's red channel reads 0.8, and 0.3 s later it reads
		// 0.5.
		PlayerLoop.Frame(1 / 30f);
		Assert.Equal(0.8f, button.color.r);
		PlayerLoop.Run(0.3f);
		Assert.Equal(0.5f, button.color.r);
		Assert.False(menu.enabled);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void PauseMenuOnAnIPhoneResumesAtATouchOfResume()
	{
		// On a touch build, resuming is expected to restore originalRuntimeSpeed (here 0.95)
		// rather than 1.
		ImmunityEngine.buildForDesktops = false;
		ImmunityEngine.originalRuntimeSpeed = 0.95f;
		PlayerLoop.Device(RuntimePlatform.IPhonePlayer, "iPhone3GS", 480, 320);
		PauseMenuScript menu = PauseMenu();
		PlayerLoop.Touches(PlayerLoop.Touch(0, 440, 300, TouchPhase.Began));
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Touches();
		PlayerLoop.Run(0.5f);
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("Resume", PlayerLoop.shown);
		PlayerLoop.Touches(PlayerLoop.Touch(1, 300, 70, TouchPhase.Began));
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Touches();
		PlayerLoop.Frame(1 / 30f);
		Assert.Equal(0.95f, Time.timeScale);
		Assert.False(menu.enabled || ImmunityEngine.pauseGame || ImmunityEngine.pauseScreenVisible);
		Assert.Empty(PlayerLoop.errors);
	}

	[Theory]
	[InlineData("Chinese", "继续")]
	[InlineData("Japanese", "再開")]
	public void PauseMenuTextsAndSkinFollowTheLanguage(string language, string resume)
	{
		// With the language's texts allowed, its resume text is expected to replace "Resume", and
		// its guiLowRes skin to become GUI.skin at this screen size.
		ImmunityEngine.language = language;
		PauseMenuScript menu = PauseMenu();
		PauseMenutexts texts = language == "Chinese" ? menu.localizations.chinese : menu.localizations.japanese;
		texts.allowThisLanguage = true;
		texts.resume = resume;
		texts.guiLowRes = new GUISkin();
		PlayerLoop.Run(3.5f);
		PlayerLoop.Key("escape", true);
		PlayerLoop.Frame(1 / 30f);
		PlayerLoop.Key("escape", false);
		PlayerLoop.Frame(1 / 30f);
		Assert.Contains(resume, PlayerLoop.shown);
		Assert.DoesNotContain("Resume", PlayerLoop.shown);
		Assert.Same(texts.guiLowRes, GUI.skin);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void GlobalHitPlaysOneOfItsThreeHitsAtItsVolume()
	{
		GlobalAudioSFX sfx = Add<GlobalAudioSFX>("SFX");
		AudioClip[] hits = { new AudioClip(), new AudioClip(), new AudioClip() };
		sfx.audioHit1 = hits[0];
		sfx.audioHit2 = hits[1];
		sfx.audioHit3 = hits[2];
		sfx.hitPlayVolume = 0.6f;
		PlayerLoop.Frame(0.1f);
		// After the first frame audioHit1 is expected to read null, yet HitPlay still plays all
		// three clips at hitPlayVolume. If each call picked uniformly at random, the chance that
		// 30 calls miss one of the three would be at most 3 × (2/3)^30, about 1.6 in 100,000.
		Assert.Null(sfx.audioHit1);
		System.Collections.Generic.HashSet<AudioClip> heard = new System.Collections.Generic.HashSet<AudioClip>();
		for (int i = 0; i < 30; i++)
		{
			GlobalAudioSFX.HitPlay();
			Assert.True(sfx.audio.isPlaying);
			Assert.Equal(0.6f, sfx.audio.volume);
			heard.Add(sfx.audio.clip);
		}
		Assert.True(heard.SetEquals(hits));
	}

	[Fact]
	public void GlobalSoundStopsWhileTheGameIsPaused()
	{
		GlobalAudioSFX sfx = Add<GlobalAudioSFX>("SFX");
		PlayerLoop.Frame(0.1f);
		GlobalAudioSFX.playSound(new AudioClip(), 0.9f);
		PlayerLoop.Frame(0.1f);
		Assert.True(sfx.audio.isPlaying);
		// Setting pauseGame is expected to stop the playing effect on the next frame.
		ImmunityEngine.pauseGame = true;
		PlayerLoop.Frame(0.1f);
		Assert.False(sfx.audio.isPlaying);
	}
}
