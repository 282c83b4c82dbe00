/*
 * Checks how ImmunityEngine's Awake fills its static fields from its inspector settings and from
 * the device and system language that PlayerLoop fakes. The fields cover build flags, device
 * class, iPhone generation, speed, time scale and language. Engine builds the component on an
 * inactive object so the settings are in place before Awake, and PlayerLoop.Reset clears the scene
 * between cases.
 */
using UnityEngine;
using Xunit;

// The engine on the scene's "Engine" object: its statics come from its settings and the device at Awake.
public class ImmunityEngineTests : Host
{
	static ImmunityEngine Engine(System.Action<ImmunityEngine> settings = null)
	{
		GameObject go = new GameObject("Engine");
		// Deactivated so the settings can be applied before reactivation runs Awake with them.
		go.active = false;
		ImmunityEngine engine = (ImmunityEngine)go.AddComponent(typeof(ImmunityEngine));
		if (settings != null) settings(engine);
		go.active = true;
		return engine;
	}

	[Fact]
	public void BuildFlagsAndDeviceClassComeFromTheSettingsAndTheDevice()
	{
		Engine(e => { e.build.thisBuildIsForDesktops = true; e.build.thisBuildIsForHD = true; e.debugDevices.forceUseKeboard = true; });
		Assert.True(ImmunityEngine.buildForDesktops && ImmunityEngine.buildForHD && ImmunityEngine.useKeyboard);
		Assert.False(ImmunityEngine.buildForAndroid);
		Assert.Equal(DeviceClass.Desktop, ImmunityEngine.deviceClass);
		Assert.Equal("Unknown", ImmunityEngine.currentiPhoneGeneration);
		Assert.Equal(0.95f, Time.timeScale);

		PlayerLoop.Reset();
		// iPhone1,2 is an older device: Legacy class and a 0.8 speed, which Awake also writes to
		// Time.timeScale.
		PlayerLoop.Device(RuntimePlatform.IPhonePlayer, "iPhone1,2", 480, 320);
		Engine(e => e.debugDevices.debugForIPhone3 = true);
		Assert.False(ImmunityEngine.buildForDesktops);
		Assert.True(ImmunityEngine.usingOlderDevice && ImmunityEngine.debugiPhone3);
		Assert.Equal("iPhone3G", ImmunityEngine.currentiPhoneGeneration);
		Assert.Equal(DeviceClass.Legacy, ImmunityEngine.deviceClass);
		Assert.Equal(0.8f, ImmunityEngine.originalRuntimeSpeed);
		Assert.Equal(0.8f, Time.timeScale);
	}

	[Fact]
	public void EachDeviceGenerationGetsItsClassAndSpeed()
	{
		// Each model string maps to a generation, class and original speed; the unrecognised
		// Simulator model falls back to Unknown, HiRes and 0.95.
		foreach (var (model, generation, deviceClass, speed) in new[] {
			("iPhone2,1", "iPhone3GS", DeviceClass.Standard, 0.95f), ("iPod3,1", "iPod3", DeviceClass.Standard, 0.95f),
			("iPod2,1", "iPod2", DeviceClass.Legacy, 0.8f), ("iPhone3,1", "iPhone4", DeviceClass.HiRes, 0.95f),
			("iPad2,1", "iPad", DeviceClass.HiRes, 0.87f), ("Simulator", "Unknown", DeviceClass.HiRes, 0.95f) })
		{
			PlayerLoop.Reset();
			PlayerLoop.Device(RuntimePlatform.IPhonePlayer, model, 480, 320);
			Engine();
			Assert.Equal(generation, ImmunityEngine.currentiPhoneGeneration);
			Assert.Equal(deviceClass, ImmunityEngine.deviceClass);
			Assert.Equal(speed, ImmunityEngine.originalRuntimeSpeed);
		}
		PlayerLoop.Reset();
		// An Android build given an old iPhone model string is still not marked as an older
		// device.
		PlayerLoop.Device(RuntimePlatform.Android, "iPhone1,1", 800, 480);
		Engine(e => e.build.thisBuildIsForAndroid = true);
		Assert.True(ImmunityEngine.buildForAndroid);
		Assert.False(ImmunityEngine.usingOlderDevice);
	}

	[Fact]
	public void LanguageIsTheAskedOneWhenEnabledElseEnglish()
	{
		// The asked language applies only with usingLocalizations on and that language enabled;
		// otherwise it is English. Without an asked language, an enabled system language is used.
		Engine(e => { e.build.useLanugage = DebugLanguage.Korean; e.build.languages.korean = true; });
		Assert.Equal("English", ImmunityEngine.language);
		Assert.False(ImmunityEngine.useLocalizations);

		Engine(e => { e.build.usingLocalizations = true; e.build.useLanugage = DebugLanguage.Korean; e.build.languages.korean = true; });
		Assert.Equal("Korean", ImmunityEngine.language);
		Assert.True(ImmunityEngine.useLocalizations);

		Engine(e => { e.build.usingLocalizations = true; e.build.useLanugage = DebugLanguage.German; });
		Assert.Equal("English", ImmunityEngine.language);

		PlayerLoop.Language(SystemLanguage.French);
		Engine(e => { e.build.usingLocalizations = true; e.build.languages.french = true; });
		Assert.Equal("French", ImmunityEngine.language);
		PlayerLoop.Language(SystemLanguage.Japanese);
		Engine(e => e.build.usingLocalizations = true);
		Assert.Equal("English", ImmunityEngine.language);
	}

	[Fact]
	public void CountersRunWithTheFramesAndTheDoubleClickBlockRunsOut()
	{
		ImmunityEngine engine = Engine();
		// Ten 0.1 s frames give a count of 10 and a timenow of about 0.95, in line with the 0.95
		// time scale; the inspector debug copy mirrors it.
		PlayerLoop.Run(1f, 0.1f);
		Assert.Equal(10, ImmunityEngine.count);
		Assert.InRange(ImmunityEngine.timenow, 0.94f, 0.96f);
		Assert.Equal(ImmunityEngine.timenow, engine.debug.timeNow);

		// The double-click block counts down with the frames and stops at exactly 0, never below:
		// 0.25 - 0.2 - 0.2 ends at 0.
		ImmunityEngine.BlockDoubleClick = 0.25f;
		PlayerLoop.Frame(0.2f);
		Assert.True(ImmunityEngine.BlockDoubleClick > 0);
		PlayerLoop.Frame(0.2f);
		Assert.Equal(0, ImmunityEngine.BlockDoubleClick);

		// A new engine's Awake resets both counters to 0.
		Engine();
		Assert.Equal(0, ImmunityEngine.count);
		Assert.Equal(0, ImmunityEngine.timenow);
	}

	[Fact]
	public void TimeStringAndMemoryFreeing()
	{
		// Seconds become minutes and two-digit seconds: 125 is 2 min 5 s, so "2:05".
		Assert.Equal("2:05", ImmunityEngine.SecsToTimeString(125));
		Assert.Equal("0:59", ImmunityEngine.SecsToTimeString(59));
		// FreeUpMemory with 2 unloads assets exactly once.
		ImmunityEngine.FreeUpMemory(2);
		Assert.Equal(1, PlayerLoop.unloadedAssets);
	}
}
