/*
 * Drives the end-of-level, arena-end, intro-movie, fade and remote-touch components through
 * simulated frames. It then checks what they write to PlayerPrefs, which level they load, and what
 * they log or show. Each test adds its components with Add, advances time with PlayerLoop.Frame or
 * Run, and reads PlayerPrefs or PlayerLoop's loadedLevel, log, shown and errors. Several tests
 * write a PlayerPrefs key first so that the next component takes a different branch.
 */
using UnityEngine;
using Xunit;

public class MenusTests : Host
{
	/// <summary>
	/// Builds one key entry. The defaults -1, -1 and "" are what a field holds when the caller
	/// leaves it unset, and the first test relies on them to show which value wins.
	/// </summary>
	static PlayerPrefs_Class Pref(string name, int i = -1, float f = -1, string s = "")
	{
		return new PlayerPrefs_Class { nameOfKey = name, intValueOfKey = i, floatValueOfKey = f, stringValueOfKey = s };
	}

	[Fact]
	public void ModifyPlayerPrefsWritesItsKeysReplacingOldOnes()
	{
		PlayerPrefs.SetString("EPISODE_2_UNLOCKED", "old");
		PlayerPrefs.SetInt("HINT_SEEN", 1);
		ModifyPlayerPrefs mod = Add<ModifyPlayerPrefs>("End Of Level");
		// The first entry sets both an int and a string, and the int 1 is expected to replace the
		// stored "old". HINT_SEEN, with every value left at its default, is expected to be
		// deleted, and the nameless entry writes nothing.
		mod.setTheseKeys = new[] { Pref("EPISODE_2_UNLOCKED", i: 1, s: "ignored"), Pref("BEST_TIME", f: 12.5f), Pref("LAST_LEVEL", s: "Level 3"), Pref("HINT_SEEN"), Pref("", i: 5) };
		PlayerLoop.Frame(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("EPISODE_2_UNLOCKED"));
		Assert.Equal(12.5f, PlayerPrefs.GetFloat("BEST_TIME"));
		Assert.Equal("Level 3", PlayerPrefs.GetString("LAST_LEVEL"));
		Assert.False(PlayerPrefs.HasKey("HINT_SEEN"));
		Assert.False(PlayerPrefs.HasKey(""));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ModifyPlayerPrefsSetsWhereTheMainMenuReopens()
	{
		ModifyPlayerPrefs mod = Add<ModifyPlayerPrefs>("End Of Level");
		mod.setupMainMenu = new AutoScreen { showLevelAtMenu = true, episode = 2, level = 4, screen = 1 };
		PlayerLoop.Frame(0.1f);
		Assert.Equal(2, PlayerPrefs.GetInt("AUTO_MAINMENU_EPISODE"));
		Assert.Equal(4, PlayerPrefs.GetInt("AUTO_MAINMENU_LEVEL"));
		Assert.Equal(1, PlayerPrefs.GetInt("AUTO_MAINMENU_SCREEN"));
	}

	[Fact]
	public void ModifyPlayerPrefsLeavesAMenuNotificationOnlyTheFirstTime()
	{
		PlayerPrefs.SetString("AUTO_MAINMENU_NOTIFICATION", "old news");
		ModifyPlayerPrefs first = Add<ModifyPlayerPrefs>("End Of Level");
		// The first component sets EPISODE_2_UNLOCKED while that key is still unset, and its
		// notification text is expected to overwrite "old news".
		first.setTheseKeys = new[] { Pref("EPISODE_2_UNLOCKED", i: 1) };
		first.setupMenuNotification = new SetMainMenuNotification { showNotification = true, theText = "Episode 2 unlocked!" };
		PlayerLoop.Frame(0.1f);
		Assert.Equal("Episode 2 unlocked!", PlayerPrefs.GetString("AUTO_MAINMENU_NOTIFICATION"));

		PlayerPrefs.DeleteKey("AUTO_MAINMENU_NOTIFICATION");
		// The second component sets the same key to the 1 it already holds, and this time the test
		// expects no notification to be written.
		ModifyPlayerPrefs again = Add<ModifyPlayerPrefs>("End Of Level");
		again.setTheseKeys = new[] { Pref("EPISODE_2_UNLOCKED", i: 1) };
		again.setupMenuNotification = new SetMainMenuNotification { showNotification = true, theText = "Episode 2 unlocked!" };
		PlayerLoop.Frame(0.1f);
		Assert.False(PlayerPrefs.HasKey("AUTO_MAINMENU_NOTIFICATION"));
	}

	[Fact]
	public void ModifyPlayerPrefsLeavesASocialPostNamingTheLevelUnlessExcepted()
	{
		// The post names the loaded level, so "Bamboo Forest" is loaded and a frame is run before
		// the component is added.
		Application.LoadLevel("Bamboo Forest");
		PlayerLoop.Frame(0.1f);
		ModifyPlayerPrefs mod = Add<ModifyPlayerPrefs>("End Of Level");
		mod.social = new setSocialNetworkingActions { postToSocialNetworks = true };
		PlayerLoop.Frame(0.1f);
		Assert.Equal("I have just completed Bamboo Forest on NinjaGuy!", PlayerPrefs.GetString("SOCIAL_POST"));

		// Once the exception key exists, the SOCIAL_POST written just above is expected to be gone
		// after the next frame.
		PlayerPrefs.SetInt("POSTED_ONCE", 1);
		ModifyPlayerPrefs excepted = Add<ModifyPlayerPrefs>("End Of Level");
		excepted.social = new setSocialNetworkingActions { postToSocialNetworks = true, exceptionKey = "POSTED_ONCE" };
		PlayerLoop.Frame(0.1f);
		Assert.False(PlayerPrefs.HasKey("SOCIAL_POST"));
	}

	[Fact]
	public void ModifyPlayerPrefsGoesToTheNextLevelOrTheDesktopOverride()
	{
		Add<ModifyPlayerPrefs>("End Of Level").changeLevelOnEnd = "Main Menu";
		PlayerLoop.Frame(0.1f);
		Assert.Equal("Main Menu", PlayerLoop.loadedLevel);

		// The desktop override is expected to win only while buildForDesktops is true. With it
		// false, changeLevelOnEnd ("Level 2") is loaded instead.
		ImmunityEngine.buildForDesktops = false;
		ModifyPlayerPrefs mobile = Add<ModifyPlayerPrefs>("End Of Level");
		mobile.changeLevelOnEndDesktopOverride = "Desktop Menu";
		mobile.changeLevelOnEnd = "Level 2";
		PlayerLoop.Frame(0.1f);
		Assert.Equal("Level 2", PlayerLoop.loadedLevel);

		ImmunityEngine.buildForDesktops = true;
		ModifyPlayerPrefs both = Add<ModifyPlayerPrefs>("End Of Level");
		both.changeLevelOnEndDesktopOverride = "Desktop Menu";
		both.changeLevelOnEnd = "Main Menu";
		PlayerLoop.Frame(0.1f);
		Assert.Equal("Desktop Menu", PlayerLoop.loadedLevel);
	}

	[Fact]
	public void ArenaModifyPlayerPrefsWritesItsKeys()
	{
		PlayerPrefs.SetString("ARENA_2_UNLOCKED", "old");
		ArenaModifyPlayerPrefs mod = Add<ArenaModifyPlayerPrefs>("Arena End");
		mod.setTheseKeys = new[] { Pref("ARENA_2_UNLOCKED", i: 1), Pref("ARENA_1_TIME", f: 40.5f), Pref("ARENA_LAST", s: "Dojo") };
		PlayerLoop.Frame(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("ARENA_2_UNLOCKED"));
		Assert.Equal(40.5f, PlayerPrefs.GetFloat("ARENA_1_TIME"));
		Assert.Equal("Dojo", PlayerPrefs.GetString("ARENA_LAST"));
		// Without AUTO_MAINMENU_ARENA set, the arena component is expected to leave
		// AUTO_MAINMENU_SCREEN untouched.
		Assert.False(PlayerPrefs.HasKey("AUTO_MAINMENU_SCREEN"));
	}

	[Fact]
	public void ArenaModifyPlayerPrefsReopensTheMenuOnTheArenaScreen()
	{
		// With the arena flag set, the main menu is expected to reopen on screen 3.
		PlayerPrefs.SetInt("AUTO_MAINMENU_ARENA", 1);
		Add<ArenaModifyPlayerPrefs>("Arena End");
		PlayerLoop.Frame(0.1f);
		Assert.Equal(3, PlayerPrefs.GetInt("AUTO_MAINMENU_SCREEN"));
	}

	[Fact]
	public void ArenaModifyPlayerPrefsLoadsTheNextLevel()
	{
		Add<ArenaModifyPlayerPrefs>("Arena End").changeLevelOnEnd = "Main Menu";
		PlayerLoop.Frame(0.1f);
		Assert.Equal("Main Menu", PlayerLoop.loadedLevel);
	}

	/// <summary>
	/// Builds an intro movie with a renderer, a sound holding a clip, and "Main Menu" as the level
	/// to load. soundPlaying decides whether that sound is started before any frame runs.
	/// </summary>
	static PlayMovie Movie(MovieTexture texture, bool soundPlaying)
	{
		PlayMovie movie = Add<PlayMovie>("Intro");
		movie.desktopMovieRenderer = Add<Renderer>("Screen");
		movie.desktopMovieSound = Add<AudioSource>("Sound");
		movie.desktopMovieSound.clip = new AudioClip();
		if (soundPlaying) movie.desktopMovieSound.Play();
		movie.theMovieTexture = texture;
		movie.levelToLoad = "Main Menu";
		return movie;
	}

	[Fact]
	public void PlayMovieShowsTheMovieThenLoadsTheLevelWhenItEnds()
	{
		MovieTexture film = new MovieTexture();
		PlayMovie movie = Movie(film, true);
		// Eight frames of 0.25 s (2 s in total) show the texture and the log line but load
		// nothing. The ninth frame, at 2.25 s, ends the movie and loads the level.
		PlayerLoop.Run(2f, 0.25f);
		Assert.Same(film, movie.desktopMovieRenderer.material.mainTexture);
		Assert.Contains("Desktop: Playing Movie and Audio ..", PlayerLoop.log);
		Assert.Equal("", PlayerLoop.loadedLevel);
		PlayerLoop.Frame(0.25f);
		Assert.True(movie.movieFinished);
		Assert.Equal("Main Menu", PlayerLoop.loadedLevel);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void PlayMovieSkipsOnAKeyAfterTwoSeconds()
	{
		PlayMovie movie = Movie(null, true);
		// The key is held down from the first frame. That press comes before two seconds have
		// passed, so it does not skip even at 2.5 s; the key has to be released and pressed again.
		PlayerLoop.Key("space", true);
		PlayerLoop.Run(2.5f, 0.25f);
		Assert.False(movie.movieFinished);
		PlayerLoop.Key("space", false);
		PlayerLoop.Key("space", true);
		PlayerLoop.Frame(0.25f);
		Assert.True(movie.movieFinished);
		Assert.False(movie.desktopMovieSound.isPlaying);
		Assert.Equal("Main Menu", PlayerLoop.loadedLevel);
	}

	[Fact]
	public void PlayMovieEndsWhenItsSoundStopsOrIsMissingAndIgnoresKeysWhenTold()
	{
		PlayMovie silent = Movie(null, false);
		PlayMovie noSound = Movie(null, true);
		noSound.desktopMovieSound = null;
		PlayMovie locked = Movie(null, true);
		locked.ignoreUserControl = true;
		// After 2 s a key is pressed. The movie whose sound never started and the one with no
		// sound at all are expected to finish, while ignoreUserControl keeps the third one running
		// despite the key.
		PlayerLoop.Run(2f, 0.25f);
		PlayerLoop.Key("space", true);
		PlayerLoop.Frame(0.25f);
		Assert.True(silent.movieFinished);
		Assert.True(noSound.movieFinished);
		Assert.False(locked.movieFinished);
	}

	[Fact]
	public void PlayMovieEndsOnceItsSoundHasPlayed()
	{
		PlayMovie movie = Movie(null, false);
		// With a 3 s clip, the movie is still running at 2.75 s, and by 3.25 s it has ended and
		// loaded the level.
		movie.desktopMovieSound.clip = PlayerLoop.Clip(3);
		movie.desktopMovieSound.Play();
		PlayerLoop.Run(2.75f, 0.25f);
		Assert.False(movie.movieFinished);
		PlayerLoop.Run(0.5f, 0.25f);
		Assert.True(movie.movieFinished);
		Assert.Equal("Main Menu", PlayerLoop.loadedLevel);
	}

	[Fact]
	public void PlayMovieWaitsForItsTrackedObjectBeforeLoading()
	{
		PlayMovie movie = Movie(new MovieTexture(), true);
		movie.trackThisObject = new GameObject("Loading Screen");
		// By 3 s the movie is finished, but the load waits while the tracked object exists.
		// Destroying that object lets the load happen within the next half second.
		PlayerLoop.Run(3f, 0.25f);
		Assert.True(movie.movieFinished);
		Assert.Equal("", PlayerLoop.loadedLevel);
		Object.Destroy(movie.trackThisObject);
		PlayerLoop.Run(0.5f, 0.25f);
		Assert.Equal("Main Menu", PlayerLoop.loadedLevel);
	}

	[Fact]
	public void PlayMovieShowsItsStateWhenDebugging()
	{
		PlayMovie movie = Movie(new MovieTexture(), true);
		movie.guiDebug = true;
		PlayerLoop.Frame(0.25f);
		Assert.Contains("Desktop: Playing Movie and Audio ..", PlayerLoop.shown);
		Assert.Contains("RendererName: Screen   AudioName: Sound", PlayerLoop.shown);
		Assert.Contains("movieFinished: False", PlayerLoop.shown);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void BlackFadeOutFadesInFromBlackThenGoes()
	{
		BlackFadeOut fade = Add<BlackFadeOut>("Black");
		GUITexture black = fade.guiTexture;
		Assert.Equal(1f, black.color.a);
		// Alpha starts at 1 and is 0.5 after one second, so the fade lasts two seconds. By 2.5 s
		// the object is expected to have removed itself.
		PlayerLoop.Run(1f, 0.25f);
		Assert.Equal(0.5f, black.color.a, 3);
		PlayerLoop.Run(1.5f, 0.25f);
		Assert.Null(GameObject.Find("Black"));
	}

	[Fact]
	public void BlackFadeOutStaysWhenNotToBeDestroyed()
	{
		BlackFadeOut fade = Add<BlackFadeOut>("Black");
		// With destoyOnEnd false, the object outlives the whole fade and is left with alpha at or
		// below 0.
		fade.destoyOnEnd = false;
		PlayerLoop.Run(3f, 0.25f);
		Assert.NotNull(GameObject.Find("Black"));
		Assert.True(fade.guiTexture.color.a <= 0);
	}

	[Fact]
	public void DesktopRemoteTouchRedirectForwardsTheHit()
	{
		DesktopRemoteTouchRedirect button = Add<DesktopRemoteTouchRedirect>("Episode Button");
		DesktopRemoteTouchRedirect card = Add<DesktopRemoteTouchRedirect>("Episode Card");
		button.gameObjectToForward = card.gameObject;
		card.gameObjectToForward = new GameObject("Episode 1");
		// The button forwards to the card, and the card forwards to Episode 1. The card's line is
		// logged first, so each redirect forwards before it writes its own log line.
		button.gameObject.SendMessage("RemoteHit", "");
		Assert.Equal(new[] { "Episode Card: Recieved Remote Hit, forwarding it to: Episode 1", "Episode Button: Recieved Remote Hit, forwarding it to: Episode Card" }, PlayerLoop.log);
	}
}
