/*
 * At Start, sets this object's material colour alpha to 0.25 and keeps its RGB.
 */
using UnityEngine;

[System.Serializable]
public class MaterialDebug : MonoBehaviour {
	public void Start () {
		Color color = gameObject.renderer.material.color;
		color.a = 0.25f;
		gameObject.renderer.material.color = color;
	}
}
