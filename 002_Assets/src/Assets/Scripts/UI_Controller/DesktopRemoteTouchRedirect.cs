/*
 * Receives a RemoteHit message, such as the one the desktop menu sends on confirm, forwards it to
 * gameObjectToForward, and logs both object names.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class DesktopRemoteTouchRedirect : MonoBehaviour {
	public GameObject gameObjectToForward;

	public void RemoteHit() {
		gameObjectToForward.SendMessage("RemoteHit", string.Empty);
		Debug.Log(gameObject.name + ": Recieved Remote Hit, forwarding it to: " + gameObjectToForward.name);
	}
}
