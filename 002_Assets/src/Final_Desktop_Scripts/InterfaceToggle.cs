using UnityEngine;

[System.Serializable]
public class InterfaceToggle : MonoBehaviour
{
	//	Certain levels (like the first third and second) want the attack and jump buttons disabled
	//	This script sits in the level loader, reads the values below and sends it to the Interface Hider
	//	NOTE: It must sit in the level selection load screen, or it will not work
	public bool 	jumpButton;
	public bool 	attackButton;
	public bool		kunaiButton;
	public bool 	specialButton;
	
	public bool 	forceShowUI;
	
	/// <summary>
	/// This applies its values once and then destroys its own GameObject. "Interface Hider" must
	/// already be active in the scene, or Find returns null and this throws.
	/// </summary>
	void Start ()
	{
		InterfaceHider interfaceHider = (InterfaceHider)GameObject.Find("Interface Hider").GetComponent(typeof(InterfaceHider));
		interfaceHider.showJump = jumpButton;
		interfaceHider.showAttack = attackButton;
		interfaceHider.showKunai = kunaiButton;
		interfaceHider.showSpecial = specialButton;
		interfaceHider.forceShowUI = forceShowUI;
		
		Destroy(gameObject);
	}
}
