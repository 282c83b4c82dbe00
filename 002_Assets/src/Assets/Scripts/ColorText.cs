/*
 * Sets the attached GUIText's material color to theColor, one frame after the component starts.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(GUIText))]
public class ColorText : MonoBehaviour {

    public Color theColor = Color.white;
	
	IEnumerator Start() {
		yield return null;
		
        guiText.material.color = theColor;
    }
	
}
