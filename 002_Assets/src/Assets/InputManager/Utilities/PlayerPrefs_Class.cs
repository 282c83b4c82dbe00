/*
 * One key to rewrite; with -1 numbers and an empty string, no value of any kind is saved.
 */
using UnityEngine;

[System.Serializable]
public class PlayerPrefs_Class {
	
	public PlayerPrefs_Class () {
		nameOfKey = "New Key";
		intValueOfKey = -1;
		floatValueOfKey = -1;
		stringValueOfKey = string.Empty;
	}
	
	public string nameOfKey;
	public int intValueOfKey;
	public float floatValueOfKey;
	public string stringValueOfKey;
}
