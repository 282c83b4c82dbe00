/*
 * Switches the screen between the gameplay HUD and a dialog speech bubble by changing alpha values
 * a little each frame. Start hides the bubble, caches the player, the controls and an audio
 * source, and drops the references to HUD sets that do not match the detected platform. Update
 * then works as a state machine driven by public flags. When speechActive turns on, it freezes the
 * player, pauses the game and cross-fades from controls and HUD to the bubble. A changingScreen
 * request slides and fades the portrait and text out, then back in. When speechActive turns off,
 * it fades back to the HUD and unpauses. The entry and exit fades share one alpha cursor,
 * opacityFadeout, and the startFade and midFade flags, and the speechActive guard keeps them from
 * running in the same frame.
 */
using System.Collections;
using System;
using UnityEngine;

[System.Serializable]
public class UI_Controller : MonoBehaviour
{
    /// <summary>
    /// Main input of the state machine: while true, Update moves toward the speech bubble, and
    /// while false it moves back toward the gameplay HUD. Nothing in this class sets it.
    /// </summary>
    public bool speechActive = false;
    /// <summary>
    /// Cached in Start by scene lookup; Update uses both to cancel the player's input and attacks
    /// on every frame of the entry fade.
    /// </summary>
    private PlayerController thePlayer;
    private Controls theControls;
    /// <summary>
    /// Device model string from SystemInfo, compared with exactly "iPad" in every platform test, so
    /// an iPad only gets the iPad HUD when the build is also HD.
    /// </summary>
    private String currentDevice;
    public bool debugMode = false;
    /// <summary>
    /// Label of the last state machine step, shown only by OnGUI in debug mode; prefix 01 marks the
    /// entry fade, 02 the portrait swap, and 03 and 04 the exit fade.
    /// </summary>
    private String debugText;
    /// <summary>
    /// True while the gameplay HUD is fully shown. Set in Start, cleared when the bubble is fully
    /// shown, and set again when the exit fade completes; only its being false lets the exit fade
    /// run.
    /// </summary>
    public bool readyForPlayer = false;
    /// <summary>
    /// True once the bubble is fully visible; while it is false and speechActive is true, the entry
    /// fade keeps running. The portrait swap clears it and sets it again when the text is back at
    /// full alpha.
    /// </summary>
    public bool readyForDialog = false;
    /// <summary>
    /// Records that this controller set ImmunityEngine.pauseGame, so the exit fade only unpauses a
    /// game it paused itself and leaves an earlier pause in place.
    /// </summary>
    public bool unpauseWhenDone = false;
    /// <summary>
    /// Raised when the speech UI is enabled at the entry fade's midpoint and lowered when it is
    /// disabled at the exit fade's midpoint.
    /// </summary>
    public bool acceptingDialogs = false;
    /// <summary>
    /// Request flag for the portrait swap. While true, both the entry and exit fades are held off;
    /// this class clears it when the swap's text is back at full alpha.
    /// </summary>
    public bool changingScreen = false;
    /// <summary>
    /// Set by the delay coroutine once the portrait has faded out; it switches the swap from its
    /// outgoing half to its incoming half.
    /// </summary>
    public bool changeScreenMidFade = false;
    public bool changeScreenDone = false;
    /// <summary>
    /// Gates the incoming half of the portrait swap. This class clears it at the swap midpoint, and
    /// the incoming slide only advances while it is true.
    /// </summary>
    public bool portraitFlag = false;
    /// <summary>
    /// Portrait slide speed in pixels per second; at 70 and 60 frames per second the inset moves
    /// about 1.17 pixels a frame.
    /// </summary>
    public float motionSpeed = 70;
    /// <summary>
    /// Alpha change per second for the frame-time based fades; at 1.4, a full 0 to 1 fade takes
    /// about 0.71 seconds.
    /// </summary>
    public float opacitySpeed = 1.4f;
    /// <summary>
    /// Seconds the portrait stays hidden at the swap midpoint before the incoming half may start.
    /// </summary>
    private float portraitChangeBreak = 0.1f;
    /// <summary>
    /// Resting x of the portrait inset, truncated to whole pixels, used as the stop point of the
    /// incoming slide.
    /// </summary>
    private int originalXposition;
    /// <summary>
    /// Marks that a transition has begun, so its first-frame setup runs only once. midFade marks
    /// that the transition has passed its hidden midpoint and is now fading in.
    /// </summary>
    public bool startFade = false;
    public bool midFade = false;
    public bool blockSkip = true;
    /// <summary>
    /// Set at the exit fade's midpoint and required by the exit's fade-in step, so that step only
    /// follows the exit's own midpoint; cleared when the exit completes.
    /// </summary>
    private bool endFlag = false;
    /// <summary>
    /// Shared alpha cursor of the entry and exit fades. Each element's alpha is copied from it,
    /// often up to a per-element ceiling; each transition's first frame resets it.
    /// </summary>
    private float opacityFadeout = 1;
    /// <summary>
    /// Stopped on every frame of the entry fade.
    /// </summary>
    private AudioSource specialAudio;
    public string _ = string.Empty;
    //UI Stuff...
    public GUITexture attackButton;
    public GUITexture jumpButton;
    public GUITexture kunaiButton;
    public GUITexture specialButton;
    /// <summary>
    /// Toggled on and off together with the buttons but never faded.
    /// </summary>
    public GUITexture controls;
    /// <summary>
    /// Speech bubble parts. At rest the background and portrait sit at alpha 0.5 and the three text
    /// lines at 1.
    /// </summary>
    public GUITexture speechBackground;
    public GUITexture speechPortrait;
    public GUIText speechActorName;
    public GUIText speechTextA;
    public GUIText speechTextB;
    public GUIText speechTextC;
    /// <summary>
    /// One of four per-platform HUD sets with the same parts. Start nulls the sets not chosen for
    /// this build, so any code touching a set must use the same platform test as Start.
    /// </summary>
    public GUITexture ipadFocusBar;
    public GUITexture ipadHealthBar;
    public GUITexture ipadHudImage;
    public GUITexture ipadJoystickRing;
    public GUIText ipadLivesAndCoins;
    public GUIText ipadLivesAndCoinsShadow;
    public GUITexture retinaFocusBar;
    public GUITexture retinaHealthBar;
    public GUITexture retinaHudImage;
    public GUITexture retinaJoystickRing;
    public GUIText retinaLivesAndCoins;
    public GUIText retinaLivesAndCoinsShadow;
    public GUITexture desktopFocusBar;
    public GUITexture desktopHealthBar;
    public GUITexture desktopHudImage;
    public GUITexture desktopJoystickRing;
    public GUIText desktopLivesAndCoins;
    public GUIText desktopLivesAndCoinsShadow;
    public GUITexture iphoneFocusBar;
    public GUITexture iphoneHealthBar;
    public GUITexture iphoneHudImage;
    public GUITexture iphoneJoystickRing;
    public GUIText iphoneLivesAndCoins;
    public GUIText iphoneLivesAndCoinsShadow;
    public GUITexture androidFocusBar;
    public GUITexture androidHealthBar;
    public GUITexture androidHudImage;
    /// <summary>
    /// The joystick ring is faded and toggled in Update only for the Android set.
    /// </summary>
    public GUITexture androidJoystickRing;
    public GUIText androidLivesAndCoins;
    public GUIText androidLivesAndCoinsShadow;
    /// <summary>
    /// Set through CanSkip and cleared when a portrait swap finishes; while it is false, the skip
    /// button fades out.
    /// </summary>
    private bool canSkipDialog = false;
    public GUITexture skipDialogButton;
    public Texture skipDialogStandardTexture;
    public Texture skipDialogRolloverTexture;
    /// <summary>
    /// Seconds left to show the rollover texture; skipRollover sets it to one second.
    /// </summary>
    private float skipDialogRolloverCooldown = 0.0f;
    //Desktop Only...
    public GUITexture desktopNinjaStarBG;
    /// <summary>
    /// A non-null desktopNinjaStarBG is the only test used before touching all four desktop
    /// widgets, so they must be assigned together or not at all.
    /// </summary>
    public GUITexture desktopNinjaStar;
    public GUITexture desktopSpecialAttackBG;
    public GUITexture desktopSpecialAttack;
    
