using System;
using UnityEngine;

[Serializable]
public class InterfaceHider_training : MonoBehaviour {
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
	private bool setReferences = false;
	public bool showJump = false;
	public bool showAttack = false;
	public bool showKunai = false;
	public bool showSpecial = false;
	public bool forceShowUI = false;
	
	public void Start() {
		ui = (UI_Controller)GameObject.Find("The UI").GetComponent(typeof(UI_Controller));
	}

	public void Update() {
		if (!setReferences) {
			setReferences = true;
			SetReferences();
		}
	}

	public void LateUpdate() {
		TriggerControls();
		
		if (forceShowUI)
			ForceShowUI();
	}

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

	public void ForceShowUI() {
		if (ui.iphoneHudImage != null && ui.iphoneFocusBar != null) {
			float focusAlpha = 0.5f;
			Color focusColor = ui.iphoneFocusBar.color;
			focusColor.a = focusAlpha;
			ui.iphoneFocusBar.color = focusColor;
			float healthAlpha = 0.5f;
			Color healthColor = ui.iphoneHealthBar.color;
			healthColor.a = healthAlpha;
			ui.iphoneHealthBar.color = healthColor;
			float hudAlpha = 0.5f;
			Color hudColor = ui.iphoneHudImage.color;
			hudColor.a = hudAlpha;
			ui.iphoneHudImage.color = hudColor;
			int textAlpha = 1;
			Color textColor = ui.iphoneLivesAndCoins.material.color;
			textColor.a = textAlpha;
			ui.iphoneLivesAndCoins.material.color = textColor;
			int shadowAlpha = 1;
			Color shadowColor = ui.iphoneLivesAndCoinsShadow.material.color;
			shadowColor.a = shadowAlpha;
			ui.iphoneLivesAndCoinsShadow.material.color = shadowColor;
			ui.iphoneFocusBar.enabled = true;
			ui.iphoneHealthBar.enabled = true;
			ui.iphoneHudImage.enabled = true;
			ui.iphoneLivesAndCoins.enabled = true;
			ui.iphoneLivesAndCoinsShadow.enabled = true;
		}

		if (ui.retinaHudImage != null && ui.retinaFocusBar != null) {
			float focusAlpha = 0.5f;
			Color focusColor = ui.retinaFocusBar.color;
			focusColor.a = focusAlpha;
			ui.retinaFocusBar.color = focusColor;
			float healthAlpha = 0.5f;
			Color healthColor = ui.retinaHealthBar.color;
			healthColor.a = healthAlpha;
			ui.retinaHealthBar.color = healthColor;
			float hudAlpha = 0.5f;
			Color hudColor = ui.retinaHudImage.color;
			hudColor.a = hudAlpha;
			ui.retinaHudImage.color = hudColor;
			int textAlpha = 1;
			Color textColor = ui.retinaLivesAndCoins.material.color;
			textColor.a = textAlpha;
			ui.retinaLivesAndCoins.material.color = textColor;
			int shadowAlpha = 1;
			Color shadowColor = ui.retinaLivesAndCoinsShadow.material.color;
			shadowColor.a = shadowAlpha;
			ui.retinaLivesAndCoinsShadow.material.color = shadowColor;
			ui.retinaFocusBar.enabled = true;
			ui.retinaHealthBar.enabled = true;
			ui.retinaHudImage.enabled = true;
			ui.retinaLivesAndCoins.enabled = true;
			ui.retinaLivesAndCoinsShadow.enabled = true;
		}

		if (ui.ipadHudImage != null && ui.ipadFocusBar != null) {
			float focusAlpha = 0.5f;
			Color focusColor = ui.ipadFocusBar.color;
			focusColor.a = focusAlpha;
			ui.ipadFocusBar.color = focusColor;
			float healthAlpha = 0.5f;
			Color healthColor = ui.ipadHealthBar.color;
			healthColor.a = healthAlpha;
			ui.ipadHealthBar.color = healthColor;
			float hudAlpha = 0.5f;
			Color hudColor = ui.ipadHudImage.color;
			hudColor.a = hudAlpha;
			ui.ipadHudImage.color = hudColor;
			int textAlpha = 1;
			Color textColor = ui.ipadLivesAndCoins.material.color;
			textColor.a = textAlpha;
			ui.ipadLivesAndCoins.material.color = textColor;
			int shadowAlpha = 1;
			Color shadowColor = ui.ipadLivesAndCoinsShadow.material.color;
			shadowColor.a = shadowAlpha;
			ui.ipadLivesAndCoinsShadow.material.color = shadowColor;
			ui.ipadFocusBar.enabled = true;
			ui.ipadHealthBar.enabled = true;
			ui.ipadHudImage.enabled = true;
			ui.ipadLivesAndCoins.enabled = true;
			ui.ipadLivesAndCoinsShadow.enabled = true;
		}

		if (ui.desktopHudImage != null && ui.desktopFocusBar != null) {
			float focusAlpha = 0.5f;
			Color focusColor = ui.desktopFocusBar.color;
			focusColor.a = focusAlpha;
			ui.desktopFocusBar.color = focusColor;
			float healthAlpha = 0.5f;
			Color healthColor = ui.desktopHealthBar.color;
			healthColor.a = healthAlpha;
			ui.desktopHealthBar.color = healthColor;
			float hudAlpha = 0.5f;
			Color hudColor = ui.desktopHudImage.color;
			hudColor.a = hudAlpha;
			ui.desktopHudImage.color = hudColor;
			int textAlpha = 1;
			Color textColor = ui.desktopLivesAndCoins.material.color;
			textColor.a = textAlpha;
			ui.desktopLivesAndCoins.material.color = textColor;
			int shadowAlpha = 1;
			Color shadowColor = ui.desktopLivesAndCoinsShadow.material.color;
			shadowColor.a = shadowAlpha;
			ui.desktopLivesAndCoinsShadow.material.color = shadowColor;
			ui.desktopFocusBar.enabled = true;
			ui.desktopHealthBar.enabled = true;
			ui.desktopHudImage.enabled = true;
			ui.desktopLivesAndCoins.enabled = true;
			ui.desktopLivesAndCoinsShadow.enabled = true;
		}
	}
}
