using System.Collections;
using System;
using UnityEngine;

[System.Serializable]
public class UI_Controller : MonoBehaviour
{
    public bool speechActive = false;
    private PlayerController thePlayer;
    private Controls theControls;
    private String currentDevice;
    public bool debugMode = false;
    private String debugText;
    public bool readyForPlayer = false;
    public bool readyForDialog = false;
    public bool unpauseWhenDone = false;
    public bool acceptingDialogs = false;
    public bool changingScreen = false;
    public bool changeScreenMidFade = false;
    public bool changeScreenDone = false;
    public bool portraitFlag = false;
    public float motionSpeed = 70;
    public float opacitySpeed = 1.4f;
    private float portraitChangeBreak = 0.1f;
    private int originalXposition;
    public bool startFade = false;
    public bool midFade = false;
    public bool blockSkip = true;
    private bool endFlag = false;
    private float opacityFadeout = 1;
    private AudioSource specialAudio;
    public string _ = string.Empty;
    //UI Stuff...
    public GUITexture attackButton;
    public GUITexture jumpButton;
    public GUITexture kunaiButton;
    public GUITexture specialButton;
    public GUITexture controls;
    public GUITexture speechBackground;
    public GUITexture speechPortrait;
    public GUIText speechActorName;
    public GUIText speechTextA;
    public GUIText speechTextB;
    public GUIText speechTextC;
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
    public GUITexture androidJoystickRing;
    public GUIText androidLivesAndCoins;
    public GUIText androidLivesAndCoinsShadow;
    private bool canSkipDialog = false;
    public GUITexture skipDialogButton;
    public Texture skipDialogStandardTexture;
    public Texture skipDialogRolloverTexture;
    private float skipDialogRolloverCooldown = 0.0f;
    //Desktop Only...
    public GUITexture desktopNinjaStarBG;
    public GUITexture desktopNinjaStar;
    public GUITexture desktopSpecialAttackBG;
    public GUITexture desktopSpecialAttack;
    
