/*
 * Settings for the SOCIAL_POST message; an empty completedText means the scene name is used.
 */
using UnityEngine;

[System.Serializable]
public class setSocialNetworkingActions {
	public setSocialNetworkingActions () {
		completedText = string.Empty;
		exceptionKey = string.Empty;
	}

	public bool postToSocialNetworks;
	public string completedText;
	public string exceptionKey;
}
