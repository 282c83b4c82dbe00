/*
 * Highlights the focus indicator when the player's focus reaches focusLevel: each frame the
 * background fades up to at least 0.4 alpha while this GUITexture pulses between 0.25 and 0.5
 * alpha. Below the level the background snaps to 0.15 and the indicator is hidden. Start hides the
 * indicator and finds the PlayerController on the object named "Player".
 */
using UnityEngine;

[System.Serializable]
public class PlayerStatusIndicator : MonoBehaviour
{
	/*	What this script does:
	 * 
	 * 	Checks the player's focus.
	 * 	If it's at or above a certain amount, it fades
	 * 	the background in and pulses the indicator
	 * 	for an increased contrast
	 * 
	 */
	public float 				focusLevel = 75f;
	
	/// <summary>
	/// Used as a rate: alpha changes by fadeTime per second, so 0.5 takes 0.5 s to pulse from 0.25
	/// to 0.5.
	/// </summary>
	public float 				fadeTime = 0.5f;
	
	public GUITexture 			guiBackground;
	
	GUITexture 					gui;
	PlayerController 			playerController;
	
	/// <summary>
	/// Pulse direction: false while brightening, true while dimming.
	/// </summary>
	bool 						opacityFlag;
	
	void Start ()
	{
		gui = (GUITexture)GetComponent(typeof(GUITexture));
		Color tempColor = gui.color;
		tempColor.a = 0;
		gui.color = tempColor;
		
		playerController = (PlayerController)GameObject.Find("Player").GetComponent(typeof(PlayerController));
	}
	
	void Update ()
	{	
		
		if(!(playerController.playerStats.focus < focusLevel))
		{
			if(guiBackground.color.a < 0.4f)
			{	
				float temp = guiBackground.color.a + Time.deltaTime * fadeTime;
				Color tempColor = guiBackground.color;
				tempColor.a = temp;
				guiBackground.color = tempColor;
			}
			if(opacityFlag == false)
			{
				if(gui.color.a < 0.5f)
				{	
					float temp = gui.color.a + Time.deltaTime * fadeTime;
					Color tempColor = gui.color;
					tempColor.a = temp;
					gui.color = tempColor;
				}
				else
					opacityFlag = true;
			}
			if(opacityFlag == true)
			{
				if(gui.color.a > 0.25f)
				{
					float temp = gui.color.a - Time.deltaTime * fadeTime;
					Color tempColor = gui.color;
					tempColor.a = temp;
					gui.color = tempColor;
				}
				else
					opacityFlag = false;
			}
		}
		else
		{
			Color tempColor = guiBackground.color;
			tempColor.a = 0.15f;
			guiBackground.color = tempColor;
			
			tempColor = gui.color;
			tempColor.a = 0;
			gui.color = tempColor;
		}
	}
}
