using UnityEngine;

[System.Serializable]
public class UIButtonPositioning : MonoBehaviour
{
	// This is a support script that will assist ImmunityEngine in the correct sizing
	// of UI elements, based on the resolution the build was created in.

	// These values are being assigned in IE. This script
	// exists only as a reference in the scene
	
	public GUITexture 		attack;
	public GUITexture 		special;
	public GUITexture		jump;
	public GUITexture 		kunai;
	public GUITexture 		handler;
	
	/// <summary>
	/// Removing itself in Awake means no instance survives play. Its fields matter only as scene
	/// data.
	/// </summary>
	void Awake ()
	{
		// self-destruct
		Destroy(this);
	}
}
