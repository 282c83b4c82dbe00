using System;
using UnityScript.Lang;
using UnityEngine;

/// <summary>
/// After GameStatusUI.Start, theWidth and theHeight hold the animated current size, and cacheWidth
/// and cacheHeight hold the target size.
/// </summary>
[Serializable()]
public class GSUI_GUISetup
{
	public float theWidth = 256;
	public float theHeight = 256;
	public int xOffset = 0;
	public int yOffset = 0;
	public float timeUntilStart = 1;
	public float growSpeed = 1;
	public float opacitySpeed = .4F;
	public int cacheWidth = 0;
	public int cacheHeight = 0;
	public float timeUntilEnd = 5;
}

/// <summary>
/// Any combination of the three fields may be set, and each one that is set is applied on its own.
/// </summary>
[Serializable()]
public class destroyTheseObjects
{
	public string objectNameToFind;
	public GameObject objectToDelete;
	public string DestroyObjectsByTag;
}

/// <summary>
/// Runs as a step sequence. It waits timeUntilStart, then fades black to .5 and destroys objects.
/// Next it grows and fades in theGUI, then theGUI2 at double speed. It holds for timeUntilEnd,
/// fades both out, and finally calls OnEnd.
/// </summary>
[Serializable()]
public class GameStatusUI : MonoBehaviour
{
	public GUITexture theGUI;
	public GUITexture theGUI2;
	public GUITexture theBlack;
	public bool continuousPause = true;
	/// <summary>
	/// Runs from 0 to 5. Step 5 matches no branch, so once reached, Update only keeps the pause.
	/// </summary>
	private int step;
	
	public GSUI_GUISetup guiSetup;
	
	public DS_ObjectCreation[] createTheseObjectsOnDestroy;
	
	public destroyTheseObjects[] destroyTheseObjectsOnBlack;
	
	//Debug?
	public bool debug = true;
	