    /// <summary>
    /// Puts the UI in its resting gameplay state and trims the HUD references to the current
    /// platform. It must finish before Update, which relies on the cached player, controls and
    /// platform sets.
    /// </summary>
    public virtual void Start () {
        
        //Get the transform in the right place...
        this.transform.position = new Vector3(0, 0, 0);
        
        //Get Device...
        currentDevice = SystemInfo.deviceModel;
        // GameObject.Find returns null when no active object has that name, so each lookup needs
        // the named object active in the scene, or Start throws before readyForPlayer is set.
        thePlayer = (PlayerController) GameObject.Find("Player").GetComponent(typeof(PlayerController));
        theControls = (Controls) GameObject.Find("Controls").GetComponent(typeof(Controls));
        specialAudio = (AudioSource) GameObject.Find("Whirlwind_SFX").GetComponent(typeof(AudioSource));
        // Skipping stays blocked until the entry fade has fully shown the bubble.
        blockSkip = true;
        
        //Start speech bubble UI with alpha off...
        Color newColor = speechBackground.color;
        // Color is a struct, so the alpha is changed on a local copy and written back; every fade
        // in this class uses the same read, change and write steps.
        newColor.a = 0;
        speechBackground.color = newColor;
        
        Color newColor2 = speechPortrait.color;
        newColor2.a = 0;
        speechPortrait.color = newColor2;
        
        Color newColor3 = speechActorName.material.color;
        newColor3.a = 0;
        speechActorName.material.color = newColor3;
        
        Color newColor4 = speechTextA.material.color;
        newColor4.a = 0;
        speechTextA.material.color = newColor4;
        
        Color newColor5 = speechTextB.material.color;
        newColor5.a = 0;
        speechTextB.material.color = newColor5;
        
        Color newColor6 = speechTextC.material.color;
        newColor6.a = 0;
        speechTextC.material.color = newColor6;
        
        // Disabled as well as transparent, so the bubble is not drawn until the entry fade's
        // midpoint enables it.
        speechBackground.enabled = false;
        speechPortrait.enabled = false;
        speechActorName.enabled = false;
        speechTextA.enabled = false;
        speechTextB.enabled = false;
        speechTextC.enabled = false;
        
        // Read before any slide has moved the portrait, so it captures the inset x as placed in
        // the scene; for example, an x of 12.8 is stored as 12.
        originalXposition = (int) speechPortrait.pixelInset.x;
        
        //Start Skip Dialog width alpha off...
        Color newColor7 = skipDialogButton.color;
        newColor7.a = 0;
        // Starting at alpha 0 keeps the skip fade and texture swap in Update idle, since both only
        // act while the alpha is above 0.
        skipDialogButton.color = newColor7;

        // Platform choice, repeated in Update and setControlsUIOpacity. The iPad set is chosen
        // when the build is HD and the model is exactly "iPad" or debugiPad is set; otherwise
        // desktop, then Android, then the iPhone set as fallback. The order matters: a build with
        // both buildForHD and buildForDesktops set still picks the iPad set when debugiPad is on.
        // The Android set is not nulled in any branch.
        if(ImmunityEngine.buildForHD && (currentDevice == "iPad" || ImmunityEngine.debugiPad))
        {
            //iPad Setup...
            if(debugMode)
                print("UI_Controller: iPad Setup");
            

            //Iphone UI
            iphoneFocusBar = null;
            // Null references make any later touch of a discarded set throw, which is why every
            // later block repeats the exact platform test.
            iphoneHealthBar = null;
            iphoneHudImage = null;
            iphoneJoystickRing = null;
            iphoneLivesAndCoins = null;
            iphoneLivesAndCoinsShadow = null;

            //Retina UI
            retinaFocusBar = null;
            retinaHealthBar = null;
            retinaHudImage = null;
            retinaJoystickRing = null;
            retinaLivesAndCoins = null;
            retinaLivesAndCoinsShadow = null;
            
            //Desktop UI
            desktopFocusBar = null;
            desktopHealthBar = null;
            desktopHudImage = null;
            desktopJoystickRing = null;
            desktopLivesAndCoins = null;
            desktopLivesAndCoinsShadow = null;
        }
        else if (ImmunityEngine.buildForDesktops)
        {
            //Desktop Setup...
            if(debugMode)
                print("UI_Controller: Desktop Setup");

            //Iphone UI
            iphoneFocusBar = null;
            iphoneHealthBar = null;
            iphoneHudImage = null;
            iphoneJoystickRing = null;
            iphoneLivesAndCoins = null;
            iphoneLivesAndCoinsShadow = null;

            //ipad UI
            ipadFocusBar = null;
            ipadHealthBar = null;
            ipadHudImage = null;
            ipadJoystickRing = null;
            ipadLivesAndCoins = null;
            ipadLivesAndCoinsShadow = null;

            //Retina UI
            retinaFocusBar = null;
            retinaHealthBar = null;
            retinaHudImage = null;
            retinaJoystickRing = null;
            retinaLivesAndCoins = null;
            retinaLivesAndCoinsShadow = null;
        }
		else if(ImmunityEngine.buildForAndroid)
		{
			//Android Setup...
			if(debugMode)
				print("UI_Controller: Android Setup");
			
			//Iphone UI
			iphoneFocusBar = null;
			iphoneHealthBar = null;
			iphoneHudImage = null;
			iphoneJoystickRing = null;
			iphoneLivesAndCoins = null;
			iphoneLivesAndCoinsShadow = null;
			
			//ipad UI
			ipadFocusBar = null;
			ipadHealthBar = null;
			ipadHudImage = null;
			ipadJoystickRing = null;
			ipadLivesAndCoins = null;
			ipadLivesAndCoinsShadow = null;
			
			//Retina UI
			retinaFocusBar = null;
			retinaHealthBar = null;
			retinaHudImage = null;
			retinaJoystickRing = null;
			retinaLivesAndCoins = null;
			retinaLivesAndCoinsShadow = null;
		}
        else
        {
            //Iphone Setup...
            if(debugMode)
                print("UI_Controller: Other Setup");

            //ipad UI
            ipadFocusBar = null;
            ipadHealthBar = null;
            ipadHudImage = null;
            ipadJoystickRing = null;
            ipadLivesAndCoins = null;
            ipadLivesAndCoinsShadow = null;

            //Retina UI
            retinaFocusBar = null;
            retinaHealthBar = null;
            retinaHudImage = null;
            retinaJoystickRing = null;
            retinaLivesAndCoins = null;
            retinaLivesAndCoinsShadow = null;
            
            //Desktop UI
            desktopFocusBar = null;
            desktopHealthBar = null;
            desktopHudImage = null;
            desktopJoystickRing = null;
            desktopLivesAndCoins = null;
            desktopLivesAndCoinsShadow = null;
        }

        //All Done...
        readyForPlayer = true;
        debugText = "Start Function Complete";
        
    }

