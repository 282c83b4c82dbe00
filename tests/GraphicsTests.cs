/*
 * Checks how the per-build components react to the engine's static build flags and to the device
 * that PlayerLoop fakes. Each test sets the ImmunityEngine flags or a device and adds the
 * component to a fresh object with Host.Add, or with Loaded when its fields must be in place
 * before Awake. It then steps the loop with PlayerLoop.Frame or Run. Finally it asserts on
 * shaders, colours, textures, fonts and fog, and on which objects or components have been
 * destroyed. The flags are static and outlive a test, so the constructor and Dispose both reset
 * them through Defaults.
 */
using UnityEngine;
using Xunit;

// Per-build and per-device graphics: shaders, materials, textures, fonts, fog, and the objects that only some builds keep.
public class GraphicsTests : Host, System.IDisposable
{
	// The engine's statics outlive a test: each test starts from a plain mobile build, unpaused, and leaves it so.
	public GraphicsTests() { Defaults(); }
	public void Dispose() { Defaults(); }

	/// <summary>
	/// Turns every build and debug-device flag off, puts alwaysTrue back to true, marks the
	/// generation "Unknown" and switches fog off. Any static that a new test changes must be reset
	/// here too, or it carries into the next test.
	/// </summary>
	static void Defaults()
	{
		ImmunityEngine.buildForDesktops = false;
		ImmunityEngine.buildForHD = false;
		ImmunityEngine.buildForAndroid = false;
		ImmunityEngine.debugiPhone3 = false;
		ImmunityEngine.debugiPhone4 = false;
		ImmunityEngine.debugiPad = false;
		ImmunityEngine.alwaysTrue = true;
		ImmunityEngine.currentiPhoneGeneration = "Unknown";
		RenderSettings.fog = false;
	}

	// An object as a scene loads it: its inspector fields are filled before Awake.
	static T Loaded<T>(string name, System.Action<T> fill) where T : Component
	{
		GameObject go = new GameObject(name);
		// With the object inactive, AddComponent does not run Awake yet. fill sets the fields, and
		// reactivating then runs Awake with them. This is what lets the TextureOptimization and
		// TextureSwap tests see their work done before any frame.
		go.active = false;
		T c = (T)go.AddComponent(typeof(T));
		fill(c);
		go.active = true;
		return c;
	}

	/// <summary>
	/// The mid grey with full alpha that the mobile shader swaps are expected to put on the
	/// material.
	/// </summary>
	static Color Grey { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }

	[Fact]
	public void ChangeShaderDependingOniPhoneSetsTheMobileShaderOnHDBuilds()
	{
		// On an HD build with allBuildsHD, the first frame swaps to iPhone/Vertex Colored with the
		// grey colour and then removes only the component, so the object itself remains.
		ImmunityEngine.buildForHD = true;
		ChangeShaderDependingOniPhone water = Add<ChangeShaderDependingOniPhone>("Water");
		water.allBuildsHD = true;
		PlayerLoop.Frame(0.1f);
		Assert.Same(Shader.Find("iPhone/Vertex Colored"), water.renderer.sharedMaterial.shader);
		Assert.Equal(Grey, water.renderer.sharedMaterial.color);
		Assert.Null(water.GetComponent(typeof(ChangeShaderDependingOniPhone)));

		// Without the HD build the shader is left as Diffuse, the default of a new material here,
		// and deleteObjectAtEnd destroys the whole object.
		ImmunityEngine.buildForHD = false;
		ChangeShaderDependingOniPhone sd = Add<ChangeShaderDependingOniPhone>("Water SD");
		sd.allBuildsHD = true;
		sd.deleteObjectAtEnd = true;
		// The material is taken before the frame because once the object is destroyed its renderer
		// can no longer be reached through it.
		Material material = sd.renderer.sharedMaterial;
		PlayerLoop.Frame(0.1f);
		Assert.Same(Shader.Find("Diffuse"), material.shader);
		Assert.Null(GameObject.Find("Water SD"));
	}