	virtual public void Start()
	{
		//if no texture for black is assigned, do it here
		if(theBlack != null && theBlack.texture == null)
			theBlack.texture = (Texture)Resources.Load("UI/Other/Black");
		
		//Timing of the effect
		guiSetup.growSpeed = 2;
		// Together with growSpeed above, these replace the inspector values for growSpeed,
		// timeUntilEnd and opacitySpeed on every start.
		guiSetup.timeUntilEnd = 2;
		guiSetup.opacitySpeed = .6F;
		
		//Center the object and reset its rotation
		gameObject.transform.position = new Vector3(.5F, .5F, 1000);
		
		// Each Euler axis is read, changed and written back in turn because eulerAngles returns a
		// copy. The position of (.5, .5) is screen centre in the viewport units GUITexture uses.
		Vector3 angles = gameObject.transform.eulerAngles;
		angles.x = 0;
		gameObject.transform.eulerAngles = angles;
		
		angles = gameObject.transform.eulerAngles;
		angles.y = 0;
		gameObject.transform.eulerAngles = angles;
		
		angles = gameObject.transform.eulerAngles;
		angles.z = 0;
		gameObject.transform.eulerAngles = angles;
		
		/// This is also now required to create the GUI effect ////
		theGUI.color = new Color(Color.white.r, Color.white.g, Color.white.b, 0);
		
		//Black
		theBlack.color = new Color(theBlack.color.r, theBlack.color.g, theBlack.color.b, 0);
		
		//UI
		theGUI.color = new Color(theGUI.color.r, theGUI.color.g, theGUI.color.b, 0);
		// All three textures start fully transparent.
		theGUI2.color = new Color(theGUI2.color.r, theGUI2.color.g, theGUI2.color.b, 0);
		
		//Cache the UI Sizes
		guiSetup.cacheWidth = Mathf.RoundToInt(guiSetup.theWidth);
		// The target is rounded to whole pixels so that the exact equality checks in steps 1 and 2
		// can match the clamped size. The size is then zeroed so growth starts from nothing.
		guiSetup.cacheHeight = Mathf.RoundToInt(guiSetup.theHeight);
		guiSetup.theWidth = 0;
		guiSetup.theHeight = 0;
		
		//Update the GUI Size & Pos on start
		UpdateGUI(theGUI);
		// Both insets are applied at zero size now, so neither shows before its step.
		UpdateGUI(theGUI2);
		
		//Pause the Game
		ImmunityEngine.pauseGame = true;
		
		if(debug == true)
			MonoBehaviour.print(name + ": GameStatusUI.js - Started");
		
	}
	/// <summary>
	/// With continuousPause set, the pause flag is set again every frame, so clearing it elsewhere
	/// lasts only until this runs. This class never clears it.
	/// </summary>
	virtual public void Update()
	{
		
		//PauseGame Contintously
		if(continuousPause == true)
			ImmunityEngine.pauseGame = true;
		
		if(guiSetup.timeUntilStart > 0)
		{
			guiSetup.timeUntilStart = guiSetup.timeUntilStart - Time.deltaTime;
		}
		else
		{

			//Show the Black on step 0
			if(step == 0)
			{
				// Black fades in at .5 alpha per second, reaching .5 in about one second.
				if(theBlack.color.a < .5F)
				{
					float newAlpha = theBlack.color.a + (Time.deltaTime * .5F);
					Color newColor = theBlack.color;
					newColor.a = newAlpha;
					theBlack.color = newColor;

				}			
				else
				{
		

					// Runs in a single frame, because step leaves 0 straight after the destroy and
					// unload.
					float newAlpha = .5F;
					Color newColor = theBlack.color;
					newColor.a = newAlpha;
					theBlack.color = newColor;

					//Destroy Objects now
					DestroyObjects();

					//Unload Unused Assets
					Resources.UnloadUnusedAssets();

				   //Move to the next step
				   step = 1;

				}
				
			}
			//Update the GUI to grow to the boundries
			else
			if(step == 1)
			{
				//Update the GUI picture
				if(guiSetup.theWidth < guiSetup.cacheWidth)
					guiSetup.theWidth = guiSetup.theWidth + (Time.deltaTime * (guiSetup.cacheWidth * guiSetup.growSpeed));
				else
					guiSetup.theWidth = guiSetup.cacheWidth;

				// Grows by cacheHeight times growSpeed per second: about half a second with
				// growSpeed 2. Any overshoot is clamped on the following frame.
				if(guiSetup.theHeight < guiSetup.cacheHeight)
					guiSetup.theHeight = guiSetup.theHeight + (Time.deltaTime * (guiSetup.cacheHeight * guiSetup.growSpeed));
				else
					guiSetup.theHeight = guiSetup.cacheHeight;
					
				//Update the GUI Size & position
				UpdateGUI(theGUI);
				

				//Update the Opacity of the GUI
				if(theGUI.color.a < .5F)
				{
					// With opacitySpeed .6, reaching .5 takes about 0.83 seconds.
					float newAlpha = theGUI.color.a + (Time.deltaTime * guiSetup.opacitySpeed);
					Color newColor = theGUI.color;
					newColor.a = newAlpha;
					theGUI.color = newColor;

				}
				else
				{
					float newAlpha = .5F;
					Color newColor = theGUI.color;
					newColor.a = newAlpha;
					theGUI.color = newColor;
				}

				////check if we can move onto the next step here
				if(step == 1)
				{
					// Exact comparisons hold because the else branches set alpha and size to
					// exactly these values. The step therefore advances the frame after both have
					// clamped.
					if(theGUI.color.a == .5F)
					{
						if(theGUI.pixelInset.width == guiSetup.cacheWidth &&
							theGUI.pixelInset.height == guiSetup.cacheHeight)
						{
							//Move onto the next step
							step = 2;
							
							//Reset the Width and Height
							guiSetup.theWidth = 0;
							// The size is zeroed so theGUI2 grows from nothing. theGUI keeps its
							// full inset because UpdateGUI is no longer called for it.
							guiSetup.theHeight = 0;
						}
					}
				}
					
			}
			else
			//Update the GUI to grow to the boundries
			if(step == 2)
			{
				//Update the GUI picture
				if(guiSetup.theWidth < guiSetup.cacheWidth)
					guiSetup.theWidth = guiSetup.theWidth + (Time.deltaTime * (guiSetup.cacheWidth * (guiSetup.growSpeed * 2)));
				else
					guiSetup.theWidth = guiSetup.cacheWidth;

				// Twice step 1's rate: about a quarter second at growSpeed 2.
				if(guiSetup.theHeight < guiSetup.cacheHeight)
					guiSetup.theHeight = guiSetup.theHeight + (Time.deltaTime * (guiSetup.cacheHeight * (guiSetup.growSpeed * 2)));
				else
					guiSetup.theHeight = guiSetup.cacheHeight;
					
				//Update the GUI Size & position
				UpdateGUI(theGUI2);
				

				//Update the Opacity of the GUI
				if(theGUI2.color.a < .5F)
				{
					float newAlpha = theGUI2.color.a + (Time.deltaTime * guiSetup.opacitySpeed);
					Color newColor = theGUI2.color;
					newColor.a = newAlpha;
					theGUI2.color = newColor;

				}
				else
				{
					float newAlpha = .5F;
					Color newColor = theGUI2.color;
					newColor.a = newAlpha;
					theGUI2.color = newColor;
				}

				////check if we can move onto the next step here
				if(step == 2)
				{
					if(theGUI2.color.a == .5F)
					{
						if(theGUI2.pixelInset.width == guiSetup.cacheWidth &&
							theGUI2.pixelInset.height == guiSetup.cacheHeight)
						{
							//Move onto the next step
							step = 3;
						
						}
					}
				}
					
			}
			else
			if(step == 3)
			{
				// Holds both images fully shown.
				if(guiSetup.timeUntilEnd > 0)
					guiSetup.timeUntilEnd = guiSetup.timeUntilEnd - Time.deltaTime;
				else
				{
					guiSetup.timeUntilEnd = 0;
					
					//Time for the next step
					step = 4;
				}
				
			}
			else
			if(step == 4)
			{
				// Alpha may dip below zero for one frame. The else branch then sets it to exactly
				// 0, which the check at the end of this step needs.
				if(theGUI.color.a > 0)
				{
					float newAlpha = theGUI.color.a - (Time.deltaTime * guiSetup.opacitySpeed);
					Color newColor = theGUI.color;
					newColor.a = newAlpha;
					theGUI.color = newColor;
				}
				else
				{
					int newAlpha = 0;
					Color newColor = theGUI.color;
					newColor.a = newAlpha;
					theGUI.color = newColor;

				}

				if(theGUI2.color.a > 0)
				{
					float newAlpha = theGUI2.color.a - (Time.deltaTime * guiSetup.opacitySpeed);
					Color newColor = theGUI2.color;
					newColor.a = newAlpha;
					theGUI2.color = newColor;
				}
				else
				{
					int newAlpha = 0;
					Color newColor = theGUI2.color;
					newColor.a = newAlpha;
					theGUI2.color = newColor;
				}
				
				//Check for the next step
				if(step == 4)
				{
					// Both images must be fully transparent first. Step 5 ensures OnEnd runs only
					// once.
					if(theGUI.color.a == 0)
					{
						if(theGUI2.color.a == 0)
						{
							step = 5;
							
							/// Call the On End function
							OnEnd();
						}
					}
				}
			}

		}
	}
	/// <summary>
	/// Centres the inset on the transform plus the offsets. Example: a size of 256 by 128 with
	/// xOffset 10 gives x -118 and y -64.
	/// </summary>
	virtual public void UpdateGUI(GUITexture functionTheGUI)
	{
			Rect inset = functionTheGUI.pixelInset;
			inset.width = guiSetup.theWidth;
			inset.height = guiSetup.theHeight;
			
			inset.x = ( guiSetup.theWidth / 2 * -1 )+  guiSetup.xOffset ;
			inset.y = ( guiSetup.theHeight / 2 * -1 )+ guiSetup.yOffset;		
			functionTheGUI.pixelInset = inset;
	}

