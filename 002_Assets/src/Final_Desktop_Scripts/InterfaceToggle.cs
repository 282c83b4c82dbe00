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
	
	void Start ()
	{
		InterfaceHider temp = (InterfaceHider)GameObject.Find("Interface Hider").GetComponent(typeof(InterfaceHider));
		temp.showJump = jumpButton;
		temp.showAttack = attackButton;
		temp.showKunai = kunaiButton;
		temp.showSpecial = specialButton;
		temp.forceShowUI = forceShowUI;
		
		Destroy(gameObject);
	}
}
