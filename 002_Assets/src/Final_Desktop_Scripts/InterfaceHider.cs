/*
 * Controls which touch buttons are shown and, optionally, forces each device layout's HUD to be
 * visible, using show flags that other scripts set on it. On the first Update it finds the
 * UI_Controller, Controls and HandlerButton objects by name and copies the controller's button and
 * HUD references into its own fields. From then on, every LateUpdate reapplies the flags: each
 * button's GameObject is switched on or off, the kunai block in Controls follows showKunai, and
 * the handler button's alpha shows whether jump, attack or special is visible. When forceShowUI is
 * set it also re-enables and re-tints every HUD set that exists, each frame.
 */
using UnityEngine;

[System.Serializable]
public class InterfaceHider : MonoBehaviour
{
	//	NOTE: This script should only be used on a gameobject called "Interface Hider"
	//	It is spawned from the level load screen and will only be destroyed on completion of the level load
	
	UI_Controller 		ui;
	/// <summary>
	/// Its kunaiBlock is rewritten every frame from showKunai while a kunai button exists.
	/// </summary>
	Controls 			theControls;
	
	//	Just declaring all the reference vars here
	GUITexture 			attackButton;
	GUITexture			jumpButton;
	GUITexture			kunaiButton;
	GUITexture			specialButton;
	GUITexture			controls;
	GUITexture 			HandlerButton;
	GUITexture			ipadFocusBar;
	GUITexture 			ipadHealthBar;
	GUITexture 			ipadHudImage;
	GUITexture 			ipadJoystickRing;
	GUIText 			ipadLivesAndCoins;
	GUIText 			ipadLivesAndCoinsShadow;
	GUITexture 			retinaFocusBar;
	GUITexture 			retinaHealthBar;
	GUITexture 			retinaHudImage;
	GUITexture 			retinaJoystickRing;
	GUIText 			retinaLivesAndCoins;
	GUIText 			retinaLivesAndCoinsShadow;
	
	GUITexture 			desktopFocusBar;
	GUITexture 			desktopHealthBar;
	GUITexture 			desktopHudImage;
	GUITexture 			desktopJoystickRing;
	GUIText 			desktopLivesAndCoins;
	GUIText 			desktopLivesAndCoinsShadow;
	
	GUITexture 			iphoneFocusBar;
	GUITexture 			iphoneHealthBar;
	GUITexture 			iphoneHudImage;
	GUIText 			iphoneLivesAndCoins;
	GUIText 			iphoneLivesAndCoinsShadow;
	
	GUITexture 			desktopNinjaStarBG;
	GUITexture 			desktopNinjaStar;
	GUITexture			desktopSpecialAttackBG;
	GUITexture 			desktopSpecialAttack;

	/// <summary>
	/// Set before SetReferences runs; since LateUpdate follows Update in the same frame, the
	/// references are ready on the first LateUpdate pass.
	/// </summary>
	bool 				setReferences;
	
	/// <summary>
	/// The show flags are reapplied every LateUpdate, so a button another script switches on in
	/// Update is switched back off in the same frame while its flag is false.
	/// </summary>
	public bool			showJump;
	public bool 		showAttack;
	public bool 		showKunai;
	public bool			showSpecial;
	public bool 		forceShowUI;

	void Start ()
	{
	}

	void Update ()
	{
		if(setReferences == false)
		{
			setReferences = true;
			this.SetReferences();
		}
	}
	
	void LateUpdate()
	{
		if(setReferences == true)
		{
			this.TriggerControls();
			
			if(forceShowUI == true)
			{
				this.ForceShowUI();
			}
		}
	}
	
