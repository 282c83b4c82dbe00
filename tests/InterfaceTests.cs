/*
 * Checks the in-level HUD and player helpers against the fake PlayerLoop. The areas covered are
 * the objective bars, health and focus widths, the lives and coins text, the focus-ready pulse and
 * which buttons a level shows. They also cover screen anchoring, the dazed flip-book, the ground
 * shadow and the player's sounds. The helpers create objects under the names the components look
 * for, such as "The UI", "Controls", "HandlerButton" and the ExtraBar pieces, then step frames and
 * assert on the results. Shared engine statics are reset before and after each test through
 * Defaults.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The in-level HUD: health, focus, lives and coins, the extra bars, which buttons a level shows, screen anchoring,
// the dazed flip-book, the player's shadow and sounds, and the debug helpers.
public class InterfaceTests : Host, System.IDisposable
{
	// The engine's statics outlive a test: each test starts from a plain mobile build, unpaused, and leaves it so.
	public InterfaceTests() { Defaults(); }
	public void Dispose() { Defaults(); }

	/// <summary>
	/// Resets the build, pause, older-device and iPad debug flags and sets count to 1; any static a
	/// new test changes belongs here as well.
	/// </summary>
	static void Defaults()
	{
		ImmunityEngine.buildForDesktops = false;
		ImmunityEngine.buildForHD = false;
		ImmunityEngine.buildForAndroid = false;
		ImmunityEngine.pauseGame = false;
		ImmunityEngine.usingOlderDevice = false;
		ImmunityEngine.debugiPad = false;
		ImmunityEngine.count = 1;
	}

	static PlayerController Player()
	{
		// A bare player whose playerStats keep their defaults unless a test sets them; lives start
		// at 3, as the lives text shows.
		PlayerController player = Add<PlayerController>("Player");
		player.gameObject.AddComponent(typeof(Animation));
		return player;
	}

	static T On<T>(Component holder) where T : Component
	{
		return (T)holder.gameObject.AddComponent(typeof(T));
	}

	// The extra bars, their backgrounds and the subtitle texts, under parent (or at the root when parent is null).
	static void ExtraBars(Transform parent)
	{
		// The six bar and background textures, then the text and its shadow, each on its own
		// object under exactly these names.
		foreach (string name in new[] { "ExtraBar_A", "ExtraBar_B", "ExtraBar_C", "ExtraBarBG_A", "ExtraBarBG_B", "ExtraBarBG_C" })
			Add<GUITexture>(name).transform.parent = parent;
		Add<GUIText>("ExtraUIText").transform.parent = parent;
		Add<GUIText>("ExtraUITextShadow").transform.parent = parent;
	}

	[Fact]
	public void ExtraBarsShowTheirValuesColoursAndSubtitles()
	{
		// Bar A in Enemy mode with a value of 150 is clamped to 100 and drawn 50 pixels wide, half
		// the value on mobile. Bar B in Hidden mode hides its texture, but its subtitle still
		// shows. Bar C is never activated and hides along with its background.
		ExtraBars(null);
		Extra_UI_Controller extra = Add<Extra_UI_Controller>("The UI");
		extra.barA.isActive = true;
		extra.barA.barMode = barMode.Enemy;
		extra.barA.subtitle = "Hog King";
		extra.barA.currentValue = 150;
		extra.barB.isActive = true;
		extra.barB.barMode = barMode.Hidden;
		extra.barB.subtitle = "1 / 3 Gravestones Destroyed";
		PlayerLoop.Frame(0.1f);
		Assert.Equal(100f, extra.barA.currentValue);
		Assert.Equal(50f, extra.references.extraBarA.pixelInset.width);
		Assert.Equal(new Color(.76862746f, .101960786f, 0, .4f), extra.references.extraBarA.color);
		Assert.True(extra.references.extraBarBG_A.gameObject.active);
		Assert.False(extra.references.extraBarB.gameObject.active);
		Assert.False(extra.references.extraBarC.gameObject.active);
		Assert.False(extra.references.extraBarBG_C.gameObject.active);
		// Each bar's subtitle is followed by three newlines, in A, B, C order. The text is "Hog
		// King" plus three, the gravestone line plus three, then bar C's empty subtitle plus
		// three. The shadow gets the same string.
		string text = "Hog King\n\n\n1 / 3 Gravestones Destroyed\n\n\n\n\n\n";
		Assert.Equal(text, extra.references.extraBar_Text.text);
		Assert.Equal(text, extra.references.extraBar_TextShadow.text);

		// Timer mode changes the colour, and a value of 30 gives 15 pixels, still half the value.
		extra.barA.barMode = barMode.Timer;
		extra.barA.currentValue = 30;
		PlayerLoop.Frame(0.1f);
		Assert.Equal(15f, extra.references.extraBarA.pixelInset.width);
		Assert.Equal(new Color(.30980393f, .4509804f, .7137255f, .4f), extra.references.extraBarA.color);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ExtraBarsOnDesktopsAreTheDesktopOnesAndFourTimesWider()
	{
		ImmunityEngine.buildForDesktops = true;
		// Two sets of bars exist, one at the root and one under "Extra Stuff (Desktop)", and on
		// desktops the controller must take the latter. A Friend value of 40 draws 80 pixels:
		// twice the value against half on mobile, hence four times wider.
		ExtraBars(null);
		Transform desktop = new GameObject("Extra Stuff (Desktop)").transform;
		ExtraBars(desktop);
		Extra_UI_Controller extra = Add<Extra_UI_Controller>("The UI");
		extra.barA.isActive = true;
		extra.barA.barMode = barMode.Friend;
		extra.barA.currentValue = 40;
		PlayerLoop.Frame(0.1f);
		Assert.Same(desktop, extra.references.extraBarA.transform.parent);
		Assert.Same(desktop, extra.references.extraBar_TextShadow.transform.parent);
		Assert.Equal(80f, extra.references.extraBarA.pixelInset.width);
		Assert.Equal(new Color(.38431373f, .7607843f, .101960786f, .4f), extra.references.extraBarA.color);
	}

	[Fact]
	public void HealthAndFocusBarsFollowThePlayer()
	{
		PlayerController player = Player();
		// Health 80 gives a 79-pixel bar and focus 50 a 49-pixel one on mobile, the width being
		// the value minus 1. A focus bar is the same component with isFocus set.
		player.playerStats.health = 80;
		player.playerStats.focus = 50;
		HealthAndFocus health = On<HealthAndFocus>(Add<GUITexture>("Health Bar"));
		HealthAndFocus focus = On<HealthAndFocus>(Add<GUITexture>("Focus Bar"));
		focus.isFocus = true;
		PlayerLoop.Frame(0.1f);
		Assert.Equal(79f, health.guiTexture.pixelInset.width);
		Assert.Equal(49f, focus.guiTexture.pixelInset.width);
		player.playerStats.health = 30;
		PlayerLoop.Frame(0.1f);
		Assert.Equal(29f, health.guiTexture.pixelInset.width);

		// On desktops the width is twice the value minus 1: health 30 gives 59.
		ImmunityEngine.buildForDesktops = true;
		HealthAndFocus desktop = On<HealthAndFocus>(Add<GUITexture>("Desktop Health Bar"));
		PlayerLoop.Frame(0.1f);
		Assert.Equal(59f, desktop.guiTexture.pixelInset.width);
	}

	[Fact]
	public void LivesAndCoinsCountsThemAndItsShadowIsBlack()
	{
		PlayerController player = Player();
		// The text shows "x lives" above "x coins". The shadow copy shows the same text but in
		// black, while the main text stays white, and both follow later stat changes.
		player.playerStats.coins = 12;
		LivesAndCoins text = On<LivesAndCoins>(Add<GUIText>("Lives And Coins"));
		LivesAndCoins shadow = On<LivesAndCoins>(Add<GUIText>("Lives And Coins Shadow"));
		shadow.isShadow = true;
		PlayerLoop.Frame(0.1f);
		Assert.Equal("x 3\nx 12", text.guiText.text);
		Assert.Equal(Color.black, shadow.guiText.material.color);
		Assert.Equal(Color.white, text.guiText.material.color);
		player.playerStats.coins = 13;
		player.playerStats.lives = 2;
		PlayerLoop.Frame(0.1f);
		Assert.Equal("x 2\nx 13", shadow.guiText.text);
	}

	[Fact]
	public void FocusIndicatorPulsesWhileTheSpecialAttackIsReady()
	{
		PlayerController player = Player();
		// Below full focus the background sits at alpha 0.15 and the indicator at 0.
		player.playerStats.focus = 50;
		PlayerStatusIndicator indicator = On<PlayerStatusIndicator>(Add<GUITexture>("Focus Ready"));
		indicator.guiBackground = Add<GUITexture>("Focus Ready Background");
		PlayerLoop.Frame(0.1f);
		Assert.Equal(0.15f, indicator.guiBackground.color.a);
		Assert.Equal(0f, indicator.guiTexture.color.a);

		// At 100 focus the indicator's alpha is sampled over 30 frames of 0.1 s. It must reach at
		// least 0.5, fall to 0.25 or less after that peak, then rise again to at least 0.5.
		// Meanwhile the background brightens to between 0.4 and 0.46.
		player.playerStats.focus = 100;
		List<float> alpha = new List<float>();
		for (int i = 0; i < 30; i++)
		{
			PlayerLoop.Frame(0.1f);
			alpha.Add(indicator.guiTexture.color.a);
		}
		int peak = alpha.IndexOf(alpha.Max());
		int dip = alpha.IndexOf(alpha.Skip(peak).Min(), peak);
		Assert.True(alpha[peak] >= 0.5f);
		Assert.True(alpha[dip] <= 0.25f);
		Assert.True(alpha.Skip(dip).Max() >= 0.5f);
		Assert.InRange(indicator.guiBackground.color.a, 0.4f, 0.46f);

		// Dropping to 74 puts both alphas back to their idle values after one frame.
		player.playerStats.focus = 74;
		PlayerLoop.Frame(0.1f);
		Assert.Equal(0.15f, indicator.guiBackground.color.a);
		Assert.Equal(0f, indicator.guiTexture.color.a);
	}

	// "The UI" holding the HUD pieces, "Controls" and the button "HandlerButton". The UI_Controller and Controls
	// are only looked up here; their own fading and input are not what these tests are about.
	static UI_Controller Hud()
	{
		UI_Controller ui = Add<UI_Controller>("The UI");
		// Disabled so the controller's own update does not fade or move anything; the tests need
		// only the references it holds.
		ui.enabled = false;
		ui.jumpButton = Add<GUITexture>("Jump Button");
		ui.attackButton = Add<GUITexture>("Attack Button");
		ui.kunaiButton = Add<GUITexture>("Kunai Button");
		ui.specialButton = Add<GUITexture>("Special Button");
		// Controls is found by this name and is also disabled, so it reads no input.
		Add<Controls>("Controls").enabled = false;
		// The button whose alpha shows whether the kunai swipe is blocked.
		Add<GUITexture>("HandlerButton");
		return ui;
	}

	// The iPhone HUD, hidden.
	static void HiddenIPhoneHud(UI_Controller ui)
	{
		// Each iPhone HUD texture starts grey at alpha 0 and disabled, and each text white at
		// alpha 0 and disabled. Showing the HUD therefore reads as alpha 0.5 or 1 with enabled
		// set.
		ui.iphoneFocusBar = Add<GUITexture>("Focus Bar");
		ui.iphoneHealthBar = Add<GUITexture>("Health Bar");
		ui.iphoneHudImage = Add<GUITexture>("HUD");
		ui.iphoneLivesAndCoins = Add<GUIText>("Lives And Coins");
		ui.iphoneLivesAndCoinsShadow = Add<GUIText>("Lives And Coins Shadow");
		foreach (GUITexture t in new[] { ui.iphoneFocusBar, ui.iphoneHealthBar, ui.iphoneHudImage })
		{
			t.color = new Color(0.5f, 0.5f, 0.5f, 0);
			t.enabled = false;
		}
		foreach (GUIText t in new[] { ui.iphoneLivesAndCoins, ui.iphoneLivesAndCoinsShadow })
		{
			t.material.color = new Color(1, 1, 1, 0);
			t.enabled = false;
		}
	}

	static void AssertIPhoneHudShown(UI_Controller ui)
	{
		// Shown means the textures at alpha 0.5, the texts at alpha 1, and all of them enabled.
		foreach (GUITexture t in new[] { ui.iphoneFocusBar, ui.iphoneHealthBar, ui.iphoneHudImage })
		{
			Assert.Equal(0.5f, t.color.a);
			Assert.True(t.enabled);
		}
		foreach (GUIText t in new[] { ui.iphoneLivesAndCoins, ui.iphoneLivesAndCoinsShadow })
		{
			Assert.Equal(1f, t.material.color.a);
			Assert.True(t.enabled);
		}
	}

	[Fact]
	public void InterfaceHiderShowsTheLevelsButtonsAndBlocksTheKunaiSwipeWithItsButton()
	{
		UI_Controller ui = Hud();
		InterfaceHider hider = Add<InterfaceHider>("Interface Hider");
		// Only jump and special are shown. The hidden kunai button sets Controls.kunaiBlock and
		// draws the HandlerButton at alpha 0.15.
		hider.showJump = true;
		hider.showSpecial = true;
		PlayerLoop.Frame(0.1f);
		Controls controls = (Controls)GameObject.Find("Controls").GetComponent(typeof(Controls));
		GUITexture handle = GameObject.Find("HandlerButton").guiTexture;
		Assert.True(ui.jumpButton.gameObject.active);
		Assert.False(ui.attackButton.gameObject.active);
		Assert.False(ui.kunaiButton.gameObject.active);
		Assert.True(ui.specialButton.gameObject.active);
		Assert.True(controls.kunaiBlock);
		Assert.Equal(0.15f, handle.color.a);

		// Showing the kunai clears the block and makes the handler fully transparent, and jump is
		// hidden again in the same frame.
		hider.showJump = false;
		hider.showSpecial = false;
		hider.showKunai = true;
		PlayerLoop.Frame(0.1f);
		Assert.False(ui.jumpButton.gameObject.active);
		Assert.True(ui.kunaiButton.gameObject.active);
		Assert.False(controls.kunaiBlock);
		Assert.Equal(0f, handle.color.a);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void InterfaceHiderCanForceTheHudToShow()
	{
		UI_Controller ui = Hud();
		HiddenIPhoneHud(ui);
		ui.specialButton = null;	// a level without the special button
		InterfaceHider hider = Add<InterfaceHider>("Interface Hider");
		// Without forceShowUI the hidden HUD stays hidden. Setting it shows the HUD on the next
		// frame, and the missing special button must cause no errors.
		PlayerLoop.Frame(0.1f);
		Assert.False(ui.iphoneHudImage.enabled);
		hider.forceShowUI = true;
		PlayerLoop.Frame(0.1f);
		AssertIPhoneHudShown(ui);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void ControlsOpacitySetsTheButtonsAndTheHudThatTheBuildKeeps()
	{
		UI_Controller ui = Hud();
		HiddenIPhoneHud(ui);
		ImmunityEngine.debugiPad = true;	// an iPad without the HD build keeps the iPhone HUD
		// setControlsUIOpacity applies the alpha at once, without a frame, to the buttons and to
		// each kept HUD texture and text, the shadow included.
		ui.setControlsUIOpacity(0.3f);
		Assert.Equal(0.3f, ui.specialButton.color.a);
		Assert.Equal(0.3f, ui.iphoneHudImage.color.a);
		Assert.Equal(0.3f, ui.iphoneLivesAndCoinsShadow.material.color.a);

		ImmunityEngine.buildForDesktops = true;	// the desktop build has no iPhone HUD
		// With the iPhone HUD references null, the call must still set the buttons.
		ui.iphoneFocusBar = ui.iphoneHealthBar = ui.iphoneHudImage = null;
		ui.setControlsUIOpacity(0.6f);
		Assert.Equal(0.6f, ui.jumpButton.color.a);
	}

	[Fact]
	public void InterfaceToggleTellsTheHiderWhichButtonsTheLevelShowsThenGoes()
	{
		UI_Controller ui = Hud();
		Add<InterfaceHider>("Interface Hider");
		// The toggle hands its flags to the Interface Hider, so attack and kunai show while jump
		// and special hide. The toggle object is then destroyed.
		InterfaceToggle toggle = Add<InterfaceToggle>("Level 1 Buttons");
		toggle.attackButton = true;
		toggle.kunaiButton = true;
		PlayerLoop.Frame(0.1f);
		Assert.False(ui.jumpButton.gameObject.active);
		Assert.True(ui.attackButton.gameObject.active);
		Assert.True(ui.kunaiButton.gameObject.active);
		Assert.False(ui.specialButton.gameObject.active);
		Assert.Null(GameObject.Find("Level 1 Buttons"));
	}

	[Fact]
	public void TrainingInterfaceToggleTellsTheHiderWhichButtonsTheLevelShowsThenGoes()
	{
		UI_Controller ui = Hud();
		Add<InterfaceHider>("Interface Hider");
		// The training toggle also passes forceShowUI, so the HUD hidden just below is shown in
		// the same frame.
		InterfaceToggle_training toggle = Add<InterfaceToggle_training>("Training Buttons");
		toggle.jumpButton = true;
		toggle.forceShowUI = true;
		HiddenIPhoneHud(ui);
		PlayerLoop.Frame(0.1f);
		Assert.True(ui.jumpButton.gameObject.active);
		Assert.False(ui.attackButton.gameObject.active);
		AssertIPhoneHudShown(ui);
		Assert.Null(GameObject.Find("Training Buttons"));
	}

	[Fact]
	public void TrainingInterfaceHiderShowsTheChosenButtonsAndCanForceTheHud()
	{
		UI_Controller ui = Hud();
		HiddenIPhoneHud(ui);
		// The training hider shows only the flagged buttons and leaves the HUD hidden until
		// forceShowUI is set.
		InterfaceHider_training hider = Add<InterfaceHider_training>("Interface Hider");
		hider.showAttack = true;
		PlayerLoop.Frame(0.1f);
		Assert.False(ui.jumpButton.gameObject.active);
		Assert.True(ui.attackButton.gameObject.active);
		Assert.False(ui.kunaiButton.gameObject.active);
		Assert.False(ui.specialButton.gameObject.active);
		Assert.False(ui.iphoneFocusBar.enabled);
		hider.forceShowUI = true;
		hider.showSpecial = true;
		PlayerLoop.Frame(0.1f);
		Assert.True(ui.specialButton.gameObject.active);
		AssertIPhoneHudShown(ui);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void SetPlayerToFullFocusFillsTheFocusThenGoes()
	{
		PlayerController player = Player();
		// The helper fills focus to 100 and then destroys its own object.
		player.playerStats.focus = 20;
		Add<SetPlayerToFullFocus>("Full Focus");
		PlayerLoop.Frame(0.1f);
		Assert.Equal(100f, player.playerStats.focus);
		Assert.Null(GameObject.Find("Full Focus"));

		// Object.Destroy takes effect at the end of a frame, so one frame passes before the helper
		// is added with no player. It must still destroy itself, without errors.
		Object.Destroy(player.gameObject);
		PlayerLoop.Frame(0.1f);
		Add<SetPlayerToFullFocus>("Full Focus Without Player");
		PlayerLoop.Frame(0.1f);
		Assert.Null(GameObject.Find("Full Focus Without Player"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void DebugFullFocusKeepsTheFocusFull()
	{
		PlayerController player = Player();
		// The cheat stays on its object and refills focus each frame: focus lowered to 5 is back
		// at 100 after the next frame.
		Add<DebugFullFocus>("Cheat");
		PlayerLoop.Frame(0.1f);
		player.playerStats.focus = 5;
		PlayerLoop.Frame(0.1f);
		Assert.Equal(100f, player.playerStats.focus);
	}

	/// <summary>
	/// One child entry holding a texture and one holding a text, the two kinds of part a positioner
	/// moves along with it.
	/// </summary>
	static dguiLocationChildObjects[] Children(GUITexture icon, GUIText shadow)
	{
		return new[] { new dguiLocationChildObjects { theGUITexture = icon }, new dguiLocationChildObjects { theGUIText = shadow } };
	}

	[Fact]
	public void GuitextPositioningAnchorsItsTextAndBringsItsPartsAlong()
	{
		GuitextPositioning score = Add<GuitextPositioning>("Score");
		// desktopBuildsOnly is cleared so the mobile build anchors. At Top_Right with 10-pixel
		// spacing the offset becomes 320, 240, and the transform's x and y go to 0 with z kept and
		// the scale zeroed.
		score.transform.position = new Vector3(0.5f, 0.9f, 3);
		score.guiText.pixelOffset = new Vector2(5, 5);
		score.location = dguiLocations.Top_Right;
		score.desktopBuildsOnly = false;
		score.spaceX = score.spaceY = 10;
		// Children keep their offset from the text. The icon sat 20, 10 from the text's 5, 5, so
		// it moves to 340, 250; the shadow sat 2, -2 away and ends at 322, 238.
		GUITexture icon = Add<GUITexture>("Score Icon");
		icon.pixelInset = new Rect(25, 15, 20, 20);
		GUIText shadow = Add<GUIText>("Score Shadow");
		shadow.pixelOffset = new Vector2(7, 3);
		score.childObjects = Children(icon, shadow);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Vector2(320, 240), score.guiText.pixelOffset);
		Assert.Equal(new Rect(340, 250, 20, 20), icon.pixelInset);
		Assert.Equal(new Vector2(322, 238), shadow.pixelOffset);
		Assert.Equal(new Vector3(0, 0, 3), score.transform.position);
		Assert.Equal(Vector3.zero, score.transform.localScale);

		// Left at its default of desktop builds only, a positioner on a mobile build changes
		// nothing.
		GuitextPositioning desktopOnly = Add<GuitextPositioning>("Desktop Hint");
		desktopOnly.guiText.pixelOffset = new Vector2(5, 5);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Vector2(5, 5), desktopOnly.guiText.pixelOffset);
	}

	[Fact]
	public void GuitextPositioningTakesTheDesktopPlaceOnDesktops()
	{
		ImmunityEngine.buildForDesktops = true;
		GuitextPositioning score = Add<GuitextPositioning>("Score");
		score.location = dguiLocations.Top_Left;
		// On desktops the override replaces the location, which is written back to the field, and
		// supplies its own spacing of 4 and 6; Bottom_Right then gives 326, 6.
		score.overide.overideForDesktops = true;
		score.overide.overideLocation = dguiLocations.Bottom_Right;
		score.overide.overideSpaceX = 4;
		score.overide.overideSpaceY = 6;
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Vector2(326, 6), score.guiText.pixelOffset);
		Assert.Equal(dguiLocations.Bottom_Right, score.location);
	}

	[Fact]
	public void DesktopGuiPositioningAnchorsItsTextureAndBringsItsPartsAlong()
	{
		desktopGuiPositioning panel = Add<desktopGuiPositioning>("Pause Panel");
		// The texture form anchors its pixelInset: Middle with spaceY 10 moves 5, 5 to 190, 150.
		// The icon, 5, 5 below and left of the panel, lands at 185, 145, and the label, 10, 5 from
		// it, at 200, 155.
		panel.guiTexture.pixelInset = new Rect(5, 5, 100, 40);
		panel.transform.position = new Vector3(0.5f, 0.5f, 2);
		panel.location = dguiLocations.Middle;
		panel.desktopBuildsOnly = false;
		panel.spaceY = 10;
		GUITexture icon = Add<GUITexture>("Pause Icon");
		icon.pixelInset = new Rect(0, 0, 16, 16);
		GUIText label = Add<GUIText>("Pause Label");
		label.pixelOffset = new Vector2(15, 10);
		panel.childObjects = Children(icon, label);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Rect(190, 150, 100, 40), panel.guiTexture.pixelInset);
		Assert.Equal(new Rect(185, 145, 16, 16), icon.pixelInset);
		Assert.Equal(new Vector2(200, 155), label.pixelOffset);
		Assert.Equal(new Vector3(0, 0, 2), panel.transform.position);

		// Left at the desktop-only default, nothing moves on mobile.
		desktopGuiPositioning desktopOnly = Add<desktopGuiPositioning>("Quit Panel");
		desktopOnly.guiTexture.pixelInset = new Rect(5, 5, 100, 40);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Rect(5, 5, 100, 40), desktopOnly.guiTexture.pixelInset);
	}

	[Fact]
	public void DesktopGuiPositioningTakesTheOverridePlaceOnHDAndAndroidBuilds()
	{
		ImmunityEngine.buildForAndroid = true;
		desktopGuiPositioning panel = Add<desktopGuiPositioning>("Pause Panel");
		panel.guiTexture.pixelInset = new Rect(5, 5, 100, 40);
		panel.location = dguiLocations.Middle;
		panel.desktopBuildsOnly = false;
		// overideForHD also covers the Android build: Bottom_Left with spacing 4 and 6 puts the
		// inset at 4, 6.
		panel.overide.overideForHD = true;
		panel.overide.overideLocation = dguiLocations.Bottom_Left;
		panel.overide.overideSpaceX = 4;
		panel.overide.overideSpaceY = 6;
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Rect(4, 6, 100, 40), panel.guiTexture.pixelInset);
	}

	[Fact]
	public void RemoveDesktopGUITexturesBlanksItsTextureOnDesktopsOnly()
	{
		Texture2D blank = new Texture2D();
		// Registers the blank texture that desktop builds put in place of touch art. The mobile
		// object keeps its art, and both components remove themselves.
		PlayerLoop.Resource("UI/DesktopUI/DesktopBlank", blank);
		Texture2D touchArt = new Texture2D();
		GUITexture mobile = Add<GUITexture>("Swipe Hint");
		mobile.texture = touchArt;
		On<RemoveDesktopGUITextures>(mobile);
		PlayerLoop.Frame(0.1f);
		Assert.Same(touchArt, mobile.texture);

		ImmunityEngine.buildForDesktops = true;
		GUITexture desktop = Add<GUITexture>("Swipe Hint Desktop");
		desktop.texture = touchArt;
		On<RemoveDesktopGUITextures>(desktop);
		PlayerLoop.Frame(0.1f);
		Assert.Same(blank, desktop.texture);
		Assert.Null(mobile.GetComponent(typeof(RemoveDesktopGUITextures)));
		Assert.Null(desktop.GetComponent(typeof(RemoveDesktopGUITextures)));
	}

	[Fact]
	public void DestroyObjectTrackerCountsTheDestroyedOnItsBarThenGoes()
	{
		Extra_UI_Controller extra = Add<Extra_UI_Controller>("The UI");
		// Three graves are tracked on bar B. The first frame activates the bar in Hidden mode with
		// "0 / 3 Gravestones Destroyed".
		GameObject[] graves = { new GameObject("Grave 1"), new GameObject("Grave 2"), new GameObject("Grave 3") };
		UI_DestroyObjectTracker tracker = Add<UI_DestroyObjectTracker>("Grave Objective");
		tracker.UI.use = UI_Bar_Choice.BAR_B;
		tracker.trackObjects = graves;
		PlayerLoop.Frame(0.1f);
		Assert.True(extra.barB.isActive);
		Assert.Equal(barMode.Hidden, extra.barB.barMode);
		Assert.Equal("0 / 3 Gravestones Destroyed", extra.barB.subtitle);
		// Each destroyed grave raises the count. With all three gone the bar is deactivated and
		// the tracker object destroyed, while bar A is never touched.
		Object.Destroy(graves[1]);
		PlayerLoop.Run(0.2f, 0.1f);
		Assert.Equal("1 / 3 Gravestones Destroyed", extra.barB.subtitle);
		Object.Destroy(graves[0]);
		Object.Destroy(graves[2]);
		PlayerLoop.Run(0.2f, 0.1f);
		Assert.False(extra.barB.isActive);
		Assert.Null(GameObject.Find("Grave Objective"));
		Assert.False(extra.barA.isActive);
		Assert.Empty(PlayerLoop.errors);
	}

	/// <summary>
	/// Four distinct textures, so each shown frame can be told apart by reference.
	/// </summary>
	static Texture2D[] Frames() { return new[] { new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D() }; }

	/// <summary>
	/// Steps 0.2 s frames and records the texture shown after each one.
	/// </summary>
	static List<Texture> Play(GUITexture dazed, int frames)
	{
		List<Texture> seen = new List<Texture>();
		for (int i = 0; i < frames; i++)
		{
			PlayerLoop.Frame(0.2f);
			seen.Add(dazed.texture);
		}
		return seen;
	}

	[Fact]
	public void DazedIndicatorFlipsThroughItsFourFramesAndLoops()
	{
		GUITexture dazed = Add<GUITexture>("Dazed");
		DazedUI flip = On<DazedUI>(dazed);
		Texture2D[] art = Frames();
		flip.Texture1 = art[0];
		flip.Texture2 = art[1];
		flip.Texture3 = art[2];
		flip.Texture4 = art[3];
		// Sixteen samples: the first picture is up by the third sample, then each picture holds
		// four samples, 0.8 s. For example, the second shows from index 3 to 6, and the cycle
		// loops back to the first at 15.
		List<Texture> seen = Play(dazed, 16);
		Assert.Same(art[0], seen[2]);
		Assert.Same(art[1], seen[3]);
		Assert.Same(art[1], seen[6]);
		Assert.Same(art[2], seen[7]);
		Assert.Same(art[3], seen[11]);
		Assert.Same(art[0], seen[15]);
	}

	[Fact]
	public void DazedIndicatorOnDesktopsLoadsItsDesktopFramesAndFlipsFaster()
	{
		ImmunityEngine.buildForDesktops = true;
		Texture2D[] art = Frames();
		for (int i = 0; i < 4; i++) PlayerLoop.Resource("UI/DesktopUI/Dazed " + (i + 1), art[i]);
		GUITexture dazed = Add<GUITexture>("Dazed");
		GameObject go = dazed.gameObject;
		// Kept inactive while the desktop paths and size are set, so that on reactivation Awake
		// loads the frames and sets the 96 x 48 inset.
		go.active = false;
		DazedUI flip = On<DazedUI>(dazed);
		flip.desktopTexture1 = "UI/DesktopUI/Dazed 1";
		flip.desktopTexture2 = "UI/DesktopUI/Dazed 2";
		flip.desktopTexture3 = "UI/DesktopUI/Dazed 3";
		flip.desktopTexture4 = "UI/DesktopUI/Dazed 4";
		flip.desktopSizeX = 96;
		flip.desktopSizeY = 48;
		go.active = true;
		Assert.Equal(96f, dazed.pixelInset.width);
		Assert.Equal(48f, dazed.pixelInset.height);
		// On desktops a picture holds three samples, 0.6 s: the first at 0, the second at 3, the
		// third at 6.
		List<Texture> seen = Play(dazed, 7);
		Assert.Same(art[0], seen[0]);
		Assert.Same(art[1], seen[3]);
		Assert.Same(art[2], seen[6]);
	}

	[Fact]
	public void DebugPrintLogsWhenItsObjectExists()
	{
		DebugPrint once = Add<DebugPrint>("Checkpoint");
		// printAtStart logs at Start and at the first Update, then removes the component. The
		// timed one keeps its component and logs once after 0.3 s. With guiPrint it also shows its
		// message on screen, HD flag included.
		once.printAtStart = true;
		DebugPrint timed = Add<DebugPrint>("Marker");
		timed.destroyComponentInIDE = false;
		timed.printOnUpdate = false;
		timed.printAfterXsecs = 0.3f;
		timed.guiPrint = true;
		PlayerLoop.Frame(0.25f);
		Assert.Contains("DEBUG: Marker exists and HD is False", PlayerLoop.shown);
		PlayerLoop.Run(1f, 0.25f);
		// The log holds exactly these three lines in order, so nothing repeats during the further
		// second.
		Assert.Equal(new[] {
			"DEBUG PRINT: Checkpoint exists at Start..",
			"DEBUG PRINT: Checkpoint exists at first Update..",
			"DEBUG PRINT: Marker exists after 0.3 seconds.." }, PlayerLoop.log);
		Assert.Null(once.GetComponent(typeof(DebugPrint)));
	}

	[Fact]
	public void PlayerShadowLiesOnTheGroundUnderThePlayer()
	{
		GameObject player = new GameObject("Player") { layer = 8 };
		player.AddComponent(typeof(CharacterController));
		player.transform.position = new Vector3(2, 3, 0);
		// The ground box spans -10 to 10 in x and z, with its top at y 0 (centre -0.5, height 1).
		// The shadow therefore lies 0.1 above it, under the player at 2, 0.1, 0. At x 50 the
		// player is past the edge and the shadow is disabled.
		Collider ground = Add<Collider>("Ground");
		ground.transform.position = new Vector3(0, -0.5f, 0);
		ground.transform.localScale = new Vector3(20, 1, 20);
		Renderer shadow = Add<Renderer>("Player Shadow");
		On<Player2DShadow>(shadow);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Vector3(2, 0.1f, 0), shadow.transform.position);
		Assert.True(shadow.enabled);
		player.transform.position = new Vector3(50, 3, 0);
		PlayerLoop.Frame(0.1f);
		Assert.False(shadow.enabled);
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	// The player with its sounds, and "The UI" whose dialog silences them.
	static PlayerAudio PlayerWithSounds()
	{
		// The player with an AudioSource and ten named clips, plus the disabled UI whose
		// speechActive silences them; one frame runs their start-up.
		PlayerController player = Player();
		player.gameObject.AddComponent(typeof(AudioSource));
		PlayerAudio sounds = On<PlayerAudio>(player);
		sounds.audioJump = Clip("Jump");
		sounds.audioLand = Clip("Land");
		sounds.audioAttack1 = Clip("Attack 1");
		sounds.audioAttack2 = Clip("Attack 2");
		sounds.audioAttack3 = Clip("Attack 3");
		sounds.audioKunai = Clip("Kunai");
		sounds.audioWalk1 = Clip("Step 1");
		sounds.audioWalk2 = Clip("Step 2");
		sounds.audioWalk3 = Clip("Step 3");
		sounds.audioWalk4 = Clip("Step 4");
		Add<UI_Controller>("The UI").enabled = false;
		PlayerLoop.Frame(0.1f);
		return sounds;
	}

	[Fact]
	public void PlayerSoundsFollowTheActionsButNotDuringDialog()
	{
		PlayerAudio sounds = PlayerWithSounds();
		PlayerController player = (PlayerController)sounds.GetComponent(typeof(PlayerController));
		Assert.False(sounds.audio.isPlaying);
		// An attack plays one of the three attack clips, at volume 1.
		player.flags.attacking = true;
		PlayerLoop.Frame(0.1f);
		Assert.True(sounds.audio.isPlaying);
		Assert.StartsWith("Attack", sounds.audio.clip.name);
		Assert.Equal(1f, sounds.audio.volume);
		// 1.2 s pass before the jump. The jump clip plays at 0.8, and landing switches to the land
		// clip.
		PlayerLoop.Run(1.2f, 0.1f);
		player.flags.jumping = true;
		PlayerLoop.Frame(0.1f);
		Assert.Same(sounds.audioJump, sounds.audio.clip);
		Assert.Equal(0.8f, sounds.audio.volume);
		player.flags.jumping = false;
		PlayerLoop.Frame(0.1f);
		Assert.Same(sounds.audioLand, sounds.audio.clip);

		((UI_Controller)GameObject.Find("The UI").GetComponent(typeof(UI_Controller))).speechActive = true;
		// With speechActive set on the UI, a kunai attack still animates but plays no sound, so
		// the clip stays the land one.
		PlayerLoop.Run(1f, 0.1f);
		player.flags.kunaiAttacking = true;
		PlayerLoop.Run(0.3f, 0.1f);
		Assert.Equal("Kunai", player.animationNames.currentAnimation);
		Assert.Same(sounds.audioLand, sounds.audio.clip);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void PlayerSoundsStepWithEachFootWhileRunning()
	{
		PlayerAudio sounds = PlayerWithSounds();
		string[] steps = { "Step 1", "Step 2", "Step 3", "Step 4" };
		// Eighteen frames at 30 a second, moving 0.05 each (1.5 units a second), must start a
		// footstep clip. After the source is stopped, twelve more frames must start another.
		for (int i = 0; i < 18; i++)
		{
			sounds.transform.position += new Vector3(0.05f, 0, 0);
			PlayerLoop.Frame(1 / 30f);
		}
		Assert.True(sounds.audio.isPlaying);
		Assert.Contains(sounds.audio.clip.name, steps);
		sounds.audio.Stop();
		for (int i = 0; i < 12; i++)
		{
			sounds.transform.position += new Vector3(0.05f, 0, 0);
			PlayerLoop.Frame(1 / 30f);
		}
		Assert.True(sounds.audio.isPlaying);
		Assert.Contains(sounds.audio.clip.name, steps);
	}

	[Fact]
	public void AnimationEventEndsTheAttackThroughTheCatcher()
	{
		PlayerController player = Player();
		GameObject model = new GameObject("Ninja Model");
		model.transform.parent = player.transform;
		((PlayerAnimationCatcher)model.AddComponent(typeof(PlayerAnimationCatcher))).pc = player;
		// The catcher on the child model points back at the player. After two frames the animation
		// is Attack 1, and the ResetIdle message sent to the model ends the attack and switches to
		// Idle 2.
		player.flags.attacking = true;
		PlayerLoop.Frame(0.1f);
		PlayerLoop.Frame(0.1f);
		Assert.Equal("Attack 1", player.animationNames.currentAnimation);
		model.SendMessage("ResetIdle", null);
		Assert.False(player.flags.attacking);
		Assert.Equal("Idle 2", player.animationNames.currentAnimation);
		Assert.Empty(PlayerLoop.errors);
	}
}
