/*
 * Pairs a child GUITexture or GUIText with its pixel offset from the positioned parent.
 */
using System;
using UnityEngine;

[Serializable]
public class dguiLocationChildObjects
{
	public GUITexture theGUITexture;

	public GUIText theGUIText;

	public int offsetX;

	public int offsetY;
}