	[Fact]
	public void ChangeShaderDependingOniPhoneSetsTheShaderOnTheChosenGenerations()
	{
		// iPhone2,1 is the model the engine reports as iPhone3GS (see the engine tests). The
		// engine's Awake runs on Add, so the generation is set before the frame in which the swaps
		// run.
		PlayerLoop.Device(RuntimePlatform.IPhonePlayer, "iPhone2,1", 480, 320);
		Add<ImmunityEngine>("Engine");
		ChangeShaderDependingOniPhone chosen = Add<ChangeShaderDependingOniPhone>("Water 3GS");
		chosen.iPhone3gsDevice = true;
		ChangeShaderDependingOniPhone other = Add<ChangeShaderDependingOniPhone>("Water 4");
		other.iPhone4gDevice = true;
		PlayerLoop.Frame(0.1f);
		// Only the component flagged for the current generation swaps; the one flagged for the
		// iPhone 4 keeps Diffuse.
		Assert.Same(Shader.Find("iPhone/Vertex Colored"), chosen.renderer.sharedMaterial.shader);
		Assert.Equal(Grey, chosen.renderer.sharedMaterial.color);
		Assert.Same(Shader.Find("Diffuse"), other.renderer.sharedMaterial.shader);
	}

	[Fact]
	public void ChangeShaderOnDesktopSetsItsShaderAndColourOnDesktops()
	{
		// On desktops the component's own shaderColor goes onto Transparent/Specular, and the
		// object stays.
		ImmunityEngine.buildForDesktops = true;
		ChangeShaderOnDesktop glass = Add<ChangeShaderOnDesktop>("Glass");
		glass.shaderColor = new Color(0.2f, 0.4f, 0.6f, 0.8f);
		PlayerLoop.Frame(0.1f);
		Assert.Same(Shader.Find("Transparent/Specular"), glass.renderer.sharedMaterial.shader);
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.8f), glass.renderer.sharedMaterial.color);
		Assert.NotNull(GameObject.Find("Glass"));

		// On mobile the material keeps Diffuse and white and deleteObjectAtEnd removes the object,
		// so the material is again captured first.
		ImmunityEngine.buildForDesktops = false;
		ChangeShaderOnDesktop mobile = Add<ChangeShaderOnDesktop>("Glass Mobile");
		mobile.deleteObjectAtEnd = true;
		Material material = mobile.renderer.sharedMaterial;
		PlayerLoop.Frame(0.1f);
		Assert.Same(Shader.Find("Diffuse"), material.shader);
		Assert.Equal(Color.white, material.color);
		Assert.Null(GameObject.Find("Glass Mobile"));
	}

	[Fact]
	public void DesktopSceneEffectsTurnsFogOnOnlyForDesktopsThatWantIt()
	{
		// Fog starts on, to show that a mobile build turns it off even when useFog is set.
		RenderSettings.fog = true;
		Add<DesktopSceneEffects>("Scene Effects").useFog = true;
		PlayerLoop.Frame(0.1f);
		Assert.False(RenderSettings.fog);

		// Only a desktop build with useFog turns fog on.
		ImmunityEngine.buildForDesktops = true;
		Add<DesktopSceneEffects>("Desktop Scene Effects").useFog = true;
		PlayerLoop.Frame(0.1f);
		Assert.True(RenderSettings.fog);
	}

	[Fact]
	public void AndroidUISetupHandsTheAndroidHudToTheUIOnItsScreen()
	{
		UI_Controller ui = Add<UI_Controller>("The UI");
		// Disabled so the UI's own update does not run; here it only receives the HUD references.
		ui.enabled = false;
		ImmunityEngine.buildForAndroid = true;
		// On an 800 x 480 Android screen, only the setup whose xRes and yRes match hands its focus
		// bar, HUD image and lives text to the UI. The 1280 x 800 one is destroyed.
		PlayerLoop.Device(RuntimePlatform.Android, "Nexus", 800, 480);
		AndroidUISetup setup = Add<AndroidUISetup>("Android HUD 800");
		setup.xRes = 800;
		setup.yRes = 480;
		setup.androidFocusBar = Add<GUITexture>("Focus Bar");
		setup.androidHudImage = Add<GUITexture>("HUD");
		setup.androidLivesAndCoins = Add<GUIText>("Lives And Coins");
		AndroidUISetup other = Add<AndroidUISetup>("Android HUD 1280");
		other.xRes = 1280;
		other.yRes = 800;
		other.androidFocusBar = Add<GUITexture>("Focus Bar 1280");
		PlayerLoop.Frame(0.1f);
		Assert.Same(setup.androidFocusBar, ui.androidFocusBar);
		Assert.Same(setup.androidHudImage, ui.androidHudImage);
		Assert.Same(setup.androidLivesAndCoins, ui.androidLivesAndCoins);
		Assert.NotNull(GameObject.Find("Android HUD 800"));
		Assert.Null(GameObject.Find("Android HUD 1280"));

		// On a non-Android build the setup destroys its object even with none of its references
		// set, and no errors may be logged.
		ImmunityEngine.buildForAndroid = false;
		Add<AndroidUISetup>("Android HUD On iOS");
		PlayerLoop.Frame(0.1f);
		Assert.Null(GameObject.Find("Android HUD On iOS"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void DeleteDependingOnDeviceRemovesDesktopObjectsOnDesktops()
	{
		// On desktops, desktopDelete with deleteGameObjectOnEnd removes the object, and
		// appGarbageCollectOnEnd adds exactly one asset unload. The Keyboard Hint, flagged only
		// with unknownDelete, stays.
		ImmunityEngine.buildForDesktops = true;
		DeleteDependingOnDevice touchHint = Add<DeleteDependingOnDevice>("Touch Hint");
		touchHint.gameObject.AddComponent(typeof(Renderer));
		touchHint.desktopDelete = true;
		touchHint.deleteGameObjectOnEnd = true;
		touchHint.appGarbageCollectOnEnd = true;
		DeleteDependingOnDevice keep = Add<DeleteDependingOnDevice>("Keyboard Hint");
		keep.unknownDelete = true;
		PlayerLoop.Frame(0.1f);
		Assert.Null(GameObject.Find("Touch Hint"));
		Assert.Equal(1, PlayerLoop.unloadedAssets);
		Assert.NotNull(GameObject.Find("Keyboard Hint"));
	}

	[Fact]
	public void DeleteDependingOnDeviceOnOtherBuildsRemovesOnlyWhatItIsToldTo()
	{
		// On a plain mobile build unknownDelete applies. Without deleteGameObjectOnEnd, only the
		// component is removed and the object stays.
		DeleteDependingOnDevice effect = Add<DeleteDependingOnDevice>("Desktop Effect");
		effect.unknownDelete = true;
		DeleteDependingOnDevice desktopOnly = Add<DeleteDependingOnDevice>("Desktop Only Rule");
		// Restricted to the Desktop resolution, this rule does not match the mobile screen, so its
		// object stays even with deleteGameObjectOnEnd.
		desktopOnly.theResolution = deviceResolutions.Desktop;
		desktopOnly.unknownDelete = true;
		desktopOnly.deleteGameObjectOnEnd = true;
		// HD_BuildOnDestroyThisObject does nothing on an SD build; the same settings remove the
		// object once buildForHD is set below.
		DeleteDependingOnDevice hd = Add<DeleteDependingOnDevice>("SD Art");
		hd.HD_BuildOnDestroyThisObject = true;
		hd.deleteGameObjectOnEnd = true;
		PlayerLoop.Frame(0.1f);
		Assert.NotNull(GameObject.Find("Desktop Effect"));
		Assert.Null(effect.GetComponent(typeof(DeleteDependingOnDevice)));
		Assert.NotNull(GameObject.Find("Desktop Only Rule"));
		Assert.NotNull(GameObject.Find("SD Art"));

		ImmunityEngine.buildForHD = true;
		DeleteDependingOnDevice hdBuild = Add<DeleteDependingOnDevice>("SD Art 2");
		hdBuild.HD_BuildOnDestroyThisObject = true;
		hdBuild.deleteGameObjectOnEnd = true;
		PlayerLoop.Frame(0.1f);
		Assert.Null(GameObject.Find("SD Art 2"));

		// the screen tells the resolution: an iPad's rules and its per-resolution flag apply, a Retina rule does not
		PlayerLoop.Device(RuntimePlatform.IPhonePlayer, "iPad2,1", 1024, 768);
		// On the 1024 x 768 iPad screen, deleteAllIpad1024 fires, as does a rule whose
		// theResolution is iPad_1024. The Retina_960 rule does not match, and its object stays.
		DeleteDependingOnDevice iPadArt = Add<DeleteDependingOnDevice>("iPad Art");
		iPadArt.deleteAllIpad1024 = iPadArt.deleteGameObjectOnEnd = true;
		DeleteDependingOnDevice tablet = Add<DeleteDependingOnDevice>("Tablet Rule");
		tablet.theResolution = deviceResolutions.iPad_1024;
		tablet.unknownDelete = tablet.deleteGameObjectOnEnd = true;
		DeleteDependingOnDevice retina = Add<DeleteDependingOnDevice>("Retina Rule");
		retina.theResolution = deviceResolutions.Retina_960;
		retina.unknownDelete = retina.deleteGameObjectOnEnd = true;
		PlayerLoop.Frame(0.1f);
		Assert.Null(GameObject.Find("iPad Art"));
		Assert.Null(GameObject.Find("Tablet Rule"));
		Assert.NotNull(GameObject.Find("Retina Rule"));
	}

	[Fact]
	public void DeleteOnAndroidBuildRemovesItsObjectOnAndroidAtItsScreen()
	{
		// On iOS the component removes only itself and leaves its object.
		Add<DeleteOnAndroidBuild>("iOS Only Hint");
		PlayerLoop.Frame(0.1f);
		Assert.NotNull(GameObject.Find("iOS Only Hint"));
		Assert.Null(GameObject.Find("iOS Only Hint").GetComponent(typeof(DeleteOnAndroidBuild)));

		ImmunityEngine.buildForAndroid = true;
		// On an 800 x 480 Android screen, an object without matchResolution goes. With
		// matchResolution, only the 800 x 480 setting matches, so the 480 x 320 one stays.
		PlayerLoop.Device(RuntimePlatform.Android, "Nexus", 800, 480);
		Add<DeleteOnAndroidBuild>("Any Android");
		DeleteOnAndroidBuild small = Add<DeleteOnAndroidBuild>("Small Android");
		small.matchResolution = true;
		small.xRes = 480;
		small.yRes = 320;
		DeleteOnAndroidBuild match = Add<DeleteOnAndroidBuild>("800 Android");
		match.matchResolution = true;
		match.xRes = 800;
		match.yRes = 480;
		PlayerLoop.Frame(0.1f);
		Assert.Null(GameObject.Find("Any Android"));
		Assert.NotNull(GameObject.Find("Small Android"));
		Assert.Null(GameObject.Find("800 Android"));
	}

	[Fact]
	public void DeleteOnDevicesSimpleRemovesItsObjectAndMaterialsOnItsBuilds()
	{
		// The sign is a separate renderer listed in deleteRenderersFirst. It shows that listed
		// renderers lose their material as well as the holder object being destroyed.
		Renderer sign = Add<Renderer>("Sign");
		ImmunityEngine.buildForDesktops = true;
		DeleteOnDevicesSimple desktop = Add<DeleteOnDevicesSimple>("Mobile Sign");
		desktop.destroyOnDesktop = true;
		desktop.deleteRenderersFirst = new[] { sign };
		PlayerLoop.Frame(0.1f);
		Assert.Null(GameObject.Find("Mobile Sign"));
		// Assert.True with == is used rather than Assert.Null because UnityEngine.Object overloads
		// ==, so a destroyed object compares equal to null without being a null reference.
		Assert.True(sign.material == null);

		ImmunityEngine.buildForDesktops = false;
		// On Android only destroyOnAndroid acts: the unflagged object and the desktop-only one
		// both stay.
		ImmunityEngine.buildForAndroid = true;
		Add<DeleteOnDevicesSimple>("Kept On Android");
		Add<DeleteOnDevicesSimple>("Not On Android").destroyOnAndroid = true;
		Add<DeleteOnDevicesSimple>("Desktop Only").destroyOnDesktop = true;
		PlayerLoop.Frame(0.1f);
		Assert.NotNull(GameObject.Find("Kept On Android"));
		Assert.NotNull(GameObject.Find("Desktop Only"));
		Assert.Null(GameObject.Find("Not On Android"));
	}

	[Fact]
	public void MaterialSetupDressesTheSharedMaterialOnDesktopsThenGoes()
	{
		ImmunityEngine.buildForDesktops = true;
		// The shared material is also put on a second renderer, Rock 2. The asserts read it from
		// there to show that the setup dresses the shared material itself and not a per-renderer
		// copy.
		Material shared = new Material();
		shared.SetTexture("_LightMap", new Texture2D());
		Renderer other = Add<Renderer>("Rock 2");
		other.sharedMaterial = shared;
		Texture2D rock = new Texture2D(), light = new Texture2D();
		MaterialSetup setup = Add<MaterialSetup>("Rock Material");
		setup.renderer.sharedMaterial = shared;
		// Desktop settings: the HardSurface opaque diffuse shader, and the rock texture with
		// offset 0.5, 0 and tiling 2, 2. Filter and anisotropy for the main texture and the
		// lightmap end up on the texture objects themselves.
		setup.desktop.theShader = MaterialSetupSelectShader.HardSurfaceShader;
		setup.desktop.mainTexture.texture = rock;
		setup.desktop.mainTexture.offset = new Vector2(0.5f, 0);
		setup.desktop.mainTexture.tiling = new Vector2(2, 2);
		setup.desktop.mainTexture.theFilter = FilterMode.Point;
		setup.desktop.mainTexture.theAnisoLevel = 4;
		setup.desktop.theLightmap.texture = light;
		setup.desktop.theLightmap.theFilter = FilterMode.Trilinear;
		setup.desktop.theLightmap.theAnisoLevel = 2;
		PlayerLoop.Frame(0.1f);
		Assert.Same(Shader.Find("HardSurface/Hardsurface Free/Opaque Diffuse"), other.sharedMaterial.shader);
		Assert.Same(rock, other.sharedMaterial.mainTexture);
		Assert.Equal(new Vector2(0.5f, 0), other.sharedMaterial.mainTextureOffset);
		Assert.Equal(new Vector2(2, 2), other.sharedMaterial.mainTextureScale);
		Assert.Equal(FilterMode.Point, rock.filterMode);
		Assert.Equal(4, rock.anisoLevel);
		Assert.Equal(FilterMode.Trilinear, light.filterMode);
		Assert.Equal(2, light.anisoLevel);
		// Once the material is dressed, the setup object destroys itself, and no errors may be
		// logged.
		Assert.Null(GameObject.Find("Rock Material"));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void MaterialSetupLeavesMobileMaterialsAloneAndGoes()
	{
		// On mobile the desktop settings are ignored: the material keeps Diffuse and no main
		// texture, yet the setup object still destroys itself.
		MaterialSetup setup = Add<MaterialSetup>("Rock Material");
		Material shared = setup.renderer.sharedMaterial;
		setup.desktop.theShader = MaterialSetupSelectShader.HardSurfaceShader;
		setup.desktop.mainTexture.texture = new Texture2D();
		PlayerLoop.Frame(0.1f);
		Assert.Same(Shader.Find("Diffuse"), shared.shader);
		Assert.Null(shared.mainTexture);
		Assert.Null(GameObject.Find("Rock Material"));
	}

	[Fact]
	public void ShaderSetupSetsTheDesktopShaderThenGoesAndWaitsElsewhere()
	{
		ImmunityEngine.buildForDesktops = true;
		// On desktops the iPhone_Sky choice maps to the iPhone/Vertex Colored Reversed Sky shader,
		// and the object is destroyed once the shader is set.
		ShaderSetup desktop = Add<ShaderSetup>("Sky Shader");
		Material sky = desktop.renderer.sharedMaterial;
		desktop.desktop.theShader = MaterialSetupSelectShader.iPhone_Sky;
		PlayerLoop.Frame(0.1f);
		Assert.Same(Shader.Find("iPhone/Vertex Colored Reversed Sky"), sky.shader);
		Assert.Null(GameObject.Find("Sky Shader"));

		ImmunityEngine.buildForDesktops = false;
		// On mobile the shader stays Diffuse and the object is kept.
		ShaderSetup mobile = Add<ShaderSetup>("Sky Shader Mobile");
		mobile.desktop.theShader = MaterialSetupSelectShader.iPhone_Sky;
		PlayerLoop.Frame(0.1f);
		Assert.Same(Shader.Find("Diffuse"), mobile.renderer.sharedMaterial.shader);
		Assert.NotNull(GameObject.Find("Sky Shader Mobile"));
	}

	[Fact]
	public void SetupShaderPicksTheShaderForTheBuild()
	{
		ImmunityEngine.buildForDesktops = true;
		// On desktops SetupShader puts Diffuse on the renderer, resets the colour from grey to
		// white, then removes itself.
		Renderer wall = Add<Renderer>("Wall");
		wall.sharedMaterial.color = Grey;
		wall.gameObject.AddComponent(typeof(SetupShader));
		PlayerLoop.Frame(0.1f);
		Assert.Same(Shader.Find("Diffuse"), wall.sharedMaterial.shader);
		Assert.Equal(Color.white, wall.sharedMaterial.color);
		Assert.Null(wall.GetComponent(typeof(SetupShader)));

		ImmunityEngine.buildForDesktops = false;
		// On mobile a transparent particle renderer gets iPhone/Transparent/Vertex Color with the
		// grey colour. overrideWithColor puts the override colour on iPhone/Vertex Colored
		// instead.
		Renderer smoke = Add<ParticleRenderer>("Smoke");
		SetupShader setup = (SetupShader)smoke.gameObject.AddComponent(typeof(SetupShader));
		setup.isTransparent = true;
		Renderer glass = Add<Renderer>("Glass");
		SetupShader tinted = (SetupShader)glass.gameObject.AddComponent(typeof(SetupShader));
		tinted.overrideWithColor = true;
		tinted.overrideColor = new Color(0.2f, 0.3f, 0.4f, 1);
		PlayerLoop.Frame(0.1f);
		Assert.Same(Shader.Find("iPhone/Transparent/Vertex Color"), smoke.sharedMaterial.shader);
		Assert.Equal(Grey, smoke.sharedMaterial.color);
		Assert.Same(Shader.Find("iPhone/Vertex Colored"), glass.sharedMaterial.shader);
		Assert.Equal(new Color(0.2f, 0.3f, 0.4f, 1), glass.sharedMaterial.color);
	}

	[Fact]
	public void TextureOptimizationSetsFilterAndAnisoThenGoes()
	{
		Texture2D ground = new Texture2D();
		// Added to an active object, the optimisation waits. After the first frame the texture
		// still has the default Bilinear filter. Only within a further 0.3 s do standardFilterMode
		// 0 (Point) and standardAnisoLevel 0 apply, after which the component is gone.
		TextureOptimization later = Add<TextureOptimization>("Ground Optimization");
		later.textureToOptimize = ground;
		later.standardFilterMode = 0;
		later.standardAnisoLevel = 0;
		PlayerLoop.Frame(0.1f);
		Assert.Equal(FilterMode.Bilinear, ground.filterMode);
		PlayerLoop.Run(0.3f, 0.1f);
		Assert.Equal(FilterMode.Point, ground.filterMode);
		Assert.Equal(0, ground.anisoLevel);
		Assert.Null(later.GetComponent(typeof(TextureOptimization)));

		Texture2D sky = new Texture2D();
		// With unknownDevice set and performFunctionOnUpdate off, the optimize values are applied
		// in Awake and are in place before any frame: filter mode 2 is Trilinear, and aniso level
		// is 9. The component removes itself in the next frame.
		TextureOptimization now = Loaded<TextureOptimization>("Sky Optimization", t =>
		{
			t.textureToOptimize = sky;
			t.unknownDevice = true;
			t.performFunctionOnUpdate = false;
			t.optimizeFilterMode = 2;
			t.optimizeAnisoLevel = 9;
		});
		Assert.Equal(FilterMode.Trilinear, sky.filterMode);
		Assert.Equal(9, sky.anisoLevel);
		PlayerLoop.Frame(0.1f);
		Assert.Null(now.GetComponent(typeof(TextureOptimization)));
	}

	[Fact]
	public void TextureSwapPutsTheTextureForTheDeviceOnTheMaterial()
	{
		Texture2D standard = new Texture2D(), hiRes = new Texture2D();
		Material water = new Material();
		// With unknownDevice left at its default, the first frame puts the hi-res texture on the
		// material and removes the component.
		TextureSwap swap = Add<TextureSwap>("Water Swap");
		swap.materialToOptimize = water;
		swap.standardTexture = standard;
		swap.hiResTexture = hiRes;
		PlayerLoop.Frame(0.1f);
		Assert.Same(hiRes, water.mainTexture);
		Assert.Null(swap.GetComponent(typeof(TextureSwap)));

		Material lava = new Material();
		// With unknownDevice cleared and performFunctionOnUpdate off, the standard texture is set
		// already in Awake. destroyGameObjectWhenDone then removes the whole object in the next
		// frame.
		Loaded<TextureSwap>("Lava Swap", t =>
		{
			t.materialToOptimize = lava;
			t.standardTexture = standard;
			t.unknownDevice = false;
			t.performFunctionOnUpdate = false;
			t.destroyGameObjectWhenDone = true;
		});
		Assert.Same(standard, lava.mainTexture);
		PlayerLoop.Frame(0.1f);
		Assert.Null(GameObject.Find("Lava Swap"));
	}

	[Fact]
	public void TextureObjectCleanupRemovesTheObjectOnceItsTextureWorkIsDone()
	{
		// The cleanup waits on the TextureOptimization on the same object. The object survives the
		// first frame and is gone within a further second, once the optimisation has removed
		// itself.
		TextureOptimization optimization = Add<TextureOptimization>("Level Textures");
		optimization.textureToOptimize = new Texture2D();
		optimization.gameObject.AddComponent(typeof(TextureObjectCleanup));
		PlayerLoop.Frame(0.1f);
		Assert.NotNull(GameObject.Find("Level Textures"));
		PlayerLoop.Run(1f, 0.1f);
		Assert.Null(GameObject.Find("Level Textures"));
	}

	[Fact]
	public void HDChangeFontSwapsTheFontOnHDDesktops()
	{
		// On an HD desktop build the GUIText gets the new font, that font's material and the
		// replacement texture on that material, and the component removes itself.
		ImmunityEngine.buildForHD = true;
		ImmunityEngine.buildForDesktops = true;
		HD_ChangeFont change = Add<HD_ChangeFont>("Score");
		change.newFont = new Font();
		change.replaceFontTexture = new Texture2D();
		PlayerLoop.Frame(0.1f);
		Assert.Same(change.newFont, change.guiText.font);
		Assert.Same(change.newFont.material, change.guiText.material);
		Assert.Same(change.replaceFontTexture, change.guiText.material.mainTexture);
		Assert.Null(change.GetComponent(typeof(HD_ChangeFont)));
	}

	[Fact]
	public void HDChangeFontUsesTheAndroidFontOnWideAndroidScreensOnly()
	{
		ImmunityEngine.buildForAndroid = true;
		// On an 800 x 480 Android screen the Android font is used in place of newFont.
		PlayerLoop.Device(RuntimePlatform.Android, "Nexus", 800, 480);
		HD_ChangeFont wide = Add<HD_ChangeFont>("Score");
		wide.newFont = new Font();
		wide.androidFont = new Font();
		PlayerLoop.Frame(0.1f);
		Assert.Same(wide.androidFont, wide.guiText.font);

		// At 480 x 320 the Android font is not applied, and the text keeps no font.
		PlayerLoop.Device(RuntimePlatform.Android, "Small", 480, 320);
		HD_ChangeFont small = Add<HD_ChangeFont>("Lives");
		small.androidFont = new Font();
		PlayerLoop.Frame(0.1f);
		Assert.Null(small.guiText.font);

		// On a non-HD iOS build nothing changes, not even the material's texture; the component
		// still removes itself, without errors.
		ImmunityEngine.buildForAndroid = false;
		HD_ChangeFont ios = Add<HD_ChangeFont>("Coins");
		ios.newFont = new Font();
		ios.replaceFontTexture = new Texture2D();
		PlayerLoop.Frame(0.1f);
		Assert.Null(ios.guiText.font);
		Assert.Null(ios.guiText.material.mainTexture);
		Assert.Null(ios.GetComponent(typeof(HD_ChangeFont)));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void HDLoadGUITextureLoadsItsTextureOnDesktopsOrWhenNotHDOnly()
	{
		Texture2D pause = new Texture2D();
		// Registers the texture at the iPad UI folder path, where a textureToLoad of "Pause" is
		// expected to resolve.
		PlayerLoop.Resource("UI/NinjaBlackStyle/iPad UI/Pause", pause);
		// useOnHDDeviceOnly is on by default, so on a non-HD mobile build the first one loads
		// nothing while the one with it cleared loads the texture. On desktops it loads
		// regardless, and the component is then removed.
		GUITexture hdOnly = Loaded<HD_LoadGUITexture>("Pause HD Only", t => t.textureToLoad = "Pause").guiTexture;
		GUITexture always = Loaded<HD_LoadGUITexture>("Pause Always", t => { t.textureToLoad = "Pause"; t.useOnHDDeviceOnly = false; }).guiTexture;
		ImmunityEngine.buildForDesktops = true;
		GUITexture desktop = Loaded<HD_LoadGUITexture>("Pause Desktop", t => t.textureToLoad = "Pause").guiTexture;
		PlayerLoop.Frame(0.1f);
		Assert.Null(hdOnly.texture);
		Assert.Same(pause, always.texture);
		Assert.Same(pause, desktop.texture);
		Assert.Null(desktop.GetComponent(typeof(HD_LoadGUITexture)));
	}
}
