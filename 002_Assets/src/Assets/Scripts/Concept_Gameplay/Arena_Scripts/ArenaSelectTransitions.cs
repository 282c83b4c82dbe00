/*
 * Runs a cover-flow style arena picker. One renderer shows the selected arena's preview texture.
 * Touch drags, the horizontal axis or arrow taps slide and turn it off one side, swap in the
 * neighbouring arena, and bring it back in from the other side. LateUpdate drives a small state
 * machine in theMode: 1 is the interactive rest state, 2 then 3 move to the next arena, and 4 then
 * 5 move to the previous one. The selection is shared through the static
 * ScreenController.selectedArena, arena data comes from the Levels component on "GAME DATA", and
 * CheckIfLocked decides from PlayerPrefs keys whether the arena can be played. Launching, by
 * play-button touch, mouse click, double tap or RemoteHit, stores the arena's keys in PlayerPrefs
 * and loads its scene; Start must run first because it fetches every reference and records the
 * rest pose.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Renderer))]
public class ArenaSelectTransitions : MonoBehaviour
{
    /// <summary>
    /// Arrow fades in LateUpdate wait until this fader's opacityCounter has reached 1.
    /// </summary>
    public ScreenFade theScreenFade;
    /// <summary>
    /// Its alpha doubles as a gate: every launch path does nothing while it is below 0.5, and
    /// locking fades it toward 0.15.
    /// </summary>
    public GUITexture playButton;
    /// <summary>
    /// Set to rolloverCooldown on each launch; while above zero, PlayButton tints the button 0.8
    /// grey and counts it down by frame time.
    /// </summary>
    public float cooldown;
    /// <summary>
    /// Length in seconds of the pressed tint, so a launch shows 0.8 grey for 0.5 s before dropping
    /// back to 0.5.
    /// </summary>
    private float rolloverCooldown = 0.5f;
	
    /// <summary>
    /// Holds the first touch read by PlayButton for its hit test.
    /// </summary>
    private Touch touch;
    /// <summary>
    /// Optional label; every use is null-checked, so the picker works without it.
    /// </summary>
    public GUIText arenaKillCount;
    public Color arenaKillCountColor;
    /// <summary>
    /// Each raycast hit on this mesh adds one tap and restarts tapCountdown at 0.5 s; when the
    /// countdown runs out LateUpdate zeroes taps. Hits at 0.0 s and 0.3 s give taps == 2, a double
    /// tap, but a second hit after 0.6 s starts over at 1.
    /// </summary>
    public int taps;
    public float tapCountdown;
    /// <summary>
    /// Raised by mode1 on a double tap and consumed, then cleared, by PlayButton in the same frame.
    /// </summary>
    private bool doubleTapPlay;
    /// <summary>
    /// Same transform as coverFlow; a raycast only counts as a tap if it hits exactly this
    /// transform.
    /// </summary>
    private Transform theMesh;
    /// <summary>
    /// Limits the tap raycast to the layers that should catch taps on the preview.
    /// </summary>
    public LayerMask layerMask;
    private RaycastHit hit;
    private Ray ray;
    public AudioClip theSound;
    /// <summary>
    /// Lock overlay, faded in while isLocked and out otherwise.
    /// </summary>
    public Renderer theLock;
    public GUITexture leftArrow;
    public GUITexture rightArrow;
	private Renderer theRenderer;
	/// <summary>
	/// Renderer of the scene object named "Level Shadow"; its alpha follows the preview's fades and
	/// is held at 0.65 or more while at rest.
	/// </summary>
	private Renderer shadowRenderer;
	/// <summary>
	/// The transform that is slid and rotated; it is this object's own transform.
	/// </summary>
	private Transform coverFlow;
	private Levels theLevels;
	/// <summary>
	/// 0 runs no handler, 1 is interactive rest, 2 and 3 go to the next arena, 4 and 5 go to the
	/// previous one.
	/// </summary>
	public int theMode = 0;
	/// <summary>
	/// Local position captured in Start; modes 3 and 5 return here and mode 1 springs or snaps back
	/// to its x.
	/// </summary>
	private Vector3 idlePos;
	/// <summary>
	/// World Y rotation at rest; transitions turn 90 degrees either side of it.
	/// </summary>
	private float idleAngle;
	/// <summary>
	/// Converts drag pixels to local x: a 20 px drag at 0.05 moves 1 unit. Start scales it for HD
	/// and Android builds.
	/// </summary>
	public float scrollSpeed = 0.05f;
	/// <summary>
	/// Dragging left of leftLimitX when a next arena exists starts mode 2; dragging right of
	/// rightLimitX when a previous one exists starts mode 4.
	/// </summary>
	public float leftLimitX;
	public float rightLimitX;
    /// <summary>
    /// Mode 2 slides out to leftSpawnX and the new arena enters from rightSpawnX; mode 4 does the
    /// reverse.
    /// </summary>
    public float leftSpawnX;
    public float rightSpawnX;
    /// <summary>
    /// True while a single touch is moving and false once no touches remain; while true, arrow taps
    /// are ignored so a drag ending on an arrow doesn't trigger it.
    /// </summary>
    private bool isDragging;
    /// <summary>
    /// Seconds spent in mode 1 since the last transition, reset to 0 by modes 2 to 5. Once above
    /// 0.1, mode 1 snaps x to rest whenever there is no input.
    /// </summary>
    public float idlePositionDebug;
    /// <summary>
    /// Spring-back speed in units per second before its 0.8 factor: the default 5 gives 4 units/s.
    /// </summary>
    public float scrollBackSpeed = 5;
    /// <summary>
    /// Slide speed in units per second for modes 2 to 5; the outgoing turn runs at lerpSpeed × 90
    /// degrees per second.
    /// </summary>
    public float lerpSpeed = 4;
    /// <summary>
    /// Appears only in debug log text here.
    /// </summary>
    public int selectedEpisode;
    /// <summary>
    /// Index into theLevels.arenas; kept equal to ScreenController.selectedArena by Start, mode2
    /// and mode4.
    /// </summary>
    public int selectedArena;
    /// <summary>
    /// Recomputed every unpaused frame from the arena list and selectedArena.
    /// </summary>
    public int numberOfLevels;
    public bool hasLevelBefore;
    public bool hasLevelAfter;
    /// <summary>
    /// Starts locked; CheckIfLocked sets the real value in Start and after every arena swap.
    /// </summary>
    public bool isLocked = true;
    /// <summary>
    /// A second renderer whose texture LateUpdate loads from the selected arena's uiFilePath.
    /// </summary>
    public Renderer theLevelMaterial;
    /// <summary>
    /// Set once that texture is loaded. Being private and only ever set to true here, it makes the
    /// load happen once per component lifetime.
    /// </summary>
    private bool loadMaterials;
	/// <summary>
	/// Forced off in Start outside the editor, which silences the debug-only logs in builds.
	/// </summary>
	public bool debug = true;

    /// <summary>
    /// Launches the selected arena without any hit test. It applies the same gates as the play
    /// button (visible, unlocked, ScreenController.fadeIn) and writes the same PlayerPrefs keys.
    /// </summary>
    public virtual void RemoteHit ()
    {
        Debug.Log(name + ": RemoteHit!");

        // Below 0.5 alpha the button is hidden or still fading, so the call is ignored.
        if (this.playButton.color.a < 0.5f)
        {
            // do nothing. not visible b/c in the next section, but not viewable in editor
        }
        else if(!this.isLocked && ScreenController.fadeIn)
        {
            // Starts the pressed tint that PlayButton draws and counts down.
            this.cooldown = this.rolloverCooldown;
			if(this.theSound!=null)
				GlobalAudioSFX.playSound(this.theSound,1);

			// Save Current Level Key
            //********************************
			string ARENA_CURRENT_KEY = this.theLevels.arenas[selectedArena].ARENA_CURRENT_KEY;
			// An arena with an empty key leaves any stored ARENA_CURRENT_KEY untouched.
			if(ARENA_CURRENT_KEY != string.Empty){
				// Both branches end with the key holding this arena's value; they differ only in
				// deleting first and in the log text.
				if(PlayerPrefs.HasKey("ARENA_CURRENT_KEY")){
					PlayerPrefs.DeleteKey("ARENA_CURRENT_KEY");
					PlayerPrefs.SetString("ARENA_CURRENT_KEY", ARENA_CURRENT_KEY);
					print (name + " - Deleting and then saving ARENA_CURRENT_KEY with value: " + ARENA_CURRENT_KEY);
				}
				else{
					PlayerPrefs.SetString("ARENA_CURRENT_KEY", ARENA_CURRENT_KEY);
					print (name + " - Setting ARENA_CURRENT_KEY with value: " + ARENA_CURRENT_KEY);
				}
			}
			else{
				print (name + " - ARENA_CURRENT_KEY value not set");
			}

			// Stores the static selection, which matches selectedArena because every change writes
			// both.
			if(PlayerPrefs.HasKey("AUTO_MAINMENU_ARENA"))
			    {
				PlayerPrefs.DeleteKey("AUTO_MAINMENU_ARENA");
				PlayerPrefs.SetInt("AUTO_MAINMENU_ARENA", ScreenController.selectedArena);
				print (name + " - Deleting and then saving ARENA_CURRENT_KEY with value: " + ScreenController.selectedArena);
			    }
			else{
				PlayerPrefs.SetInt("AUTO_MAINMENU_ARENA", ScreenController.selectedArena);
				print (name + " - Deleting and then saving ARENA_CURRENT_KEY with value: " + ScreenController.selectedArena);
			}

            // An empty scene name only logs in debug and leaves this screen active.
            string levelToLoad = this.theLevels.arenas[selectedArena].levelToLoad;
            if (levelToLoad != string.Empty)
                Application.LoadLevel(levelToLoad);
            else
            {
                if (debug)
                    print("No Level was setup to be loaded");
            }
        }
    }

    public virtual void Start()
    {
		// RequireComponent guarantees a Renderer here; its shared material carries the preview
		// texture and the fade alpha.
		this.theRenderer = (Renderer)this.GetComponent(typeof(Renderer));
        // Needs a scene object with exactly this name that has a Renderer, or Start throws.
        this.shadowRenderer = (Renderer)GameObject.Find("Level Shadow").GetComponent(typeof(Renderer));

		// coverFlow and theMesh are both this object's transform: one is moved, the other is
		// compared to raycast hits.
		this.coverFlow = (Transform)this.GetComponent(typeof(Transform));
        this.theMesh = this.transform;
		// All arena data (paths, keys, lock flags, scene names) comes from the Levels component on
		// "GAME DATA".
		this.theLevels = (Levels)GameObject.Find("GAME DATA").GetComponent(typeof(Levels));
		
		// Snapshot of the rest pose; every slide and snap afterwards is measured against it.
		this.idlePos.x = this.coverFlow.localPosition.x;
		this.idlePos.y = this.coverFlow.localPosition.y;
		this.idlePos.z = this.coverFlow.localPosition.z;
		this.idleAngle = this.coverFlow.eulerAngles.y;
		
		// Keeps builds from printing the debug logs.
		if(!Application.isEditor){
			this.debug = false;
		}

        // Starts on the arena the static selection already holds, so coming back shows the same
        // arena.
        selectedArena = ScreenController.selectedArena;
        // The texture goes on the shared material, so every renderer using that material shows it
        // too.
        this.theRenderer.sharedMaterial.mainTexture = (Texture)Resources.Load(this.theLevels.arenas[selectedArena].uiFilePath);
		// Sets isLocked before the first LateUpdate fades the lock and the play button.
		CheckIfLocked();

        // The factors multiply: with both flags set, 0.05 becomes 0.05 × 0.7 × 3 = 0.105.
        if (ImmunityEngine.buildForHD == true)
            scrollSpeed *= 0.7f;

		if (ImmunityEngine.buildForAndroid == true)
			scrollSpeed *= 3f;

        // Applies the configured label colour once; later fades change only its alpha.
        if (arenaKillCount != null)
            arenaKillCount.material.color = arenaKillCountColor;

    }

    public virtual void LateUpdate()
    {
		// While paused nothing here runs, including the double-tap countdown.
		if(!ImmunityEngine.pauseGame){

            // With 4 arenas and selectedArena 3, hasLevelBefore is true and hasLevelAfter false.
            // An empty list leaves the flags as they were.
            if(this.theLevels.arenas.Length > 0){
                this.numberOfLevels = this.theLevels.arenas.Length;
                if (this.selectedArena > 0){
                    this.hasLevelBefore = true;
                }
				else{
                    this.hasLevelBefore = false;
				}
                
                    
                if (this.selectedArena < this.numberOfLevels - 1){
                    this.hasLevelAfter = true;
				}
                else{
                    this.hasLevelAfter = false;
				}
			}

            // All animation and input run only on screen 3 once its fade-in is on; otherwise the
            // else branch hides the lock and the kill count.
            if (ScreenController.currentScreen == 3 && ScreenController.fadeIn == true)
            {
                

                // Clearing the texture first and unloading unused assets lets the old texture be
                // freed before the new one loads.
                if (!loadMaterials)
                {
                    if (theLevels.arenas[selectedArena].uiFilePath != null)
                    {
                        var levelMainTexture = theLevels.arenas[selectedArena].uiFilePath;
                        if (this.debug)
                            print(name + ": Updating Level Material Texture: " + levelMainTexture);

                        theLevelMaterial.sharedMaterial.mainTexture = null;
                        Resources.UnloadUnusedAssets();
                        theLevelMaterial.sharedMaterial.mainTexture = (Texture)Resources.Load(levelMainTexture);
                        loadMaterials = true;

                        if (this.debug)
                            print(name + ": Updating Level Material Complete!");
                    }
                }

                // The lock fades at 1 per second. The last step can overshoot slightly, for
                // example 0.99 + 0.02 = 1.01, after which the test stops it.
                if (this.isLocked)
                    if (theLock.sharedMaterial.color.a < 1)
                    {
                        float newAlpha = theLock.sharedMaterial.color.a + Time.deltaTime * 1;
                        Color theNewColor = theLock.sharedMaterial.color;
                        theNewColor.a = newAlpha;
                        theLock.sharedMaterial.color = theNewColor;
                    }

                if (!this.isLocked)
                    if (theLock.sharedMaterial.color.a > 0)
                    {
                        float newAlpha = theLock.sharedMaterial.color.a - Time.deltaTime * 1;
                        Color theNewColor = theLock.sharedMaterial.color;
                        theNewColor.a = newAlpha;
                        theLock.sharedMaterial.color = theNewColor;
                    }

                // Locked arenas fade the button down to 0.15 at 0.5 per second, and unlocked ones
                // back up to 0.5. Going from 0.15 to 0.5 takes 0.7 s, and launches stay blocked
                // until 0.5 is reached.
                if (this.isLocked)
                {
                    if (playButton.color.a > 0.15f)
                    {
                        float newAlpha = playButton.color.a - Time.deltaTime * 0.5f;
                        Color theNewColor = playButton.color;
                        theNewColor.a = newAlpha;
                        playButton.color = theNewColor;
                    }
                }
                else
                {
                    if (playButton.color.a < 0.5f)
                    {
                        float newAlpha = playButton.color.a + Time.deltaTime * 0.5f;
                        Color theNewColor = playButton.color;
                        theNewColor.a = newAlpha;
                        playButton.color = theNewColor;
                    }
                }

			    // Only one handler runs per frame; mode 0 runs none.
			    if(this.theMode == 1)
			        mode1();
			    else{
				    if(this.theMode == 2)
					    mode2();
				    else{
					    if(this.theMode == 3)
						    mode3();
					    if(this.theMode == 4)
						    mode4();
					    if(this.theMode == 5)
						    mode5();
				    }
			    }

                // Arrows appear only after the screen fade has fully finished. Each arrow fades
                // toward 0.5 when a neighbour exists on its side and toward 0 when none does.
                if (this.theScreenFade.opacityCounter >= 1)
                {
                    if (this.hasLevelBefore)
                        if (leftArrow.color.a < 0.5f)
                        {
                            float newAlpha = leftArrow.color.a + Time.deltaTime * 0.5f;
                            Color theNewColor = leftArrow.color;
                            theNewColor.a = newAlpha;
                            leftArrow.color = theNewColor;
                        }

                    if (!this.hasLevelBefore)
                        if (leftArrow.color.a > 0)
                        {
                            float newAlpha = leftArrow.color.a - Time.deltaTime * 0.5f;
                            Color theNewColor = leftArrow.color;
                            theNewColor.a = newAlpha;
                            leftArrow.color = theNewColor;
                        }

                    if (this.hasLevelAfter)
                        if (rightArrow.color.a < 0.5f)
                        {
                            float newAlpha = rightArrow.color.a + Time.deltaTime * 0.5f;
                            Color theNewColor = rightArrow.color;
                            theNewColor.a = newAlpha;
                            rightArrow.color = theNewColor;
                        }

                    if (!this.hasLevelAfter)
                        if (rightArrow.color.a > 0)
                        {
                            float newAlpha = rightArrow.color.a - Time.deltaTime * 0.5f;
                            Color theNewColor = rightArrow.color;
                            theNewColor.a = newAlpha;
                            rightArrow.color = theNewColor;
                        }
                }
            }
            else
            {
                // Off this screen the lock is hidden at once rather than faded.
                if (theLock.sharedMaterial.color.a > 0)
                {
                    int newAlpha = 0;
                    Color theNewColor = theLock.sharedMaterial.color;
                    theNewColor.a = newAlpha;
                    theLock.sharedMaterial.color = theNewColor;
                }

                // killCounter turns the label back on when the arena has a stored kill count.
                if (arenaKillCount != null)
                    arenaKillCount.gameObject.active = false;
            }

            // Runs every unpaused frame on any screen, so pending taps expire 0.5 s after the last
            // hit.
            if (tapCountdown > 0)
                tapCountdown -= Time.deltaTime;
            else
            {
                tapCountdown = 0;
                taps = 0;
            }
        }
    }

    public virtual void mode1()
    {
        // A tap counts only on an unlocked arena while no global double-click block is active.
        if (!isLocked && Input.GetMouseButtonDown(0) && ImmunityEngine.BlockDoubleClick <= 0)
        {
            print(name + " Double Tapped .. Checking for collision..");
            // With exactly one touch the ray comes from that touch; otherwise it comes from the
            // mouse.
            if (Input.touchCount == 1)
                ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
            else
            {
                if (Input.GetMouseButtonDown(0))
                    ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            }
            Debug.DrawLine(ray.origin, ray.direction * 10);
            if (Physics.Raycast(ray.origin, ray.direction * 10, out hit, Mathf.Infinity, layerMask))
                if (hit.transform == theMesh)
                {
                    taps++;
                    tapCountdown = 0.5f;
                    // Fires only on the second tap; a third tap inside the window gives 3 and does
                    // not launch again.
                    if (taps == 2)
                    {
                        print(name + " Double Tapped Level!");
                        doubleTapPlay = true;
                        if (this.theSound != null)
                            GlobalAudioSFX.playSound(this.theSound, 1);
                    }
                }
        }

        // Runs in the same frame so a double tap raised above is handled before doubleTapPlay is
        // cleared.
        PlayButton();
        this.idlePositionDebug += Time.deltaTime;
        this.killCounter();

		Vector2 touchDeltaPosition;
		// At rest the preview is held at the idle angle whatever a transition left behind.
		this.coverFlow.eulerAngles = new Vector3(this.coverFlow.eulerAngles.x,this.idleAngle,this.coverFlow.eulerAngles.z);
        // Snaps the preview fully opaque and the shadow up to at least 0.65, covering any
        // shortfall left when mode 3 or 5 handed back.
        if (theRenderer.sharedMaterial.color.a != 1)
        {
            int newAlpha = 1;
            Color renderColor = theRenderer.sharedMaterial.color;
            renderColor.a = newAlpha;
            theRenderer.sharedMaterial.color = renderColor;
        }

        if (shadowRenderer.sharedMaterial.color.a < 0.65f)
        {
            float newAlpha = 0.65f;
            Color shadowColor = shadowRenderer.sharedMaterial.color;
            shadowColor.a = newAlpha;
            shadowRenderer.sharedMaterial.color = shadowColor;
        }

        // Dragging ends only when every finger is lifted.
        if (Input.touchCount == 0)
            isDragging = false;

        // A moving single touch drags the preview freely by deltaPosition.x × scrollSpeed, with no
        // clamp. The limit checks further down turn a long enough drag into a transition.
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved){
                isDragging = true;
			    touchDeltaPosition = Input.GetTouch(0).deltaPosition;
			    this.coverFlow.localPosition = new Vector3(this.coverFlow.localPosition.x + touchDeltaPosition.x*this.scrollSpeed,this.coverFlow.localPosition.y,this.coverFlow.localPosition.z);
		    }
            else{
                // Axis input moves x only toward a side that has a neighbour. The test uses a step
                // of scrollSpeed × 4 but the move uses scrollSpeed × 10: at 0.05 and full axis,
                // the test step is 0.2 and the move is 0.5.
                if (Input.GetAxis("Horizontal") != 0){
                    if (hasLevelBefore)
                        if (coverFlow.localPosition.x + Input.GetAxis("Horizontal") * -1 * (scrollSpeed * 4) > idlePos.x)
                            this.coverFlow.localPosition = new Vector3(this.coverFlow.localPosition.x + Input.GetAxis("Horizontal") * -1 * (scrollSpeed * 10), this.coverFlow.localPosition.y, this.coverFlow.localPosition.z);

                    if (hasLevelAfter)
                        if (coverFlow.localPosition.x + Input.GetAxis("Horizontal") * -1 * (scrollSpeed * 4) < idlePos.x)
                            this.coverFlow.localPosition = new Vector3(this.coverFlow.localPosition.x + Input.GetAxis("Horizontal") * -1 * (scrollSpeed * 10), this.coverFlow.localPosition.y, this.coverFlow.localPosition.z);
                }
                else if (Input.touchCount == 0)
                {
                    if (hasLevelAfter && !(this.coverFlow.localPosition.x >= idlePos.x) && this.coverFlow.localPosition.x > leftLimitX || !hasLevelAfter && !(this.coverFlow.localPosition.x >= idlePos.x))
                        this.coverFlow.localPosition = new Vector3(this.coverFlow.localPosition.x + Time.deltaTime * (scrollBackSpeed * 0.8f), this.coverFlow.localPosition.y, this.coverFlow.localPosition.z);

                    if (hasLevelBefore && !(this.coverFlow.localPosition.x <= idlePos.x) && this.coverFlow.localPosition.x < rightLimitX || !hasLevelBefore && !(this.coverFlow.localPosition.x <= idlePos.x))
                        this.coverFlow.localPosition = new Vector3(this.coverFlow.localPosition.x - Time.deltaTime * (scrollBackSpeed * 0.8f), this.coverFlow.localPosition.y, this.coverFlow.localPosition.z);

                    // After 0.1 s in mode 1 this overrides the spring: x jumps straight to rest on
                    // any frame without touch or axis input.
                    if (!(idlePositionDebug <= 0.1f))
                        this.coverFlow.localPosition = new Vector3(idlePos.x, this.coverFlow.localPosition.y, this.coverFlow.localPosition.z);
                }
            }

		// Passing a limit starts a transition, but only toward a side that has a neighbour.
		if(hasLevelAfter)
            if (this.coverFlow.localPosition.x < this.leftLimitX)
                this.theMode = 2;

        if (hasLevelBefore)
            if (this.coverFlow.localPosition.x > this.rightLimitX)
                this.theMode = 4;

        // A click, or a touch that has just begun, on the right arrow while not dragging starts
        // mode 2 and flashes the arrow white at 0.5 alpha.
        if (hasLevelAfter)
            if (!this.isDragging && Input.GetMouseButtonDown(0) && this.rightArrow.HitTest(Input.mousePosition) || !isDragging && Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began && rightArrow.HitTest((Vector3)Input.GetTouch(0).position))
            {
                this.theMode = 2;
                this.rightArrow.color = Color.white;
                float newAlpha = 0.5f;
                Color newArrowColor = this.rightArrow.color;
                newArrowColor.a = newAlpha;
                this.rightArrow.color = newArrowColor;
            }

        // The left arrow does the same for the previous arena through mode 4.
        if (hasLevelBefore)
            if (!this.isDragging && Input.GetMouseButtonDown(0) && this.leftArrow.HitTest(Input.mousePosition) || !isDragging && Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began && leftArrow.HitTest((Vector3)Input.GetTouch(0).position))
            {
                this.theMode = 4;
                this.leftArrow.color = Color.white;
                float newAlpha = 0.5f;
                Color newArrowColor = this.leftArrow.color;
                newArrowColor.a = newAlpha;
                this.leftArrow.color = newArrowColor;
            }

        // The white flash decays: red drops by deltaTime / 4, and green and blue copy red, so
        // going from 1.0 to 0.5 grey takes 2 s.
        if (rightArrow.color.r > 0.5f)
        {
            float newColorValue = rightArrow.color.r - Time.deltaTime / 4;
            Color newArrowColor = rightArrow.color;
            newArrowColor.r = newColorValue;
            rightArrow.color = newArrowColor;

            newColorValue = rightArrow.color.r;
            newArrowColor = rightArrow.color;
            newArrowColor.g = newColorValue;
            rightArrow.color = newArrowColor;

            newColorValue = rightArrow.color.r;
            newArrowColor = rightArrow.color;
            newArrowColor.b = newColorValue;
            rightArrow.color = newArrowColor;
        }

        if (leftArrow.color.r > 0.5f)
        {
            float newColorValue = leftArrow.color.r - Time.deltaTime / 4;
            Color newArrowColor = leftArrow.color;
            newArrowColor.r = newColorValue;
            leftArrow.color = newArrowColor;

            newColorValue = leftArrow.color.r;
            newArrowColor = leftArrow.color;
            newArrowColor.g = newColorValue;
            leftArrow.color = newArrowColor;

            newColorValue = leftArrow.color.r;
            newArrowColor = leftArrow.color;
            newArrowColor.b = newColorValue;
            leftArrow.color = newArrowColor;
        }
    }

    /// <summary>
    /// Slides the current preview out to the left, turning it and fading it along with its shadow
    /// and kill count. On arrival it swaps to the next arena and hands off to mode 3.
    /// </summary>
    public virtual void mode2()
	{
        // Resetting the idle timer keeps mode 1 from snapping to rest as soon as the transition
        // ends.
        this.idlePositionDebug = 0;

        // Without a next arena this mode only fades things out and does not change theMode.
        if (hasLevelAfter)
		{
			// MoveTowards moves at lerpSpeed units per second and never passes leftSpawnX, so the
			// else branch runs on the frame after arrival.
			if(this.coverFlow.localPosition.x > this.leftSpawnX){
				float newX = Mathf.MoveTowards(this.coverFlow.localPosition.x,leftSpawnX,Time.deltaTime*this.lerpSpeed);
				this.coverFlow.localPosition = new Vector3(newX,this.coverFlow.localPosition.y,this.coverFlow.localPosition.z);
				if(this.coverFlow.eulerAngles.y > idleAngle - 90){
                    float newAngle = Mathf.MoveTowards(this.coverFlow.eulerAngles.y, idleAngle - 90, Time.deltaTime * this.lerpSpeed * 90);
					this.coverFlow.eulerAngles = new Vector3(this.coverFlow.eulerAngles.x,newAngle,this.coverFlow.eulerAngles.z);
				}

                // Fades at 1.25 per second, about 0.8 s from opaque. The shadow fades only while
                // the preview is still visible.
                if (theRenderer.sharedMaterial.color.a > 0)
                {
                    float newAlpha = theRenderer.sharedMaterial.color.a - Time.deltaTime * 1.25f;
                    Color renderColor = theRenderer.sharedMaterial.color;
                    renderColor.a = newAlpha;
                    theRenderer.sharedMaterial.color = renderColor;

                    if (this.shadowRenderer.sharedMaterial.color.a > 0)
                    {
                        newAlpha = this.shadowRenderer.sharedMaterial.color.a;
                        newAlpha -= Time.deltaTime * 1.25f;
                        Color shadowColor = this.shadowRenderer.sharedMaterial.color;
                        shadowColor.a = newAlpha;
                        this.shadowRenderer.sharedMaterial.color = shadowColor;
                    }
                }

                if (this.arenaKillCount != null)
                    if (arenaKillCount.material.color.a > 0)
                    {
                        float newAlpha = arenaKillCount.material.color.a - Time.deltaTime * 1f;
                        Color newColor = arenaKillCount.material.color;
                        newColor.a = newAlpha;
                        arenaKillCount.material.color = newColor;
                    }
			}
			else{
				// Increments the shared and local selection together, loads the new preview, and
				// places it at rightSpawnX turned 90 degrees so mode 3 can slide it in.
				this.theMode = 3;
                ScreenController.selectedArena = selectedArena + 1;
                selectedArena = ScreenController.selectedArena;
                this.theRenderer.sharedMaterial.mainTexture = (Texture)Resources.Load(this.theLevels.arenas[selectedArena].uiFilePath);
				this.coverFlow.localPosition = new Vector3(this.rightSpawnX,this.coverFlow.localPosition.y,this.coverFlow.localPosition.z);
				this.coverFlow.eulerAngles = new Vector3(this.coverFlow.eulerAngles.x,this.idleAngle + 90,this.coverFlow.eulerAngles.z);
				// The new arena's lock state must be known before the next LateUpdate fades the
				// lock and the play button.
				this.CheckIfLocked();
                // Frees the previous preview texture now that nothing references it.
                Resources.UnloadUnusedAssets();
                if (this.debug)
                    print("Level Select Transitions - Called Application Garbage Collection");

                // Hides the old kill count at once; killCounter fades the new one in from 0 in
                // mode 1.
                if (this.arenaKillCount != null)
                    if (arenaKillCount.material.color.a > 0)
                    {
                        int newAlpha = 0;
                        Color newColor = arenaKillCount.material.color;
                        newColor.a = newAlpha;
                        arenaKillCount.material.color = newColor;
                    }
			}
		}
		else{
            // Fades the preview and shadow in place when no next arena exists.
            if (this.shadowRenderer.sharedMaterial.color.a > 0)
            {
                float newAlpha = this.shadowRenderer.sharedMaterial.color.a;
                newAlpha -= Time.deltaTime * 1.25f;
                Color shadowColor = this.shadowRenderer.sharedMaterial.color;
                shadowColor.a = newAlpha;
                this.shadowRenderer.sharedMaterial.color = shadowColor;
            }

            if (theRenderer.sharedMaterial.color.a > 0)
            {
                float newAlpha = theRenderer.sharedMaterial.color.a - Time.deltaTime * 1.25f;
                Color renderColor = theRenderer.sharedMaterial.color;
                renderColor.a = newAlpha;
                theRenderer.sharedMaterial.color = renderColor;
            }

            if (this.arenaKillCount != null)
                if (arenaKillCount.material.color.a > 0)
                {
                    float newAlpha = arenaKillCount.material.color.a - Time.deltaTime * 1f;
                    Color newColor = arenaKillCount.material.color;
                    newColor.a = newAlpha;
                    arenaKillCount.material.color = newColor;
                }
			
		}
	}

    /// <summary>
    /// Brings the new arena in from the right. It fades the preview in at 1.25 per second, slides
    /// it to idlePos.x and turns it back toward the idle angle at 180 degrees per second, then
    /// returns to mode 1.
    /// </summary>
    public virtual void mode3()
    {
        this.idlePositionDebug = 0;

        if (this.theRenderer.sharedMaterial.color.a < 1f)
        {
            float newAlpha = theRenderer.sharedMaterial.color.a + Time.deltaTime * 1.25f;
            Color renderColor = theRenderer.sharedMaterial.color;
            renderColor.a = newAlpha;
            theRenderer.sharedMaterial.color = renderColor;

            // The shadow rises toward 0.65 only while the preview is still fading in; mode 1 tops
            // it up afterwards.
            if (this.shadowRenderer.sharedMaterial.color.a < 0.65f)
            {
                float shadowAlpha = this.shadowRenderer.sharedMaterial.color.a + Time.deltaTime * 1.25f;
                Color shadowColor = this.shadowRenderer.sharedMaterial.color;
                shadowColor.a = shadowAlpha;
                this.shadowRenderer.sharedMaterial.color = shadowColor;
            }
        }

		// This assumes rightSpawnX is right of idlePos.x; if not, the first frame hands straight
		// back to mode 1.
		if(this.coverFlow.localPosition.x > this.idlePos.x){
			float newX = Mathf.MoveTowards(this.coverFlow.localPosition.x,idlePos.x,Time.deltaTime*this.lerpSpeed);
			this.coverFlow.localPosition = new Vector3(newX,this.coverFlow.localPosition.y,this.coverFlow.localPosition.z);
			if(this.coverFlow.eulerAngles.y > idleAngle){
				var newAngle = Mathf.MoveTowards(this.coverFlow.eulerAngles.y,idleAngle,Time.deltaTime*180);
				this.coverFlow.eulerAngles = new Vector3(this.coverFlow.eulerAngles.x,newAngle,this.coverFlow.eulerAngles.z);
			}
		}
		else
			this.theMode = 1;
	}


    /// <summary>
    /// Mirror of mode2 for the previous arena: slides toward rightSpawnX and turns toward idleAngle
    /// + 90 while fading out, then swaps and hands off to mode 5.
    /// </summary>
    public virtual void mode4()
    {
        this.idlePositionDebug = 0;

        if(this.hasLevelBefore){
			if(this.coverFlow.localPosition.x < this.rightSpawnX){
                float newX = Mathf.MoveTowards(this.coverFlow.localPosition.x, rightSpawnX, Time.deltaTime * this.lerpSpeed);
				this.coverFlow.localPosition = new Vector3(newX,this.coverFlow.localPosition.y,this.coverFlow.localPosition.z);
				if(this.coverFlow.eulerAngles.y > idleAngle-90){
                    var newAngle = Mathf.MoveTowards(this.coverFlow.eulerAngles.y, idleAngle + 90, Time.deltaTime * lerpSpeed * 90);
					this.coverFlow.eulerAngles = new Vector3(this.coverFlow.eulerAngles.x,newAngle,this.coverFlow.eulerAngles.z);
				}

                if (theRenderer.sharedMaterial.color.a > 0)
                {
                    float newAlpha = theRenderer.sharedMaterial.color.a - Time.deltaTime * 1.25f;
                    Color renderColor = theRenderer.sharedMaterial.color;
                    renderColor.a = newAlpha;
                    theRenderer.sharedMaterial.color = renderColor;

                    if (this.shadowRenderer.sharedMaterial.color.a > 0)
                    {
                        float shadowAlpha = this.shadowRenderer.sharedMaterial.color.a;
                        shadowAlpha -= Time.deltaTime * 1.25f;
                        Color shadowColor = this.shadowRenderer.sharedMaterial.color;
                        shadowColor.a = shadowAlpha;
                        this.shadowRenderer.sharedMaterial.color = shadowColor;
                    }
                }

                if (this.arenaKillCount != null)
                    if (arenaKillCount.material.color.a > 0)
                    {
                        float newAlpha = arenaKillCount.material.color.a - Time.deltaTime * 1f;
                        Color newColor = arenaKillCount.material.color;
                        newColor.a = newAlpha;
                        arenaKillCount.material.color = newColor;
                    }
			}
			else{
				// Decrements the shared and local selection, loads the preview, and places it at
				// leftSpawnX turned -90 degrees so mode 5 can slide it in from the left.
				this.theMode = 5;
                ScreenController.selectedArena = selectedArena - 1;
                selectedArena = ScreenController.selectedArena;
                this.theRenderer.sharedMaterial.mainTexture = (Texture)Resources.Load(this.theLevels.arenas[selectedArena].uiFilePath);
				this.coverFlow.localPosition = new Vector3(this.leftSpawnX,this.coverFlow.localPosition.y,this.coverFlow.localPosition.z);
				this.coverFlow.eulerAngles = new Vector3(this.coverFlow.eulerAngles.x,this.idleAngle - 90,this.coverFlow.eulerAngles.z);
				this.CheckIfLocked();
                Resources.UnloadUnusedAssets();
                if (this.debug)
                    print("Level Select Transitions - Called Application Garbage Collection");

                if (this.arenaKillCount != null)
                    if (arenaKillCount.material.color.a > 0)
                    {
                        int newAlpha = 0;
                        Color newColor = arenaKillCount.material.color;
                        newColor.a = (float)newAlpha;
                        arenaKillCount.material.color = newColor;
                    }
			}
		}
		else{
            // Fades the preview and shadow in place when no previous arena exists.
            if (this.shadowRenderer.sharedMaterial.color.a > 0)
            {
                float newAlpha = this.shadowRenderer.sharedMaterial.color.a;
                newAlpha -= Time.deltaTime * 1.25f;
                Color shadowColor = this.shadowRenderer.sharedMaterial.color;
                shadowColor.a = newAlpha;
                this.shadowRenderer.sharedMaterial.color = shadowColor;
            }

            if (theRenderer.sharedMaterial.color.a > 0)
            {
                float newAlpha = theRenderer.sharedMaterial.color.a - Time.deltaTime * 1.25f;
                Color renderColor = theRenderer.sharedMaterial.color;
                renderColor.a = newAlpha;
                theRenderer.sharedMaterial.color = renderColor;
            }

            if (this.arenaKillCount != null)
                if (arenaKillCount.material.color.a > 0)
                {
                    float newAlpha = arenaKillCount.material.color.a - Time.deltaTime * 1f;
                    Color newColor = arenaKillCount.material.color;
                    newColor.a = newAlpha;
                    arenaKillCount.material.color = newColor;
                }
		}
	}

    /// <summary>
    /// Mirror of mode3 from the left: it fades in, moves x up to idlePos.x, turns up toward
    /// idleAngle and then returns to mode 1.
    /// </summary>
    public virtual void mode5()
    {
        this.idlePositionDebug = 0;

        if (this.theRenderer.sharedMaterial.color.a < 1f)
        {
            float newAlpha = theRenderer.sharedMaterial.color.a + Time.deltaTime * 1.25f;
            Color renderColor = theRenderer.sharedMaterial.color;
            renderColor.a = newAlpha;
            theRenderer.sharedMaterial.color = renderColor;

            if (this.shadowRenderer.sharedMaterial.color.a < 0.65f)
            {
                var shadowAlpha = this.shadowRenderer.sharedMaterial.color.a + Time.deltaTime * 1.25f;
                Color shadowColor = this.shadowRenderer.sharedMaterial.color;
                shadowColor.a = shadowAlpha;
                this.shadowRenderer.sharedMaterial.color = shadowColor;
            }
        }

        if (this.coverFlow.localPosition.x < this.idlePos.x)
        {
            float newX = Mathf.MoveTowards(this.coverFlow.localPosition.x, this.idlePos.x, Time.deltaTime * this.lerpSpeed);
            this.coverFlow.localPosition = new Vector3(newX, this.coverFlow.localPosition.y, this.coverFlow.localPosition.z);
            if (this.coverFlow.eulerAngles.y < idleAngle)
            {
                float newAngle = Mathf.MoveTowards(this.coverFlow.eulerAngles.y, idleAngle, Time.deltaTime * 180);
                this.coverFlow.eulerAngles = new Vector3(this.coverFlow.eulerAngles.x, newAngle, this.coverFlow.eulerAngles.z);
            }
        }
        else
        {
            this.theMode = 1;
        }
    }


    /// <summary>
    /// Decides isLocked for the selected arena. An arena is playable when its locked flag is false
    /// or it lists no unlock keys. A locked arena with keys opens only when every listed key exists
    /// in PlayerPrefs. With 3 keys and 2 present, it stays locked.
    /// </summary>
    public virtual void CheckIfLocked()
    {
		// Defaults to locked so only the branches below can open it.
		this.isLocked = true;
		LevelsClass theArena = this.theLevels.arenas[selectedArena];

		if(debug)
			print("Current Level ( Arena " + selectedArena + " ) - Locked = " + theArena.locked);
		
		if(theArena.locked == true && theArena.unlockedWithKeys.Length > 0){
			int some_key_counter = 0;
			
			// Each listed entry is checked separately, so a name listed twice must exist for both
			// counts to reach the total.
			foreach(string each_key in theArena.unlockedWithKeys){
				if(PlayerPrefs.HasKey(each_key))
					some_key_counter += 1;
			}
			
			if(some_key_counter == theArena.unlockedWithKeys.Length){
				this.isLocked = false;
				if(debug)
					print ("Current Level ( Episode " + selectedEpisode + ", Level " + selectedArena + " ) - unlocked - all keys found.");
			}
		}else{
			if(theArena.unlockedWithKeys.Length == 0){
				this.isLocked = false;
				if(debug)
					print ("Current Level ( Episode " + selectedEpisode + ", Level " + selectedArena + " ) - auto unlock - no keys setup.");
			}else{
				if(theArena.locked == false){
					this.isLocked = false;
					if(debug)
						print ("Current Level ( Episode " + selectedEpisode + ", Level " + selectedArena + " ) - level is already unlocked.");
				}else{
					this.isLocked = true;
				}
			}
		}
	}

    
    /// <summary>
    /// Handles the three launch paths (touch on the button, a pending double tap, a mouse click on
    /// the button) and then draws the button's press tint. It is called every mode 1 frame.
    /// </summary>
    public virtual void PlayButton()
    {
        if (this.playButton.color.a < 0.5f)
        {
            // do nothing. not visible b/c in the next section, but not viewable in editor
        }
        else if (this.isLocked == false)
        {
            // Only the first touch is tested, and only in the frame its phase is Began.
            if (Input.touchCount >= 1 && ScreenController.fadeIn)
            {
                this.touch = Input.GetTouch(0);
                if (Input.GetTouch(0).phase == TouchPhase.Began && this.playButton.HitTest((Vector3)touch.position))
                {
                    // Each path stores the same PlayerPrefs keys before loading, so the next scene
                    // and the main menu can read which arena was chosen.
                    this.cooldown = this.rolloverCooldown;
                    if (this.theSound != null)
                        GlobalAudioSFX.playSound(this.theSound, 1);

                    // Save Current Level Key
                    //********************************
                    string ARENA_CURRENT_KEY = this.theLevels.arenas[selectedArena].ARENA_CURRENT_KEY;
                    if (ARENA_CURRENT_KEY != string.Empty)
                    {
                        if (PlayerPrefs.HasKey("ARENA_CURRENT_KEY"))
                        {
                            PlayerPrefs.DeleteKey("ARENA_CURRENT_KEY");
                            PlayerPrefs.SetString("ARENA_CURRENT_KEY", ARENA_CURRENT_KEY);
                            print(name + " - Deleting and then saving ARENA_CURRENT_KEY with value: " + ARENA_CURRENT_KEY);
                        }
                        else
                        {
                            PlayerPrefs.SetString("ARENA_CURRENT_KEY", ARENA_CURRENT_KEY);
                            print(name + " - Setting ARENA_CURRENT_KEY with value: " + ARENA_CURRENT_KEY);
                        }
                    }
                    else
                    {
                        print(name + " - ARENA_CURRENT_KEY value not set");
                    }

                    if (PlayerPrefs.HasKey("AUTO_MAINMENU_ARENA"))
                    {
                        PlayerPrefs.DeleteKey("AUTO_MAINMENU_ARENA");
                        PlayerPrefs.SetInt("AUTO_MAINMENU_ARENA", ScreenController.selectedArena);
                        print(name + " - Deleting and then saving ARENA_CURRENT_KEY with value: " + ScreenController.selectedArena);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("AUTO_MAINMENU_ARENA", ScreenController.selectedArena);
                        print(name + " - Deleting and then saving ARENA_CURRENT_KEY with value: " + ScreenController.selectedArena);
                    }


                    // set level to load string
                    string levelToLoad = this.theLevels.arenas[selectedArena].levelToLoad;
                    if (levelToLoad != string.Empty)
                        Application.LoadLevel(levelToLoad);
                    else
                    {
                        if (debug)
                            print("No Level was setup to be loaded");
                    }
                }
            }
        }

        // The double tap needs BlockDoubleClick exactly 0, while mode1 counts taps when it is 0 or
        // less.
        if (doubleTapPlay)
            if (this.playButton.color.a < 0.5f)
            {
                // do nothing. not visible b/c in the next section, but not viewable in editor
            }
            else if (this.isLocked == false && ImmunityEngine.BlockDoubleClick == 0)
            {
                this.cooldown = this.rolloverCooldown;
                if (this.theSound != null)
                    GlobalAudioSFX.playSound(this.theSound, 1);

                // Save Current Level Key
                //********************************
                string ARENA_CURRENT_KEY = this.theLevels.arenas[selectedArena].ARENA_CURRENT_KEY;
                if (ARENA_CURRENT_KEY != string.Empty)
                {
                    if (PlayerPrefs.HasKey("ARENA_CURRENT_KEY"))
                    {
                        PlayerPrefs.DeleteKey("ARENA_CURRENT_KEY");
                        PlayerPrefs.SetString("ARENA_CURRENT_KEY", ARENA_CURRENT_KEY);
                        print(name + " - Deleting and then saving ARENA_CURRENT_KEY with value: " + ARENA_CURRENT_KEY);
                    }
                    else
                    {
                        PlayerPrefs.SetString("ARENA_CURRENT_KEY", ARENA_CURRENT_KEY);
                        print(name + " - Setting ARENA_CURRENT_KEY with value: " + ARENA_CURRENT_KEY);
                    }
                }
                else
                {
                    print(name + " - ARENA_CURRENT_KEY value not set");
                }

                if (PlayerPrefs.HasKey("AUTO_MAINMENU_ARENA"))
                {
                    PlayerPrefs.DeleteKey("AUTO_MAINMENU_ARENA");
                    PlayerPrefs.SetInt("AUTO_MAINMENU_ARENA", ScreenController.selectedArena);
                    print(name + " - Deleting and then saving ARENA_CURRENT_KEY with value: " + ScreenController.selectedArena);
                }
                else
                {
                    PlayerPrefs.SetInt("AUTO_MAINMENU_ARENA", ScreenController.selectedArena);
                    print(name + " - Deleting and then saving ARENA_CURRENT_KEY with value: " + ScreenController.selectedArena);
                }


                // set level to load string
                string levelToLoad = this.theLevels.arenas[selectedArena].levelToLoad;
                if (levelToLoad != string.Empty)
                    Application.LoadLevel(levelToLoad);
                else
                {
                    if (debug)
                        print("No Level was setup to be loaded");
                }
            }
        // Cleared every call, so a double tap that was gated off here is not kept for a later
        // frame.
        doubleTapPlay = false;

        if (this.playButton.color.a < 0.5f)
        {
            // do nothing. not visible b/c in the next section, but not viewable in editor
        }
        else if (this.isLocked == false && Input.GetMouseButtonDown(0) && ScreenController.fadeIn && this.playButton.HitTest(Input.mousePosition))
        {
            this.cooldown = this.rolloverCooldown;

            if (this.theSound != null)
                GlobalAudioSFX.playSound(this.theSound, 1);

            // Save Current Level Key
            //********************************
            string ARENA_CURRENT_KEY = this.theLevels.arenas[selectedArena].ARENA_CURRENT_KEY;
            if (ARENA_CURRENT_KEY != string.Empty)
            {
                if (PlayerPrefs.HasKey("ARENA_CURRENT_KEY"))
                {
                    PlayerPrefs.DeleteKey("ARENA_CURRENT_KEY");
                    PlayerPrefs.SetString("ARENA_CURRENT_KEY", ARENA_CURRENT_KEY);
                    print(name + " - Deleting and then saving ARENA_CURRENT_KEY with value: " + ARENA_CURRENT_KEY);
                }
                else
                {
                    PlayerPrefs.SetString("ARENA_CURRENT_KEY", ARENA_CURRENT_KEY);
                    print(name + " - Setting ARENA_CURRENT_KEY with value: " + ARENA_CURRENT_KEY);
                }
            }
            else
            {
                print(name + " - ARENA_CURRENT_KEY value not set");
            }

            if (PlayerPrefs.HasKey("AUTO_MAINMENU_ARENA"))
            {
                PlayerPrefs.DeleteKey("AUTO_MAINMENU_ARENA");
                PlayerPrefs.SetInt("AUTO_MAINMENU_ARENA", ScreenController.selectedArena);
                print(name + " - Deleting and then saving ARENA_CURRENT_KEY with value: " + ScreenController.selectedArena);
            }
            else
            {
                PlayerPrefs.SetInt("AUTO_MAINMENU_ARENA", ScreenController.selectedArena);
                print(name + " - Deleting and then saving ARENA_CURRENT_KEY with value: " + ScreenController.selectedArena);
            }

            // set level to load string
            string levelToLoad = this.theLevels.arenas[selectedArena].levelToLoad;
            if (levelToLoad != string.Empty)
                Application.LoadLevel(levelToLoad);
            else
            {
                if (debug)
                    print("No Arena was setup to be loaded");
            }
        }

        // While the button is visible it shows 0.8 grey during the cooldown and 0.5 grey
        // otherwise. A press lasts rolloverCooldown, 0.5 s.
        if (this.playButton.color.a > 0)
            if (this.cooldown > 0)
            {
                float rValue = 0.8f;
                Color newCol = this.playButton.color;
                newCol.r = rValue;
                this.playButton.color = newCol;

                float gValue = 0.8f;
                newCol = this.playButton.color;
                newCol.g = gValue;
                this.playButton.color = newCol;

                float bValue = 0.8f;
                newCol = this.playButton.color;
                newCol.b = bValue;
                this.playButton.color = newCol;

                this.cooldown -= Time.deltaTime;
            }
            else
            {
                float rValue = 0.5f;
                Color newCol = this.playButton.color;
                newCol.r = rValue;
                this.playButton.color = newCol;

                float gValue = 0.5f;
                newCol = this.playButton.color;
                newCol.g = gValue;
                this.playButton.color = newCol;

                float bValue = 0.5f;
                newCol = this.playButton.color;
                newCol.b = bValue;
                this.playButton.color = newCol;

                this.cooldown = 0;
            }
    }

    /// <summary>
    /// Shows the kill count stored under the arena's ARENA_CURRENT_KEY with "_SURVIVAL_BATTLE"
    /// appended. It fades the label in to 0.7 at 1 per second when that key exists and out to 0
    /// when it doesn't, clamping each end so the alpha stays exact.
    /// </summary>
    public virtual void killCounter()
    {
        if (this.arenaKillCount != null)
        {
            // The key is built from the arena's own key, so each arena reads its own stored total.
            if (PlayerPrefs.HasKey(this.theLevels.arenas[selectedArena].ARENA_CURRENT_KEY + "_SURVIVAL_BATTLE"))
            {
                arenaKillCount.text = "Kills: " + PlayerPrefs.GetInt(this.theLevels.arenas[selectedArena].ARENA_CURRENT_KEY + "_SURVIVAL_BATTLE");
                // Re-activates the label that LateUpdate turns off when leaving this screen.
                this.arenaKillCount.gameObject.active = true;

                if (this.arenaKillCount != null)
                    if (arenaKillCount.material.color.a < 0.7f)
                    {
                        float newAlpha = arenaKillCount.material.color.a + Time.deltaTime;
                        Color newColor = arenaKillCount.material.color;
                        newColor.a = newAlpha;
                        arenaKillCount.material.color = newColor;
                    }
                    else
                    {
                        float newAlpha = 0.7f;
                        Color newColor = arenaKillCount.material.color;
                        newColor.a = newAlpha;
                        arenaKillCount.material.color = newColor;
                    }
            }
            else
            {
                // Without a stored count the label stays active but fades out and is pinned at 0.
                if (this.arenaKillCount != null)
                    if (arenaKillCount.material.color.a > 0)
                    {
                        float newAlpha = arenaKillCount.material.color.a - Time.deltaTime;
                        Color newColor = arenaKillCount.material.color;
                        newColor.a = newAlpha;
                        arenaKillCount.material.color = newColor;
                    }
                    else
                    {
                        var newAlpha = 0;
                        Color newColor = arenaKillCount.material.color;
                        newColor.a = newAlpha;
                        arenaKillCount.material.color = newColor;
                    }
            }
        }
    }
}
