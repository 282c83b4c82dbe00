/*
 * Draws the pause menu with immediate-mode GUI and handles mouse, keyboard and gamepad input for
 * it. PauseUpdateScript enables the component and primes selected, escCooldown and deltaTime. From
 * then on, each OnGUI call runs debounced axis navigation, sets keyboardHit for confirm presses
 * and draws one of three screens chosen by the restart and mainmenu flags. These are the main
 * screen (Resume, Restart, Main Menu) and a yes/no confirmation for restarting or for leaving.
 * Resuming restores Time.timeScale, flags PauseUpdateScript to restore pauseGame and disables this
 * component; confirming loads a scene.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class PauseMenuScript : MonoBehaviour
{
    private PauseUpdateScript thePauseUpdateScript;

    public GUISkin newSkin;

    public GUISkin hiResSkin;

    public Texture2D blackBackground;

    public Texture2D logoTexture;

    public int xWindowSize = 370;

    public int yWindowSize = 260;

    public int xButtonSize = 260;

    public int yButtonSize = 50;

    private int desktopSpace;

    /// <summary>
    /// Counts down in ReduceCooldown. While it is above 0, Pause and Escape cannot resume, so the
    /// press that opened the menu does not close it again at once.
    /// </summary>
    public float escCooldown = 5f;

    public bool wasImmunityEnginePaused;

    public bool buildForDesktops;

    public bool restart;

    public bool mainmenu;

    private PauseMenutexts texts;

    public PauseMenuLocalizations localizations;

    /// <summary>
    /// Debounce in seconds. While it is above 0, navigation and keyboard confirms are ignored; each
    /// accepted action sets it to 0.25 or 0.5.
    /// </summary>
    private float blockInput;

    /// <summary>
    /// Index of the focused control. Controls are named by their index: on the main screen 2 is
    /// Resume at the top and 0 is Main Menu at the bottom.
    /// </summary>
    public int selected;

    /// <summary>
    /// Highest valid selected index, set while drawing: 2 on the main screen and 1 on the
    /// confirmation screens.
    /// </summary>
    public int maxSelected = 2;

    /// <summary>
    /// Frame time copied in by PauseUpdateScript before Time.timeScale goes to 0, because
    /// Time.deltaTime is scaled and reads 0 while paused. blockInput counts down by this fixed
    /// amount on each OnGUI call.
    /// </summary>
    public float deltaTime;

    public bool keyboardHit;

    public virtual void Start()
    {
        this.buildForDesktops = ImmunityEngine.buildForDesktops;
        this.wasImmunityEnginePaused = false;
        this.thePauseUpdateScript = (PauseUpdateScript)this.GetComponent(typeof(PauseUpdateScript));
        // Localizations runs before the resolution check, so the chosen language's own hi-res skin
        // is the one tested and used.
        this.Localizations();
        // Screens wider than 480 pixels that have a hi-res skin get doubled sizes. For example,
        // the window becomes 740 by 520 and each button 520 by 100.
        if (Screen.width > 480 && this.hiResSkin != null)
        {
            this.newSkin = this.hiResSkin;
            this.xWindowSize *= 2;
            this.yWindowSize *= 2;
            this.xButtonSize *= 2;
            this.yButtonSize *= 2;
            this.logoTexture = (Texture2D)UnityEngine.Resources.Load("UI/Menu UI/GUITextures/Hi Res/NinjaGuyTitle_HiRes");
        }
    }

    /// <summary>
    /// Steps down by 0.1 per call rather than by elapsed time, since game time is frozen while
    /// paused. From 5 this takes 50 OnGUI calls, and OnGUI can run several times per frame.
    /// </summary>
    public virtual void ReduceCooldown()
    {
        if (!(this.escCooldown <= 0f))
        {
            this.escCooldown -= 0.1f;
        }
    }

    public virtual void OnGUI()
    {
        if (!(this.blockInput <= 0f))
        {
            this.blockInput -= this.deltaTime;
        }
        // A negative vertical axis lowers the index, which moves focus down the screen and wraps
        // from 0 to maxSelected. On the main screen, for example, 1 (Restart) goes to 0 (Main
        // Menu), then 0 wraps to 2 (Resume).
        if (!(UnityEngine.Input.GetAxisRaw("Vertical") / 1f >= 0f) && !(this.blockInput > 0f))
        {
            this.blockInput = 0.25f;
            // ResetInputAxes together with the 0.25-second block keeps one held press from
            // stepping through every button.
            UnityEngine.Input.ResetInputAxes();
            if (this.selected > 0)
            {
                this.selected -= 1;
            }
            else
            {
                this.selected = this.maxSelected;
            }
        }
        // A positive axis raises the index, moving focus up, and wraps maxSelected back to 0.
        if (!(UnityEngine.Input.GetAxisRaw("Vertical") / 1f <= 0f) && !(this.blockInput > 0f))
        {
            this.blockInput = 0.25f;
            UnityEngine.Input.ResetInputAxes();
            if (this.selected < this.maxSelected)
            {
                this.selected += 1;
            }
            else
            {
                this.selected = 0;
            }
        }
        // Keeps selected in range when the screen just drawn has fewer controls, e.g. a 2 left
        // over after switching to a two-button confirmation.
        if (this.selected > this.maxSelected)
        {
            this.selected = this.maxSelected;
        }
        // Focuses the control whose name matches selected, so the highlighted button follows
        // keyboard or gamepad navigation.
        GUI.FocusControl(this.selected.ToString());
        // Fire1 to Fire3 and Jump count while held, Return only on release, and all of them need
        // blockInput to have expired. keyboardHit then triggers whichever button matches selected.
        if ((UnityEngine.Input.GetButton("Fire1") && this.blockInput <= 0f || (UnityEngine.Input.GetButton("Fire2") && this.blockInput <= 0f || (UnityEngine.Input.GetButton("Fire3") && this.blockInput <= 0f || (UnityEngine.Input.GetButton("Jump") && this.blockInput <= 0f || (UnityEngine.Input.GetKeyUp(KeyCode.Return) && !(this.blockInput > 0f)))))))
        {
            this.keyboardHit = true;
        }
        else
        {
            this.keyboardHit = false;
        }
        // GUI.skin is global GUI state, so it is set on every call before drawing.
        GUI.skin = this.newSkin;
        Screen.showCursor = true;
        this.thePauseMenuHiRes();
        this.ReduceCooldown();
    }

    /// <summary>
    /// Draws a full-screen black backdrop and a window centred on screen. For example, a 1280-wide
    /// screen with a 740-wide window gives x = 640 - 370 = 270. Buttons sit at fixed offsets inside
    /// the group.
    /// </summary>
    public virtual void thePauseMenuHiRes()
    {
        GUI.DrawTexture(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), this.blackBackground, ScaleMode.StretchToFill, true, 0f);
        GUI.BeginGroup(new Rect((float)(Screen.width / 2 - this.xWindowSize / 2), (float)(Screen.height / 2 - this.yWindowSize / 2), (float)this.xWindowSize, (float)this.yWindowSize));
        GUI.Box(new Rect(0f, 0f, (float)this.xWindowSize, (float)this.yWindowSize), string.Empty);
        GUILayout.Space(10f);
        GUILayout.BeginHorizontal(new GUILayoutOption[]
        {});
        GUI.Label(new Rect(120f, 5f, 520f, 200f), this.logoTexture);
        GUILayout.EndHorizontal();
        GUILayout.BeginVertical(new GUILayoutOption[]
        {});
        {
            // With neither flag set the main screen is drawn; if both are set, restart takes
            // precedence.
            if (!this.restart && !this.mainmenu)
            {
                this.maxSelected = 2;
                GUI.SetNextControlName("2");
                // Resume fires on a click, on Pause or Escape once escCooldown has run out and
                // blockInput is clear, or on a keyboard confirm while index 2 is selected.
                if (GUI.Button(new Rect(115f, (float)(195 + this.desktopSpace), (float)this.xButtonSize, (float)this.yButtonSize), this.texts.resume) || (UnityEngine.Input.GetButton("Pause") && !(this.escCooldown > 0f) && this.blockInput <= 0f || (UnityEngine.Input.GetKey("escape") && !(this.escCooldown > 0f) && this.blockInput <= 0f || (this.selected == 2 && this.keyboardHit))))
                {
                    this.blockInput = 0.5f;
                    this.keyboardHit = false;
                    // Restores the speed kept in ImmunityEngine.originalRuntimeSpeed, undoing the
                    // 0 set by PauseUpdateScript.StartPauseScreen.
                    Time.timeScale = ImmunityEngine.originalRuntimeSpeed;
                    if (this.thePauseUpdateScript != null)
                    {
                        // PauseUpdateScript reads this on its next Update and restores pauseGame
                        // to its value from before the menu opened.
                        this.thePauseUpdateScript.menuJustClosed = true;
                    }
                    ImmunityEngine.pauseScreenVisible = false;
                    Screen.showCursor = false;
                    PauseMenuScript thePauseMenuScript = (PauseMenuScript)this.GetComponent("PauseMenuScript");
                    // Disabling this component stops OnGUI, so the menu disappears. The
                    // HideCursorScript that was disabled on opening is switched back on.
                    thePauseMenuScript.enabled = false;
                    HideCursorScript theHideCursorScript = (HideCursorScript)this.GetComponent("HideCursorScript");
                    theHideCursorScript.enabled = true;
                }
                GUI.SetNextControlName("1");
                if (GUI.Button(new Rect(115f, (float)(305 + this.desktopSpace), (float)this.xButtonSize, (float)this.yButtonSize), this.texts.restart) || (this.selected == 1 && this.keyboardHit && !(this.blockInput > 0f)))
                {
                    // The restart confirmation is drawn from the next OnGUI call, with focus on No
                    // (index 0).
                    this.restart = true;
                    this.selected = 0;
                    this.blockInput = 0.5f;
                }
                GUI.SetNextControlName("0");
                if (GUI.Button(new Rect(115f, (float)(415 + this.desktopSpace), (float)this.xButtonSize, (float)this.yButtonSize), this.texts.mainMenu) || (this.selected == 0 && this.keyboardHit && !(this.blockInput > 0f)))
                {
                    // Same for the main-menu confirmation; focus starts on No.
                    this.mainmenu = true;
                    this.selected = 0;
                    this.blockInput = 0.5f;
                    this.keyboardHit = false;
                }
            }
            else
            {
                if (this.restart)
                {
                    // Confirmation screens have two buttons, 0 for No and 1 for Yes, with the
                    // question drawn as a label where Resume was.
                    this.maxSelected = 1;
                    GUI.SetNextControlName("0");
                    GUI.Label(new Rect(115f, (float)(195 + this.desktopSpace), (float)this.xButtonSize, (float)this.yButtonSize), this.texts.restartThisLevel);
                    if (GUI.Button(new Rect(115f, (float)(305 + this.desktopSpace), (float)this.xButtonSize, (float)this.yButtonSize), this.texts.no) || (this.selected == 0 && this.keyboardHit && !(this.blockInput > 0f)))
                    {
                        this.restart = false;
                        // On the main screen index 1 is Restart, so focus returns to the button
                        // that opened this prompt.
                        this.selected = 1;
                        this.blockInput = 0.5f;
                        this.keyboardHit = false;
                    }
                    GUI.SetNextControlName("1");
                    if (GUI.Button(new Rect(115f, (float)(415 + this.desktopSpace), (float)this.xButtonSize, (float)this.yButtonSize), this.texts.yes) || (this.selected == 1 && this.keyboardHit && !(this.blockInput > 0f)))
                    {
                        this.blockInput = 0.5f;
                        this.keyboardHit = false;
                        ImmunityEngine.pauseGame = false;
                        ImmunityEngine.pauseScreenVisible = false;
                        Screen.showCursor = false;
                        // Reloads the current scene by name. pauseGame and pauseScreenVisible are
                        // cleared first because they are static on ImmunityEngine and outlive the
                        // scene.
                        Application.LoadLevel(Application.loadedLevelName);
                    }
                }
                else
                {
                    if (this.mainmenu)
                    {
                        this.maxSelected = 1;
                        GUI.SetNextControlName("0");
                        GUI.Label(new Rect(115f, (float)(195 + this.desktopSpace), (float)this.xButtonSize, (float)this.yButtonSize), this.texts.backToMainMenu);
                        if (GUI.Button(new Rect(115f, (float)(305 + this.desktopSpace), (float)this.xButtonSize, (float)this.yButtonSize), this.texts.no) || (this.selected == 0 && this.keyboardHit && !(this.blockInput > 0f)))
                        {
                            this.mainmenu = false;
                            // Index 0 on the main screen is Main Menu, so focus returns to it.
                            this.selected = 0;
                            this.blockInput = 0.5f;
                            this.keyboardHit = false;
                        }
                        GUI.SetNextControlName("1");
                        if (GUI.Button(new Rect(115f, (float)(415 + this.desktopSpace), (float)this.xButtonSize, (float)this.yButtonSize), this.texts.yes) || (this.selected == 1 && this.keyboardHit && !(this.blockInput > 0f)))
                        {
                            this.blockInput = 0.5f;
                            this.keyboardHit = false;
                            ImmunityEngine.pauseGame = false;
                            ImmunityEngine.pauseScreenVisible = false;
                            Screen.showCursor = false;
                            // Loads the scene named "Main Menu", with the static pause flags
                            // cleared first as for restart.
                            Application.LoadLevel("Main Menu");
                        }
                    }
                }
            }
        }
        GUILayout.EndVertical();
        GUI.EndGroup();
    }

    /// <summary>
    /// Picks the texts by comparing ImmunityEngine.language, lower-cased, against the seven sets. A
    /// set is used only when its allowThisLanguage is on; otherwise English is used whether or not
    /// it is allowed. Skins present in the chosen set then replace the inspector ones.
    /// </summary>
    public virtual void Localizations()
    {
        if (ImmunityEngine.language.ToLower() == "english" && this.localizations.english.allowThisLanguage)
        {
            this.texts = this.localizations.english;
        }
        else
        {
            if (ImmunityEngine.language.ToLower() == "chinese" && this.localizations.chinese.allowThisLanguage)
            {
                this.texts = this.localizations.chinese;
            }
            else
            {
                if (ImmunityEngine.language.ToLower() == "korean" && this.localizations.korean.allowThisLanguage)
                {
                    this.texts = this.localizations.korean;
                }
                else
                {
                    if (ImmunityEngine.language.ToLower() == "spanish" && this.localizations.spanish.allowThisLanguage)
                    {
                        this.texts = this.localizations.spanish;
                    }
                    else
                    {
                        if (ImmunityEngine.language.ToLower() == "french" && this.localizations.french.allowThisLanguage)
                        {
                            this.texts = this.localizations.french;
                        }
                        else
                        {
                            if (ImmunityEngine.language.ToLower() == "german" && this.localizations.german.allowThisLanguage)
                            {
                                this.texts = this.localizations.german;
                            }
                            else
                            {
                                if (ImmunityEngine.language.ToLower() == "japanese" && this.localizations.japanese.allowThisLanguage)
                                {
                                    this.texts = this.localizations.japanese;
                                }
                                else
                                {
                                    this.texts = this.localizations.english;
                                }
                            }
                        }
                    }
                }
            }
        }
        if (this.texts.guiLowRes != null)
        {
            this.newSkin = this.texts.guiLowRes;
        }
        if (this.texts.guiHiRes != null)
        {
            this.hiResSkin = this.texts.guiHiRes;
        }
        // Drops every language set and asks Unity to unload assets that are no longer referenced.
        // Must run only once, since a second call would read the null localizations.
        this.localizations = null;
        UnityEngine.Resources.UnloadUnusedAssets();
    }

    public PauseMenuScript()
    {
        this.xWindowSize = 370;
        this.yWindowSize = 260;
        this.xButtonSize = 260;
        this.yButtonSize = 50;
        this.escCooldown = 5f;
        this.maxSelected = 2;
    }
}
