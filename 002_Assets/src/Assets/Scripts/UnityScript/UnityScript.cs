/*
 * Menu-scene support for a Unity game. Levels holds the episode, level and arena data, and at
 * Start it can swap each entry's UI path for a legacy one. ScreenController keeps static screen
 * and selection indices that the other components read each frame. At Start it restores them from
 * one-shot PlayerPrefs keys, and it unloads unused assets one second after fadeIn turns true. Each
 * ScreenFade compares ScreenController.currentScreen with its own menuID to hide, swap materials
 * and fade its items in or out, and sets fadeIn back to true when its fade-out ends. LevelTextInfo
 * and MenuOrSocial read this state or PlayerPrefs to show a level counter or pick the scene to
 * load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the selected level's 1-based position against the number of levels in the selected
/// episode.
/// </summary>
[RequireComponent(typeof(GUIText))]
[Serializable]
public class LevelTextInfo : MonoBehaviour
{
    private GUIText theText;

    private Levels theLevels;

    /// <summary>
    /// When true, Start paints the text material black, so this copy can sit behind another as its
    /// shadow.
    /// </summary>
    public bool isShadow;

    public virtual void Start()
    {
        // Needs a scene object named "Levels" that carries a Levels component, because the result
        // of GameObject.Find is used without a check.
        theLevels = (Levels)GameObject.Find("Levels").GetComponent(typeof(Levels)); theText = (GUIText)GetComponent(typeof(GUIText)); if (isShadow) theText.material.color = Color.black;
    }

    public virtual void Update()
    {
        // Updates only while screen 2 is current. Addition runs left to right, so with
        // selectedLevel 0 and 5 levels, 0 + 1 gives 1 before concatenation and the text is "1 /
        // 5". selectedEpisode must be a valid index into episodes.
        if (ScreenController.currentScreen == 2) { var levelCount = theLevels.episodes[ScreenController.selectedEpisode].levels.Length; theText.text = ScreenController.selectedLevel + 1 + " / " + levelCount; }
    }
}

/// <summary>
/// A named group of levels, picked by ScreenController.selectedEpisode.
/// </summary>
[Serializable]
public class EpisodeClass
{
    public string episodeName;
    public LevelsClass[] levels;
}

/// <summary>
/// One level or arena entry, filled in through the inspector.
/// </summary>
[Serializable]
public class LevelsClass
{
    public string levelName;
    /// <summary>
    /// May be replaced by uiFilePathLegacy in Levels.Start.
    /// </summary>
    public string uiFilePath;
    public string uiFilePathLegacy;
    /// <summary>
    /// Entries start locked unless the inspector clears this flag.
    /// </summary>
    public bool   locked = true;
    public string[] unlockedWithKeys;
    public string buyKey;
    public string ARENA_CURRENT_KEY;
    public string levelToLoad;
    public string _;
}

/// <summary>
/// Inspector-filled tables of episodes and arenas, looked up by name "Levels" from other
/// components.
/// </summary>
[Serializable]
public class Levels : MonoBehaviour
{
    public EpisodeClass[] episodes;

    public LevelsClass[] arenas;

    public virtual void Start()
    {
        // Legacy UI paths replace the normal ones when any of these three ImmunityEngine flags is
        // set. Otherwise the data is left unchanged.
        if (ImmunityEngine.usingOlderDevice || ImmunityEngine.debugiPhone3 || ImmunityEngine.buildForAndroid)
        {
            foreach (EpisodeClass episode in episodes)
            {
                foreach (LevelsClass level in episode.levels)
                {
                    // A non-empty legacy path overrides the normal one, and an empty one keeps it.
                    // The change lives only on these in-memory objects, so code that reads
                    // uiFilePath afterwards sees the legacy path.
                    if (level.uiFilePathLegacy != string.Empty)
                    {
                        level.uiFilePath = level.uiFilePathLegacy;
                        print(gameObject.name + ": LEVEL - " + level.levelName + " (uiFilePath changed to Legacy)");
                    }
                }
            }

            // Arenas get the same substitution as episode levels.
            foreach (LevelsClass arena in arenas)
            {
                if (arena.uiFilePathLegacy != string.Empty)
                {
                    arena.uiFilePath = arena.uiFilePathLegacy;
                    print(gameObject.name + ": ARENA - " + arena.levelName + " (uiFilePath changed to Legacy)");
                }
            }
        }
    }
}

/// <summary>
/// Static fields here act as state shared by every menu component, and they survive scene loads.
/// </summary>
[Serializable]
public class ScreenController : MonoBehaviour
{
    /// <summary>
    /// Index of the screen on display. ScreenFade compares it with menuID, and LevelTextInfo acts
    /// on value 2.
    /// </summary>
    [NonSerialized]
    public static int currentScreen;

    /// <summary>
    /// Index into Levels.episodes used by LevelTextInfo.
    /// </summary>
    [NonSerialized]
    public static int selectedEpisode;

    [NonSerialized]
    public static int selectedLevel;

    [NonSerialized]
    public static int selectedArena;

    /// <summary>
    /// Screen shown at Start unless the AUTO_MAINMENU_SCREEN key overrides it.
    /// </summary>
    public int startScreen = 1;

    public Renderer theLevelMaterial;

    public Levels theLevels;

    /// <summary>
    /// Editor-only mirrors of the statics, refreshed in Update.
    /// </summary>
    private int selectedEpisodeDebug;

    private int selectedLevelDebug;

    private int selectedArenaDebug;

    private int currentScreenDebug;

    private bool fadeInDebug;

    /// <summary>
    /// While true, ScreenFade may hide other screens and fade in the current one. A ScreenFade sets
    /// it back to true when its fade-out completes, and each change from false to true schedules
    /// FreeMemory.
    /// </summary>
    [NonSerialized]
    public static bool fadeIn = true;

    /// <summary>
    /// Value of fadeIn at the previous LateUpdate, used to detect a change.
    /// </summary>
    private bool FadeIn_Memory;

    private bool loadMaterials;

    private ArenaSelectTransitions arenaSelect;

    /// <summary>
    /// Spawned at origin's position and rotation when a notification key is stored.
    /// </summary>
    public GameObject notificationPrefab;

    public Transform origin;

    /// <summary>
    /// Gates the Start log messages.
    /// </summary>
    public bool debug = true;

    public virtual void Start()
    {
        // Needs objects named "Levels" and "Arena Select" in the scene. Any Levels reference set
        // in the inspector is overwritten here.
        theLevels = (Levels)GameObject.Find("Levels").GetComponent(typeof(Levels)); arenaSelect = (ArenaSelectTransitions)GameObject.Find("Arena Select").GetComponent(typeof(ArenaSelectTransitions));
        // The statics outlive the previous scene, so they are reset on every start before the
        // stored keys are applied.
        currentScreen = startScreen;
        fadeIn = true;
        if (debug) print("ScreenController: Checking For Default Keys");
        // Each AUTO_MAINMENU_ key is read and then deleted, so a stored selection is restored only
        // once. The screen key is applied after startScreen is assigned, so it wins over it.
        if (PlayerPrefs.HasKey("AUTO_MAINMENU_EPISODE")){ selectedEpisode = PlayerPrefs.GetInt("AUTO_MAINMENU_EPISODE"); PlayerPrefs.DeleteKey("AUTO_MAINMENU_EPISODE"); if (debug) print("ScreenController: setup AUTO_MAINMENU_EPISODE"); };
        if (PlayerPrefs.HasKey("AUTO_MAINMENU_LEVEL")){ selectedLevel = PlayerPrefs.GetInt("AUTO_MAINMENU_LEVEL"); PlayerPrefs.DeleteKey("AUTO_MAINMENU_LEVEL"); if (debug) print("ScreenController: setup AUTO_MAINMENU_LEVEL"); };
        if (PlayerPrefs.HasKey("AUTO_MAINMENU_ARENA")){ selectedArena = PlayerPrefs.GetInt("AUTO_MAINMENU_ARENA"); PlayerPrefs.DeleteKey("AUTO_MAINMENU_ARENA"); if (debug) print("ScreenController: setup AUTO_MAINMENU_ARENA"); };
        if (PlayerPrefs.HasKey("AUTO_MAINMENU_SCREEN")){ currentScreen = PlayerPrefs.GetInt("AUTO_MAINMENU_SCREEN"); PlayerPrefs.DeleteKey("AUTO_MAINMENU_SCREEN"); if (debug) print("ScreenController: setup AUTO_MAINMENU_SCREEN"); };
        // Copies the stored string into the spawned Notification's first line. The prefab must
        // carry a Notification component, and origin must be set.
        if (PlayerPrefs.HasKey("AUTO_MAINMENU_NOTIFICATION")){ var notificationObject = (GameObject)Instantiate(notificationPrefab, origin.transform.position, origin.transform.rotation); var notification = (Notification)notificationObject.GetComponent(typeof(Notification)); notification.theStringLineA = PlayerPrefs.GetString("AUTO_MAINMENU_NOTIFICATION"); PlayerPrefs.DeleteKey("AUTO_MAINMENU_NOTIFICATION"); if (debug) print("ScreenController: setup AUTO_MAINMENU_NOTIFICATION"); };
    }

    public virtual void Update()
    {
        // Runs only in the editor, so player builds skip this copying.
        if (Application.isEditor){ currentScreenDebug = currentScreen; fadeInDebug = fadeIn; selectedEpisodeDebug = selectedEpisode; selectedLevelDebug = selectedLevel; selectedArenaDebug = selectedArena; }
    }

    public virtual void LateUpdate()
    {
        // Acts only when fadeIn differs from the previous frame, and starts FreeMemory only on a
        // change to true. Start sets fadeIn true while FadeIn_Memory is still false, so the first
        // LateUpdate always schedules one unload.
        if (FadeIn_Memory != fadeIn){ if (fadeIn){ print("SCREENCONTROLLER: Freeing Memory In 1 second .."); StartCoroutine_Auto(FreeMemory());; }; FadeIn_Memory = fadeIn; };
    }

    /// <summary>
    /// Waits one second, then releases assets that nothing references. Two rises within that second
    /// leave two pending unloads.
    /// </summary>
    public virtual System.Collections.IEnumerator FreeMemory()
    {
        yield return new WaitForSeconds(1);

        Resources.UnloadUnusedAssets();

        print("SCREENCONTROLLER: Unloading Unused Assets");
    }
}

/// <summary>
/// Opacity is the highest alpha this texture reaches during a fade. With noFadeIn set, the texture
/// stays at alpha 0 while its screen fades in.
/// </summary>
[Serializable]
public class GUITextureSetup
{
    public GUITexture theGuiTexture;

    public float opacity = 0.4f;

    public bool noFadeIn;
}

/// <summary>
/// Same as GUITextureSetup, but for a renderer's sharedMaterial, so every object using that
/// material changes with it.
/// </summary>
[Serializable]
public class GUIMaterialSetup
{
    public Renderer theRenderer;

    public float opacity = 1.0f;

    public bool noFadeIn;
}

/// <summary>
/// Text items have no noFadeIn option, only an alpha cap.
/// </summary>
[Serializable]
public class GUITextSetup
{
    public GUIText theGuiText;

    public float opacity = 0.4f;
}

/// <summary>
/// A renderer with the two materials MaterialSwap alternates between.
/// </summary>
[Serializable]
public class GUIMaterialSwapper
{
    public Renderer theRenderer;

    public Material activeMaterial;

    public Material deactivatedMaterial;
}

/// <summary>
/// Shows and hides one menu screen's items. A 0 to 1 counter drives their alpha up while
/// currentScreen equals menuID and down otherwise.
/// </summary>
[Serializable]
public class ScreenFade : MonoBehaviour
{
    /// <summary>
    /// Screen index this fader belongs to, compared with ScreenController.currentScreen.
    /// </summary>
    public int menuID;

    /// <summary>
    /// Seconds the counter takes to go from 0 to 1. For example, at 2 seconds and 60 fps it moves
    /// by about 0.0083 per frame. A value of 0 gives an infinite step, so the fade finishes within
    /// one frame.
    /// </summary>
    public float fadeTimeSecs = 2;

    /// <summary>
    /// Set when the counter reaches 1. It stops the fade-in block until a fade-out completes.
    /// </summary>
    private bool hasFadedIn;

    public float opacityCounter;

    /// <summary>
    /// Makes the end-of-fade-out step run once. Fade-in progress clears it.
    /// </summary>
    private bool triggerLimiter;

    /// <summary>
    /// Set by the hide pass and cleared when fade-in re-enables items. While it is true, every
    /// alpha update below is skipped. It changes only inside the loops, so with empty arrays it
    /// keeps its previous value.
    /// </summary>
    private bool objectsAreBeingHidden;

    public GUITextureSetup[] theGuiObjects;

    public GUITextSetup[] theGuiTexts;

    public GUIMaterialSetup[] theMaterials;

    public Renderer[] hideRenderers;

    public GUIMaterialSwapper[] MaterialSwapping;

    /// <summary>
    /// One-shot latches that make the hide pass and MaterialSwap(true) run once each time their
    /// condition starts to hold.
    /// </summary>
    private bool notInUse;

    private bool inUse;

    /// <summary>
    /// Starts every item at alpha 0, so nothing shows before the first fade-in. Each theGuiTexts
    /// entry must have its GUIText assigned, because it is used without a check.
    /// </summary>
    public virtual void Start()
    {
        if (theGuiObjects.Length > 0)
        {
            foreach (GUITextureSetup guiObject in theGuiObjects)
            {
                if (guiObject.theGuiTexture != null)
                {
                    Color color = guiObject.theGuiTexture.color;
                    color.a = 0;
                    guiObject.theGuiTexture.color = color;
                }
            }
        }

        if (theMaterials.Length > 0)
        {
            foreach (GUIMaterialSetup guiMaterial in theMaterials)
            {
                if (guiMaterial.theRenderer != null)
                {
                    if (guiMaterial.theRenderer.sharedMaterial.color.a != null)
                    {
                        Color color = guiMaterial.theRenderer.sharedMaterial.color;
                        color.a = 0;
                        guiMaterial.theRenderer.sharedMaterial.color = color;
                    }
                }
            }
        }

        if (theGuiTexts.Length > 0)
        {
            foreach (GUITextSetup guiText in theGuiTexts)
            {
                Color color = guiText.theGuiText.material.color;
                color.a = 0;
                guiText.theGuiText.material.color = color;
            }
        }
    }

    public virtual void Update()
    {
        // Hide pass for a screen that is not current, run once while fadeIn is true. It disables
        // renderers, textures and texts and switches to the deactivated materials.
        if (ScreenController.currentScreen != menuID && ScreenController.fadeIn)
        {
            if (notInUse == false)
            {
                foreach (Renderer hideRenderer in hideRenderers)
                {
                    hideRenderer.enabled = false;
                    objectsAreBeingHidden = true;
                }

                foreach (GUITextureSetup guiObject in theGuiObjects)
                {
                    if (guiObject.theGuiTexture != null)
                    {
                        guiObject.theGuiTexture.enabled = false;
                        objectsAreBeingHidden = true;
                    }
                }

                foreach (GUITextSetup guiText in theGuiTexts)
                {
                    guiText.theGuiText.enabled = false;
                    objectsAreBeingHidden = true;
                }

                MaterialSwap(false);
                notInUse = true;
                print(gameObject.name + ": ScreenFade - Not In Use");
            };
        }
        else
        {
            notInUse = false;
        };

        // On becoming current while fadeIn is true, the active materials are set once.
        if (ScreenController.currentScreen == menuID && ScreenController.fadeIn)
        {
            if (inUse == false)
            {
                MaterialSwap(true);
                inUse = true;
                print(gameObject.name + ": ScreenFade - is now In Use");
            };
        }
        else
        {
            inUse = false;
        };

        // Fade-in step, run each frame until hasFadedIn. Below 1 the counter grows, and items are
        // re-enabled with texture alpha reset to 0. The per-item loops that follow then set the
        // real alpha in the same frame.
        if (ScreenController.currentScreen == menuID && ScreenController.fadeIn && hasFadedIn == false)
        {
            if (!(opacityCounter >= 1))
            {
                opacityCounter += Time.deltaTime * (1f/fadeTimeSecs);
                triggerLimiter = false;

                foreach (Renderer hideRenderer in hideRenderers)
                {
                    hideRenderer.enabled = true;
                    objectsAreBeingHidden = false;
                }

                foreach (GUITextureSetup guiObject in theGuiObjects)
                {
                    if (guiObject.theGuiTexture != null)
                    {
                        guiObject.theGuiTexture.enabled = true;
                        objectsAreBeingHidden = false;
                        Color color = guiObject.theGuiTexture.color;
                        color.a = 0;
                        guiObject.theGuiTexture.color = color;
                    }
                }

                foreach (GUITextSetup guiText in theGuiTexts)
                {
                    guiText.theGuiText.enabled = true;
                    objectsAreBeingHidden = false;
                }
            }
            else
            {
                // The counter can overshoot, for example 0.995 + 0.0083, so the next frame clamps
                // it to 1 and latches hasFadedIn.
                opacityCounter = 1;
                hasFadedIn = true;
                triggerLimiter = false;
            };

            if (theGuiObjects.Length > 0 && objectsAreBeingHidden == false)
            {
                foreach (GUITextureSetup guiObject in theGuiObjects)
                {
                    // The alpha follows the counter up to the cap, then holds at the cap. noFadeIn
                    // keeps it at 0. With opacity 0.4, a counter of 0.3 gives alpha 0.3, and a
                    // counter of 0.7 gives 0.4.
                    if (!guiObject.noFadeIn && !(opacityCounter > guiObject.opacity))
                    {
                        if (guiObject.theGuiTexture != null)
                        {
                            Color color = guiObject.theGuiTexture.color;
                            color.a = opacityCounter;
                            guiObject.theGuiTexture.color = color;
                        }
                    }
                    else if (guiObject.noFadeIn)
                    {
                        if (guiObject.theGuiTexture != null)
                        {
                            Color color = guiObject.theGuiTexture.color;
                            color.a = 0;
                            guiObject.theGuiTexture.color = color;
                        }
                    }
                    else if (guiObject.theGuiTexture != null)
                    {
                        Color color = guiObject.theGuiTexture.color;
                        color.a = guiObject.opacity;
                        guiObject.theGuiTexture.color = color;
                    }
                }
            }

            if (theMaterials.Length > 0 && objectsAreBeingHidden == false)
            {
                foreach (GUIMaterialSetup guiMaterial in theMaterials)
                {
                    if (guiMaterial.theRenderer != null)
                    {
                        if (guiMaterial.theRenderer.sharedMaterial.color.a != null)
                        {
                            // Same three cases as for textures, applied to the shared material.
                            if (!guiMaterial.noFadeIn && !(opacityCounter > guiMaterial.opacity))
                            {
                                Color color = guiMaterial.theRenderer.sharedMaterial.color;
                                color.a = opacityCounter;
                                guiMaterial.theRenderer.sharedMaterial.color = color;
                            }
                            else if (guiMaterial.noFadeIn)
                            {
                                Color color = guiMaterial.theRenderer.sharedMaterial.color;
                                color.a = 0;
                                guiMaterial.theRenderer.sharedMaterial.color = color;
                            }
                            else
                            {
                                Color color = guiMaterial.theRenderer.sharedMaterial.color;
                                color.a = guiMaterial.opacity;
                                guiMaterial.theRenderer.sharedMaterial.color = color;
                            }
                        }
                    }
                }
            }

            if (theGuiTexts.Length > 0 && objectsAreBeingHidden == false)
            {
                foreach (GUITextSetup guiText in theGuiTexts)
                {
                    // Texts follow the counter up to their cap, then hold at it.
                    if (!(opacityCounter > guiText.opacity))
                    {
                        Color color = guiText.theGuiText.material.color;
                        color.a = opacityCounter;
                        guiText.theGuiText.material.color = color;
                    }
                    else
                    {
                        Color color = guiText.theGuiText.material.color;
                        color.a = guiText.opacity;
                        guiText.theGuiText.material.color = color;
                    }
                }
            }
        };

        // Fade-out runs whenever this screen is not current, whatever fadeIn is. Once the counter
        // drops to 0 or below, a single step clamps it, sets fadeIn true for all screens and
        // allows the next fade-in.
        if (ScreenController.currentScreen != menuID)
        {
            if (!(opacityCounter <= 0))
            {
                opacityCounter -= Time.deltaTime * (1f/fadeTimeSecs);
            }
            else
            {
                if (triggerLimiter == false)
                {
                    opacityCounter = 0;
                    ScreenController.fadeIn = true;
                    hasFadedIn = false;
                    triggerLimiter = true;
                };
            };

            // Skipped once the hide pass has run, so hidden items are not touched.
            if (theGuiObjects.Length > 0 && objectsAreBeingHidden == false)
            {
                foreach (GUITextureSetup guiObject in theGuiObjects)
                {
                    if (guiObject.theGuiTexture != null)
                    {
                        // This step only lowers alpha. It changes a texture only when its alpha is
                        // above the counter and the counter is at or below the cap. With cap 0.4
                        // and alpha 0.4, a counter of 0.6 leaves it unchanged, and a counter of
                        // 0.35 sets it to 0.35.
                        if (!(guiObject.theGuiTexture.color.a <= opacityCounter) && !(opacityCounter > guiObject.opacity))
                        {
                            Color color = guiObject.theGuiTexture.color;
                            color.a = opacityCounter;
                            guiObject.theGuiTexture.color = color;
                        }
                    }
                }
            }

            if (theMaterials.Length > 0 && objectsAreBeingHidden == false)
            {
                foreach (GUIMaterialSetup guiMaterial in theMaterials)
                {
                    if (guiMaterial.theRenderer != null)
                    {
                        if (guiMaterial.theRenderer.sharedMaterial.color.a != null)
                        {
                            if (!(guiMaterial.theRenderer.sharedMaterial.color.a <= opacityCounter) && !(opacityCounter > guiMaterial.opacity))
                            {
                                Color color = guiMaterial.theRenderer.sharedMaterial.color;
                                color.a = opacityCounter;
                                guiMaterial.theRenderer.sharedMaterial.color = color;
                            }
                        }
                    }
                }
            }

            if (theGuiTexts.Length > 0 && objectsAreBeingHidden == false)
            {
                foreach (GUITextSetup guiText in theGuiTexts)
                {
                    // Texts take the counter value whenever it is at or below their cap, without
                    // comparing it with their current alpha.
                    if (!(opacityCounter > guiText.opacity))
                    {
                        Color color = guiText.theGuiText.material.color;
                        color.a = opacityCounter;
                        guiText.theGuiText.material.color = color;
                    }
                }
            }
        };
    }

    /// <summary>
    /// Assigns the active or deactivated material through Renderer.material, so only this renderer
    /// changes. An entry missing any of its three references is logged and skipped, and the rest
    /// are still processed.
    /// </summary>
    public virtual void MaterialSwap(bool isActive)
    {
        if (MaterialSwapping.Length > 0)
        {
            foreach (GUIMaterialSwapper swapper in MaterialSwapping)
            {
                if (swapper.theRenderer != null && swapper.activeMaterial != null && swapper.deactivatedMaterial != null)
                {
                    if (isActive)
                    {
                        swapper.theRenderer.material = swapper.activeMaterial;
                    }
                    else
                    {
                        swapper.theRenderer.material = swapper.deactivatedMaterial;
                    }
                }
                else
                {
                    print(gameObject.name + ": Screenfade.js - MaterialSwapping error - properties weren't setup properly .. This swap was skipped.");
                }
            }
        };
    }
}

/// <summary>
/// Chooses the next scene once, at Start.
/// </summary>
[Serializable]
public class MenuOrSocial : MonoBehaviour
{
    public string levelToLoad;

    public string ifKeyDoesNotExist;

    public string loadThisLevelInstead;

    public virtual void Start()
    {
        // In the editor it always loads loadThisLevelInstead. In a player, the first run without
        // the ifKeyDoesNotExist key stores "true" under it and loads loadThisLevelInstead. Later
        // runs, or an empty key name, load levelToLoad.
        if (Application.isEditor){ print("Loading Level: (Debug For Editor) " + loadThisLevelInstead); Application.LoadLevel(loadThisLevelInstead); } else { if (ifKeyDoesNotExist != string.Empty && !PlayerPrefs.HasKey(ifKeyDoesNotExist)){ PlayerPrefs.SetString(ifKeyDoesNotExist, "true"); print("Loading Level: " + loadThisLevelInstead); Application.LoadLevel(loadThisLevelInstead); } else { print("Loading Level: " + levelToLoad); Application.LoadLevel(levelToLoad); }; }
    }
}

/// <summary>
/// Inspector settings for a GUITexture button: the twitter and facebook flags, a level name, a
/// sound and a cooldown.
/// </summary>
[Serializable]
[RequireComponent(typeof(GUITexture))]
public class SocialButtons : MonoBehaviour
{
    public AudioClip theSound;

    private GUITexture gui;

    private Touch touch;

    public bool twitter;

    public bool facebook;

    /// <summary>
    /// Starts empty unless a scene name is set in the inspector.
    /// </summary>
    public string loadLevel = string.Empty;

    private float cooldown;

    private bool twitterLoggedIn;

    private bool facebookLoggedIn;

    private string facebookAppID = "YOUR_FACEBOOK_APP_ID";

    private string twitterCK = "YOUR_TWITTER_CONSUMER_KEY";

    private string twitterCS = "YOUR_TWITTER_CONSUMER_SECRET";
}

/// <summary>
/// One SocialTexts set for each of seven languages.
/// </summary>
[Serializable]
public class SocialLocalizations
{
    public SocialTexts english;

    public SocialTexts chinese;

    public SocialTexts korean;

    public SocialTexts japanese;

    public SocialTexts spanish;

    public SocialTexts french;

    public SocialTexts german;
}

/// <summary>
/// Per-language status strings, font and screen offsets. allowThisLanguage turns the set on or off.
/// </summary>
[Serializable]
public class SocialTexts
{
    public bool allowThisLanguage;

    public Font newFont;

    public string _;

    /// <summary>
    /// The default status strings each begin with " - ".
    /// </summary>
    public string twitterActive = " - Twitter is activated.";

    public string twitterNotActive = " - Twitter is NOT active. ";

    public string facebookActive = " - Facebook is activated. ";

    public string facebookNotActive = " - Facebook is NOT active. ";

    /// <summary>
    /// Defaults to true. offset and hiResOffset are the normal and high-resolution offsets.
    /// </summary>
    public bool androidOffsetsOnly = true;

    public Vector2 offset;

    public Vector2 hiResOffset;
}
