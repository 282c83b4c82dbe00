/*
 * Controls the HUD in a training scene through the UI_Controller on "The UI". Start finds that
 * controller. The first Update copies its HUD references into local fields. Every LateUpdate then
 * sets the four action buttons active or inactive from the show flags and, if forceShowUI is set,
 * makes the HUD of each device variant visible. Because LateUpdate runs after every Update, the
 * states it writes are the last ones set in each frame.
 */
using System;
using UnityEngine;

[Serializable]
public class InterfaceHider_training : MonoBehaviour {
	/// <summary>
	/// Requires an object named "The UI" that carries a UI_Controller. SetReferences copies fields
	/// from it once, while ForceShowUI reads through it every frame.
	/// </summary>
	private UI_Controller ui;
	private GUITexture attackButton;
	private GUITexture jumpButton;
	private GUITexture kunaiButton;
	private GUITexture specialButton;
	private GUITexture controls;
	private GUITexture ipadFocusBar;
	private GUITexture ipadHealthBar;
	private GUITexture ipadHudImage;
	private GUITexture ipadJoystickRing;
	private GUIText ipadLivesAndCoins;
	private GUIText ipadLivesAndCoinsShadow;
	private GUITexture retinaFocusBar;
	private GUITexture retinaHealthBar;
	private GUITexture retinaHudImage;
	private GUITexture retinaJoystickRing;
	private GUIText retinaLivesAndCoins;
	private GUIText retinaLivesAndCoinsShadow;
	private GUITexture desktopFocusBar;
	private GUITexture desktopHealthBar;
	private GUITexture desktopHudImage;
	private GUITexture desktopJoystickRing;
	private GUIText desktopLivesAndCoins;
	private GUIText desktopLivesAndCoinsShadow;
	private GUITexture iphoneFocusBar;
	private GUITexture iphoneHealthBar;
	private GUITexture iphoneHudImage;
	private GUIText iphoneLivesAndCoins;
	private GUIText iphoneLivesAndCoinsShadow;
	private GUITexture desktopNinjaStarBG;
	private GUITexture desktopNinjaStar;
	private GUITexture desktopSpecialAttackBG;
	private GUITexture desktopSpecialAttack;
	/// <summary>
	/// One-shot guard, so the copy in SetReferences happens only on the first Update.
	/// </summary>
	private bool setReferences = false;
	/// <summary>
	/// These four flags are read every LateUpdate, so changing one at runtime takes effect on that
	/// same frame.
	/// </summary>
	public bool showJump = false;
	public bool showAttack = false;
	public bool showKunai = false;
	public bool showSpecial = false;
	public bool forceShowUI = false;
	
	public void Start() {
		ui = (UI_Controller)GameObject.Find("The UI").GetComponent(typeof(UI_Controller));
	}

	public void Update() {
		// The copy happens in Update, not Start, so all Start calls in the scene have already run
		// and anything UI_Controller assigned in them is in place.
		if (!setReferences) {
			setReferences = true;
			SetReferences();
		}
	}

	/// <summary>
	/// This runs after every Update in the frame, including the first one that fills the button
	/// references, so the buttons are already set when TriggerControls first runs.
	/// </summary>
	public void LateUpdate() {
		TriggerControls();
		
		if (forceShowUI)
			ForceShowUI();
	}

	/// <summary>
	/// The references are copied once. If UI_Controller later swaps one of these objects,
	/// TriggerControls keeps using the old one, unlike ForceShowUI, which always reads the current
	/// value from ui.
	/// </summary>
	public void SetReferences() {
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
		iphoneLivesAndCoins = ui.iphoneLivesAndCoins;
		iphoneLivesAndCoinsShadow = ui.iphoneLivesAndCoinsShadow;
		desktopNinjaStarBG = ui.desktopNinjaStarBG;
		desktopNinjaStar = ui.desktopNinjaStar;
		desktopSpecialAttackBG = ui.desktopSpecialAttackBG;
		desktopSpecialAttack = ui.desktopSpecialAttack;
	}

	/// <summary>
	/// Each button that exists has its whole GameObject switched on or off to match its flag. A
	/// null button is skipped.
	/// </summary>
	public void TriggerControls() {
		if (jumpButton != null)
			jumpButton.gameObject.active = showJump;
		
		if (attackButton != null)
			attackButton.gameObject.active = showAttack;
		
		if (kunaiButton != null)
			kunaiButton.gameObject.active = showKunai;
		
		if (specialButton != null)
			specialButton.gameObject.active = showSpecial;
	}

