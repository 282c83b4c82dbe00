/*
 * Copies the inspector sections into static fields at Awake, so any script can read build options,
 * device class, language and pause state as ImmunityEngine fields without holding a reference.
 * Awake also works out the device generation from the model string, picks the language and sets
 * Time.timeScale. Update counts frames and time, runs the double-click block down and mirrors the
 * statics into the debug section for viewing.
 */
using System;
using UnityEngine;

//The engine: sits on the scene's "Engine" object and holds the game's shared state as statics,
//set up from its inspector sections and the device at Awake and kept up every frame.
[System.Serializable]
public class ImmunityEngine : MonoBehaviour
{
    public ImmunityEngineBuild build;
    public ImmunityEngineDebugDevices debugDevices;
    public ImmunityEngineGameTime gameTime;
    public ImmunityEnginePurchases purchases;
    public ImmunityEngineSocial social;
    public ImmunityEngineNotifications notifications;
    public ImmunityEngineDebugClass debug;

    public static bool buildForHD;
    public static bool buildForDesktops;
    public static bool buildForAndroid;
    public static bool useLocalizations;
    public static string language = "English";
    public static bool debugiPad;
    public static bool debugiPhone4;
    public static bool debugiPhone3;
    public static bool useKeyboard;
    public static string currentiPhoneGeneration = "Unknown";
    public static bool usingOlderDevice;
    public static DeviceClass deviceClass;
    public static float originalRuntimeSpeed = 1;
    /// <summary>
    /// Frames and scaled seconds since Awake; timenow grows by Time.deltaTime, which follows
    /// timeScale.
    /// </summary>
    public static float count;
    public static float timenow;
    /// <summary>
    /// Seconds left on a block that other scripts set; Update counts it down and stops at 0.
    /// </summary>
    public static float BlockDoubleClick;
    public static bool pauseGame;
    public static bool pauseScreenVisible;
    public static bool purchaseInProgress;
    public static bool alwaysTrue = true;

    public virtual void Awake()
    {
        buildForHD = build.thisBuildIsForHD;
        buildForDesktops = build.thisBuildIsForDesktops;
        buildForAndroid = build.thisBuildIsForAndroid;
        useLocalizations = build.usingLocalizations;
        debugiPad = debugDevices.debugForIPad;
        debugiPhone4 = debugDevices.debugForIPhone4;
        debugiPhone3 = debugDevices.debugForIPhone3;
        useKeyboard = debugDevices.forceUseKeboard;

        currentiPhoneGeneration = "Unknown";
        // On any other platform the generation stays "Unknown", which falls through to the HiRes
        // class unless the build is for desktops.
        if (Application.platform == RuntimePlatform.IPhonePlayer) currentiPhoneGeneration = Generation(SystemInfo.deviceModel);
        usingOlderDevice = currentiPhoneGeneration == "iPhone" || currentiPhoneGeneration == "iPhone3G" || currentiPhoneGeneration == "iPod1" || currentiPhoneGeneration == "iPod2";
        if (buildForDesktops) deviceClass = DeviceClass.Desktop;
        else if (usingOlderDevice) deviceClass = DeviceClass.Legacy;
        else if (currentiPhoneGeneration == "iPhone3GS" || currentiPhoneGeneration == "iPod3") deviceClass = DeviceClass.Standard;
        else deviceClass = DeviceClass.HiRes;

        language = ChooseLanguage();

        // The older-device speed outranks the iPad one, and the chosen value becomes the base
        // timeScale kept in originalRuntimeSpeed.
        originalRuntimeSpeed = gameTime.standardTime;
        if (usingOlderDevice) originalRuntimeSpeed = gameTime.timeReductionForOlderDevices;
        else if (currentiPhoneGeneration == "iPad" || debugiPad) originalRuntimeSpeed = gameTime.timeReductionForIPad;
        Time.timeScale = originalRuntimeSpeed;

        // Statics outlive the scene, so the counters and pause flags are cleared here each time an
        // engine object wakes.
        count = 0;
        timenow = 0;
        pauseGame = false;
        pauseScreenVisible = false;
    }

