/*
 * Each frame, copies the HogKing's health and this component's bar settings onto one of three
 * extra UI bars, chosen by extraBarToUse. Both references are found by object name once, in Start.
 * When the boss is gone and autoDestroy is set, the component hides that bar and destroys its own
 * object.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class HogKingEnemyBar : MonoBehaviour {
	private AI_Controller_HogKing hogKing;
	private Extra_UI_Controller extraUIController;
	public barLetter extraBarToUse;
	public barMode barModeToUse;
	public string title = "Hog King";
	public int minValue = 0;
	public int maxValue = 100;
	public int standardDivider = 2;
	public bool autoDestroy = true;
	
	public void Start() {
		// Lookups happen only here; if either object is absent at Start, its field stays null, and
		// Update never fills the bar for the rest of this object's life.
		if (GameObject.Find("HogKing") != null)
			hogKing = (AI_Controller_HogKing)GameObject.Find("HogKing").GetComponent(typeof(AI_Controller_HogKing));
		
		if (GameObject.Find("The UI") != null)
			extraUIController = (Extra_UI_Controller)GameObject.Find("The UI").GetComponent(typeof(Extra_UI_Controller));
	}

	public void Update() {
		// All fields of the chosen bar are rewritten every frame, so the bar follows health live.
		// Any other script writing the same bar is overwritten each frame.
		if (hogKing != null && extraUIController != null) {
			if (extraBarToUse == barLetter.A) {
				extraUIController.barA.isActive = true;
				extraUIController.barA.barMode = barModeToUse;
				extraUIController.barA.subtitle = title;
				extraUIController.barA.currentValue = hogKing.health;
				extraUIController.barA.minValue = minValue;
				extraUIController.barA.maxValue = maxValue;
				extraUIController.barA.standardDivider = standardDivider;
			} else {
				if (extraBarToUse == barLetter.B) {
					extraUIController.barB.isActive = true;
					extraUIController.barB.barMode = barModeToUse;
					extraUIController.barB.subtitle = title;
					extraUIController.barB.currentValue = hogKing.health;
					extraUIController.barB.minValue = minValue;
					extraUIController.barB.maxValue = maxValue;
					extraUIController.barB.standardDivider = standardDivider;
				} else {
					if (extraBarToUse == barLetter.C) {
						extraUIController.barC.isActive = true;
						extraUIController.barC.barMode = barModeToUse;
						extraUIController.barC.subtitle = title;
						extraUIController.barC.currentValue = hogKing.health;
						extraUIController.barC.minValue = minValue;
						extraUIController.barC.maxValue = maxValue;
						extraUIController.barC.standardDivider = standardDivider;
					}
				}
			}
		} else {
			// Unity's overloaded == makes a destroyed HogKing compare equal to null. So this
			// branch runs after the boss object is destroyed, as well as when it was never found.
			if (autoDestroy && hogKing == null && extraUIController != null) {
				// The chosen bar is hidden only if that bar object exists. If extraBarToUse
				// matches none of A, B or C, no bar is touched.
				if (extraBarToUse == barLetter.A && !RuntimeServices.EqualityOperator(extraUIController.barA, null)) {
					extraUIController.barA.isActive = false;
				} else {
					if (extraBarToUse == barLetter.B && !RuntimeServices.EqualityOperator(extraUIController.barB, null)) {
						extraUIController.barB.isActive = false;
					} else {
						if (extraBarToUse == barLetter.C && !RuntimeServices.EqualityOperator(extraUIController.barC, null))
							extraUIController.barC.isActive = false;
					}
				}
				
				// Runs whenever this branch is entered, so the bar is released once and the script
				// stops polling.
				Destroy(gameObject);
			}
		}
	}
}
