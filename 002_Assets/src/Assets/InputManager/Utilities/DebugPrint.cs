using UnityEngine;

[System.Serializable]
public class DebugPrint : MonoBehaviour {
	public bool printAtStart;
	public bool printOnUpdate = true;
	/// <summary>
	/// -10 is the idle value. A value above 0 counts down and prints once after it drops below 0;
	/// exactly 0 never prints.
	/// </summary>
	public float printAfterXsecs = -10;
	private float originalSecs;
	
	private string s = string.Empty; 
	
	public bool destroyComponentInIDE = true;
	
	public bool guiPrint = false;
	
	public void Start () {

		s = string.Empty;
		// Kept so that mode 3 can report the starting delay after the countdown has overwritten
		// it.
		originalSecs = printAfterXsecs;

		//dont ship this code - this component also does not need to be anywhere near shipped
		if(destroyComponentInIDE)
			Destroy(this);
		
		// Destroy is deferred until after this frame's update loop, so this print still runs.
		if(printAtStart)
			debugPrint(1);
	}
	
	public void Update () {
		if(printOnUpdate)
			debugPrint(2);
		
		//if it is more than 0 seconds
		
		if(printAfterXsecs > 0) {
			printAfterXsecs -= Time.deltaTime;
		}
		
		else {
			if(printAfterXsecs > -10 && printAfterXsecs < 0) {
				// Moving back to the idle value keeps this print to a single time.
				printAfterXsecs = -10;
				//set it to nonexistance
				debugPrint(3);
				
			}
				
		}
	}
	
	public void debugPrint (int mode) {
		if(mode == 1)
			print("DEBUG PRINT: " + name + " exists at Start..");
		
		if(mode == 2)
			print("DEBUG PRINT: " + name + " exists at first Update..");
		
		if(mode == 3)
			print("DEBUG PRINT: " + name + " exists after " + originalSecs + " seconds..");
	}

	public void OnGUI () {
		if(guiPrint)
			GUI.Box(new Rect(0,0,400,50),"DEBUG: " + name + " exists and HD is " + ImmunityEngine.buildForHD); 
	}

}
