/*
 * Drives three optional HUD bars (A, B, C) and a shared caption on the GUITexture/GUIText HUD.
 * Start fills the references holder from scene objects under a prefix path. Update then, on most
 * frames, rebuilds both caption copies through UpdateText, and for each bar it sets visibility,
 * clamps the value, sizes the width and tints by mode. Clamped values are written back into the
 * bar setups, so this script changes them as well as reading them.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Extensions = UnityScript.Lang.Extensions;

[Serializable()]
public class Extra_UI_Controller : MonoBehaviour
{
	//Reference Variable For showing UI Elements
	public extraUIReferences references;
	
	//This is just an optional value that can be used to increase the UI size for your needs
	public int guiMultiplyer = 1;
	
	//Private Variables
	private float barWidth;
	
	//Setup Variables
	public ExtraUISetup barA;
	public ExtraUISetup barB;
	public ExtraUISetup barC;
	/// <summary>
	/// Every mode colour is drawn at 0.4 alpha, so the bars stay see-through. Hidden mode sets no
	/// colour and leaves whatever tint the bar last had.
	/// </summary>
	private Color enemyColor = new Color(.76862746F, .101960786F, 0.00F, .4F);
	private Color friendColor = new Color(.38431373F, .7607843F, .101960786F, .4F);
	private Color timerColor = new Color(.30980393F, .4509804F, .7137255F, .4F);
	
	/// <summary>
	/// This keeps its default null unless the desktop branch in Start sets it. Lookups then become
	/// paths such as "Extra Stuff (Desktop)/ExtraBar_A".
	/// </summary>
	private string prefix;
	
	virtual public void Start ()
	{
		//if the build type is set to desktops, use 4 as the guiMultiplyer and look for the
		//Desktop prefix instead of the default one.
		if(ImmunityEngine.buildForDesktops)
		{
			// Desktop builds scale every bar width by 4, replacing the inspector value.
			guiMultiplyer = 4;
			prefix = "Extra Stuff (Desktop)";
		}
		
		//Make sure we have the right references attached to this script
		if(GameObject.Find(prefix +"/ExtraBar_A") != null)
		{
			// Only ExtraBar_A is checked above, so the other seven objects are expected to exist
			// under the same prefix whenever it does.
			references.extraBarA = (GUITexture)GameObject.Find(prefix +"/ExtraBar_A").GetComponent(typeof(GUITexture));
			references.extraBarB = (GUITexture)GameObject.Find(prefix +"/ExtraBar_B").GetComponent(typeof(GUITexture));
			references.extraBarC = (GUITexture)GameObject.Find(prefix +"/ExtraBar_C").GetComponent(typeof(GUITexture));
			references.extraBarBG_A = (GUITexture)GameObject.Find(prefix +"/ExtraBarBG_A").GetComponent(typeof(GUITexture));
			references.extraBarBG_B = (GUITexture)GameObject.Find(prefix +"/ExtraBarBG_B").GetComponent(typeof(GUITexture));
			references.extraBarBG_C = (GUITexture)GameObject.Find(prefix +"/ExtraBarBG_C").GetComponent(typeof(GUITexture));
			references.extraBar_Text = (GUIText)GameObject.Find(prefix +"/ExtraUIText").GetComponent(typeof(GUIText));
			references.extraBar_TextShadow = (GUIText)GameObject.Find(prefix +"/ExtraUITextShadow").GetComponent(typeof(GUIText));
		
		}
		else
		{
			// Here the references keep whatever was assigned in the inspector.
			print(name + ": (Extra_UI_Controller) - Can't find UI with prefix: " + prefix);
		}

	}
	virtual public void UpdateText(GUIText theText)
	{
		theText.text = string.Empty;
		
		//Bar A
		if(barA.subtitle != string.Empty && barA.isActive == true)
		{
			theText.text = barA.subtitle + "\n" + "\n" + "\n";
		}
		else
		{
			// An inactive bar, or one with an empty subtitle, still emits its three breaks so that
			// later subtitles stay aligned.
			theText.text = "\n" + "\n" + "\n";
		}
		
		//Bar B
		if(barB.subtitle != string.Empty && barB.isActive == true)
		{
			theText.text = theText.text + barB.subtitle + "\n" + "\n" + "\n";
		}
		else
		{
			theText.text = theText.text + "\n" + "\n" + "\n";
		}
		
		//Bar C
		if(barC.subtitle != string.Empty && barC.isActive == true)
		{
			theText.text = theText.text + barC.subtitle + "\n" + "\n" + "\n";
		}
		else
		{
			theText.text = theText.text + "\n" + "\n" + "\n";
		}
	}
	
	/// <summary>
	/// Skips the whole refresh on frames where ImmunityEngine.count modulo 10 rounds to zero. For
	/// example, a count of 23 runs (remainder 3) and a count of 20 does not.
	/// </summary>
	virtual public void Update()
	{
		//Update Health Bar
		if(Mathf.RoundToInt(ImmunityEngine.count%10) != 0)
		{
			if(references.extraBar_Text != null)
				UpdateText(references.extraBar_Text);
				
			if(references.extraBar_TextShadow != null)
				UpdateText(references.extraBar_TextShadow);
		
				
				//// Bar A /////
				if(barA.isActive == true && references.extraBarA != null)
				{
					
					// In Hidden mode the bar is still clamped and sized, but its bar and
					// background objects are switched off.
					if(barA.barMode != barMode.Hidden)
					{
						//Show Bars (if needed)
						references.extraBarA.gameObject.active = true;
						references.extraBarBG_A.gameObject.active = true;

					}
					else
					{
						//Hide Bars
						references.extraBarA.gameObject.active = false;
						references.extraBarBG_A.gameObject.active = false;
						
					}
					
					//Set Boundries
					if(barA.currentValue < barA.minValue)
						barA.currentValue = barA.minValue;
					
					else if(barA.currentValue > barA.maxValue)
						barA.currentValue = barA.maxValue;
						
					//Update Bar Value
					barWidth = ((barA.currentValue / barA.standardDivider) * guiMultiplyer); 
					// barWidth, computed just above from the clamped value, goes into a copy of
					// the inset. With currentValue 100, standardDivider 2 and guiMultiplyer 4 it
					// is 100 / 2 * 4 = 200 pixels.
					Rect barRect = references.extraBarA.pixelInset;
					barRect.width = barWidth;
					// pixelInset returns a Rect copy, so the new width only takes effect once the
					// copy is assigned back.
					references.extraBarA.pixelInset = barRect;
					
					//Work Out the bar mode on show
					if(barA.barMode == barMode.Enemy)
						references.extraBarA.color = enemyColor;
					else
					if(barA.barMode == barMode.Friend)
						references.extraBarA.color = friendColor;
					else
					if(barA.barMode == barMode.Timer)
						references.extraBarA.color = timerColor;
				
				}
				else if(references.extraBarA != null)
				{
					// An inactive bar hides both its bar and its background. The background
					// reference is expected to be set whenever the bar reference is.
					references.extraBarA.gameObject.active = false;
					references.extraBarBG_A.gameObject.active = false;
				}
				
				//// Bar B /////
				if(barB.isActive == true && references.extraBarB != null)
				{
					
					// These are the same steps as bar A, applied to barB and the B references.
					if(barB.barMode != barMode.Hidden)
					{
						//Show Bars (if needed)
						references.extraBarB.gameObject.active = true;
						references.extraBarBG_B.gameObject.active = true;
						
					}
					else
					{
						//Hide Bars
						references.extraBarB.gameObject.active = false;
						references.extraBarBG_B.gameObject.active = false;
						
					}
					
					//Set Boundries
					if(barB.currentValue < barB.minValue)
						barB.currentValue = barB.minValue;
					
					else if(barB.currentValue > barB.maxValue)
						barB.currentValue = barB.maxValue;
						
					//Update Bar Value
					barWidth = ((barB.currentValue / barB.standardDivider) * guiMultiplyer); 
					Rect barRect = references.extraBarB.pixelInset;
					barRect.width = barWidth;
					references.extraBarB.pixelInset = barRect;
					
					//Work Out the bar mode on show
					if(barB.barMode == barMode.Enemy)
						references.extraBarB.color = enemyColor;
					else
					if(barB.barMode == barMode.Friend)
						references.extraBarB.color = friendColor;
					else
					if(barB.barMode == barMode.Timer)
						references.extraBarB.color = timerColor;
				
				}
				else if(references.extraBarB != null)
				{
					references.extraBarB.gameObject.active = false;
					references.extraBarBG_B.gameObject.active = false;
				}
				
				//// Bar C /////
				if(barC.isActive == true && references.extraBarC != null)
				{
					
					if(barC.barMode != barMode.Hidden)
					{
						//Show Bars (if needed)
						references.extraBarC.gameObject.active = true;
						references.extraBarBG_C.gameObject.active = true;

					}
					else
					{
						//Hide Bars
						references.extraBarC.gameObject.active = false;
						references.extraBarBG_C.gameObject.active = false;
						
					}
					
					//Set Boundries
					if(barC.currentValue < barC.minValue)
						barC.currentValue = barC.minValue;
					
					else if(barC.currentValue > barC.maxValue)
						barC.currentValue = barC.maxValue;
						
					//Update Bar Value
					barWidth = ((barC.currentValue / barC.standardDivider) * guiMultiplyer); 
					// Only the width changes, while x, y and height keep their scene values. The
					// bar therefore grows rightward from a fixed left edge.
					Rect barRect = references.extraBarC.pixelInset;
					barRect.width = barWidth;
					references.extraBarC.pixelInset = barRect;
					
					//Work Out the bar mode on show
					if(barC.barMode == barMode.Enemy)
						references.extraBarC.color = enemyColor;
					else
					if(barC.barMode == barMode.Friend)
						references.extraBarC.color = friendColor;
					else
					if(barC.barMode == barMode.Timer)
						references.extraBarC.color = timerColor;
				
				}
				else if(references.extraBarC != null)
				{
					references.extraBarC.gameObject.active = false;
					references.extraBarBG_C.gameObject.active = false;
				}
		}	

	}
}
