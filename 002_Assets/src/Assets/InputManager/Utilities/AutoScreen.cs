/*
 * Main-menu target that ModifyPlayerPrefs saves when showLevelAtMenu is true.
 */
using UnityEngine;

[System.Serializable]
public class AutoScreen  {
	public bool showLevelAtMenu;
	public int episode;
	public int level;
	public int screen;
}
