/*
 * Serializable set of per-platform key strings (iOS, Android, desktop) plus a currentKey field.
 */
using UnityEngine;

[System.Serializable]
public class flurryAPIKeys {
	public string currentKey;
	public string iOS = "YOUR_FLURRY_API_KEY_1";
	public string android = "YOUR_FLURRY_API_KEY_2";
	public string desktop = "YOUR_FLURRY_API_KEY_1";

}