	/// <summary>
	/// Entries without createObject are skipped. Clones are placed in the world without a parent.
	/// </summary>
	virtual public void OnEnd()
	{
		//Instantiate stuff for this level
		if(Extensions.get_length(createTheseObjectsOnDestroy) > 0)
		{
			for(int s = 0; s < Extensions.get_length(createTheseObjectsOnDestroy); s++)
			{
				if(createTheseObjectsOnDestroy[s].createObject != null)
				{
					Transform createLocation = this.transform;
					
					//if a location has been specifed, use the location instead of the parent objects
					if(createTheseObjectsOnDestroy[s].createLocation != null)
					{
						createLocation = createTheseObjectsOnDestroy[s].createLocation;
					}
					
					//Instantiate Actual Object
					GameObject theClone;
				
					theClone = (GameObject)Instantiate(createTheseObjectsOnDestroy[s].createObject, 
						createLocation.position, createLocation.rotation);
						
						
					if(debug == true)
						print(name + ": GameStatusUI.js - Created Object: " + theClone.name);
				}
			}
		}
	}
	/// <summary>
	/// Runs once when black reaches .5. Each entry can destroy by name, by reference and by tag,
	/// all in the same pass.
	/// </summary>
	virtual public void DestroyObjects()
	{
		if(Extensions.get_length(destroyTheseObjectsOnBlack) > 0)
		{
			for(int k = 0; k < Extensions.get_length(destroyTheseObjectsOnBlack); k++)
			{
				//only check info if it's not empty
				if(destroyTheseObjectsOnBlack[k].objectNameToFind != null)
				{
					if(debug == true)
						print(name + ": GameStatusUI.js - Finding Object By Name ..");
					
					GameObject theObject = GameObject.Find(destroyTheseObjectsOnBlack[k].objectNameToFind);
					
					if(theObject != null)
					{
						if(debug == true)
							print(name + ": GameStatusUI.js - Deleted Object: " +  theObject.name);
						
						// Destroy takes effect at the end of the frame, so later lookups in this
						// loop can still find the object.
						GameObject.Destroy(theObject);
					}
				}
				
				if(destroyTheseObjectsOnBlack[k].objectToDelete != null)
				{
					if(debug == true)
						print(name + ": GameStatusUI.js - Deleted Selected Object By Name: " + destroyTheseObjectsOnBlack[k].objectToDelete.name);
					
					GameObject.Destroy(destroyTheseObjectsOnBlack[k].objectToDelete);
				}
				
				if(destroyTheseObjectsOnBlack[k].DestroyObjectsByTag != string.Empty)
				{
					if(debug == true)
						print(name + ": GameStatusUI.js - Destroy Objects By Tag ..");
						
					GameObject[] GO = GameObject.FindGameObjectsWithTag(destroyTheseObjectsOnBlack[k].DestroyObjectsByTag);
				
					if(Extensions.get_length(GO) > 0)
					{
						for(int k2 = 0; k2 < Extensions.get_length(GO); k2++)
						{
				
							// GO[k2].gameObject is the found object itself.
							if(GO[k2].gameObject != null)
							{
								if(debug == true)
									print(name + ": GameStatusUI.js - Deleted 'Tagged' Object: " + GO[k2].name);
								
								GameObject.Destroy(GO[k2].gameObject);
							}

						}
					}
				}
			}
		}
	}
}
