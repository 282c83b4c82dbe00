/*
 * Tints this GUIText's material black so it serves as a shadow.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable()]
public class ShadowText : MonoBehaviour
{
	
	virtual public void Start()
	{
		this.guiText.material.color = Color.black;
	}
}