	/// <summary>
	/// Objects named "The UI", "Controls" and "HandlerButton" must exist on the first Update,
	/// because GameObject.Find returns null otherwise and the chained GetComponent call throws.
	/// Runs once, so UI objects replaced after this frame are not picked up.
	/// </summary>
	void SetReferences ()
	{
		ui = (UI_Controller)GameObject.Find("The UI").GetComponent(typeof(UI_Controller));
		theControls = (Controls)GameObject.Find("Controls").GetComponent(typeof(Controls));
	
		HandlerButton = (GUITexture)GameObject.Find("HandlerButton").GetComponent(typeof(GUITexture));
	
		attackButton = ui.attackButton;
		jumpButton = ui.jumpButton;
		kunaiButton = ui.kunaiButton;
		specialButton = ui.specialButton;
		controls = ui.controls;
	
		ipadFocusBar = ui.ipadFocusBar;
		ipadHealthBar = ui.ipadHealthBar;
		ipadHudImage = ui.ipadHudImage;
		ipadJoystickRing = ui.ipadJoystickRing;
		ipadLivesAndCoins = ui.ipadLivesAndCoins;
		ipadLivesAndCoinsShadow = ui.ipadLivesAndCoinsShadow;
		
		retinaFocusBar = ui.retinaFocusBar;
		retinaHealthBar = ui.retinaHealthBar;
		retinaHudImage = ui.retinaHudImage;
		retinaJoystickRing = ui.retinaJoystickRing;
		retinaLivesAndCoins = ui.retinaLivesAndCoins;
		retinaLivesAndCoinsShadow = ui.retinaLivesAndCoinsShadow;
		
		desktopFocusBar = ui.desktopFocusBar;
		desktopHealthBar = ui.desktopHealthBar;
		desktopHudImage = ui.desktopHudImage;
		desktopJoystickRing = ui.desktopJoystickRing;
		desktopLivesAndCoins = ui.desktopLivesAndCoins;
		desktopLivesAndCoinsShadow = ui.desktopLivesAndCoinsShadow;
		
		iphoneFocusBar = ui.iphoneFocusBar;
		iphoneHealthBar = ui.iphoneHealthBar;
		iphoneHudImage = ui.iphoneHudImage;
		iphoneLivesAndCoins =  ui.iphoneLivesAndCoins;
		iphoneLivesAndCoinsShadow = ui.iphoneLivesAndCoinsShadow;
		
		desktopNinjaStarBG = ui.desktopNinjaStarBG;
		desktopNinjaStar = ui.desktopNinjaStar;
		desktopSpecialAttackBG = ui.desktopSpecialAttackBG;
		desktopSpecialAttack = ui.desktopSpecialAttack;
	}
	
	/// <summary>
	/// Null buttons are skipped, so a layout lacking one of them is tolerated.
	/// </summary>
	void TriggerControls ()
	{
		if(jumpButton != null)
			jumpButton.gameObject.active = showJump;
		if(attackButton != null)
			attackButton.gameObject.active = showAttack;
		if(kunaiButton != null)
		{
			// kunaiBlock is always the inverse of showKunai, and it is written only when a kunai
			// button exists.
			kunaiButton.gameObject.active = showKunai;
			
			//	Handles the weirdness when dealing with kunai buttons (sometimes showing, not showing)
			if(showKunai == true)
				theControls.kunaiBlock = false;
			else
				theControls.kunaiBlock = true;
		}
		if(specialButton != null)
			specialButton.gameObject.active = showSpecial;
		
		
		// A missing button counts as hidden, and kunai is not part of this test. Example: showJump
		// and showAttack false with no special button give alpha 0; any one of the three showing
		// gives 0.15. HandlerButton is used without a null check, so it must have been found.
		if((jumpButton == null || jumpButton.gameObject.active == false) && (attackButton == null || attackButton.gameObject.active == false) && (specialButton == null || specialButton.gameObject.active == false))
		{
			Color tempColor = HandlerButton.color;
			tempColor.a = 0;
			HandlerButton.color = tempColor;
		}
		else
		{
			Color tempColor = HandlerButton.color;
			tempColor.a = 0.15f;
			HandlerButton.color = tempColor;
		}
	}
	
