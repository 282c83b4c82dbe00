/*
 * On start, copies its four button flags and forceShowUI onto the InterfaceHider component of the
 * object named "Interface Hider", then destroys its own object. That object must exist when this
 * starts.
 */
using System;
using UnityEngine;

[Serializable]
public class InterfaceToggle_training : MonoBehaviour {
	public bool jumpButton = false;
	public bool attackButton = false;
	public bool kunaiButton = false;
	public bool specialButton = false;
	public bool forceShowUI = false;

	public void Start() {
		InterfaceHider hider = (InterfaceHider)GameObject.Find("Interface Hider").GetComponent(typeof(InterfaceHider));
		hider.showJump = jumpButton;
		hider.showAttack = attackButton;
		hider.showKunai = kunaiButton;
		hider.showSpecial = specialButton;
		hider.forceShowUI = forceShowUI;
		
		Destroy(gameObject);
	}
}