    /// <summary>
    /// Runs every frame through guarded blocks in a fixed order: entry fade, exit fade, portrait
    /// swap, then the skip button. Each block re-tests the flags changed by the block before it, so
    /// several steps of one transition can happen in the same frame.
    /// </summary>
    public virtual void Update ()
    {
        // Entry transition. It runs until readyForDialog is set, so the audio stop and player
        // reset below repeat on every frame of the fade, not just once.
        if(speechActive && !readyForDialog && !changingScreen)
        {
            //Stop Sound...
            if(specialAudio != null)
            specialAudio.Stop();
            
            //Reset the player...
            theControls.Reset();
            // Clears falling and every attack flag and forces the looping idle animation at normal
            // speed, so the player cannot keep moving or attacking under the bubble.
            thePlayer.flags.falling = false;
            thePlayer.flags.attacking = false;
            thePlayer.flags.attackFlag = false;
            thePlayer.flags.moveAttacking = false;
            thePlayer.flags.moveAttackFlag = false;
            thePlayer.flags.kunaiAttacking = false;
            thePlayer.flags.kunaiAttackFlag = false;
            thePlayer.flags.specialAttacking = false;
            thePlayer.flags.specialAttackFlag = false;
            // The special-attack effect is hidden along with its sound.
            thePlayer.references.specialRenderer.enabled = false;
            thePlayer.references.animationTarget.CrossFade(thePlayer.animationNames.animationIdle);
            thePlayer.references.animationTarget[thePlayer.animationNames.animationIdle].wrapMode = WrapMode.Loop;
            thePlayer.references.animationTarget[thePlayer.animationNames.animationIdle].speed = 1;
    
            // Pauses only if nothing else already has, and records that in unpauseWhenDone so the
            // exit fade knows whether to unpause.
            if(!ImmunityEngine.pauseGame)
            {
                unpauseWhenDone = true;
                ImmunityEngine.pauseGame = true;
            }
    
            // First frame only: the cursor starts at 0.35, the resting alpha the exit fade leaves
            // on the control buttons, so they fade from where they are rather than jumping.
            if(!startFade)
            {
                startFade = true;
                blockSkip = true;
                opacityFadeout = 0.35f;
            debugText = "01A Starting Fade Out From Controls UI";
            }
    
            // Fade-out half. At opacitySpeed 1.4 and 60 frames per second the cursor drops about
            // 0.023 a frame, so from 0.35 it reaches 0 in about 15 frames, a quarter of a second.
            if(startFade && !readyForDialog && opacityFadeout > 0 && !midFade)
            {
                opacityFadeout -= opacitySpeed * Time.deltaTime;
                
                //Controls UI...
                Color newColor = attackButton.color;
                newColor.a = opacityFadeout;
                attackButton.color = newColor;
                
                Color newColor2 = jumpButton.color;
                newColor2.a = opacityFadeout;
                jumpButton.color = newColor2;
                
                Color newColor3 = kunaiButton.color;
                newColor3.a = opacityFadeout;
                kunaiButton.color = newColor3;
                
                Color newColor4 = specialButton.color;
                newColor4.a = opacityFadeout;
                specialButton.color = newColor4;

                //Desktop UI...
                if(desktopNinjaStarBG != null)
                if(opacityFadeout <= 0.4f)
                {
                    Color newColor5 = desktopNinjaStarBG.color;
                    newColor5.a = opacityFadeout;
                    desktopNinjaStarBG.color = newColor5;

                    Color newColor6 = desktopNinjaStar.color;
                    newColor6.a = 0;
                    desktopNinjaStar.color = newColor6;

                    Color newColor7 = desktopSpecialAttackBG.color;
                    newColor7.a = opacityFadeout;
                    desktopSpecialAttackBG.color = newColor7;

                    Color newColor8 = desktopSpecialAttack.color;
                    newColor8.a = 0;
                    desktopSpecialAttack.color = newColor8;
                }

                //Game UI...
                if(ImmunityEngine.buildForHD && (currentDevice == "iPad" || ImmunityEngine.debugiPad))
                {
                    Color newColor9 = ipadFocusBar.color;
                    newColor9.a = opacityFadeout;
                    ipadFocusBar.color = newColor9;
            
                    Color newColor10 = ipadHealthBar.color;
                    newColor10.a = opacityFadeout;
                    ipadHealthBar.color = newColor10;
            
                    Color newColor11 = ipadHudImage.color;
                    newColor11.a = opacityFadeout;
                    ipadHudImage.color = newColor11;
            
                    Color newColor12 = ipadLivesAndCoins.material.color;
                    newColor12.a = opacityFadeout;
                    ipadLivesAndCoins.material.color = newColor12;
            
                    Color newColor13 = ipadLivesAndCoinsShadow.material.color;
                    newColor13.a = opacityFadeout;
                    ipadLivesAndCoinsShadow.material.color = newColor13;
                }
                else if (ImmunityEngine.buildForDesktops)
                {
                    Color newColor9 = desktopFocusBar.color;
                    newColor9.a = opacityFadeout;
                    desktopFocusBar.color = newColor9;
            
                    Color newColor10 = desktopHealthBar.color;
                    newColor10.a = opacityFadeout;
                    desktopHealthBar.color = newColor10;
            
                    Color newColor11 = desktopHudImage.color;
                    newColor11.a = opacityFadeout;
                    desktopHudImage.color = newColor11;
            
                    Color newColor12 = desktopLivesAndCoins.material.color;
                    newColor12.a = opacityFadeout;
                    desktopLivesAndCoins.material.color = newColor12;
            
                    Color newColor13 = desktopLivesAndCoinsShadow.material.color;
                    newColor13.a = opacityFadeout;
                    desktopLivesAndCoinsShadow.material.color = newColor13;
                }
                else if (ImmunityEngine.buildForAndroid)
                {
                    Color newColor9 = androidFocusBar.color;
                    newColor9.a = opacityFadeout;
                    androidFocusBar.color = newColor9;
            
                    Color newColor10 = androidHealthBar.color;
                    newColor10.a = opacityFadeout;
                    androidHealthBar.color = newColor10;
            
                    Color newColor11 = androidHudImage.color;
                    newColor11.a = opacityFadeout;
                    androidHudImage.color = newColor11;
                    
                    // Android is the only set whose joystick ring is faded here.
                    Color newColor12 = androidJoystickRing.color;
                    newColor12.a = opacityFadeout;
                    androidJoystickRing.color = newColor12;
                    
                    Color newColor13 = androidLivesAndCoins.material.color;
                    newColor13.a = opacityFadeout;
                    androidLivesAndCoins.material.color = newColor13;
                    
                    Color newColor14 = androidLivesAndCoinsShadow.material.color;
                    newColor14.a = opacityFadeout;
                    androidLivesAndCoinsShadow.material.color = newColor14;
                }
                else
                {
                    Color newColor9 = iphoneFocusBar.color;
                    newColor9.a = opacityFadeout;
                    iphoneFocusBar.color = newColor9;
            
                    Color newColor10 = iphoneHealthBar.color;
                    newColor10.a = opacityFadeout;
                    iphoneHealthBar.color = newColor10;
            
                    Color newColor11 = iphoneHudImage.color;
                    newColor11.a = opacityFadeout;
                    iphoneHudImage.color = newColor11;
            
                    Color newColor12 = iphoneLivesAndCoins.material.color;
                    newColor12.a = opacityFadeout;
                    iphoneLivesAndCoins.material.color = newColor12;
            
                    Color newColor13 = iphoneLivesAndCoinsShadow.material.color;
                    newColor13.a = opacityFadeout;
                    iphoneLivesAndCoinsShadow.material.color = newColor13;
                }
            }
    
            // Midpoint, reached when the cursor is at or below 0, often slightly negative such as
            // -0.02. Controls and HUD are disabled, and the bubble parts are enabled while their
            // alpha is still at or near 0. Because midFade is set here, the fade-in step below
            // also runs in this same frame.
            if(opacityFadeout <= 0)
            {
                midFade = true;
            debugText = "01B Setting Midfade";
                //Turn off controls UI...
                attackButton.enabled = false;
                jumpButton.enabled = false;
                kunaiButton.enabled = false;
                specialButton.enabled = false;
                controls.enabled = false;
                
                //Desktop turn off...
                if(desktopNinjaStarBG != null)
                {
                    desktopNinjaStarBG.enabled = false;
                    desktopNinjaStar.enabled = false;
                    desktopSpecialAttackBG.enabled = false;
                    desktopSpecialAttack.enabled = false;
                }
        
                if(ImmunityEngine.buildForHD && (currentDevice == "iPad" || ImmunityEngine.debugiPad))
                {
                    ipadFocusBar.enabled = false;
                    ipadHealthBar.enabled = false;
                    ipadHudImage.enabled = false;
                    ipadLivesAndCoins.enabled = false;
                    ipadLivesAndCoinsShadow.enabled = false;
                }
                else if (ImmunityEngine.buildForDesktops)
                {            
                    desktopFocusBar.enabled = false;
                    desktopHealthBar.enabled = false;
                    desktopHudImage.enabled = false;
                    desktopLivesAndCoins.enabled = false;
                    desktopLivesAndCoinsShadow.enabled = false;
                }
                else if (ImmunityEngine.buildForAndroid)
                {            
                    androidFocusBar.enabled = false;
                    androidHealthBar.enabled = false;
                    androidHudImage.enabled = false;
                    androidJoystickRing.enabled = false;
                    androidLivesAndCoins.enabled = false;
                    androidLivesAndCoinsShadow.enabled = false;
                }
                else
                {
                    iphoneFocusBar.enabled = false;
                    iphoneHealthBar.enabled = false;
                    iphoneHudImage.enabled = false;
                    iphoneLivesAndCoins.enabled = false;
                    iphoneLivesAndCoinsShadow.enabled = false;
                }
        
                //Turn on speech bubble UI...
                speechBackground.enabled = true;
                speechPortrait.enabled = true;
                speechActorName.enabled = true;
                speechTextA.enabled = true;
                speechTextB.enabled = true;
                speechTextC.enabled = true;
                acceptingDialogs = true;
            }

            // Fade-in half: the cursor climbs from just below 0 at opacitySpeed per second.
            // Background and portrait follow it only while it is at most 0.5, so they stop at the
            // last value below that, while the three text lines follow it all the way.
            if(startFade && !readyForDialog && opacityFadeout < 1 && midFade)
            {
            debugText = "01C Starting Fade To Speech UI";
                
                opacityFadeout += opacitySpeed * Time.deltaTime;
                if(opacityFadeout <= 0.5f)
                {
                    Color newColor = speechBackground.color;
                    newColor.a = opacityFadeout;
                    speechBackground.color = newColor;

                    Color newColor2 = speechPortrait.color;
                    newColor2.a = opacityFadeout;
                    speechPortrait.color = newColor2;
                }
                
                Color newColor3 = speechActorName.material.color;
                newColor3.a = opacityFadeout;
                speechActorName.material.color = newColor3;
                
                Color newColor4 = speechTextA.material.color;
                newColor4.a = opacityFadeout;
                speechTextA.material.color = newColor4;
                
                Color newColor5 = speechTextB.material.color;
                newColor5.a = opacityFadeout;
                speechTextB.material.color = newColor5;
                
                Color newColor6 = speechTextC.material.color;
                newColor6.a = opacityFadeout;
                speechTextC.material.color = newColor6;
            }
    
            // Completion snaps the background and portrait to 0.5 and the text to 1, removing the
            // overshoot of the last step; for example, a cursor of 1.012 would otherwise leave the
            // text slightly above 1.
            if(midFade && opacityFadeout >= 1)
            {
                //Combat to speech bubble...
                Color newColor = speechBackground.color;
                newColor.a = 0.5f;
                speechBackground.color = newColor;
                
                Color newColor2 = speechPortrait.color;
                newColor2.a = 0.5f;
                speechPortrait.color = newColor2;
                
                Color newColor3 = speechActorName.material.color;
                newColor3.a = 1;
                speechActorName.material.color = newColor3;
                
                Color newColor4 = speechTextA.material.color;
                newColor4.a = 1;
                speechTextA.material.color = newColor4;
                
                Color newColor5 = speechTextB.material.color;
                newColor5.a = 1;
                speechTextB.material.color = newColor5;
                
                Color newColor6 = speechTextC.material.color;
                newColor6.a = 1;
                speechTextC.material.color = newColor6;
                
                // readyForDialog stops the entry block from the next frame, and readyForPlayer
                // false arms the exit block for when speechActive turns off. Clearing startFade
                // and midFade lets the next transition run its own first-frame setup.
                readyForDialog = true;
                readyForPlayer = false;
                startFade = false;
                midFade = false;
                blockSkip = false;
                
            }
        }
    
        // Exit transition, armed only after a completed entry. Unlike the entry, it steps the
        // cursor by a fixed 0.01 per frame, so its length depends on frame rate: about 50 frames
        // out and 50 in, roughly 1.7 seconds at 60 frames per second.
        if(!speechActive && !readyForPlayer && !changingScreen)
        {
            if(!startFade)
            {
                // changingScreen is already false by this block's guard. The other swap flags and
                // midFade are cleared so leftover swap or entry state cannot skip the exit's
                // steps.
                changingScreen = false;
                changeScreenMidFade = false;
                changeScreenDone = false;
                midFade = false;
                startFade = true;
                // Starts at 0.5, the resting alpha of the bubble background and portrait.
                opacityFadeout = 0.5f;
                blockSkip = true;
            debugText = "03A Starting Fade Out From Speech UI";
            }
            
            // Fade-out half: background, portrait and text all take the cursor, so on the first
            // frame the text drops from 1 straight to 0.49.
            if(startFade && !readyForPlayer && opacityFadeout > 0 && !midFade)
            {
            debugText = "03B Starting Fade Out From Speech UI";
                
                opacityFadeout -= 0.01f;
                
                Color newColor = speechBackground.color;
                newColor.a = opacityFadeout;
                speechBackground.color = newColor;

                Color newColor2 = speechPortrait.color;
                newColor2.a = opacityFadeout;
                speechPortrait.color = newColor2;
                
                Color newColor3 = speechActorName.material.color;
                newColor3.a = opacityFadeout;
                speechActorName.material.color = newColor3;
                
                Color newColor4 = speechTextA.material.color;
                newColor4.a = opacityFadeout;
                speechTextA.material.color = newColor4;
                
                Color newColor5 = speechTextB.material.color;
                newColor5.a = opacityFadeout;
                speechTextB.material.color = newColor5;
                
                Color newColor6 = speechTextC.material.color;
                newColor6.a = opacityFadeout;
                speechTextC.material.color = newColor6;
            }

            // Midpoint: the gameplay UI is enabled again while its alpha is still at or near 0
            // from the entry fade, and the bubble is disabled. The cursor is reset to exactly 0,
            // and midFade with endFlag lets the fade-in step run in this same frame.
            if(opacityFadeout <= 0)
            {
                //Prepare speech bubble to go away...
                attackButton.enabled = true;
                jumpButton.enabled = true;
                kunaiButton.enabled = true;
                specialButton.enabled = true;
                controls.enabled = true;
                
                //Desktop on...
                if(desktopNinjaStarBG != null)
                {
                    desktopNinjaStarBG.enabled = true;
                    desktopNinjaStar.enabled = true;
                    desktopSpecialAttackBG.enabled = true;
                    desktopSpecialAttack.enabled = true;
                }
        
                if(ImmunityEngine.buildForHD && (currentDevice == "iPad" || ImmunityEngine.debugiPad))
                {            
                    ipadFocusBar.enabled = true;
                    ipadHealthBar.enabled = true;
                    ipadHudImage.enabled = true;
                    ipadLivesAndCoins.enabled = true;
                    ipadLivesAndCoinsShadow.enabled = true;
                }
                else if (ImmunityEngine.buildForDesktops)
                {            
                    desktopFocusBar.enabled = true;
                    desktopHealthBar.enabled = true;
                    desktopHudImage.enabled = true;
                    desktopLivesAndCoins.enabled = true;
                    desktopLivesAndCoinsShadow.enabled = true;
                }
                else if (ImmunityEngine.buildForAndroid)
                {            
                    androidFocusBar.enabled = true;
                    androidHealthBar.enabled = true;
                    androidHudImage.enabled = true;
                    androidJoystickRing.enabled = true;
                    androidLivesAndCoins.enabled = true;
                    androidLivesAndCoinsShadow.enabled = true;
                }
                else
                {
                    iphoneFocusBar.enabled = true;
                    iphoneHealthBar.enabled = true;
                    iphoneHudImage.enabled = true;
                    iphoneLivesAndCoins.enabled = true;
                    iphoneLivesAndCoinsShadow.enabled = true;
                }
        
                //Turn off speech UI...
                speechBackground.enabled = false;
                speechPortrait.enabled = false;
                speechActorName.enabled = false;
                speechTextA.enabled = false;
                speechTextB.enabled = false;
                speechTextC.enabled = false;
                
                //Shared...
                acceptingDialogs = false;
                midFade = true;
            debugText = "03C Preparing MidFade";
                opacityFadeout = 0;
                endFlag = true;
            }

            // Fade-in half at 0.01 per frame. Each element has its own ceiling: buttons stop at
            // 0.35, desktop backgrounds at 0.4 with their icons held at 0, and the bars and HUD
            // image at 0.5.
            if(startFade && !readyForPlayer && opacityFadeout < 1 && midFade && endFlag)
            {
            debugText = "03D Fading In Controls UI";
                opacityFadeout += 0.01f;

                if(opacityFadeout <= 0.35f)
                {
                    Color newColor = attackButton.color;
                    newColor.a = opacityFadeout;
                    attackButton.color = newColor;
                    
                    Color newColor2 = jumpButton.color;
                    newColor2.a = opacityFadeout;
                    jumpButton.color = newColor2;
                    
                    Color newColor3 = kunaiButton.color;
                    newColor3.a = opacityFadeout;
                    kunaiButton.color = newColor3;

                    Color newColor4 = specialButton.color;
                    newColor4.a = opacityFadeout;
                    specialButton.color = newColor4;
                }
                // The Android joystick ring follows the same 0.5 ceiling; joystick rings of the
                // other sets are not changed here.
                if(opacityFadeout <= 0.5f)
                {
                    if(desktopNinjaStarBG != null)
                    if(opacityFadeout <= 0.4f)
                    {
                        Color newColor5 = desktopNinjaStarBG.color;
                        newColor5.a = opacityFadeout;
                        desktopNinjaStarBG.color = newColor5;

                        Color newColor6 = desktopNinjaStar.color;
                        newColor6.a = 0;
                        desktopNinjaStar.color = newColor6;

                        Color newColor7 = desktopSpecialAttackBG.color;
                        newColor7.a = opacityFadeout;
                        desktopSpecialAttackBG.color = newColor7;

                        Color newColor8 = desktopSpecialAttack.color;
                        newColor8.a = 0;
                        desktopSpecialAttack.color = newColor8;
                    }
                    
                    if(ImmunityEngine.buildForHD && (currentDevice == "iPad" || ImmunityEngine.debugiPad))
                    {
                        Color newColor9 = ipadFocusBar.color;
                        newColor9.a = opacityFadeout;
                        ipadFocusBar.color = newColor9;
                        
                        Color newColor10 = ipadHealthBar.color;
                        newColor10.a = opacityFadeout;
                        ipadHealthBar.color = newColor10;
                        
                        Color newColor11 = ipadHudImage.color;
                        newColor11.a = opacityFadeout;
                        ipadHudImage.color = newColor11;
                    }
                    else if (ImmunityEngine.buildForDesktops)
                    {
                        Color newColor9 = desktopFocusBar.color;
                        newColor9.a = opacityFadeout;
                        desktopFocusBar.color = newColor9;
                        
                        Color newColor10 = desktopHealthBar.color;
                        newColor10.a = opacityFadeout;
                        desktopHealthBar.color = newColor10;
                        
                        Color newColor11 = desktopHudImage.color;
                        newColor11.a = opacityFadeout;
                        desktopHudImage.color = newColor11;
                    }
                    else if (ImmunityEngine.buildForAndroid)
                    {
                        Color newColor9 = androidFocusBar.color;
                        newColor9.a = opacityFadeout;
                        androidFocusBar.color = newColor9;
                        
                        Color newColor10 = androidHealthBar.color;
                        newColor10.a = opacityFadeout;
                        androidHealthBar.color = newColor10;
                        
                        Color newColor11 = androidHudImage.color;
                        newColor11.a = opacityFadeout;
                        androidHudImage.color = newColor11;
                        Color newColor12 = androidJoystickRing.color;
                        newColor12.a = opacityFadeout;
                        androidJoystickRing.color = newColor12;
                    }
                    else
                    {
                        Color newColor9 = iphoneFocusBar.color;
                        newColor9.a = opacityFadeout;
                        iphoneFocusBar.color = newColor9;
                        
                        Color newColor10 = iphoneHealthBar.color;
                        newColor10.a = opacityFadeout;
                        iphoneHealthBar.color = newColor10;
                        
                        Color newColor11 = iphoneHudImage.color;
                        newColor11.a = opacityFadeout;
                        iphoneHudImage.color = newColor11;
                    }
                }
        
                // Once the cursor reaches 0.5 it jumps to 1, so the lives and coins text below,
                // which follows the cursor, snaps from about 0.5 to full alpha in one frame, and
                // the completion step runs in this same frame.
                if(opacityFadeout >= 0.5f && opacityFadeout < 1f)
                    opacityFadeout = 1f;
                
                if(ImmunityEngine.buildForHD && (currentDevice == "iPad" || ImmunityEngine.debugiPad))
                {
                    Color newColor = ipadLivesAndCoins.material.color;
                    newColor.a = opacityFadeout;
                    ipadLivesAndCoins.material.color = newColor;
                    
                    Color newColor2 = ipadLivesAndCoinsShadow.material.color;
                    newColor2.a = opacityFadeout;
                    ipadLivesAndCoinsShadow.material.color = newColor2;
                }
                else if (ImmunityEngine.buildForDesktops)
                {
                    Color newColor = desktopLivesAndCoins.material.color;
                    newColor.a = opacityFadeout;
                    desktopLivesAndCoins.material.color = newColor;
                    
                    Color newColor2 = desktopLivesAndCoinsShadow.material.color;
                    newColor2.a = opacityFadeout;
                    desktopLivesAndCoinsShadow.material.color = newColor2;
                }
                else if (ImmunityEngine.buildForAndroid)
                {
                    Color newColor = androidLivesAndCoins.material.color;
                    newColor.a = opacityFadeout;
                    androidLivesAndCoins.material.color = newColor;
                    
                    Color newColor2 = androidLivesAndCoinsShadow.material.color;
                    newColor2.a = opacityFadeout;
                    androidLivesAndCoinsShadow.material.color = newColor2;
                }
                else
                {
                    Color newColor = iphoneLivesAndCoins.material.color;
                    newColor.a = opacityFadeout;
                    iphoneLivesAndCoins.material.color = newColor;
                    
                    Color newColor2 = iphoneLivesAndCoinsShadow.material.color;
                    newColor2.a = opacityFadeout;
                    iphoneLivesAndCoinsShadow.material.color = newColor2;
                }
            }

            // Completion restores the resting flags and unpauses only if the entry fade was the
            // one that paused.
            if(startFade && midFade && opacityFadeout >= 1 && !changingScreen)
            {
            readyForDialog = false;
            readyForPlayer = true;
            startFade = false;
            midFade = false;
            endFlag = false;
            opacityFadeout = 1;
            debugText = "04 Dialog Complete";
            
                if(unpauseWhenDone)
                {
                    unpauseWhenDone = false;
                    ImmunityEngine.pauseGame = false;
                }
            }
        }
        
        // Outgoing half of the portrait swap. The portrait slides left at motionSpeed and fades at
        // 0.5 alpha per second, and the text fades at opacitySpeed. From resting alphas of 0.5 and
        // 1, the portrait takes 1 second and 70 pixels, and the text about 0.71 seconds.
        if(changingScreen && !changeScreenMidFade)
        {
            readyForDialog = false;
            
            Rect newPixelInset = speechPortrait.pixelInset;
            newPixelInset.x = speechPortrait.pixelInset.x - (Time.deltaTime * motionSpeed);
            speechPortrait.pixelInset = newPixelInset;
            
            Color newColor = speechPortrait.color;
            newColor.a = speechPortrait.color.a - (0.5f * Time.deltaTime);
            speechPortrait.color = newColor;
        
            Color newColor2 = speechActorName.material.color;
            newColor2.a = speechActorName.material.color.a - (opacitySpeed*Time.deltaTime);
            speechActorName.material.color = newColor2;
            
            Color newColor3 = speechTextA.material.color;
            newColor3.a = speechTextA.material.color.a - (opacitySpeed*Time.deltaTime);
            speechTextA.material.color = newColor3;
            
            Color newColor4 = speechTextB.material.color;
            newColor4.a = speechTextB.material.color.a - (opacitySpeed*Time.deltaTime);
            speechTextB.material.color = newColor4;
            
            Color newColor5 = speechTextC.material.color;
            newColor5.a = speechTextC.material.color.a - (opacitySpeed*Time.deltaTime);
            speechTextC.material.color = newColor5;

        debugText = "02A Transition Fading Out";
        }

        // Midpoint once both the first text line and the portrait are at or below 0. It waits for
        // the slower portrait, so the text keeps falling below 0 in the meantime, to about -0.4 by
        // the time the portrait reaches 0.
        if(changingScreen && !changeScreenMidFade)
        if(speechTextA.material.color.a <= 0)
        if(speechPortrait.color.a <= 0)
        {
            portraitFlag = false;
            
            Color newColor = speechPortrait.color;
            newColor.a = 0;
            speechPortrait.color = newColor;
        
            // This condition stays true on every frame of the portraitChangeBreak wait, so a
            // coroutine is started on each of those frames; each one only sets changeScreenMidFade
            // to true. During the wait the outgoing block keeps moving the portrait left, and this
            // block keeps its alpha at 0.
            StartCoroutine_Auto(changeScreenMidFadeDelay(portraitChangeBreak));
        debugText = "02B Transition MidPoint";
        }
            
        // Incoming half, only while portraitFlag is true. The portrait slides back right, stopping
        // at originalXposition, and its alpha rises at opacitySpeed up to 0.5. The text rises from
        // wherever the outgoing half left it; from about -0.54, it needs roughly 1.1 seconds to
        // reach 1.
        if(changingScreen && changeScreenMidFade)
        if(speechTextA.material.color.a <= 1 && portraitFlag)
        {
            Rect newPixelInset = speechPortrait.pixelInset;
            newPixelInset.x = speechPortrait.pixelInset.x + (Time.deltaTime * motionSpeed);
            speechPortrait.pixelInset = newPixelInset;

        debugText = "02C Transition Fading In";
        
            // Clamps the overshoot of the last step so the portrait ends exactly at its resting x.
            if(speechPortrait.pixelInset.x >= originalXposition)
            {
                Rect newPixelInset2 = speechPortrait.pixelInset;
                newPixelInset2.x = originalXposition;
                speechPortrait.pixelInset = newPixelInset2;
            }
            
            Color newColor = speechPortrait.color;
            newColor.a = speechPortrait.color.a + (opacitySpeed*Time.deltaTime);
            speechPortrait.color = newColor;
            
            // Caps the portrait at the same 0.5 the entry fade leaves it at.
            if(speechPortrait.color.a >= 0.5f)
            {
                Color cappedColor = speechPortrait.color;
                cappedColor.a = 0.5f;
                speechPortrait.color = cappedColor;
            }
        
            Color newColor2 = speechActorName.material.color;
            newColor2.a = speechActorName.material.color.a + (opacitySpeed*Time.deltaTime);
            speechActorName.material.color = newColor2;
            
            Color newColor3 = speechTextA.material.color;
            newColor3.a = speechTextA.material.color.a + (opacitySpeed*Time.deltaTime);
            speechTextA.material.color = newColor3;
            
            Color newColor4 = speechTextB.material.color;
            newColor4.a = speechTextB.material.color.a + (opacitySpeed*Time.deltaTime);
            speechTextB.material.color = newColor4;
            
            Color newColor5 = speechTextC.material.color;
            newColor5.a = speechTextC.material.color.a + (opacitySpeed*Time.deltaTime);
            speechTextC.material.color = newColor5;
        }
        
        // End of the swap, judged by the first text line alone: all text is snapped to 1, the
        // cursor is set to 0.5, and readyForDialog is restored so the entry block stays idle.
        if(changingScreen && changeScreenMidFade)
        if(speechTextA.material.color.a >= 1)
        {
            Color newColor2 = speechActorName.material.color;
            newColor2.a = 1;
            speechActorName.material.color = newColor2;
            
            Color newColor3 = speechTextA.material.color;
            newColor3.a = 1;
            speechTextA.material.color = newColor3;
            
            Color newColor4 = speechTextB.material.color;
            newColor4.a = 1;
            speechTextB.material.color = newColor4;
            
            Color newColor5 = speechTextC.material.color;
            newColor5.a = 1;
            speechTextC.material.color = newColor5;
            
            opacityFadeout = 0.5f;
        debugText = "02D Transition Done";
            changingScreen = false;
            changeScreenMidFade = false;
            readyForDialog = true;
            // After each swap, skipping is off until CanSkip(true) is called again.
            canSkipDialog = false;
        }
        
        //Skip Dialog
        if(!speechActive && skipDialogButton.color.a > 0 || !canSkipDialog && skipDialogButton.color.a > 0)
        {
            Color newColor = skipDialogButton.color;
            newColor.a = skipDialogButton.color.a - Time.deltaTime*0.5f;
            skipDialogButton.color = newColor;
        }
        
        // Shows the rollover texture for one second after each skipRollover call.
        if(skipDialogRolloverCooldown > 0)
        {
            skipDialogRolloverCooldown -= Time.deltaTime;
            skipDialogButton.texture = skipDialogRolloverTexture;
        }
        
        // Restores the standard texture only while the button is visible.
        if(skipDialogButton.color.a > 0 && skipDialogRolloverCooldown <= 0)
            skipDialogButton.texture = skipDialogStandardTexture;
    }
    
