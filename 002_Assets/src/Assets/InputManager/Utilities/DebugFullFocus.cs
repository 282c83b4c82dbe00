/*
 * Finds the object named Player at Start and keeps its playerStats.focus at 100 on every Update.
 */
using UnityEngine;

[System.Serializable]
public class DebugFullFocus : MonoBehaviour {
	private PlayerController thePlayer;

	public void Start () {
		thePlayer = (PlayerController) GameObject.Find("Player").GetComponent(typeof(PlayerController));
	}
	
	public void Update () {
		thePlayer.playerStats.focus = 100;
	}
}
