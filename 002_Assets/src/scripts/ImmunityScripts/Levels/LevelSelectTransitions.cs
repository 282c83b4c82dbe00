/*
 * Runs the level-select cover while ScreenController reports screen 2. It shows the selected
 * level's image and lets the player step to the previous or following level by swiping, by pushing
 * the Horizontal axis or by pressing the arrow buttons. The level is started from the play button,
 * a double tap on the cover or RemoteHit. The selected episode and level live in
 * ScreenController's static fields: LateUpdate re-reads them every frame, and modes 2 and 4 write
 * the new level index back. theMode is a small state machine. Mode 1 waits for input; modes 2 and
 * 4 slide and fade the cover out, swap in the neighbouring level and jump to the opposite spawn
 * point; modes 3 and 5 slide it back to the idle pose and return to 1. Start must run before the
 * first LateUpdate, because it caches the renderers, the level table and the idle pose the modes
 * aim for.
 */
using System;
/// <summary>
/// The RequireComponent attribute makes Unity keep a Renderer on this object. Start fetches it as
/// theRenderer, and its shared material carries both the cover image and the cover's fade alpha.
/// </summary>
[Serializable]
[UnityEngine.RequireComponent(typeof(UnityEngine.Renderer))]
public class LevelSelectTransitions : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Only opacityCounter is read here: LateUpdate fades the arrow buttons only once it has
    /// reached 1.
    /// </summary>
    public ScreenFade theScreenFade;
    public UnityEngine.GUITexture playButton;
    public UnityEngine.GUITexture buyButton;
    public UnityEngine.GUITexture buyInfo;
    /// <summary>
    /// Seconds left on the play button's pressed tint. PlayButton sets it to rolloverCooldown on a
    /// press and counts it down while the button is visible.
    /// </summary>
    public float cooldown;
    /// <summary>
    /// Same as cooldown, but for the buy button's pressed tint.
    /// </summary>
    public float buyCooldown;
    private UnityEngine.Touch touch;
    /// <summary>
    /// Length of the pressed tint in seconds, copied into cooldown or buyCooldown on each press.
    /// </summary>
    private float rolloverCooldown = 0.5f;
    public UnityEngine.AudioClip theSound;
    /// <summary>
    /// Set by mode1 on the second hit of a double tap. PlayButton reads it and clears it at the end
    /// of every call, so it lasts a single frame.
    /// </summary>
    private bool doubleTapPlay;
    /// <summary>
    /// This object's own transform; a tap only counts when the mode1 raycast hits exactly this
    /// transform.
    /// </summary>
    private UnityEngine.Transform theMesh;
    public UnityEngine.LayerMask layerMask;
    private UnityEngine.RaycastHit hit;
    private UnityEngine.Ray ray;
    /// <summary>
    /// Hits on the cover counted by mode1. Each hit sets tapCountdown to 0.5, and LateUpdate zeroes
    /// taps once the countdown runs out, so two hits less than 0.5 s apart make a double tap.
    /// </summary>
    public int taps;
    public float tapCountdown;
    /// <summary>
    /// Lock overlay. LateUpdate fades its alpha in while the level is locked and out otherwise;
    /// using .material gives this renderer its own material instance, unlike the sharedMaterial
    /// edits on the cover.
    /// </summary>
    public UnityEngine.Renderer theLock;
    public UnityEngine.GUITexture leftArrow;
    public UnityEngine.GUITexture rightArrow;
    private UnityEngine.Renderer theRenderer;
    /// <summary>
    /// Renderer of the scene object named "Level Shadow". Its alpha follows the cover's fades and
    /// is held at 0.65 while idle.
    /// </summary>
    private UnityEngine.Renderer shadowRenderer;
    /// <summary>
    /// Same transform as theMesh; every slide and turn of the cover is applied to it.
    /// </summary>
    private UnityEngine.Transform coverFlow;
    /// <summary>
    /// Level table taken from the "GAME DATA" object, always indexed as
    /// episodes[selectedEpisode].levels[selectedLevel].
    /// </summary>
    private Levels theLevels;
    /// <summary>
    /// State of the cover: 1 idle/input, 2 slide out towards leftSpawnX, 3 slide in from
    /// rightSpawnX, 4 slide out towards rightSpawnX, 5 slide in from leftSpawnX. Any other value
    /// makes LateUpdate run no mode at all.
    /// </summary>
    public int theMode;
    /// <summary>
    /// Local position and world Y angle recorded in Start. Mode 1 holds the cover there, and modes
    /// 3 and 5 bring it back there.
    /// </summary>
    private UnityEngine.Vector3 idlePos;
    private float idleAngle;
    /// <summary>
    /// Scale from touch pixels, or Horizontal axis value, to local x units. Start multiplies it by
    /// 0.7 on HD builds and by 3 on Android builds.
    /// </summary>
    public float scrollSpeed = 0.05f;
    /// <summary>
    /// Local x thresholds. Dragging left of leftLimitX while a following level exists starts mode
    /// 2; dragging right of rightLimitX while a previous level exists starts mode 4.
    /// </summary>
    public float leftLimitX;
    public float rightLimitX;
    /// <summary>
    /// Local x points the cover slides out to and reappears from: modes 2 and 3 go out to
    /// leftSpawnX and come back from rightSpawnX, while modes 4 and 5 do the reverse.
    /// </summary>
    public float leftSpawnX;
    public float rightSpawnX;
    private bool isDragging;
    /// <summary>
    /// Seconds spent in mode 1 since the last transition. Modes 2 to 5 zero it, and mode 1 ignores
    /// drags and arrow presses until it passes 0.1, so input still held after a transition cannot
    /// start another one at once.
    /// </summary>
    public float idlePositionDebug;
    /// <summary>
    /// Base speed, in local units per second, at which mode 1 eases the cover back to idle x; the
    /// code applies 0.8 of it, for example 4 units per second at the default of 5.
    /// </summary>
    public float scrollBackSpeed = 5f;
    private float lerpStart;
    /// <summary>
    /// Local x units per second for the slides in modes 2 to 5.
    /// </summary>
    public float lerpSpeed = 4;
    /// <summary>
    /// True once the cover texture and lock state have been refreshed for the current visit to
    /// screen 2. LateUpdate clears it whenever another screen is current.
    /// </summary>
    private bool imageUpdateOnce;
    public int selectedEpisode;
    public int selectedLevel;
    /// <summary>
    /// numberOfLevels, hasLevelBefore and hasLevelAfter are recomputed every LateUpdate from the
    /// selected episode; they gate which directions mode 1 allows.
    /// </summary>
    public int numberOfLevels;
    public bool hasLevelBefore;
    public bool hasLevelAfter;
    /// <summary>
    /// Results of CheckIfLocked. Every play path requires isLocked to be false, and the buy button
    /// fades in and reacts only while canPurchase is true.
    /// </summary>
    public bool isLocked = true;
    public bool canPurchase;
    /// <summary>
    /// Counted down to 0 by LateUpdate.
    /// </summary>
    private float purchaseDelay;
    public bool waitForImmunityEngine;
    /// <summary>
    /// Second renderer that gets the selected level's image once, through the loadMaterials block
    /// in LateUpdate.
    /// </summary>
    public UnityEngine.Renderer theLevelMaterial;
    /// <summary>
    /// Private and only ever set to true in LateUpdate, so the theLevelMaterial texture load runs
    /// at most once for this component.
    /// </summary>
    private bool loadMaterials;
    /// <summary>
    /// Enables progress prints; Start forces it off outside the Unity editor.
    /// </summary>
    public bool debug = true;
    /// <summary>
    /// Starts the selected level from outside the touch and mouse handling, under the same guards
    /// as the play button.
    /// </summary>
    public virtual void RemoteHit()
    {
        UnityEngine.Debug.Log(this.gameObject.name + ": RemoteHit!");
        // playButton alpha reaches 0.5 only after LateUpdate has faded it up for an unlocked
        // level, so this gate also keeps a newly unlocked level from starting before its button is
        // fully shown.
        if (this.playButton.color.a >= 0.5f && !this.isLocked && ScreenController.fadeIn)
        {
            string loadlevel = null;
            // Gives the play button its 0.8 pressed tint for rolloverCooldown seconds; PlayButton
            // counts it down.
            this.cooldown = this.rolloverCooldown;
            if (this.theSound != null)
            {
                GlobalAudioSFX.playSound(this.theSound, 1);
            }
            loadlevel = this.theLevels.episodes[this.selectedEpisode].levels[this.selectedLevel].levelToLoad;
            // An empty levelToLoad loads nothing and only prints a message when debug is on.
            if (loadlevel != string.Empty)
            {
                UnityEngine.Application.LoadLevel(loadlevel);
            }
            else
            {
                if (this.debug)
                {
                    UnityEngine.MonoBehaviour.print("No Level was setup to be loaded");
                }
            }
        }
    }
    public virtual void Start()
    {
        // theRenderer, coverFlow and theMesh all come from this object; coverFlow and theMesh are
        // the same transform under two names.
        this.theRenderer = (UnityEngine.Renderer)this.GetComponent(typeof(UnityEngine.Renderer));
        // Both named objects must exist in the scene when Start runs, because GetComponent is
        // called straight on the result of GameObject.Find.
        this.shadowRenderer = (UnityEngine.Renderer)UnityEngine.GameObject.Find("Level Shadow").GetComponent(typeof(UnityEngine.Renderer));
        this.coverFlow = (UnityEngine.Transform)this.GetComponent(typeof(UnityEngine.Transform));
        this.theMesh = this.transform;
        this.theLevels = (Levels)UnityEngine.GameObject.Find("GAME DATA").GetComponent(typeof(Levels));
        // idlePos is the local position and idleAngle the world Y angle; all later slides use
        // local x, and all later turns use world euler angles.
        this.idlePos.x = this.coverFlow.localPosition.x;
        this.idlePos.y = this.coverFlow.localPosition.y;
        this.idlePos.z = this.coverFlow.localPosition.z;
        this.idleAngle = this.coverFlow.eulerAngles.y;
        // Outside the editor the debug prints are always disabled, whatever value was set in the
        // inspector.
        if (!UnityEngine.Application.isEditor)
        {
            this.debug = false;
        }
        // The cover shows the level that ScreenController has selected, so its image and lock
        // state are correct from the first frame.
        this.selectedEpisode = ScreenController.selectedEpisode;
        this.selectedLevel = ScreenController.selectedLevel;
        this.theRenderer.sharedMaterial.mainTexture = (UnityEngine.Texture)UnityEngine.Resources.Load(this.theLevels.episodes[this.selectedEpisode].levels[this.selectedLevel].uiFilePath);
        // Must follow the index assignment above, since CheckIfLocked reads selectedEpisode and
        // selectedLevel.
        this.CheckIfLocked();
        // Example: a scrollSpeed of 0.05 becomes 0.035 on HD, 0.15 on Android, and 0.105 when both
        // flags are set.
        if (ImmunityEngine.buildForHD)
        {
            this.scrollSpeed *= 0.7f;
        }
        if (ImmunityEngine.buildForAndroid)
        {
            this.scrollSpeed *= 3;
        }
    }
    public virtual void LateUpdate()
    {
        // While the game is paused nothing here runs, including the tap and purchase countdowns,
        // so those timers freeze instead of expiring.
        if (!ImmunityEngine.pauseGame)
        {
            this.selectedEpisode = ScreenController.selectedEpisode;
            this.selectedLevel = ScreenController.selectedLevel;
            // An episode with no levels leaves the previous neighbour flags untouched. Example:
            // with 5 levels, level 0 has only a following level, level 4 only a previous one, and
            // levels 1 to 3 have both.
            if (this.theLevels.episodes[this.selectedEpisode].levels.Length > 0)
            {
                this.numberOfLevels = this.theLevels.episodes[this.selectedEpisode].levels.Length;
                if (this.selectedLevel > 0)
                {
                    this.hasLevelBefore = true;
                }
                else
                {
                    this.hasLevelBefore = false;
                }
                if (this.selectedLevel < (this.numberOfLevels - 1))
                {
                    this.hasLevelAfter = true;
                }
                else
                {
                    this.hasLevelAfter = false;
                }
            }
            // All visible cover behaviour, including input through the modes, runs only while
            // screen 2 is current and ScreenController reports fadeIn.
            if (ScreenController.currentScreen == 2 && ScreenController.fadeIn)
            {
                // Runs on the first qualifying frame of each visit to screen 2, so a level changed
                // on another screen shows its image and lock state on return.
                if (ScreenController.currentScreen == 2 && !this.imageUpdateOnce)
                {
                    this.theRenderer.sharedMaterial.mainTexture = (UnityEngine.Texture)UnityEngine.Resources.Load(this.theLevels.episodes[this.selectedEpisode].levels[this.selectedLevel].uiFilePath);
                    this.CheckIfLocked();
                    this.imageUpdateOnce = true;
                }
                // Example: with uiFilePath set, this block loads the image into theLevelMaterial
                // on the first qualifying frame and never again, because loadMaterials stays true.
                if (!this.loadMaterials && this.theLevels.episodes[this.selectedEpisode].levels[this.selectedLevel].uiFilePath != null)
                {
                    string mat = this.theLevels.episodes[this.selectedEpisode].levels[this.selectedLevel].uiFilePath;
                    if (this.debug)
                    {
                        UnityEngine.MonoBehaviour.print(this.gameObject.name + ": Updating Level Material Texture: " + mat);
                    }
                    // The old texture is dropped before UnloadUnusedAssets so that it no longer
                    // counts as used and can be released before the new one is loaded.
                    this.theLevelMaterial.sharedMaterial.mainTexture = null;
                    UnityEngine.Resources.UnloadUnusedAssets();
                    this.theLevelMaterial.sharedMaterial.mainTexture = (UnityEngine.Texture)UnityEngine.Resources.Load(mat);
                    this.loadMaterials = true;
                    if (this.debug)
                    {
                        UnityEngine.MonoBehaviour.print(this.gameObject.name + ": Updating Level Material Complete!");
                    }
                }
                // The lock overlay fades at 1 alpha per second, so going from hidden to fully
                // shown takes one second.
                if (this.isLocked)
                {
                    if (this.theLock.material.color.a < 1)
                    {
                        UnityEngine.Color newal1 = this.theLock.material.color;
                        newal1.a = this.theLock.material.color.a + (UnityEngine.Time.deltaTime * 1f);
                        this.theLock.material.color = newal1;
                    }
                }
                else
                {
                    if (this.theLock.material.color.a > 0)
                    {
                        UnityEngine.Color newal2 = this.theLock.material.color;
                        newal2.a = this.theLock.material.color.a - (UnityEngine.Time.deltaTime * 1f);
                        this.theLock.material.color = newal2;
                    }
                }
                // Locked levels dim the play button down to 0.15 and unlocked levels raise it to
                // 0.5, both at 0.5 per second. Going from 0.15 to 0.5 therefore takes 0.7 s, and
                // only then do the play paths, which need alpha of at least 0.5, accept input.
                if (this.isLocked)
                {
                    if (this.playButton.color.a > 0.15f)
                    {
                        UnityEngine.Color newal3 = this.playButton.color;
                        newal3.a = this.playButton.color.a - (UnityEngine.Time.deltaTime * 0.5f);
                        this.playButton.color = newal3;
                    }
                }
                else
                {
                    if (this.playButton.color.a < 0.5f)
                    {
                        UnityEngine.Color newal4 = this.playButton.color;
                        newal4.a = this.playButton.color.a + (UnityEngine.Time.deltaTime * 0.5f);
                        this.playButton.color = newal4;
                    }
                }
                // No mode runs during a purchase, which freezes the cover and also blocks play and
                // buy input, since PlayButton is only reached through mode1.
                if (!ImmunityEngine.purchaseInProgress)
                {
                    if (this.theMode == 1)
                    {
                        this.mode1();
                    }
                    else
                    {
                        if (this.theMode == 2)
                        {
                            this.mode2();
                        }
                        else
                        {
                            if (this.theMode == 3)
                            {
                                this.mode3();
                            }
                            else
                            {
                                if (this.theMode == 4)
                                {
                                    this.mode4();
                                }
                                else
                                {
                                    if (this.theMode == 5)
                                    {
                                        this.mode5();
                                    }
                                }
                            }
                        }
                    }
                }
                // Arrows toward existing neighbours fade up to 0.5 and the others fade to 0, at
                // 0.75 per second (about 0.67 s from 0 to 0.5), once the screen fade has fully
                // completed.
                if (this.theScreenFade.opacityCounter >= 1)
                {
                    if (this.hasLevelBefore)
                    {
                        if (this.leftArrow.color.a < 0.5f)
                        {
                            UnityEngine.Color newal5 = this.leftArrow.color;
                            newal5.a = this.leftArrow.color.a + (UnityEngine.Time.deltaTime * 0.75f);
                            this.leftArrow.color = newal5;
                        }
                    }
                    else
                    {
                        if (this.leftArrow.color.a > 0)
                        {
                            UnityEngine.Color newal6 = this.leftArrow.color;
                            newal6.a = this.leftArrow.color.a - (UnityEngine.Time.deltaTime * 0.75f);
                            this.leftArrow.color = newal6;
                        }
                    }
                    if (this.hasLevelAfter)
                    {
                        if (this.rightArrow.color.a < 0.5f)
                        {
                            UnityEngine.Color newal7 = this.rightArrow.color;
                            newal7.a = this.rightArrow.color.a + (UnityEngine.Time.deltaTime * 0.75f);
                            this.rightArrow.color = newal7;
                        }
                    }
                    else
                    {
                        if (this.rightArrow.color.a > 0)
                        {
                            UnityEngine.Color newal8 = this.rightArrow.color;
                            newal8.a = this.rightArrow.color.a - (UnityEngine.Time.deltaTime * 0.75f);
                            this.rightArrow.color = newal8;
                        }
                    }
                }
            }
            // Unlike the blocks above, this runs on every screen. buyInfo takes the buy button's
            // freshly updated alpha plus one more frame step, so it is always one step ahead of
            // the button.
            if (this.canPurchase)
            {
                if (this.buyButton.color.a < 0.5f)
                {
                    float a9 = this.buyButton.color.a + (UnityEngine.Time.deltaTime * 0.75f);
                    UnityEngine.Color newal9 = this.buyButton.color;
                    newal9.a = a9;
                    this.buyButton.color = newal9;
                    float a10 = this.buyButton.color.a + (UnityEngine.Time.deltaTime * 0.75f);
                    UnityEngine.Color newal10 = this.buyInfo.color;
                    newal10.a = a10;
                    this.buyInfo.color = newal10;
                }
            }
            else
            {
                if (this.buyButton.color.a > 0)
                {
                    float a11 = this.buyButton.color.a - (UnityEngine.Time.deltaTime * 0.75f);
                    UnityEngine.Color newal11 = this.buyButton.color;
                    newal11.a = a11;
                    this.buyButton.color = newal11;
                    float a12 = this.buyButton.color.a - (UnityEngine.Time.deltaTime * 0.75f);
                    UnityEngine.Color newal12 = this.buyInfo.color;
                    newal12.a = a12;
                    this.buyInfo.color = newal12;
                }
            }
            // Leaving screen 2 hides the lock at once, arms the texture refresh for the next visit
            // and resets both arrows to a grey of 0.5 while keeping their alpha.
            if (ScreenController.currentScreen != 2)
            {
                UnityEngine.Color newal13 = this.theLock.material.color;
                newal13.a = 0;
                this.theLock.material.color = newal13;
                this.imageUpdateOnce = false;
                UnityEngine.Color newal14 = this.rightArrow.color;
                newal14.r = 0.5f;
                this.rightArrow.color = newal14;
                UnityEngine.Color newal15 = this.rightArrow.color;
                newal15.g = 0.5f;
                this.rightArrow.color = newal15;
                UnityEngine.Color newal16 = this.rightArrow.color;
                newal16.b = 0.5f;
                this.rightArrow.color = newal16;
                UnityEngine.Color newal17 = this.leftArrow.color;
                newal17.r = 0.5f;
                this.leftArrow.color = newal17;
                UnityEngine.Color newal18 = this.leftArrow.color;
                newal18.g = 0.5f;
                this.leftArrow.color = newal18;
                UnityEngine.Color newal19 = this.leftArrow.color;
                newal19.b = 0.5f;
                this.leftArrow.color = newal19;
            }
            // Once the countdown has run out, taps returns to 0, so a tap that comes later than
            // 0.5 s after the previous one starts a new count.
            if (this.tapCountdown > 0)
            {
                this.tapCountdown -= UnityEngine.Time.deltaTime;
            }
            else
            {
                this.tapCountdown = 0;
                this.taps = 0;
            }
            if (this.purchaseDelay > 0)
            {
                this.purchaseDelay -= UnityEngine.Time.deltaTime;
            }
            else
            {
                this.purchaseDelay = 0;
            }
        }
    }
    /// <summary>
    /// Idle state, run every frame while theMode is 1: it detects double taps, forwards to
    /// PlayButton, holds the cover at its idle pose, and turns drags, Horizontal axis input and
    /// arrow presses into mode 2 (following level) or mode 4 (previous level).
    /// </summary>
    public virtual void mode1()
    {
        // Tap detection is skipped for locked levels and while ImmunityEngine.BlockDoubleClick is
        // above 0.
        if (!this.isLocked && UnityEngine.Input.GetMouseButtonDown(0) && !(ImmunityEngine.BlockDoubleClick > 0))
        {
            UnityEngine.MonoBehaviour.print(this.gameObject.name + " Double Tapped .. Checking for collision..");
            // With exactly one touch the ray comes from that touch; otherwise it comes from the
            // mouse position.
            if (UnityEngine.Input.touchCount == 1)
            {
                this.ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.touches[0].position);
            }
            else
            {
                if (UnityEngine.Input.GetMouseButtonDown(0))
                {
                    this.ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
                }
            }
            UnityEngine.Debug.DrawLine(this.ray.origin, this.ray.direction * 10);
            // Only hits on layers in layerMask whose transform is this cover count. Each one
            // restarts the 0.5 s window that LateUpdate uses to reset taps.
            if (UnityEngine.Physics.Raycast(this.ray.origin, this.ray.direction * 10, out this.hit, float.PositiveInfinity, this.layerMask) && this.hit.transform == this.theMesh)
            {
                this.taps += 1;
                this.tapCountdown = 0.5f;
                // Only the exact second tap triggers; a third tap inside the window makes taps 3
                // and does nothing.
                if (this.taps == 2)
                {
                    UnityEngine.MonoBehaviour.print(this.gameObject.name + " Double Tapped Level!");
                    this.doubleTapPlay = true;
                    if (this.theSound != null)
                    {
                        GlobalAudioSFX.playSound(this.theSound, 1);
                    }
                }
            }
        }
        if (!ImmunityEngine.purchaseInProgress)
        {
            this.PlayButton();
        }
        // Grows only while in mode 1, giving the time since the last transition ended.
        this.idlePositionDebug += UnityEngine.Time.deltaTime;
        UnityEngine.Vector2 axes;
        // The angle and alphas are snapped every idle frame, so any leftover turn or fade from
        // modes 3 and 5 is corrected here.
        UnityEngine.Vector3 vec1 = this.coverFlow.eulerAngles;
        vec1.y = this.idleAngle;
        this.coverFlow.eulerAngles = vec1;
        if (this.theRenderer.sharedMaterial.color.a != 1)
        {
            UnityEngine.Color newal1 = this.theRenderer.sharedMaterial.color;
            newal1.a = 1;
            this.theRenderer.sharedMaterial.color = newal1;
        }
        if (this.shadowRenderer.sharedMaterial.color.a != 0.65f)
        {
            UnityEngine.Color newal2 = this.shadowRenderer.sharedMaterial.color;
            newal2.a = 0.65f;
            this.shadowRenderer.sharedMaterial.color = newal2;
        }
        // Lifting every finger ends a drag, which lets the arrow buttons react to a stationary
        // touch again.
        if (UnityEngine.Input.touchCount == 0)
        {
            this.isDragging = false;
        }
        // With no touch and no axis input, the cover drifts back toward idle x at 0.8 ×
        // scrollBackSpeed. When the neighbouring level exists, the drift applies only between the
        // limit and idle x.
        if (UnityEngine.Input.touchCount == 0 && UnityEngine.Input.GetAxis("Horizontal") == 0)
        {
            if ((this.hasLevelAfter && this.coverFlow.localPosition.x < this.idlePos.x && this.coverFlow.localPosition.x > this.leftLimitX) || (!this.hasLevelAfter && this.coverFlow.localPosition.x < this.idlePos.x))
            {
                UnityEngine.Vector3 vec2 = this.coverFlow.localPosition;
                vec2.x = this.coverFlow.localPosition.x + (UnityEngine.Time.deltaTime * (this.scrollBackSpeed * 0.8f));
                this.coverFlow.localPosition = vec2;
            }
            if ((this.hasLevelBefore && this.coverFlow.localPosition.x > this.idlePos.x && this.coverFlow.localPosition.x < this.rightLimitX) || (!this.hasLevelBefore && this.coverFlow.localPosition.x > this.idlePos.x))
            {
                UnityEngine.Vector3 vec3 = this.coverFlow.localPosition;
                vec3.x = this.coverFlow.localPosition.x - (UnityEngine.Time.deltaTime * (this.scrollBackSpeed * 0.8f));
                this.coverFlow.localPosition = vec3;
            }
            // Once more than 0.05 s have passed in mode 1, idle input snaps x straight to idle x,
            // so the drift above only acts during the first frames after a transition.
            if (this.idlePositionDebug > 0.05f)
            {
                UnityEngine.Vector3 vec4 = this.coverFlow.localPosition;
                vec4.x = this.idlePos.x;
                this.coverFlow.localPosition = vec4;
            }
        }
        else
        {
            // Horizontal axis input moves the cover against the axis sign, per frame and without
            // deltaTime. Example: with scrollSpeed 0.05 and an axis value of 1, the move is tested
            // as 0.2 units left of the current x, and if that lands left of idle x and a following
            // level exists, it applies 0.5 units left.
            if (UnityEngine.Input.GetAxis("Horizontal") != 0 && this.idlePositionDebug > 0.1f)
            {
                if (this.debug)
                {
                    UnityEngine.MonoBehaviour.print(UnityEngine.Input.GetAxis("Horizontal"));
                }
                this.isDragging = true;
                // Each direction is allowed only when a level exists on that side, and only while
                // the tested position stays on that side of idle x.
                if (this.hasLevelBefore)
                {
                    if (this.coverFlow.localPosition.x + UnityEngine.Input.GetAxis("Horizontal") * -1 * (this.scrollSpeed * 4) > this.idlePos.x)
                    {
                        UnityEngine.Vector3 vec5 = this.coverFlow.localPosition;
                        vec5.x = this.coverFlow.localPosition.x + UnityEngine.Input.GetAxis("Horizontal") * -1 * (this.scrollSpeed * 10);
                        this.coverFlow.localPosition = vec5;
                    }
                }
                if (this.hasLevelAfter)
                {
                    if (this.coverFlow.localPosition.x + UnityEngine.Input.GetAxis("Horizontal") * -1 * (this.scrollSpeed * 4) < this.idlePos.x)
                    {
                        UnityEngine.Vector3 vec6 = this.coverFlow.localPosition;
                        vec6.x = this.coverFlow.localPosition.x + UnityEngine.Input.GetAxis("Horizontal") * -1 * (this.scrollSpeed * 10);
                        this.coverFlow.localPosition = vec6;
                    }
                }
                // Crossing a limit while that neighbour exists hands over to the slide-out mode in
                // the same frame.
                if (this.hasLevelAfter)
                {
                    if (this.coverFlow.localPosition.x < this.leftLimitX)
                    {
                        this.theMode = 2;
                        this.lerpStart = this.coverFlow.localPosition.x;
                    }
                }
                if (this.hasLevelBefore)
                {
                    if (this.coverFlow.localPosition.x > this.rightLimitX)
                    {
                        this.theMode = 4;
                        this.lerpStart = this.coverFlow.localPosition.x;
                    }
                }
            }
            else
            {
                // A single moving touch drags the cover by its pixel delta. Example: a 30-pixel
                // swipe left with scrollSpeed 0.05 moves x by 1.5 units left; passing leftLimitX
                // then starts mode 2.
                if (UnityEngine.Input.touchCount == 1)
                {
                    if (UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Moved && this.idlePositionDebug > 0.1f)
                    {
                        this.isDragging = true;
                        axes = UnityEngine.Input.GetTouch(0).deltaPosition;
                        if (this.debug)
                        {
                            UnityEngine.MonoBehaviour.print(axes);
                        }
                        UnityEngine.Vector3 vec7 = this.coverFlow.localPosition;
                        vec7.x = this.coverFlow.localPosition.x + axes.x * this.scrollSpeed;
                        this.coverFlow.localPosition = vec7;
                        if (this.hasLevelAfter)
                        {
                            if (this.coverFlow.localPosition.x < this.leftLimitX)
                            {
                                this.theMode = 2;
                            }
                        }
                        if (this.hasLevelBefore)
                        {
                            if (this.coverFlow.localPosition.x > this.rightLimitX)
                            {
                                this.theMode = 4;
                            }
                        }
                    }
                }
            }
        }
        // Set when the right arrow fires, so that the left arrow cannot also fire in the same
        // frame.
        bool rightArrowTouched = false;
        if (this.hasLevelAfter)
        {
            // Fires on a mouse click on the arrow, or on a single stationary touch over it while
            // no drag is in progress.
            if (UnityEngine.Input.GetMouseButtonDown(0) && this.rightArrow.HitTest(UnityEngine.Input.mousePosition) || !this.isDragging && UnityEngine.Input.touchCount == 1 && UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Stationary && this.rightArrow.HitTest(UnityEngine.Input.GetTouch(0).position))
            {
                if (this.idlePositionDebug > 0.1f)
                {
                    UnityEngine.MonoBehaviour.print("Right Arrow Touched");
                    this.isDragging = true;
                    // Starts mode 2, lights this arrow white at alpha 0.5 and resets the other
                    // arrow to grey 0.5.
                    this.theMode = 2;
                    this.rightArrow.color = UnityEngine.Color.white;
                    UnityEngine.Color newal9 = this.rightArrow.color;
                    newal9.a = 0.5f;
                    this.rightArrow.color = newal9;
                    UnityEngine.Color newal10 = this.leftArrow.color;
                    newal10.r = 0.5f;
                    this.leftArrow.color = newal10;
                    UnityEngine.Color newal11 = this.leftArrow.color;
                    newal11.g = 0.5f;
                    this.leftArrow.color = newal11;
                    UnityEngine.Color newal12 = this.leftArrow.color;
                    newal12.b = 0.5f;
                    this.leftArrow.color = newal12;
                    UnityEngine.Color newal13 = this.leftArrow.color;
                    newal13.a = 0.5f;
                    this.leftArrow.color = newal13;
                    rightArrowTouched = true;
                }
            }
        }
        if (!rightArrowTouched && this.hasLevelBefore)
        {
            // Mirror of the right arrow: it starts mode 4 toward the previous level.
            if (UnityEngine.Input.GetMouseButtonDown(0) && this.leftArrow.HitTest(UnityEngine.Input.mousePosition) || !this.isDragging && UnityEngine.Input.touchCount == 1 && UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Stationary && this.leftArrow.HitTest(UnityEngine.Input.GetTouch(0).position))
            {
                if (this.idlePositionDebug > 0.1f)
                {
                    UnityEngine.MonoBehaviour.print("Left Arrow Touched");
                    this.isDragging = true;
                    this.theMode = 4;
                    this.leftArrow.color = UnityEngine.Color.white;
                    UnityEngine.Color newal14 = this.leftArrow.color;
                    newal14.a = 0.5f;
                    this.leftArrow.color = newal14;
                    UnityEngine.Color newal15 = this.rightArrow.color;
                    newal15.r = 0.5f;
                    this.rightArrow.color = newal15;
                    UnityEngine.Color newal16 = this.rightArrow.color;
                    newal16.g = 0.5f;
                    this.rightArrow.color = newal16;
                    UnityEngine.Color newal17 = this.rightArrow.color;
                    newal17.b = 0.5f;
                    this.rightArrow.color = newal17;
                    UnityEngine.Color newal18 = this.rightArrow.color;
                    newal18.a = 0.5f;
                    this.rightArrow.color = newal18;
                }
            }
        }
        // A lit arrow fades back to grey at 0.25 per second, copying red into green and blue; from
        // white, reaching 0.5 takes 2 s of mode 1 frames.
        if (this.rightArrow.color.r > 0.5f)
        {
            UnityEngine.Color newal19 = this.rightArrow.color;
            newal19.r = this.rightArrow.color.r - (UnityEngine.Time.deltaTime / 4);
            this.rightArrow.color = newal19;
            UnityEngine.Color newal20 = this.rightArrow.color;
            newal20.g = this.rightArrow.color.r;
            this.rightArrow.color = newal20;
            UnityEngine.Color newal21 = this.rightArrow.color;
            newal21.b = this.rightArrow.color.r;
            this.rightArrow.color = newal21;
        }
        if (this.leftArrow.color.r > 0.5f)
        {
            UnityEngine.Color newal22 = this.leftArrow.color;
            newal22.r = this.leftArrow.color.r - (UnityEngine.Time.deltaTime / 4);
            this.leftArrow.color = newal22;
            UnityEngine.Color newal23 = this.leftArrow.color;
            newal23.g = this.leftArrow.color.r;
            this.leftArrow.color = newal23;
            UnityEngine.Color newal24 = this.leftArrow.color;
            newal24.b = this.leftArrow.color.r;
            this.leftArrow.color = newal24;
        }
    }
    /// <summary>
    /// Slides the cover out toward leftSpawnX, turns it 90 degrees and fades it, then switches to
    /// the following level and hands over to mode 3.
    /// </summary>
    public virtual void mode2()
    {
        // Keeps the mode 1 input delay counting from zero after the whole transition.
        this.idlePositionDebug = 0;
        if (this.hasLevelAfter)
        {
            // MoveTowards never overshoots the target. Example: 2 units from leftSpawnX with
            // lerpSpeed 4 takes 0.5 s, and the 90-degree turn at 360 degrees per second takes 0.25
            // s.
            if (this.coverFlow.localPosition.x > this.leftSpawnX)
            {
                UnityEngine.Vector3 vec1 = this.coverFlow.localPosition;
                vec1.x = UnityEngine.Mathf.MoveTowards(this.coverFlow.localPosition.x, this.leftSpawnX, UnityEngine.Time.deltaTime * this.lerpSpeed);
                this.coverFlow.localPosition = vec1;
                if (this.coverFlow.eulerAngles.y > (this.idleAngle - 90))
                {
                    UnityEngine.Vector3 vec2 = this.coverFlow.eulerAngles;
                    vec2.y = UnityEngine.Mathf.MoveTowards(this.coverFlow.eulerAngles.y, this.idleAngle - 90, UnityEngine.Time.deltaTime * 360);
                    this.coverFlow.eulerAngles = vec2;
                }
                // The cover fades at 1.25 alpha per second, so 0.8 s takes it from 1 to 0. The
                // shadow only fades while the cover is still above 0.
                if (this.theRenderer.sharedMaterial.color.a > 0)
                {
                    UnityEngine.Color coverColor = this.theRenderer.sharedMaterial.color;
                    coverColor.a = this.theRenderer.sharedMaterial.color.a - (UnityEngine.Time.deltaTime * 1.25f);
                    this.theRenderer.sharedMaterial.color = coverColor;
                    if (this.shadowRenderer.sharedMaterial.color.a > 0)
                    {
                        UnityEngine.Color shadowColor = this.shadowRenderer.sharedMaterial.color;
                        shadowColor.a = this.shadowRenderer.sharedMaterial.color.a - (UnityEngine.Time.deltaTime * 1.25f);
                        this.shadowRenderer.sharedMaterial.color = shadowColor;
                    }
                }
                // Returning keeps the level swap below from running until the cover has reached
                // leftSpawnX.
                return;
            }
        }
        // Reached when x is at or left of leftSpawnX, or when hasLevelAfter is false. The new
        // index is written to ScreenController first, so the next LateUpdate reads the same level.
        this.theMode = 3;
        ScreenController.selectedLevel = this.selectedLevel + 1;
        this.selectedLevel = ScreenController.selectedLevel;
        // The texture swap happens while the cover is faded out, before it jumps to the far side.
        this.theRenderer.sharedMaterial.mainTexture = (UnityEngine.Texture)UnityEngine.Resources.Load(this.theLevels.episodes[this.selectedEpisode].levels[this.selectedLevel].uiFilePath);
        UnityEngine.Vector3 vec5 = this.coverFlow.localPosition;
        vec5.x = this.rightSpawnX;
        this.coverFlow.localPosition = vec5;
        UnityEngine.Vector3 vec6 = this.coverFlow.eulerAngles;
        // The cover reappears at rightSpawnX turned 135 degrees past idle, and mode 3 turns it
        // back.
        vec6.y = this.idleAngle + 135;
        this.coverFlow.eulerAngles = vec6;
        // Lock and purchase state are re-evaluated for the new level before it slides in.
        this.CheckIfLocked();
        // Releases the previous level's image, which is no longer referenced by the material.
        UnityEngine.Resources.UnloadUnusedAssets();
        if (this.debug)
        {
            UnityEngine.MonoBehaviour.print("Level Select Transitions - Called Application Garbage Collection");
        }
    }
    /// <summary>
    /// Slides the cover in from the right toward idle x and fades it and the shadow back in, then
    /// returns to mode 1.
    /// </summary>
    public virtual void mode3()
    {
        this.idlePositionDebug = 0;
        // Fades in at 1.25 per second, so from 0 to 1 takes 0.8 s; the shadow stops rising at 0.65
        // and only rises while the cover is still below 1.
        if (this.theRenderer.sharedMaterial.color.a < 1)
        {
            UnityEngine.Color coverColor = this.theRenderer.sharedMaterial.color;
            coverColor.a = this.theRenderer.sharedMaterial.color.a + (UnityEngine.Time.deltaTime * 1.25f);
            this.theRenderer.sharedMaterial.color = coverColor;
            if (this.shadowRenderer.sharedMaterial.color.a < 0.65f)
            {
                UnityEngine.Color shadowColor = this.shadowRenderer.sharedMaterial.color;
                shadowColor.a = this.shadowRenderer.sharedMaterial.color.a + (UnityEngine.Time.deltaTime * 1.25f);
                this.shadowRenderer.sharedMaterial.color = shadowColor;
            }
        }
        // The turn back to idleAngle, at 180 degrees per second, happens only while x is still
        // moving. Example: the 135-degree offset from mode 2 needs 0.75 s.
        if (this.coverFlow.localPosition.x > this.idlePos.x)
        {
            UnityEngine.Vector3 vec3 = this.coverFlow.localPosition;
            vec3.x = UnityEngine.Mathf.MoveTowards(this.coverFlow.localPosition.x, this.idlePos.x, UnityEngine.Time.deltaTime * this.lerpSpeed);
            this.coverFlow.localPosition = vec3;
            if (this.coverFlow.eulerAngles.y > this.idleAngle)
            {
                UnityEngine.Vector3 vec4 = this.coverFlow.eulerAngles;
                vec4.y = UnityEngine.Mathf.MoveTowards(this.coverFlow.eulerAngles.y, this.idleAngle, UnityEngine.Time.deltaTime * 180);
                this.coverFlow.eulerAngles = vec4;
            }
        }
        else
        {
            this.theMode = 1;
        }
    }
    /// <summary>
    /// Mirror of mode2: it slides the cover out toward rightSpawnX, then switches to the previous
    /// level and hands over to mode 5.
    /// </summary>
    public virtual void mode4()
    {
        this.idlePositionDebug = 0;
        if (this.hasLevelBefore)
        {
            if (this.coverFlow.localPosition.x < this.rightSpawnX)
            {
                UnityEngine.Vector3 vec1 = this.coverFlow.localPosition;
                vec1.x = UnityEngine.Mathf.MoveTowards(this.coverFlow.localPosition.x, this.rightSpawnX, UnityEngine.Time.deltaTime * this.lerpSpeed);
                this.coverFlow.localPosition = vec1;
                if (this.coverFlow.eulerAngles.y > (this.idleAngle - 90))
                {
                    UnityEngine.Vector3 vec2 = this.coverFlow.eulerAngles;
                    // Turns the cover toward idleAngle + 90 at 360 degrees per second while it
                    // slides.
                    vec2.y = UnityEngine.Mathf.MoveTowards(this.coverFlow.eulerAngles.y, this.idleAngle + 90, UnityEngine.Time.deltaTime * 360);
                    this.coverFlow.eulerAngles = vec2;
                }
                if (this.theRenderer.sharedMaterial.color.a > 0)
                {
                    UnityEngine.Color coverColor = this.theRenderer.sharedMaterial.color;
                    coverColor.a = this.theRenderer.sharedMaterial.color.a - (UnityEngine.Time.deltaTime * 1.25f);
                    this.theRenderer.sharedMaterial.color = coverColor;
                    if (this.shadowRenderer.sharedMaterial.color.a > 0)
                    {
                        UnityEngine.Color shadowColor = this.shadowRenderer.sharedMaterial.color;
                        shadowColor.a = this.shadowRenderer.sharedMaterial.color.a - (UnityEngine.Time.deltaTime * 1.25f);
                        this.shadowRenderer.sharedMaterial.color = shadowColor;
                    }
                }
                return;
            }
        }
        // Reached when x is at or right of rightSpawnX, or when hasLevelBefore is false; the index
        // steps down by one and is written back to ScreenController.
        this.theMode = 5;
        ScreenController.selectedLevel = this.selectedLevel - 1;
        this.selectedLevel = ScreenController.selectedLevel;
        this.theRenderer.sharedMaterial.mainTexture = (UnityEngine.Texture)UnityEngine.Resources.Load(this.theLevels.episodes[this.selectedEpisode].levels[this.selectedLevel].uiFilePath);
        UnityEngine.Vector3 vec5 = this.coverFlow.localPosition;
        vec5.x = this.leftSpawnX;
        this.coverFlow.localPosition = vec5;
        UnityEngine.Vector3 vec6 = this.coverFlow.eulerAngles;
        // The cover reappears at leftSpawnX turned 90 degrees short of idle, and mode 5 turns it
        // back up.
        vec6.y = this.idleAngle - 90;
        this.coverFlow.eulerAngles = vec6;
        this.CheckIfLocked();
        UnityEngine.Resources.UnloadUnusedAssets();
        if (this.debug)
        {
            UnityEngine.MonoBehaviour.print("Level Select Transitions - Called Application Garbage Collection");
        }
    }
    /// <summary>
    /// Mirror of mode3: the cover comes in from the left and the mode ends once x is at or right of
    /// idle x.
    /// </summary>
    public virtual void mode5()
    {
        this.idlePositionDebug = 0;
        if (this.theRenderer.sharedMaterial.color.a < 1)
        {
            UnityEngine.Color coverColor = this.theRenderer.sharedMaterial.color;
            coverColor.a = this.theRenderer.sharedMaterial.color.a + (UnityEngine.Time.deltaTime * 1.25f);
            this.theRenderer.sharedMaterial.color = coverColor;
            if (this.shadowRenderer.sharedMaterial.color.a < 0.65f)
            {
                UnityEngine.Color shadowColor = this.shadowRenderer.sharedMaterial.color;
                shadowColor.a = this.shadowRenderer.sharedMaterial.color.a + (UnityEngine.Time.deltaTime * 1.25f);
                this.shadowRenderer.sharedMaterial.color = shadowColor;
            }
        }
        if (this.coverFlow.localPosition.x < this.idlePos.x)
        {
            UnityEngine.Vector3 vec3 = this.coverFlow.localPosition;
            vec3.x = UnityEngine.Mathf.MoveTowards(this.coverFlow.localPosition.x, this.idlePos.x, UnityEngine.Time.deltaTime * this.lerpSpeed);
            this.coverFlow.localPosition = vec3;
            if (this.coverFlow.eulerAngles.y < this.idleAngle)
            {
                UnityEngine.Vector3 vec4 = this.coverFlow.eulerAngles;
                vec4.y = UnityEngine.Mathf.MoveTowards(this.coverFlow.eulerAngles.y, this.idleAngle, UnityEngine.Time.deltaTime * 180);
                this.coverFlow.eulerAngles = vec4;
            }
        }
        else
        {
            this.theMode = 1;
        }
    }
    /// <summary>
    /// Derives isLocked and canPurchase for the current level from its data and the keys stored in
    /// PlayerPrefs. It starts from locked and not for sale, and only clears the lock in the cases
    /// below.
    /// </summary>
    public virtual void CheckIfLocked()
    {
        this.isLocked = true;
        this.canPurchase = false;
        LevelsClass thelevel = this.theLevels.episodes[this.selectedEpisode].levels[this.selectedLevel];
        if (this.debug)
        {
            UnityEngine.MonoBehaviour.print("Current Level ( Episode " + this.selectedEpisode + ", Level " + this.selectedLevel + " ) - Locked = " + thelevel.locked);
        }
        // A locked level that lists unlock keys opens only when every listed key exists in
        // PlayerPrefs.
        if (thelevel.locked && thelevel.unlockedWithKeys.Length > 0)
        {
            int keysFound = 0;
            for (int i = 0; i < thelevel.unlockedWithKeys.Length; i += 1)
            {
                if (UnityEngine.PlayerPrefs.HasKey(thelevel.unlockedWithKeys[i]))
                {
                    keysFound += 1;
                }
            }
            // Example: with three keys listed and two stored, keysFound is 2, which does not match
            // 3, so the level stays locked.
            if (keysFound == thelevel.unlockedWithKeys.Length)
            {
                this.isLocked = false;
                if (this.debug)
                {
                    UnityEngine.MonoBehaviour.print("Current Level ( Episode " + this.selectedEpisode + ", Level " + this.selectedLevel + " ) - unlocked - all keys found.");
                }
            }
        }
        else
        {
            // A level listing no keys is unlocked whatever its locked flag says.
            if (thelevel.unlockedWithKeys.Length == 0)
            {
                this.isLocked = false;
                if (this.debug)
                {
                    UnityEngine.MonoBehaviour.print("Current Level ( Episode " + this.selectedEpisode + ", Level " + this.selectedLevel + " ) - auto unlock - no keys setup.");
                }
            }
            else
            {
                // A level that lists keys but is not flagged locked is unlocked without checking
                // them.
                if (!thelevel.locked)
                {
                    this.isLocked = false;
                    if (this.debug)
                    {
                        UnityEngine.MonoBehaviour.print("Current Level ( Episode " + this.selectedEpisode + ", Level " + this.selectedLevel + " ) - level is already unlocked.");
                    }
                }
            }
        }
        // Purchasable only when a buyKey is configured and not yet stored in PlayerPrefs; a stored
        // key means the level has already been bought.
        if (thelevel.buyKey != string.Empty)
        {
            if (UnityEngine.PlayerPrefs.HasKey(thelevel.buyKey))
            {
                this.canPurchase = false;
            }
            else
            {
                this.canPurchase = true;
            }
        }
        else
        {
            this.canPurchase = false;
        }
    }
    /// <summary>
    /// Handles the play and buy buttons for mode1, then updates their pressed tints. Play can fire
    /// from a touch that begins on the button, a mouse click on it, or a double tap flagged by
    /// mode1.
    /// </summary>
    public virtual void PlayButton()
    {
        // Only the first touch is tested, and only in the frame it begins.
        if (this.playButton.color.a >= 0.5f && !this.isLocked && UnityEngine.Input.touchCount >= 1 && ScreenController.fadeIn)
        {
            this.touch = UnityEngine.Input.GetTouch(0);
            if (UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Began && this.playButton.HitTest(this.touch.position))
            {
                string loadlevel = null;
                this.cooldown = this.rolloverCooldown;
                if (this.theSound != null)
                {
                    GlobalAudioSFX.playSound(this.theSound, 1);
                }
                loadlevel = this.theLevels.episodes[this.selectedEpisode].levels[this.selectedLevel].levelToLoad;
                if (loadlevel != string.Empty)
                {
                    UnityEngine.Application.LoadLevel(loadlevel);
                }
                else
                {
                    if (this.debug)
                    {
                        UnityEngine.MonoBehaviour.print("No Level was setup to be loaded");
                    }
                }
            }
        }
        // A touch or click on the buy button only sets its pressed tint and plays the sound here.
        if (this.buyButton.color.a >= 0.5f && this.canPurchase)
        {
            if (UnityEngine.Input.touchCount >= 1 && ScreenController.fadeIn)
            {
                this.touch = UnityEngine.Input.GetTouch(0);
                if (UnityEngine.Input.GetTouch(0).phase == UnityEngine.TouchPhase.Began && this.buyButton.HitTest(this.touch.position))
                {
                    this.buyCooldown = this.rolloverCooldown;
                    if (this.theSound != null)
                    {
                        GlobalAudioSFX.playSound(this.theSound, 1);
                    }
                }
            }
            if (UnityEngine.Input.GetMouseButtonDown(0) && ScreenController.fadeIn && this.buyButton.HitTest(UnityEngine.Input.mousePosition))
            {
                this.buyCooldown = this.rolloverCooldown;
                if (this.theSound != null)
                {
                    GlobalAudioSFX.playSound(this.theSound, 1);
                }
            }
        }
        // The mouse path has the same guards as the touch path but tests the mouse position
        // instead.
        if (this.playButton.color.a >= 0.5f && !this.isLocked && UnityEngine.Input.GetMouseButtonDown(0) && ScreenController.fadeIn && this.playButton.HitTest(UnityEngine.Input.mousePosition))
        {
            string loadlevel1 = null;
            this.cooldown = this.rolloverCooldown;
            if (this.theSound != null)
            {
                GlobalAudioSFX.playSound(this.theSound, 1);
            }
            loadlevel1 = this.theLevels.episodes[this.selectedEpisode].levels[this.selectedLevel].levelToLoad;
            if (loadlevel1 != string.Empty)
            {
                UnityEngine.Application.LoadLevel(loadlevel1);
            }
            else
            {
                if (this.debug)
                {
                    UnityEngine.MonoBehaviour.print("No Level was setup to be loaded");
                }
            }
        }
        // The double tap needs BlockDoubleClick to be exactly 0, in addition to the usual play
        // button guards.
        if (this.playButton.color.a >= 0.5f && !this.isLocked && this.doubleTapPlay && ImmunityEngine.BlockDoubleClick == 0)
        {
            string loadlevel2 = null;
            this.cooldown = this.rolloverCooldown;
            if (this.theSound != null)
            {
                GlobalAudioSFX.playSound(this.theSound, 1);
            }
            loadlevel2 = this.theLevels.episodes[this.selectedEpisode].levels[this.selectedLevel].levelToLoad;
            if (loadlevel2 != string.Empty)
            {
                UnityEngine.Application.LoadLevel(loadlevel2);
            }
            else
            {
                if (this.debug)
                {
                    UnityEngine.MonoBehaviour.print("No Level was setup to be loaded");
                }
            }
        }
        // Cleared whether or not it was used, so a double tap cannot be acted on in a later frame.
        this.doubleTapPlay = false;
        // While the button is visible, the tint is 0.8 grey during the cooldown and 0.5 grey after
        // it. Example: a press at cooldown 0.5 keeps the lighter tint for half a second.
        if (this.playButton.color.a > 0)
        {
            if (this.cooldown > 0)
            {
                UnityEngine.Color newal1 = this.playButton.color;
                newal1.r = 0.8f;
                this.playButton.color = newal1;
                UnityEngine.Color newal2 = this.playButton.color;
                newal2.g = 0.8f;
                this.playButton.color = newal2;
                UnityEngine.Color newal3 = this.playButton.color;
                newal3.b = 0.8f;
                this.playButton.color = newal3;
                this.cooldown -= UnityEngine.Time.deltaTime;
            }
            else
            {
                UnityEngine.Color newal4 = this.playButton.color;
                newal4.r = 0.5f;
                this.playButton.color = newal4;
                UnityEngine.Color newal5 = this.playButton.color;
                newal5.g = 0.5f;
                this.playButton.color = newal5;
                UnityEngine.Color newal6 = this.playButton.color;
                newal6.b = 0.5f;
                this.playButton.color = newal6;
                this.cooldown = 0;
            }
        }
        // Same pressed-tint logic as the play button, driven by buyCooldown.
        if (this.buyButton.color.a > 0)
        {
            if (this.buyCooldown > 0)
            {
                float a7 = 0.8f;
                UnityEngine.Color newal7 = this.buyButton.color;
                newal7.r = a7;
                this.buyButton.color = newal7;
                float a8 = 0.8f;
                UnityEngine.Color newal8 = this.buyButton.color;
                newal8.g = a8;
                this.buyButton.color = newal8;
                float a9 = 0.8f;
                UnityEngine.Color newal9 = this.buyButton.color;
                newal9.b = a9;
                this.buyButton.color = newal9;
                this.buyCooldown -= UnityEngine.Time.deltaTime;
            }
            else
            {
                float a10 = 0.5f;
                UnityEngine.Color newal10 = this.buyButton.color;
                newal10.r = a10;
                this.buyButton.color = newal10;
                float a11 = 0.5f;
                UnityEngine.Color newal11 = this.buyButton.color;
                newal11.g = a11;
                this.buyButton.color = newal11;
                float a12 = 0.5f;
                UnityEngine.Color newal12 = this.buyButton.color;
                newal12.b = a12;
                this.buyButton.color = newal12;
                this.buyCooldown = 0;
            }
        }
    }
}