    /// <summary>
    /// Sets one alpha on the four control buttons and on the iPad or iPhone HUD parts; desktop and
    /// Android builds only get the buttons changed. Unlike the fades in Update, it applies the
    /// value without ceilings, so 1 puts the buttons above their 0.35 resting alpha.
    /// </summary>
    public virtual void  setControlsUIOpacity ( float theValue  ){
        Color newColor = attackButton.color;
        newColor.a = theValue;
        attackButton.color = newColor;
        
        Color newColor2 = jumpButton.color;
        newColor2.a = theValue;
        jumpButton.color = newColor2;
        
        Color newColor3 = kunaiButton.color;
        newColor3.a = theValue;
        kunaiButton.color = newColor3;

        Color newColor4 = specialButton.color;
        newColor4.a = theValue;
        specialButton.color = newColor4;

        // Same platform order as Start; the else branch excludes desktop and Android, leaving the
        // iPhone set.
        if(ImmunityEngine.buildForHD && (currentDevice == "iPad" || ImmunityEngine.debugiPad))
        {
            Color newColor5 = ipadFocusBar.color;
            newColor5.a = theValue;
            ipadFocusBar.color = newColor5;
            
            Color newColor6 = ipadHealthBar.color;
            newColor6.a = theValue;
            ipadHealthBar.color = newColor6;
            
            Color newColor7 = ipadHudImage.color;
            newColor7.a = theValue;
            ipadHudImage.color = newColor7;
            
            Color newColor8 = ipadLivesAndCoins.material.color;
            newColor8.a = theValue;
            ipadLivesAndCoins.material.color = newColor8;
            
            Color newColor9 = ipadLivesAndCoinsShadow.material.color;
            newColor9.a = theValue;
            ipadLivesAndCoinsShadow.material.color = newColor9;
        }
        else if (!ImmunityEngine.buildForDesktops && !ImmunityEngine.buildForAndroid)
        {
            Color newColor5 = iphoneFocusBar.color;
            newColor5.a = theValue;
            iphoneFocusBar.color = newColor5;
            
            Color newColor6 = iphoneHealthBar.color;
            newColor6.a = theValue;
            iphoneHealthBar.color = newColor6;
            
            Color newColor7 = iphoneHudImage.color;
            newColor7.a = theValue;
            iphoneHudImage.color = newColor7;
            
            Color newColor8 = iphoneLivesAndCoins.material.color;
            newColor8.a = theValue;
            iphoneLivesAndCoins.material.color = newColor8;
            
            Color newColor9 = iphoneLivesAndCoinsShadow.material.color;
            newColor9.a = theValue;
            iphoneLivesAndCoinsShadow.material.color = newColor9;
        }
    }
    
