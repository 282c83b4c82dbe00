/*
 * Checks the small HUD text and texture helpers, each placed on a fresh object and driven by
 * PlayerLoop frames. The asserts cover the colour of a text's material, a texture that keeps
 * itself centred on another, and an arrow's facing.
 */
using UnityEngine;
using Xunit;

public class HudTests : Host
{
	/// <summary>
	/// Creates a GUIText on a new object and adds T beside it, since these helpers work on that
	/// object's text.
	/// </summary>
	static T OnText<T>(string name) where T : Component
	{
		GUIText text = Add<GUIText>(name);
		return (T)text.gameObject.AddComponent(typeof(T));
	}

	[Fact]
	public void ColorTextColoursItsText()
	{
		ColorText colour = OnText<ColorText>("Score");
		colour.theColor = Color.red;
		PlayerLoop.Run(0.2f, 0.1f);
		Assert.Equal(Color.red, colour.guiText.material.color);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void TextColourGreysItsTextOnceThenGoes()
	{
		TextColour colour = OnText<TextColour>("Subtitle");
		// Only b is set; the expected 0.7 red and green and alpha 1 are what the component itself
		// supplies.
		colour.b = 0.2f;
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Color(0.7f, 0.7f, 0.2f, 1), colour.guiText.material.color);
		Assert.Null(colour.GetComponent(typeof(TextColour)));
	}

	[Fact]
	public void ShadowTextTurnsItsTextBlack()
	{
		ShadowText shadow = OnText<ShadowText>("Score Shadow");
		PlayerLoop.Frame(0.1f);
		Assert.Equal(Color.black, shadow.guiText.material.color);
	}

	[Fact]
	public void ExtraUITextShadowTurnsOnlyTheShadowBlack()
	{
		ExtraUITextShadow shadow = OnText<ExtraUITextShadow>("ExtraUITextShadow");
		shadow.isShadow = true;
		ExtraUITextShadow text = OnText<ExtraUITextShadow>("ExtraUIText");
		PlayerLoop.Frame(0.1f);
		Assert.Equal(Color.black, shadow.guiText.material.color);
		Assert.Equal(Color.white, text.guiText.material.color);
	}

	[Fact]
	public void GUI_FollowKeepsItsTextureCentredOnAnother()
	{
		// Centres the 10 x 10 steam on the 40 x 20 health bar: x = 100 + (40 - 10) / 2 = 115 and y
		// = 50 + (20 - 10) / 2 = 55. It follows when the bar moves to 200, 10.
		GUITexture health = Add<GUITexture>("Health Bar");
		health.pixelInset = new Rect(100, 50, 40, 20);
		GUI_Follow steam = Add<GUI_Follow>("Health Steam");
		steam.follow = health;
		steam.guiTexture.pixelInset = new Rect(0, 0, 10, 10);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Rect(115, 55, 10, 10), steam.guiTexture.pixelInset);
		health.pixelInset = new Rect(200, 10, 40, 20);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Rect(215, 15, 10, 10), steam.guiTexture.pixelInset);
	}

	[Fact]
	public void StealthArrowPointsAtItsTarget()
	{
		Stealth_UI arrow = Add<Stealth_UI>("Stealth Arrow");
		arrow.target = new GameObject("Player").transform;
		arrow.target.position = new Vector3(10, 0, 0);
		PlayerLoop.Frame(0.1f);
		// The arrow's forward is the unit direction to the target: a target 10 along x gives (1,
		// 0, 0), and one at z -4 gives (0, 0, -1).
		Assert.Equal(new Vector3(1, 0, 0), arrow.transform.forward);
		arrow.target.position = new Vector3(0, 0, -4);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Vector3(0, 0, -1), arrow.transform.forward);
	}

	[Fact]
	public void StealthArrowWithNoTargetStaysPut()
	{
		Stealth_UI arrow = Add<Stealth_UI>("Stealth Arrow");
		// With no target the arrow keeps the default forward, and no errors may be logged.
		PlayerLoop.Run(0.2f, 0.1f);
		Assert.Equal(new Vector3(0, 0, 1), arrow.transform.forward);
		Assert.Empty(PlayerLoop.errors);
	}
}
