/*
 * A serializable group of references to three bar textures, their backgrounds, and a bar text with
 * its shadow.
 */
using UnityEngine;

[System.Serializable]
public class extraUIReferences {
	public GUITexture extraBarA;
	public GUITexture extraBarB;
	public GUITexture extraBarC;
	public GUITexture extraBarBG_A;
	public GUITexture extraBarBG_B;
	public GUITexture extraBarBG_C;
	public GUIText extraBar_Text;
	public GUIText extraBar_TextShadow;
}
