using UnityEngine;

[System.Serializable]
public class UI_DestroyObjectTrackerSetup
{	
	// This script provides a way for level designers to track 
	// destroyObjects as they are destroyed
	
	public UI_Bar_Choice		use;
	/// <summary>
	/// This is the starting value for new entries; a value saved in the inspector replaces it.
	/// </summary>
	public string				title = "Gravestones Destroyed";
}
