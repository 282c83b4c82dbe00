/*
 * On its first Update, writes the r, g, b, a fields into the GUIText material colour, then
 * destroys this component so it runs only once.
 */
using UnityEngine;

[System.Serializable]
public class TextColour : MonoBehaviour {
	public float r = 0.7f;
	public float g = 0.7f;
	public float b = 0.7f;
	public float a = 1.0f;

	public void Update () {
			Color colour = guiText.material.color;
			colour.r = r;
			colour.g = g;
			colour.b = b;
			colour.a = a;
			guiText.material.color = colour;
			Destroy(this);
	}

}
