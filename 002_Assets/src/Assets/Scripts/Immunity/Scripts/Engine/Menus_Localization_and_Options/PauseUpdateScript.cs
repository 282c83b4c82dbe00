/*
 * Watches for a pause request while the menu is closed and opens the pause menu in response. It
 * also tints the on-screen pause button and restores the engine's pause flag after the menu
 * closes. A request is Escape or the Pause button once escCooldown has run out, or a mouse click
 * or touch on pauseGui. StartPauseScreen then freezes time, mutes the soundtrack and enables
 * PauseMenuScript, which sets menuJustClosed when the player resumes.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class PauseUpdateScript : MonoBehaviour
{
    /// <summary>
    /// ImmunityEngine.pauseGame as it was when the menu opened. It is put back once the menu
    /// closes, so a game that was already paused stays paused.
    /// </summary>
    private bool wasImmunityEnginePaused;

    public GUITexture pauseGui;

    public float buttonVisibility = 0.4f;

    public float cooldown;

    /// <summary>
    /// Starts at 5, so pause keys are ignored briefly after the scene starts. It counts down only
    /// while the menu is disabled, by 0.05 per frame, so a value of 1 lasts 20 frames and 5 lasts
    /// 100.
    /// </summary>
    public float escCooldown = 5f;

    public bool menuJustClosed;

    private float rolloverCooldown = 0.25f;

    private PauseMenuScript thePauseScript;

    private HideCursorScript theHideCursorScript;

    private SoundTrack theSoundTrack;

    public virtual void Start()
    {
        this.thePauseScript = (PauseMenuScript)this.GetComponent("PauseMenuScript");
        this.theHideCursorScript = (HideCursorScript)this.GetComponent("HideCursorScript");
        if (UnityEngine.GameObject.Find("SoundTrack Manager") != null)
        {
            this.theSoundTrack = (SoundTrack)UnityEngine.GameObject.Find("SoundTrack Manager").GetComponent(typeof(SoundTrack));
        }
    }

    public virtual void Update()
    {
        if (this.menuJustClosed)
        {
            ImmunityEngine.pauseGame = this.wasImmunityEnginePaused;
            this.menuJustClosed = false;
            MonoBehaviour.print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.gameObject.name, " - Pause Menu Just Closed - setting pauseGame to: "), this.wasImmunityEnginePaused));
        }
        // The final escCooldown test also gates the mouse path, and the pauseScreenVisible test
        // stops a second opening while the menu is showing.
        if (((UnityEngine.Input.GetKey("escape") && this.escCooldown <= 0f || (UnityEngine.Input.GetButtonUp("Pause") && this.escCooldown <= 0f || (UnityEngine.Input.GetMouseButtonDown(0) && this.pauseGui != null && this.pauseGui.HitTest(UnityEngine.Input.mousePosition))))) && !ImmunityEngine.pauseScreenVisible && !(this.escCooldown > 0f))
        {
            this.StartPauseScreen();
            // Overrides the 5 set by StartPauseScreen, so after a key or click opening the next
            // request waits only 20 closed frames. The touch path below keeps the 5.
            this.escCooldown = 1f;
        }
        if (!(this.escCooldown <= 0f) && !this.thePauseScript.enabled)
        {
            this.escCooldown -= 0.05f;
        }
        if (this.pauseGui != null)
        {
            if (!(this.pauseGui.color.a < this.buttonVisibility) && !ImmunityEngine.pauseScreenVisible)
            {
                // A touch counts only when the button's alpha is at least buttonVisibility,
                // ScreenController.fadeIn is set, and the first touch has just begun inside the
                // button.
                if (UnityEngine.Input.touchCount >= 1 && ScreenController.fadeIn)
                {
                    Touch theTouch = UnityEngine.Input.GetTouch(0);
                    if (UnityEngine.Input.GetTouch(0).phase == TouchPhase.Began && this.pauseGui.HitTest(theTouch.position))
                    {
                        this.cooldown = this.rolloverCooldown;
                        this.StartPauseScreen();
                    }
                }
            }
        }
        if (this.pauseGui != null)
        {
            if (!(this.pauseGui.color.a <= 0f) && !ImmunityEngine.pauseScreenVisible)
            {
                // After a touch the button shows light grey (0.8) for rolloverCooldown seconds,
                // then returns to 0.5 grey.
                if (!(this.cooldown <= 0f))
                {
                    { Color pauseColor = this.pauseGui.color; pauseColor.r = 0.8f; this.pauseGui.color = pauseColor; }
                    { Color pauseColor = this.pauseGui.color; pauseColor.g = 0.8f; this.pauseGui.color = pauseColor; }
                    { Color pauseColor = this.pauseGui.color; pauseColor.b = 0.8f; this.pauseGui.color = pauseColor; }
                    this.cooldown -= UnityEngine.Time.deltaTime;
                }
                else
                {
                    { Color pauseColor = this.pauseGui.color; pauseColor.r = 0.5f; this.pauseGui.color = pauseColor; }
                    { Color pauseColor = this.pauseGui.color; pauseColor.g = 0.5f; this.pauseGui.color = pauseColor; }
                    { Color pauseColor = this.pauseGui.color; pauseColor.b = 0.5f; this.pauseGui.color = pauseColor; }
                    this.cooldown = 0f;
                }
            }
        }
    }

    public virtual void StartPauseScreen()
    {
        // Opens the menu only if the menu component is not already enabled.
        if (!this.thePauseScript.enabled)
        {
            this.wasImmunityEnginePaused = ImmunityEngine.pauseGame;
            this.thePauseScript.enabled = true;
            this.thePauseScript.wasImmunityEnginePaused = ImmunityEngine.pauseGame;
            this.thePauseScript.escCooldown = 5f;
            // Copied before Time.timeScale is set to 0 below, because Time.deltaTime would read 0
            // afterwards.
            this.thePauseScript.deltaTime = UnityEngine.Time.deltaTime;
            // Index 2 is Resume on the menu's main screen.
            this.thePauseScript.selected = 2;
            if (this.theSoundTrack != null)
            {
                this.theSoundTrack.idleMusic.volume = 0f;
                this.theSoundTrack.battleMusic.volume = 0f;
                this.theSoundTrack.dialogMusic.volume = 0f;
                this.theSoundTrack.customMusic.volume = 0f;
            }
            Time.timeScale = 0f;
            this.theHideCursorScript.enabled = false;
            ImmunityEngine.pauseGame = true;
            ImmunityEngine.pauseScreenVisible = true;
            this.escCooldown = 5f;
        }
    }
}
