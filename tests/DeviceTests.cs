/*
 * Tests small device and setup components one at a time. Each test uses Add<T> to put a component
 * on a fresh named object; the later lookups by that name show this. It then steps the simulated
 * player loop by one frame or a timed run. Finally it checks the texture insets, audio settings,
 * instantiated prefabs, material alpha and whether the component or object removed itself.
 */
using UnityEngine;
using Xunit;

public class DeviceTests : Host
{
	[Fact]
	public void ResizeGUITextureLeavesWideScreensAloneAndGoes()
	{
		// On the 960×640 screen the inset stays 64×64 even though a 32×32 size is set. The
		// component is still gone from its object after that one frame.
		PlayerLoop.Device(RuntimePlatform.IPhonePlayer, "iPhone4,1", 960, 640);
		ResizeGUITexture resize = Add<ResizeGUITexture>("Jump Button");
		resize.guiTexture.pixelInset = new Rect(10, 20, 64, 64);
		resize.newSizeX = resize.newSizeY = 32;
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Rect(10, 20, 64, 64), resize.guiTexture.pixelInset);
		Assert.Null(resize.GetComponent(typeof(ResizeGUITexture)));

		// The same setup on a 480×320 screen does shrink the inset to 32×32. Its x and y offsets
		// of 10 and 20 stay as they were.
		PlayerLoop.Device(RuntimePlatform.IPhonePlayer, "iPhone2,1", 480, 320);
		resize = Add<ResizeGUITexture>("Jump Button");
		resize.guiTexture.pixelInset = new Rect(10, 20, 64, 64);
		resize.newSizeX = resize.newSizeY = 32;
		PlayerLoop.Frame(0.1f);
		Assert.Equal(new Rect(10, 20, 32, 32), resize.guiTexture.pixelInset);
	}

	/// <summary>
	/// Gives each AdjustAudio test a source that is already playing a clip. This lets the test see
	/// whether the component stops it, clears the clip or only changes the volume.
	/// </summary>
	static AudioSource Music()
	{
		AudioSource music = Add<AudioSource>("Music");
		music.clip = new AudioClip();
		music.Play();
		return music;
	}

	[Fact]
	public void AdjustAudioSetsTheSavedMusicVolumeAndKeepsPlayingInABuild()
	{
		// The saved music setting of 0.5 is expected to come through as a volume of 0.325, checked
		// to four places. The source keeps playing, and with destroyComponent not set here,
		// AdjustAudio is gone after one frame.
		PlayerPrefs.SetFloat("SETTINGS_MUSIC", 0.5f);
		AudioSource music = Music();
		AdjustAudio adjust = (AdjustAudio)music.gameObject.AddComponent(typeof(AdjustAudio));
		adjust.adjustVolumeWithMusicSaveSettings = true;
		PlayerLoop.Frame(0.1f);
		Assert.Equal(0.325f, music.volume, 4);
		Assert.True(music.isPlaying);
		Assert.Null(music.GetComponent(typeof(AdjustAudio)));
	}

	[Fact]
	public void AdjustAudioSilencesItsSourceWhenNotOnlyForTheEditor()
	{
		AudioSource music = Music();
		AdjustAudio adjust = (AdjustAudio)music.gameObject.AddComponent(typeof(AdjustAudio));
		// With onlyInEditor off, the source is stopped and its clip cleared, yet its volume stays
		// 1. Setting destroyComponent to false keeps AdjustAudio on the object for the last check.
		adjust.onlyInEditor = false;
		adjust.destroyComponent = false;
		PlayerLoop.Frame(0.1f);
		Assert.False(music.isPlaying);
		Assert.Null(music.clip);
		Assert.Equal(1f, music.volume);
		Assert.NotNull(music.GetComponent(typeof(AdjustAudio)));
	}

	[Fact]
	public void MaterialSetupSequencerSetsUpEachPrefabInTurnThenGoes()
	{
		// Nothing is spawned through the first 1.75 s of frames. The frame that takes the clock to
		// 2 s is the first one after which the first clone can be found.
		MaterialSetupSequencer seq = Add<MaterialSetupSequencer>("Material Setup");
		seq.thePrefabs = new[] { PlayerLoop.Prefab("Level Materials"), PlayerLoop.Prefab("UI Materials") };
		PlayerLoop.Run(1.75f, 0.25f);
		Assert.Null(GameObject.Find("Level Materials(Clone)"));
		PlayerLoop.Frame(0.25f);
		// The test destroys each clone itself before the sequencer is expected to move on. 0.75 s
		// after the first is destroyed, one asset unload is counted and the second clone exists.
		// 0.5 s after the second goes, the count is 2 and the sequencer's own object is gone.
		Object.Destroy(GameObject.Find("Level Materials(Clone)"));
		PlayerLoop.Run(0.75f, 0.25f);
		Assert.Equal(1, PlayerLoop.unloadedAssets);
		Assert.NotNull(GameObject.Find("UI Materials(Clone)"));
		Object.Destroy(GameObject.Find("UI Materials(Clone)"));
		PlayerLoop.Run(0.5f, 0.25f);
		Assert.Equal(2, PlayerLoop.unloadedAssets);
		Assert.Null(GameObject.Find("Material Setup"));
		Assert.Equal("", PlayerLoop.loadedLevel);
	}

	[Fact]
	public void MaterialSetupSequencerCanStayOrLoadALevelWhenDone()
	{
		// With initialDelay 0 the clone is there after the first frame. With destroyOnEnd off, the
		// sequencer logs its completion line (its object name, type and "Complete"), and its
		// object stays in the scene.
		MaterialSetupSequencer stay = Add<MaterialSetupSequencer>("Stayer");
		stay.thePrefabs = new[] { PlayerLoop.Prefab("Materials") };
		stay.destroyOnEnd = false;
		stay.initialDelay = 0;
		PlayerLoop.Frame(0.1f);
		Object.Destroy(GameObject.Find("Materials(Clone)"));
		PlayerLoop.Run(0.2f, 0.1f);
		Assert.Contains("Stayer - MaterialSetupSequencer - Complete", PlayerLoop.log);
		Assert.NotNull(GameObject.Find("Stayer"));

		// loadLevelOnEnd with a level name makes the finished sequencer ask the player loop to
		// load "Level 1" once its only clone has been destroyed.
		MaterialSetupSequencer load = Add<MaterialSetupSequencer>("Loader");
		load.thePrefabs = new[] { PlayerLoop.Prefab("Materials") };
		load.loadLevelOnEnd = true;
		load.levelToLoadOnEnd = "Level 1";
		load.initialDelay = 0;
		PlayerLoop.Frame(0.1f);
		Object.Destroy(GameObject.Find("Materials(Clone)"));
		PlayerLoop.Run(0.2f, 0.1f);
		Assert.Equal("Level 1", PlayerLoop.loadedLevel);
	}

	[Fact]
	public void MaterialDebugMakesItsObjectSeeThrough()
	{
		// The shared material is kept so the test can show that the 0.25 alpha goes onto the
		// renderer's own material while the shared one keeps alpha 1.
		Renderer wall = Add<Renderer>("Wall");
		Material shared = wall.sharedMaterial;
		wall.gameObject.AddComponent(typeof(MaterialDebug));
		PlayerLoop.Frame(0.1f);
		Assert.Equal(0.25f, wall.material.color.a);
		Assert.Equal(1f, shared.color.a);
	}

	[Fact]
	public void DeleteRendererRemovesItsRendererAndItself()
	{
		// After one frame both the renderer and DeleteRenderer are removed. The object itself is
		// still found by name.
		Renderer marker = Add<Renderer>("Editor Marker");
		marker.gameObject.AddComponent(typeof(DeleteRenderer));
		PlayerLoop.Frame(0.1f);
		Assert.Null(marker.gameObject.GetComponent(typeof(Renderer)));
		Assert.Null(marker.gameObject.GetComponent(typeof(DeleteRenderer)));
		Assert.NotNull(GameObject.Find("Editor Marker"));
	}
}