    public virtual void Update()
    {
        count += 1;
        timenow += Time.deltaTime;
        // Counts down and then clamps, so a frame step larger than what was left still ends at
        // exactly 0.
        if (BlockDoubleClick > 0) BlockDoubleClick -= Time.deltaTime;
        if (BlockDoubleClick < 0) BlockDoubleClick = 0;

        // Values flow only from the statics into debug; apart from guiShowLanguage in OnGUI,
        // nothing here reads them back.
        debug.useAds = build.usingAds;
        debug.buildForHD = buildForHD;
        debug.buildForDesktops = buildForDesktops;
        debug.buildForAndroid = buildForAndroid;
        debug.language = language;
        debug.debugiPad = debugiPad;
        debug.debugiPhone4 = debugiPhone4;
        debug.debugiPhone3 = debugiPhone3;
        debug.deviceClass = deviceClass;
        debug.timeNow = timenow;
        debug.count = count;
        debug.currentiPhoneGeneration = currentiPhoneGeneration;
        debug.usingOlderDevice = usingOlderDevice;
        debug.originalRuntimeSpeed = originalRuntimeSpeed;
        debug.BlockDoubleClick = BlockDoubleClick;
        debug.pauseGame = pauseGame;
        debug.pauseScreenVisible = pauseScreenVisible;
        debug.sandboxPurchases = purchases.useSandbox;
    }

    public virtual void OnGUI()
    {
        if (debug.guiShowLanguage) GUI.Label(new Rect(10, 10, 200, 20), language);
    }

    //the unlock notification (shown by the menu's ScreenController) tells the engine while it is up
    public virtual void SetNotification(bool on)
    {
        notifications.isActive = on;
    }

    //level 1 unloads the assets nothing uses, level 2 also collects the garbage
    public static void FreeUpMemory(int level)
    {
        if (level >= 1) Resources.UnloadUnusedAssets();
        if (level >= 2) GC.Collect();
    }

    public static string SecsToTimeString(int secs)
    {
        // Minutes, then seconds with two digits: 125 gives "2:05" and 59 gives "0:59".
        return (secs / 60) + ":" + (secs % 60).ToString("00");
    }

    //the build's language, or the device's when it asks to auto detect; English when that one is not enabled
    private string ChooseLanguage()
    {
        // For example, AutoDetect on a device set to German gives "German" only when
        // languages.german is on, else "English"; a language outside the list, such as Italian,
        // also ends in "English".
        if (!build.usingLocalizations) return "English";
        string asked = build.useLanugage.ToString();
        if (build.useLanugage == DebugLanguage.AutoDetect) asked = Application.systemLanguage.ToString();
        LanguageEnabler on = build.languages;
        bool enabled = asked == "English" && on.english || asked == "Chinese" && on.chinese || asked == "Korean" && on.korean
            || asked == "Japanese" && on.japanese || asked == "German" && on.german || asked == "French" && on.french || asked == "Spanish" && on.spanish;
        return enabled ? asked : "English";
    }

    //"iPhone2,1" is an iPhone 3GS, "iPod4,1" a fourth iPod touch ...
    private static string Generation(string model)
    {
        if (model.StartsWith("iPad")) return "iPad";
        // Takes the single character after "iPod" as the generation number; a model of just "iPod"
        // falls through to "Unknown".
        if (model.StartsWith("iPod") && model.Length > 4) return "iPod" + model.Substring(4, 1);
        if (model.StartsWith("iPhone1,1")) return "iPhone";
        if (model.StartsWith("iPhone1,2")) return "iPhone3G";
        if (model.StartsWith("iPhone2")) return "iPhone3GS";
        // Any other model starting with "iPhone" counts as "iPhone4"; "iPhone3,1" misses all the
        // checks above and lands here.
        if (model.StartsWith("iPhone")) return "iPhone4";
        return "Unknown";
    }
}