    public virtual void Start () {
        
        //Get the transform in the right place...
        this.transform.position = new Vector3(0, 0, 0);
        
        //Get Device...
        currentDevice = SystemInfo.deviceModel;
        thePlayer = (PlayerController) GameObject.Find("Player").GetComponent(typeof(PlayerController));
        theControls = (Controls) GameObject.Find("Controls").GetComponent(typeof(Controls));
        specialAudio = (AudioSource) GameObject.Find("Whirlwind_SFX").GetComponent(typeof(AudioSource));
        blockSkip = true;
        
        //Start speech bubble UI with alpha off...
        float ahpha = 0;
        Color newColor = speechBackground.color;
        newColor.a = ahpha;
        speechBackground.color = newColor;
        
        float ahpha2 = 0;
        Color newColor2 = speechPortrait.color;
        newColor2.a = ahpha2;
        speechPortrait.color = newColor2;
        
        float ahpha3 = 0;
        Color newColor3 = speechActorName.material.color;
        newColor3.a = ahpha3;
        speechActorName.material.color = newColor3;
        
        float ahpha4 = 0;
        Color newColor4 = speechTextA.material.color;
        newColor4.a = ahpha4;
        speechTextA.material.color = newColor4;
        
        float ahpha5 = 0;
        Color newColor5 = speechTextB.material.color;
        newColor5.a = ahpha5;
        speechTextB.material.color = newColor5;
        
        float ahpha6 = 0;
        Color newColor6 = speechTextC.material.color;
        newColor6.a = ahpha6;
        speechTextC.material.color = newColor6;
        
        speechBackground.enabled = false;
        speechPortrait.enabled = false;
        speechActorName.enabled = false;
        speechTextA.enabled = false;
        speechTextB.enabled = false;
        speechTextC.enabled = false;
        
        originalXposition = (int) speechPortrait.pixelInset.x;
        
        //Start Skip Dialog width alpha off...
        int ahpha7 = 0;
        Color newColor7 = skipDialogButton.color;
        newColor7.a = ahpha7;
        skipDialogButton.color = newColor7;

        if(ImmunityEngine.buildForHD && (currentDevice == "iPad" || ImmunityEngine.debugiPad))
        {
            //iPad Setup...
            if(debugMode)
                print("UI_Controller: iPad Setup");
            

            //Iphone UI
            iphoneFocusBar = null;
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

    public virtual void Update ()
    {
        if(speechActive && !readyForDialog && !changingScreen)
        {
            //Stop Sound...
            if(specialAudio != null)
            specialAudio.Stop();
            
            //Reset the player...
            theControls.Reset();
            thePlayer.flags.falling = false;
            thePlayer.flags.attacking = false;
            thePlayer.flags.attackFlag = false;
            thePlayer.flags.moveAttacking = false;
            thePlayer.flags.moveAttackFlag = false;
            thePlayer.flags.kunaiAttacking = false;
            thePlayer.flags.kunaiAttackFlag = false;
            thePlayer.flags.specialAttacking = false;
            thePlayer.flags.specialAttackFlag = false;
            thePlayer.references.specialRenderer.enabled = false;
            thePlayer.references.animationTarget.CrossFade(thePlayer.animationNames.animationIdle);
            thePlayer.references.animationTarget[thePlayer.animationNames.animationIdle].wrapMode = WrapMode.Loop;
            thePlayer.references.animationTarget[thePlayer.animationNames.animationIdle].speed = 1;
    
            if(!ImmunityEngine.pauseGame)
            {
                unpauseWhenDone = true;
                ImmunityEngine.pauseGame = true;
            }
    
            if(!startFade)
            {
                startFade = true;
                blockSkip = true;
                opacityFadeout = 0.35f;
            debugText = "01A Starting Fade Out From Controls UI";
            }
    
            if(startFade && !readyForDialog && opacityFadeout > 0 && !midFade)
            {
                opacityFadeout -= opacitySpeed * Time.deltaTime;
                
                //Controls UI...
                float ahpha = opacityFadeout;
                Color newColor = attackButton.color;
                newColor.a = ahpha;
                attackButton.color = newColor;
                
                float ahpha2 = opacityFadeout;
                Color newColor2 = jumpButton.color;
                newColor2.a = ahpha2;
                jumpButton.color = newColor2;
                
                float ahpha3 = opacityFadeout;
                Color newColor3 = kunaiButton.color;
                newColor3.a = ahpha3;
                kunaiButton.color = newColor3;
                
                float ahpha4 = opacityFadeout;
                Color newColor4 = specialButton.color;
                newColor4.a = ahpha4;
                specialButton.color = newColor4;

                //Desktop UI...
                if(desktopNinjaStarBG != null)
                if(opacityFadeout <= 0.4f)
                {
                    float ahpha5 = opacityFadeout;
                    Color newColor5 = desktopNinjaStarBG.color;
                    newColor5.a = ahpha5;
                    desktopNinjaStarBG.color = newColor5;

                    int ahpha6 = 0;
                    Color newColor6 = desktopNinjaStar.color;
                    newColor6.a = ahpha6;
                    desktopNinjaStar.color = newColor6;

                    float ahpha7 = opacityFadeout;
                    Color newColor7 = desktopSpecialAttackBG.color;
                    newColor7.a = ahpha7;
                    desktopSpecialAttackBG.color = newColor7;

                    int ahpha8 = 0;
                    Color newColor8 = desktopSpecialAttack.color;
                    newColor8.a = ahpha8;
                    desktopSpecialAttack.color = newColor8;
                }

                //Game UI...
                if(ImmunityEngine.buildForHD && (currentDevice == "iPad" || ImmunityEngine.debugiPad))
                {
                    float ahpha9 = opacityFadeout;
                    Color newColor9 = ipadFocusBar.color;
                    newColor9.a = ahpha9;
                    ipadFocusBar.color = newColor9;
            
                    float ahpha10 = opacityFadeout;
                    Color newColor10 = ipadHealthBar.color;
                    newColor10.a = ahpha10;
                    ipadHealthBar.color = newColor10;
            
                    float ahpha11 = opacityFadeout;
                    Color newColor11 = ipadHudImage.color;
                    newColor11.a = ahpha11;
                    ipadHudImage.color = newColor11;
            
                    float ahpha12 = opacityFadeout;
                    Color newColor12 = ipadLivesAndCoins.material.color;
                    newColor12.a = ahpha12;
                    ipadLivesAndCoins.material.color = newColor12;
            
                    float ahpha13 = opacityFadeout;
                    Color newColor13 = ipadLivesAndCoinsShadow.material.color;
                    newColor13.a = ahpha13;
                    ipadLivesAndCoinsShadow.material.color = newColor13;
                }
                else if (ImmunityEngine.buildForDesktops)
                {
                    float ahpha9 = opacityFadeout;
                    Color newColor9 = desktopFocusBar.color;
                    newColor9.a = ahpha9;
                    desktopFocusBar.color = newColor9;
            
                    float ahpha10 = opacityFadeout;
                    Color newColor10 = desktopHealthBar.color;
                    newColor10.a = ahpha10;
                    desktopHealthBar.color = newColor10;
            
                    float ahpha11 = opacityFadeout;
                    Color newColor11 = desktopHudImage.color;
                    newColor11.a = ahpha11;
                    desktopHudImage.color = newColor11;
            
                    float ahpha12 = opacityFadeout;
                    Color newColor12 = desktopLivesAndCoins.material.color;
                    newColor12.a = ahpha12;
                    desktopLivesAndCoins.material.color = newColor12;
            
                    float ahpha13 = opacityFadeout;
                    Color newColor13 = desktopLivesAndCoinsShadow.material.color;
                    newColor13.a = ahpha13;
                    desktopLivesAndCoinsShadow.material.color = newColor13;
                }
                else if (ImmunityEngine.buildForAndroid)
                {
                    float ahpha9 = opacityFadeout;
                    Color newColor9 = androidFocusBar.color;
                    newColor9.a = ahpha9;
                    androidFocusBar.color = newColor9;
            
                    float ahpha10 = opacityFadeout;
                    Color newColor10 = androidHealthBar.color;
                    newColor10.a = ahpha10;
                    androidHealthBar.color = newColor10;
            
                    float ahpha11 = opacityFadeout;
                    Color newColor11 = androidHudImage.color;
                    newColor11.a = ahpha11;
                    androidHudImage.color = newColor11;
                    
                    float ahpha12 = opacityFadeout;
                    Color newColor12 = androidJoystickRing.color;
                    newColor12.a = ahpha12;
                    androidJoystickRing.color = newColor12;
                    
                    float ahpha13 = opacityFadeout;
                    Color newColor13 = androidLivesAndCoins.material.color;
                    newColor13.a = ahpha13;
                    androidLivesAndCoins.material.color = newColor13;
                    
                    float ahpha14 = opacityFadeout;
                    Color newColor14 = androidLivesAndCoinsShadow.material.color;
                    newColor14.a = ahpha14;
                    androidLivesAndCoinsShadow.material.color = newColor14;
                }
                else
                {
                    float ahpha9 = opacityFadeout;
                    Color newColor9 = iphoneFocusBar.color;
                    newColor9.a = ahpha9;
                    iphoneFocusBar.color = newColor9;
            
                    float ahpha10 = opacityFadeout;
                    Color newColor10 = iphoneHealthBar.color;
                    newColor10.a = ahpha10;
                    iphoneHealthBar.color = newColor10;
            
                    float ahpha11 = opacityFadeout;
                    Color newColor11 = iphoneHudImage.color;
                    newColor11.a = ahpha11;
                    iphoneHudImage.color = newColor11;
            
                    float ahpha12 = opacityFadeout;
                    Color newColor12 = iphoneLivesAndCoins.material.color;
                    newColor12.a = ahpha12;
                    iphoneLivesAndCoins.material.color = newColor12;
            
                    float ahpha13 = opacityFadeout;
                    Color newColor13 = iphoneLivesAndCoinsShadow.material.color;
                    newColor13.a = ahpha13;
                    iphoneLivesAndCoinsShadow.material.color = newColor13;
                }
            }
    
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

            if(startFade && !readyForDialog && opacityFadeout < 1 && midFade)
            {
            debugText = "01C Starting Fade To Speech UI";
                
                opacityFadeout += opacitySpeed * Time.deltaTime;
                if(opacityFadeout <= 0.5f)
                {
                    float ahpha = opacityFadeout;
                    Color newColor = speechBackground.color;
                    newColor.a = ahpha;
                    speechBackground.color = newColor;

                    float ahpha2 = opacityFadeout;
                    Color newColor2 = speechPortrait.color;
                    newColor2.a = ahpha2;
                    speechPortrait.color = newColor2;
                }
                
                float ahpha3 = opacityFadeout;
                Color newColor3 = speechActorName.material.color;
                newColor3.a = ahpha3;
                speechActorName.material.color = newColor3;
                
                float ahpha4 = opacityFadeout;
                Color newColor4 = speechTextA.material.color;
                newColor4.a = ahpha4;
                speechTextA.material.color = newColor4;
                
                float ahpha5 = opacityFadeout;
                Color newColor5 = speechTextB.material.color;
                newColor5.a = ahpha5;
                speechTextB.material.color = newColor5;
                
                float ahpha6 = opacityFadeout;
                Color newColor6 = speechTextC.material.color;
                newColor6.a = ahpha6;
                speechTextC.material.color = newColor6;
            }
    
            if(midFade && opacityFadeout >= 1)
            {
                //Combat to speech bubble...
                float ahpha = 0.5f;
                Color newColor = speechBackground.color;
                newColor.a = ahpha;
                speechBackground.color = newColor;
                
                float ahpha2 = 0.5f;
                Color newColor2 = speechPortrait.color;
                newColor2.a = ahpha2;
                speechPortrait.color = newColor2;
                
                int ahpha3 = 1;
                Color newColor3 = speechActorName.material.color;
                newColor3.a = ahpha3;
                speechActorName.material.color = newColor3;
                
                int ahpha4 = 1;
                Color newColor4 = speechTextA.material.color;
                newColor4.a = ahpha4;
                speechTextA.material.color = newColor4;
                
                int ahpha5 = 1;
                Color newColor5 = speechTextB.material.color;
                newColor5.a = ahpha5;
                speechTextB.material.color = newColor5;
                
                int ahpha6 = 1;
                Color newColor6 = speechTextC.material.color;
                newColor6.a = ahpha6;
                speechTextC.material.color = newColor6;
                
                readyForDialog = true;
                readyForPlayer = false;
                startFade = false;
                midFade = false;
                blockSkip = false;
                
            }
        }
    
        if(!speechActive && !readyForPlayer && !changingScreen)
        {
            if(!startFade)
            {
                changingScreen = false;
                changeScreenMidFade = false;
                changeScreenDone = false;
                midFade = false;
                startFade = true;
                opacityFadeout = 0.5f;
                blockSkip = true;
            debugText = "03A Starting Fade Out From Speech UI";
            }
            
            if(startFade && !readyForPlayer && opacityFadeout > 0 && !midFade)
            {
            debugText = "03B Starting Fade Out From Speech UI";
                
                opacityFadeout -= 0.01f;
                
                float ahpha = opacityFadeout;
                Color newColor = speechBackground.color;
                newColor.a = ahpha;
                speechBackground.color = newColor;

                float ahpha2 = opacityFadeout;
                Color newColor2 = speechPortrait.color;
                newColor2.a = ahpha2;
                speechPortrait.color = newColor2;
                
                float ahpha3 = opacityFadeout;
                Color newColor3 = speechActorName.material.color;
                newColor3.a = ahpha3;
                speechActorName.material.color = newColor3;
                
                float ahpha4 = opacityFadeout;
                Color newColor4 = speechTextA.material.color;
                newColor4.a = ahpha4;
                speechTextA.material.color = newColor4;
                
                float ahpha5 = opacityFadeout;
                Color newColor5 = speechTextB.material.color;
                newColor5.a = ahpha5;
                speechTextB.material.color = newColor5;
                
                float ahpha6 = opacityFadeout;
                Color newColor6 = speechTextC.material.color;
                newColor6.a = ahpha6;
                speechTextC.material.color = newColor6;
            }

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

            if(startFade && !readyForPlayer && opacityFadeout < 1 && midFade && endFlag)
            {
            debugText = "03D Fading In Controls UI";
                opacityFadeout += 0.01f;

                if(opacityFadeout <= 0.35f)
                {
                    float ahpha = opacityFadeout;
                    Color newColor = attackButton.color;
                    newColor.a = ahpha;
                    attackButton.color = newColor;
                    
                    float ahpha2 = opacityFadeout;
                    Color newColor2 = jumpButton.color;
                    newColor2.a = ahpha2;
                    jumpButton.color = newColor2;
                    
                    float ahpha3 = opacityFadeout;
                    Color newColor3 = kunaiButton.color;
                    newColor3.a = ahpha3;
                    kunaiButton.color = newColor3;

                    float ahpha4 = opacityFadeout;
                    Color newColor4 = specialButton.color;
                    newColor4.a = ahpha4;
                    specialButton.color = newColor4;
                }
                if(opacityFadeout <= 0.5f)
                {
                    if(desktopNinjaStarBG != null)
                    if(opacityFadeout <= 0.4f)
                    {
                        float ahpha5 = opacityFadeout;
                        Color newColor5 = desktopNinjaStarBG.color;
                        newColor5.a = ahpha5;
                        desktopNinjaStarBG.color = newColor5;

                        int ahpha6 = 0;
                        Color newColor6 = desktopNinjaStar.color;
                        newColor6.a = ahpha6;
                        desktopNinjaStar.color = newColor6;

                        float ahpha7 = opacityFadeout;
                        Color newColor7 = desktopSpecialAttackBG.color;
                        newColor7.a = ahpha7;
                        desktopSpecialAttackBG.color = newColor7;

                        int ahpha8 = 0;
                        Color newColor8 = desktopSpecialAttack.color;
                        newColor8.a = ahpha8;
                        desktopSpecialAttack.color = newColor8;
                    }
                    
                    if(ImmunityEngine.buildForHD && (currentDevice == "iPad" || ImmunityEngine.debugiPad))
                    {
                        float ahpha9 = opacityFadeout;
                        Color newColor9 = ipadFocusBar.color;
                        newColor9.a = ahpha9;
                        ipadFocusBar.color = newColor9;
                        
                        float ahpha10 = opacityFadeout;
                        Color newColor10 = ipadHealthBar.color;
                        newColor10.a = ahpha10;
                        ipadHealthBar.color = newColor10;
                        
                        float ahpha11 = opacityFadeout;
                        Color newColor11 = ipadHudImage.color;
                        newColor11.a = ahpha11;
                        ipadHudImage.color = newColor11;
                    }
                    else if (ImmunityEngine.buildForDesktops)
                    {
                        float ahpha9 = opacityFadeout;
                        Color newColor9 = desktopFocusBar.color;
                        newColor9.a = ahpha9;
                        desktopFocusBar.color = newColor9;
                        
                        float ahpha10 = opacityFadeout;
                        Color newColor10 = desktopHealthBar.color;
                        newColor10.a = ahpha10;
                        desktopHealthBar.color = newColor10;
                        
                        float ahpha11 = opacityFadeout;
                        Color newColor11 = desktopHudImage.color;
                        newColor11.a = ahpha11;
                        desktopHudImage.color = newColor11;
                    }
                    else if (ImmunityEngine.buildForAndroid)
                    {
                        float ahpha9 = opacityFadeout;
                        Color newColor9 = androidFocusBar.color;
                        newColor9.a = ahpha9;
                        androidFocusBar.color = newColor9;
                        
                        float ahpha10 = opacityFadeout;
                        Color newColor10 = androidHealthBar.color;
                        newColor10.a = ahpha10;
                        androidHealthBar.color = newColor10;
                        
                        float ahpha11 = opacityFadeout;
                        Color newColor11 = androidHudImage.color;
                        newColor11.a = ahpha11;
                        androidHudImage.color = newColor11;
                        Color newColor12 = androidJoystickRing.color;
                        newColor12.a = opacityFadeout;
                        androidJoystickRing.color = newColor12;
                    }
                    else
                    {
                        float ahpha9 = opacityFadeout;
                        Color newColor9 = iphoneFocusBar.color;
                        newColor9.a = ahpha9;
                        iphoneFocusBar.color = newColor9;
                        
                        float ahpha10 = opacityFadeout;
                        Color newColor10 = iphoneHealthBar.color;
                        newColor10.a = ahpha10;
                        iphoneHealthBar.color = newColor10;
                        
                        float ahpha11 = opacityFadeout;
                        Color newColor11 = iphoneHudImage.color;
                        newColor11.a = ahpha11;
                        iphoneHudImage.color = newColor11;
                    }
                }
        
                if(opacityFadeout >= 0.5f && opacityFadeout < 1f)
                    opacityFadeout = 1f;
                
                if(ImmunityEngine.buildForHD && (currentDevice == "iPad" || ImmunityEngine.debugiPad))
                {
                    float ahpha = opacityFadeout;
                    Color newColor = ipadLivesAndCoins.material.color;
                    newColor.a = ahpha;
                    ipadLivesAndCoins.material.color = newColor;
                    
                    float ahpha2 = opacityFadeout;
                    Color newColor2 = ipadLivesAndCoinsShadow.material.color;
                    newColor2.a = ahpha2;
                    ipadLivesAndCoinsShadow.material.color = newColor2;
                }
                else if (ImmunityEngine.buildForDesktops)
                {
                    float ahpha = opacityFadeout;
                    Color newColor = desktopLivesAndCoins.material.color;
                    newColor.a = ahpha;
                    desktopLivesAndCoins.material.color = newColor;
                    
                    float ahpha2 = opacityFadeout;
                    Color newColor2 = desktopLivesAndCoinsShadow.material.color;
                    newColor2.a = ahpha2;
                    desktopLivesAndCoinsShadow.material.color = newColor2;
                }
                else if (ImmunityEngine.buildForAndroid)
                {
                    float ahpha = opacityFadeout;
                    Color newColor = androidLivesAndCoins.material.color;
                    newColor.a = ahpha;
                    androidLivesAndCoins.material.color = newColor;
                    
                    float ahpha2 = opacityFadeout;
                    Color newColor2 = androidLivesAndCoinsShadow.material.color;
                    newColor2.a = ahpha2;
                    androidLivesAndCoinsShadow.material.color = newColor2;
                }
                else
                {
                    float ahpha = opacityFadeout;
                    Color newColor = iphoneLivesAndCoins.material.color;
                    newColor.a = ahpha;
                    iphoneLivesAndCoins.material.color = newColor;
                    
                    float ahpha2 = opacityFadeout;
                    Color newColor2 = iphoneLivesAndCoinsShadow.material.color;
                    newColor2.a = ahpha2;
                    iphoneLivesAndCoinsShadow.material.color = newColor2;
                }
            }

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
        
        if(changingScreen && !changeScreenMidFade)
        {
            readyForDialog = false;
            
            float ahpha = speechPortrait.pixelInset.x - (Time.deltaTime * motionSpeed);
            Rect newPixelInset = speechPortrait.pixelInset;
            newPixelInset.x = ahpha;
            speechPortrait.pixelInset = newPixelInset;
            
            float ahpha2 = speechPortrait.color.a - (0.5f * Time.deltaTime);
            Color newColor = speechPortrait.color;
            newColor.a = ahpha2;
            speechPortrait.color = newColor;
        
            float ahpha3 = speechActorName.material.color.a - (opacitySpeed*Time.deltaTime);
            Color newColor2 = speechActorName.material.color;
            newColor2.a = ahpha3;
            speechActorName.material.color = newColor2;
            
            float ahpha4 = speechTextA.material.color.a - (opacitySpeed*Time.deltaTime);
            Color newColor3 = speechTextA.material.color;
            newColor3.a = ahpha4;
            speechTextA.material.color = newColor3;
            
            float ahpha5 = speechTextB.material.color.a - (opacitySpeed*Time.deltaTime);
            Color newColor4 = speechTextB.material.color;
            newColor4.a = ahpha5;
            speechTextB.material.color = newColor4;
            
            float ahpha6 = speechTextC.material.color.a - (opacitySpeed*Time.deltaTime);
            Color newColor5 = speechTextC.material.color;
            newColor5.a = ahpha6;
            speechTextC.material.color = newColor5;

        debugText = "02A Transition Fading Out";
        }

        if(changingScreen && !changeScreenMidFade)
        if(speechTextA.material.color.a <= 0)
        if(speechPortrait.color.a <= 0)
        {
            portraitFlag = false;
            
            int ahpha = 0;
            Color newColor = speechPortrait.color;
            newColor.a = ahpha;
            speechPortrait.color = newColor;
        
            StartCoroutine_Auto(changeScreenMidFadeDelay(portraitChangeBreak));
        debugText = "02B Transition MidPoint";
        }
            
        if(changingScreen && changeScreenMidFade)
        if(speechTextA.material.color.a <= 1 && portraitFlag)
        {
            float ahpha = speechPortrait.pixelInset.x + (Time.deltaTime * motionSpeed);
            Rect newPixelInset = speechPortrait.pixelInset;
            newPixelInset.x = ahpha;
            speechPortrait.pixelInset = newPixelInset;

        debugText = "02C Transition Fading In";
        
            if(speechPortrait.pixelInset.x >= originalXposition)
            {
                int ahpha2 = originalXposition;
                Rect newPixelInset2 = speechPortrait.pixelInset;
                newPixelInset2.x = ahpha2;
                speechPortrait.pixelInset = newPixelInset2;
            }
            
            float ahpha3 = speechPortrait.color.a + (opacitySpeed*Time.deltaTime);
            Color newColor = speechPortrait.color;
            newColor.a = ahpha3;
            speechPortrait.color = newColor;
            
            if(speechPortrait.color.a >= 0.5f)
            {
                float ahpha4 = 0.5f;
                Color cappedColor = speechPortrait.color;
                cappedColor.a = ahpha4;
                speechPortrait.color = cappedColor;
            }
        
            float ahpha5 = speechActorName.material.color.a + (opacitySpeed*Time.deltaTime);
            Color newColor2 = speechActorName.material.color;
            newColor2.a = ahpha5;
            speechActorName.material.color = newColor2;
            
            float ahpha6 = speechTextA.material.color.a + (opacitySpeed*Time.deltaTime);
            Color newColor3 = speechTextA.material.color;
            newColor3.a = ahpha6;
            speechTextA.material.color = newColor3;
            
            float ahpha7 = speechTextB.material.color.a + (opacitySpeed*Time.deltaTime);
            Color newColor4 = speechTextB.material.color;
            newColor4.a = ahpha7;
            speechTextB.material.color = newColor4;
            
            float ahpha8 = speechTextC.material.color.a + (opacitySpeed*Time.deltaTime);
            Color newColor5 = speechTextC.material.color;
            newColor5.a = ahpha8;
            speechTextC.material.color = newColor5;
        }
        
        if(changingScreen && changeScreenMidFade)
        if(speechTextA.material.color.a >= 1)
        {
            int ahpha = 1;
            Color newColor2 = speechActorName.material.color;
            newColor2.a = ahpha;
            speechActorName.material.color = newColor2;
            
            int ahpha2 = 1;
            Color newColor3 = speechTextA.material.color;
            newColor3.a = ahpha2;
            speechTextA.material.color = newColor3;
            
            int ahpha3 = 1;
            Color newColor4 = speechTextB.material.color;
            newColor4.a = ahpha3;
            speechTextB.material.color = newColor4;
            
            int ahpha4 = 1;
            Color newColor5 = speechTextC.material.color;
            newColor5.a = ahpha4;
            speechTextC.material.color = newColor5;
            
            opacityFadeout = 0.5f;
        debugText = "02D Transition Done";
            changingScreen = false;
            changeScreenMidFade = false;
            readyForDialog = true;
            canSkipDialog = false;
        }
        
        //Skip Dialog
        if(!speechActive && skipDialogButton.color.a > 0 || !canSkipDialog && skipDialogButton.color.a > 0)
        {
            float ahpha = skipDialogButton.color.a - Time.deltaTime*0.5f;
            Color newColor = skipDialogButton.color;
            newColor.a = ahpha;
            skipDialogButton.color = newColor;
        }
        
        if(skipDialogRolloverCooldown > 0)
        {
            skipDialogRolloverCooldown -= Time.deltaTime;
            skipDialogButton.texture = skipDialogRolloverTexture;
        }
        
        if(skipDialogButton.color.a > 0 && skipDialogRolloverCooldown <= 0)
            skipDialogButton.texture = skipDialogStandardTexture;
    }
    
    public virtual void  setControlsUIOpacity ( float theValue  ){
        float ahpha = theValue;
        Color newColor = attackButton.color;
        newColor.a = ahpha;
        attackButton.color = newColor;
        
        float ahpha2 = theValue;
        Color newColor2 = jumpButton.color;
        newColor2.a = ahpha2;
        jumpButton.color = newColor2;
        
        float ahpha3 = theValue;
        Color newColor3 = kunaiButton.color;
        newColor3.a = ahpha3;
        kunaiButton.color = newColor3;

        float ahpha4 = theValue;
        Color newColor4 = specialButton.color;
        newColor4.a = ahpha4;
        specialButton.color = newColor4;

        if(ImmunityEngine.buildForHD && (currentDevice == "iPad" || ImmunityEngine.debugiPad))
        {
            float ahpha5 = theValue;
            Color newColor5 = ipadFocusBar.color;
            newColor5.a = ahpha5;
            ipadFocusBar.color = newColor5;
            
            float ahpha6 = theValue;
            Color newColor6 = ipadHealthBar.color;
            newColor6.a = ahpha6;
            ipadHealthBar.color = newColor6;
            
            float ahpha7 = theValue;
            Color newColor7 = ipadHudImage.color;
            newColor7.a = ahpha7;
            ipadHudImage.color = newColor7;
            
            float ahpha8 = theValue;
            Color newColor8 = ipadLivesAndCoins.material.color;
            newColor8.a = ahpha8;
            ipadLivesAndCoins.material.color = newColor8;
            
            float ahpha9 = theValue;
            Color newColor9 = ipadLivesAndCoinsShadow.material.color;
            newColor9.a = ahpha9;
            ipadLivesAndCoinsShadow.material.color = newColor9;
        }
        else if (!ImmunityEngine.buildForDesktops && !ImmunityEngine.buildForAndroid)
        {
            float ahpha5 = theValue;
            Color newColor5 = iphoneFocusBar.color;
            newColor5.a = ahpha5;
            iphoneFocusBar.color = newColor5;
            
            float ahpha6 = theValue;
            Color newColor6 = iphoneHealthBar.color;
            newColor6.a = ahpha6;
            iphoneHealthBar.color = newColor6;
            
            float ahpha7 = theValue;
            Color newColor7 = iphoneHudImage.color;
            newColor7.a = ahpha7;
            iphoneHudImage.color = newColor7;
            
            float ahpha8 = theValue;
            Color newColor8 = iphoneLivesAndCoins.material.color;
            newColor8.a = ahpha8;
            iphoneLivesAndCoins.material.color = newColor8;
            
            float ahpha9 = theValue;
            Color newColor9 = iphoneLivesAndCoinsShadow.material.color;
            newColor9.a = ahpha9;
            iphoneLivesAndCoinsShadow.material.color = newColor9;
        }
    }
    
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
    
    public virtual void skipRollover ()
    {
        skipDialogRolloverCooldown = 1;
    }
    
    public virtual void CanSkip ( bool theToggle  ){
        canSkipDialog = theToggle;
    }
    
    public virtual IEnumerator changeScreenMidFadeDelay ( float delay  ){
        yield return StartCoroutine(changeScreenMidFadeDelay2(delay));
    }
    
    public virtual IEnumerator changeScreenMidFadeDelay2 ( float delay  ){
        yield return new WaitForSeconds(delay);
        changeScreenMidFade = true;
    }
}
