using System;
using UnityEngine;

/// <summary>
/// Resize a GUITexture if the devices width in pixels is smaller than a certain size. +
/// If it's equal or larger than you should use your Content_Pipeline_Immunity_Engine script.
/// This is used to setup GUI Textures for later generation iPhones and all iPads which
/// have more pixels to work with.
/// </summary>
/// 
/// INSTRUCTIONS:
/// 
///	Use this script in conjunction with your Content_Pipeline_Immunity_Engine script and
/// disable the GUITexture Resizing field. DO NOT forget yo ISO- Standard the GUItexture.
///

[Serializable]
[RequireComponent(typeof (GUITexture))]
public class ResizeGUITexture : MonoBehaviour
{
	/// <summary>
	/// The threshold is inclusive. At 480, a 480-wide screen is resized and a 481-wide one is not.
	/// </summary>
	public int resizeIfScreenWiderThan = 480;
	public int newSizeX;
	public int newSizeY;

	public virtual void Start()
	{
		//Resize if the screen is not wider than resizeIfScreenWiderThan
		if (Screen.width <= resizeIfScreenWiderThan)
		{
			// Rect is a struct, so edit a copy and assign it back. Only width and height change; x
			// and y keep their values.
			Rect newInset = guiTexture.pixelInset;
			newInset.width = this.newSizeX;
			newInset.height = this.newSizeY;
			guiTexture.pixelInset = newInset;
		}
		Destroy (this);
	}
	public virtual void Main()
	{}

}