	/// <summary>
	/// Repeats the same steps for the iPhone, retina, iPad and desktop HUD variants. A variant is
	/// handled only when both its hud image and its focus bar exist. Since this runs every
	/// LateUpdate while forceShowUI is set, it reasserts visibility each frame over any fading or
	/// disabling done elsewhere in Update.
	/// </summary>
	public void ForceShowUI() {
		if (ui.iphoneHudImage != null && ui.iphoneFocusBar != null) {
			Color focusColor = ui.iphoneFocusBar.color;
			// The bar and hud images are set to half opacity (alpha 0.5), while the two
			// lives-and-coins texts are set fully opaque through their material colour.
			focusColor.a = 0.5f;
			ui.iphoneFocusBar.color = focusColor;
			Color healthColor = ui.iphoneHealthBar.color;
			healthColor.a = 0.5f;
			ui.iphoneHealthBar.color = healthColor;
			Color hudColor = ui.iphoneHudImage.color;
			hudColor.a = 0.5f;
			ui.iphoneHudImage.color = hudColor;
			Color textColor = ui.iphoneLivesAndCoins.material.color;
			textColor.a = 1;
			ui.iphoneLivesAndCoins.material.color = textColor;
			Color shadowColor = ui.iphoneLivesAndCoinsShadow.material.color;
			shadowColor.a = 1;
			ui.iphoneLivesAndCoinsShadow.material.color = shadowColor;
			// Enabling the components matters as well as alpha, because a disabled GUITexture or
			// GUIText does not draw whatever its colour.
			ui.iphoneFocusBar.enabled = true;
			ui.iphoneHealthBar.enabled = true;
			ui.iphoneHudImage.enabled = true;
			ui.iphoneLivesAndCoins.enabled = true;
			ui.iphoneLivesAndCoinsShadow.enabled = true;
		}

		if (ui.retinaHudImage != null && ui.retinaFocusBar != null) {
			Color focusColor = ui.retinaFocusBar.color;
			focusColor.a = 0.5f;
			ui.retinaFocusBar.color = focusColor;
			Color healthColor = ui.retinaHealthBar.color;
			healthColor.a = 0.5f;
			ui.retinaHealthBar.color = healthColor;
			Color hudColor = ui.retinaHudImage.color;
			hudColor.a = 0.5f;
			ui.retinaHudImage.color = hudColor;
			Color textColor = ui.retinaLivesAndCoins.material.color;
			textColor.a = 1;
			ui.retinaLivesAndCoins.material.color = textColor;
			Color shadowColor = ui.retinaLivesAndCoinsShadow.material.color;
			shadowColor.a = 1;
			ui.retinaLivesAndCoinsShadow.material.color = shadowColor;
			ui.retinaFocusBar.enabled = true;
			ui.retinaHealthBar.enabled = true;
			ui.retinaHudImage.enabled = true;
			ui.retinaLivesAndCoins.enabled = true;
			ui.retinaLivesAndCoinsShadow.enabled = true;
		}

		if (ui.ipadHudImage != null && ui.ipadFocusBar != null) {
			Color focusColor = ui.ipadFocusBar.color;
			focusColor.a = 0.5f;
			ui.ipadFocusBar.color = focusColor;
			Color healthColor = ui.ipadHealthBar.color;
			healthColor.a = 0.5f;
			ui.ipadHealthBar.color = healthColor;
			Color hudColor = ui.ipadHudImage.color;
			hudColor.a = 0.5f;
			ui.ipadHudImage.color = hudColor;
			Color textColor = ui.ipadLivesAndCoins.material.color;
			textColor.a = 1;
			ui.ipadLivesAndCoins.material.color = textColor;
			Color shadowColor = ui.ipadLivesAndCoinsShadow.material.color;
			shadowColor.a = 1;
			ui.ipadLivesAndCoinsShadow.material.color = shadowColor;
			ui.ipadFocusBar.enabled = true;
			ui.ipadHealthBar.enabled = true;
			ui.ipadHudImage.enabled = true;
			ui.ipadLivesAndCoins.enabled = true;
			ui.ipadLivesAndCoinsShadow.enabled = true;
		}

		if (ui.desktopHudImage != null && ui.desktopFocusBar != null) {
			Color focusColor = ui.desktopFocusBar.color;
			focusColor.a = 0.5f;
			ui.desktopFocusBar.color = focusColor;
			Color healthColor = ui.desktopHealthBar.color;
			healthColor.a = 0.5f;
			ui.desktopHealthBar.color = healthColor;
			Color hudColor = ui.desktopHudImage.color;
			hudColor.a = 0.5f;
			ui.desktopHudImage.color = hudColor;
			Color textColor = ui.desktopLivesAndCoins.material.color;
			textColor.a = 1;
			ui.desktopLivesAndCoins.material.color = textColor;
			Color shadowColor = ui.desktopLivesAndCoinsShadow.material.color;
			shadowColor.a = 1;
			ui.desktopLivesAndCoinsShadow.material.color = shadowColor;
			ui.desktopFocusBar.enabled = true;
			ui.desktopHealthBar.enabled = true;
			ui.desktopHudImage.enabled = true;
			ui.desktopLivesAndCoins.enabled = true;
			ui.desktopLivesAndCoinsShadow.enabled = true;
		}
	}
}