	/// <summary>
	/// Treats four HUD sets alike: bars and HUD image at half alpha, lives-and-coins text and
	/// shadow at full alpha through their materials, and every element enabled. Because it runs
	/// every LateUpdate while forceShowUI is set, it overrides fades or disables applied in Update.
	/// </summary>
	void ForceShowUI ()
	{
		// Only the HUD image and focus bar are checked; the health bar and both texts of the same
		// set are used unchecked, so they must be assigned whenever these two are.
		if(ui.iphoneHudImage != null && ui.iphoneFocusBar != null)
		{
			Color tempColor = ui.iphoneFocusBar.color;
			tempColor.a = 0.5f;
			ui.iphoneFocusBar.color = tempColor;
			tempColor = ui.iphoneHealthBar.color;
			tempColor.a = 0.5f;
			ui.iphoneHealthBar.color = tempColor;
			tempColor = ui.iphoneHudImage.color;
			tempColor.a = 0.5f;
			ui.iphoneHudImage.color = tempColor;
			
			tempColor = ui.iphoneLivesAndCoins.material.color;
			tempColor.a = 1;
			ui.iphoneLivesAndCoins.material.color = tempColor;
			tempColor = ui.iphoneLivesAndCoinsShadow.material.color;
			tempColor.a = 1;
			ui.iphoneLivesAndCoinsShadow.material.color = tempColor;
			
			ui.iphoneFocusBar.enabled = true;
			ui.iphoneHealthBar.enabled = true;
			ui.iphoneHudImage.enabled = true;
		
			ui.iphoneLivesAndCoins.enabled = true;
			ui.iphoneLivesAndCoinsShadow.enabled = true;
		}
		
		if(ui.retinaHudImage != null && ui.retinaFocusBar != null)
		{
			Color tempColor = ui.retinaFocusBar.color;
			tempColor.a = 0.5f;
			ui.retinaFocusBar.color = tempColor;
			tempColor = ui.retinaHealthBar.color;
			tempColor.a = 0.5f;
			ui.retinaHealthBar.color = tempColor;
			tempColor = ui.retinaHudImage.color;
			tempColor.a = 0.5f;
			ui.retinaHudImage.color = tempColor;
			
			tempColor = ui.retinaLivesAndCoins.material.color;
			tempColor.a = 1;
			ui.retinaLivesAndCoins.material.color = tempColor;
			tempColor = ui.retinaLivesAndCoinsShadow.material.color;
			tempColor.a = 1;
			ui.retinaLivesAndCoinsShadow.material.color = tempColor;
			
			ui.retinaFocusBar.enabled = true;
			ui.retinaHealthBar.enabled = true;
			ui.retinaHudImage.enabled = true;
			
			ui.retinaLivesAndCoins.enabled = true;
			ui.retinaLivesAndCoinsShadow.enabled = true;
		}
		
		if(ui.ipadHudImage != null && ui.ipadFocusBar != null)
		{
			Color tempColor = ui.ipadFocusBar.color;
			tempColor.a = 0.5f;
			ui.ipadFocusBar.color = tempColor;
			tempColor = ui.ipadHealthBar.color;
			tempColor.a = 0.5f;
			ui.ipadHealthBar.color = tempColor;
			tempColor = ui.ipadHudImage.color;
			tempColor.a = 0.5f;
			ui.ipadHudImage.color = tempColor;
			
			tempColor = ui.ipadLivesAndCoins.material.color;
			tempColor.a = 1;
			ui.ipadLivesAndCoins.material.color = tempColor;
			tempColor = ui.ipadLivesAndCoinsShadow.material.color;
			tempColor.a = 1;
			ui.ipadLivesAndCoinsShadow.material.color = tempColor;

			ui.ipadFocusBar.enabled = true;
			ui.ipadHealthBar.enabled = true;
			ui.ipadHudImage.enabled = true;
			
			ui.ipadLivesAndCoins.enabled = true;
			ui.ipadLivesAndCoinsShadow.enabled = true;
		}
		
		if(ui.desktopHudImage != null && ui.desktopFocusBar != null)
		{
			Color tempColor = ui.desktopFocusBar.color;
			tempColor.a = 0.5f;
			ui.desktopFocusBar.color = tempColor;
			tempColor = ui.desktopHealthBar.color;
			tempColor.a = 0.5f;
			ui.desktopHealthBar.color = tempColor;
			tempColor = ui.desktopHudImage.color;
			tempColor.a = 0.5f;
			ui.desktopHudImage.color = tempColor;
			
			tempColor = ui.desktopLivesAndCoins.material.color;
			tempColor.a = 1;
			ui.desktopLivesAndCoins.material.color = tempColor;
			tempColor = ui.desktopLivesAndCoinsShadow.material.color;
			tempColor.a = 1;
			ui.desktopLivesAndCoinsShadow.material.color = tempColor;
		
			ui.desktopFocusBar.enabled = true;
			ui.desktopHealthBar.enabled = true;
			ui.desktopHudImage.enabled = true;
			
			ui.desktopLivesAndCoins.enabled = true;
			ui.desktopLivesAndCoinsShadow.enabled = true;
		}
	}
}
