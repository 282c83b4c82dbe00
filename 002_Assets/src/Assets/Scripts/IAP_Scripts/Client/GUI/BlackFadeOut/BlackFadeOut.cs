/*
 * Fades a GUITexture from fully opaque to transparent: Awake sets alpha to 1, and Update then
 * lowers it each frame until it reaches zero.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
[RequireComponent(typeof(GUITexture))]
public class BlackFadeOut : MonoBehaviour
{
	private GUITexture gui;

	public bool destoyOnEnd = true;

	public float opacitySpeed = 0.5f;

	public virtual void Awake()
	{
		gui = (GUITexture) GetComponent(typeof(GUITexture));
		Color color;
		 float a;
		color = gui.color;
		a = (float) 1;
		color.a = a;
		gui.color = color;
	}

	public virtual void Update()
	{
		if (!(gui.color.a <= 0))
		{
			float a;
			Color color;
			// At the default 0.5 per second, alpha goes from 1 to 0 in two seconds. Once it is at
			// or below zero, the object is destroyed only if destoyOnEnd is set; otherwise Update
			// does nothing from then on.
			a = gui.color.a - (Time.deltaTime * opacitySpeed);
			color = gui.color;
			color.a = a;
			gui.color = color;
		}
		else if (destoyOnEnd)
		{
			Destroy(gameObject);
		}
	}
}
