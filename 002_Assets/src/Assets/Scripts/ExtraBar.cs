/*
 * On Start, stores the Extra_UI_Controller found on the object named "The UI"; Update does
 * nothing.
 */
using UnityEngine;

[System.Serializable]
public class ExtraBar : MonoBehaviour {
	public barLetters thisIsBar;
	
	private Extra_UI_Controller extraUIController;
	
	public void Start() {
		extraUIController = (Extra_UI_Controller)GameObject.Find("The UI").GetComponent(typeof(Extra_UI_Controller));
	}
	
	void Update () {
	}
}
