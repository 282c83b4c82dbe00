/*
 * Turns the attached GUIText's material black at start when isShadow is set.
 */
using UnityEngine;

[System.Serializable]
public class ExtraUITextShadow : MonoBehaviour {
	public bool isShadow = false;
	
	void Start () {
		if (isShadow) gameObject.guiText.material.color = Color.black;
	}
	
}