    /// <summary>
    /// Debug overlay listing every state flag, the cursor and the last step label, drawn only when
    /// debugMode is set. It only reads state, so running several times a frame changes nothing.
    /// </summary>
    public virtual void OnGUI ()
    {
        if(debugMode)
        GUI.Label(new Rect(400,10,200,600),
          "Speech Active: " + speechActive + "\n \n" +
          "Start Fade:  " + startFade + "\n" +
          "Mid Fade:  " + midFade + "\n" +
          "End Flag:  " + endFlag + "\n \n " +
          "Ready For Player:  " + readyForPlayer + "\n" +
          "Ready For Dialog:  " + readyForDialog + "\n" +
          "unPause When Done:  " + unpauseWhenDone + "\n" +
          "Accepting Dialogs:  " + acceptingDialogs + "\n \n " +
          "Changing Screens:  " + changingScreen + "\n" +
          "Changing Screen Mid Fade:  " + changeScreenMidFade + "\n" +
          "Changing Screen Done:  " + changeScreenDone + "\n \n" +
          "Opacity: "+opacityFadeout + "\n \n " + debugText);
    }
    
    /// <summary>
    /// Repeated calls restart the one-second rollover timer rather than adding to it.
    /// </summary>
    public virtual void skipRollover ()
    {
        skipDialogRolloverCooldown = 1;
    }
    
    /// <summary>
    /// Allows or forbids skipping; while it is false, Update fades the skip button out.
    /// </summary>
    public virtual void CanSkip ( bool theToggle  ){
        canSkipDialog = theToggle;
    }
    
    /// <summary>
    /// Wraps the inner delay, so the flag is set only after the inner coroutine has finished.
    /// </summary>
    public virtual IEnumerator changeScreenMidFadeDelay ( float delay  ){
        yield return StartCoroutine(changeScreenMidFadeDelay2(delay));
    }
    
    /// <summary>
    /// WaitForSeconds counts scaled game time, so a Time.timeScale of 0 would hold the swap at its
    /// midpoint.
    /// </summary>
    public virtual IEnumerator changeScreenMidFadeDelay2 ( float delay  ){
        yield return new WaitForSeconds(delay);
        changeScreenMidFade = true;
    }
}
