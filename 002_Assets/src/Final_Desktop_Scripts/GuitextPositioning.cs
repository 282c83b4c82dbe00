/*
 * Anchors a GUIText to one of nine screen positions once, on its first Update, and drags a list of
 * child GUI elements along so they keep their pixel distance from it. Setup decides whether
 * positioning applies to this build, swaps in override location and spacing when a build flag
 * matches, records each child's offset from the text's current pixelOffset, then zeroes that
 * offset and lets Placement rebuild it from Screen size, guiSizeX/guiSizeY and spaceX/spaceY.
 * Children are moved last, so they follow whatever offset the text ends up with.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(GUIText))]
public class GuitextPositioning : MonoBehaviour
{
	/// <summary>
	/// Set in Setup; when false Placement is skipped and the text keeps its authored offset.
	/// </summary>
	bool isActive;
	GUIText gui;
	public int guiSizeX = 150;
	public int guiSizeY = 70;
	/// <summary>
	/// Makes Setup run once, deferred to the first Update so Start has already cached the GUIText.
	/// </summary>
	bool launched;
	
	public dguiLocations location;
	
	/// <summary>
	/// Its location and spacing replace the ones below when a build flag and the matching override
	/// flag are both set.
	/// </summary>
	public dguiOverride 							overide;
	public bool 									desktopBuildsOnly = true;

	public int 										spaceX;
	public int 										spaceY;

	/// <summary>
	/// Each entry may hold a GUITexture, a GUIText or both; its offsetX/offsetY are overwritten in
	/// Setup.
	/// </summary>
	public dguiLocationChildObjects[]				childObjects;

	void Start ()
	{
		gui = (GUIText)GetComponent(typeof(GUIText));
	}
	void Update ()
	{
		if(launched == false)
		{
			launched = true;
			
			this.Setup();
		}
	}
	void Setup ()
	{
		bool											overideTrue = true;

		// Moving to the world origin also shifts local x and y, so only the local z is saved and
		// put back, keeping the element's depth.
		float											zDepth = transform.localPosition.z;
		transform.position = Vector3.zero;
		transform.localScale = Vector3.zero;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, zDepth);
		isActive = false;
		
		// && binds tighter than ||, so this is active when desktopBuildsOnly is off, or when it is
		// on and this is a desktop build.
		if(desktopBuildsOnly == true && ImmunityEngine.buildForDesktops == true || desktopBuildsOnly == false)
		{
			isActive = true;
		}
		
		// Any one of three cases applies the override: desktop build with the desktop override, HD
		// build with the HD override, or HD build with the HD iOS override while running on an
		// iPhone.
		if(ImmunityEngine.buildForDesktops && overide.overideForDesktops == overideTrue || ImmunityEngine.buildForHD && overide.overideForHD == overideTrue || 
		(ImmunityEngine.buildForHD && overide.overrideForHdIOS && Application.platform == RuntimePlatform.IPhonePlayer))
		{
			location = overide.overideLocation;
			spaceX = overide.overideSpaceX;
			spaceY = overide.overideSpaceY;
		}
		
		// Offsets are measured before the text moves, as child minus text, truncated to int.
		// Example: text x 100 and child inset x 130 give offsetX = (100 - 130) * -1 = 30.
		if(childObjects.Length > 0)
		{
			foreach(dguiLocationChildObjects obj in childObjects)
			{
				if(obj.theGUITexture != null)
				{
					obj.offsetX = (int)((gui.pixelOffset.x - obj.theGUITexture.pixelInset.x) * -1);
					obj.offsetY = (int)((gui.pixelOffset.y - obj.theGUITexture.pixelInset.y) * -1);
				}
				// When a child has both a texture and a text, this overwrites the texture's
				// offset, so both are later placed by the GUIText's distance.
				if(obj.theGUIText != null)
				{
					obj.offsetX = (int)((gui.pixelOffset.x - obj.theGUIText.pixelOffset.x) * -1);
					obj.offsetY = (int)((gui.pixelOffset.y - obj.theGUIText.pixelOffset.y) * -1);
				}
			}
		}
		
		if(isActive == true)
		{
			// Zeroed so Placement's additions start from the origin rather than from the authored
			// offset.
			gui.pixelOffset = new Vector2(0, gui.pixelOffset.y);
			gui.pixelOffset = new Vector2(gui.pixelOffset.x, 0);
			
			this.Placement();
		}
		
		// Runs whether or not the text moved; when inactive, each child is written back to text
		// offset plus its own offset, which is where it already was.
		if(childObjects.Length > 0)
		{
			foreach(dguiLocationChildObjects obj in childObjects)
			{
				if(obj.theGUITexture != null)
				{
					float tempX = gui.pixelOffset.x + obj.offsetX;
					Rect insetX = obj.theGUITexture.pixelInset;
					insetX.x = tempX;
					obj.theGUITexture.pixelInset = insetX;
					float tempY = gui.pixelOffset.y + obj.offsetY;
					Rect insetY = obj.theGUITexture.pixelInset;
					insetY.y = tempY;
					obj.theGUITexture.pixelInset = insetY;
				}
				if(obj.theGUIText != null)
				{
					float tempX = gui.pixelOffset.x + obj.offsetX;
					obj.theGUIText.pixelOffset = new Vector2(tempX, obj.theGUIText.pixelOffset.y);
					float tempY = gui.pixelOffset.y + obj.offsetY;
					obj.theGUIText.pixelOffset = new Vector2(obj.theGUIText.pixelOffset.x, tempY);
				}
			}
		}
	}
	/// <summary>
	/// Adds an anchor to the zeroed pixelOffset: x is 0, centred, or right-aligned by guiSizeX; y
	/// is 0, centred, or top-aligned by guiSizeY. spaceX is subtracted in the right column and
	/// added elsewhere; spaceY is subtracted on the top row and for Left, added otherwise. Example
	/// for Top_Right on 1024x768 with size 150x70, spaceX 10, spaceY 5: x = 1024 - 150 - 10 = 864,
	/// y = 768 - 70 - 5 = 693.
	/// </summary>
	void Placement ()
	{
		if(location == dguiLocations.Top_Left)
		{
			float tempX = gui.pixelOffset.x + 0 + spaceX;
			gui.pixelOffset = new Vector2(tempX, gui.pixelOffset.y);
			float tempY = gui.pixelOffset.y + (Screen.height - guiSizeY) - spaceY;
			gui.pixelOffset = new Vector2(gui.pixelOffset.x, tempY);
		}
		
		if(location == dguiLocations.Top)
		{
			float tempX = gui.pixelOffset.x + (Screen.width / 2 - guiSizeX / 2) + spaceX;
			gui.pixelOffset = new Vector2(tempX, gui.pixelOffset.y);
			float tempY = gui.pixelOffset.y + (Screen.height - guiSizeY) - spaceY;
			gui.pixelOffset = new Vector2(gui.pixelOffset.x, tempY);
		}
		
		if(location == dguiLocations.Top_Right)
		{
			float tempX = gui.pixelOffset.x + (Screen.width - guiSizeX) - spaceX;
			gui.pixelOffset = new Vector2(tempX, gui.pixelOffset.y);
			float tempY = gui.pixelOffset.y + (Screen.height - guiSizeY) - spaceY;
			gui.pixelOffset = new Vector2(gui.pixelOffset.x, tempY);
		}
		
		if(location == dguiLocations.Left)
		{
			float tempX = gui.pixelOffset.x + 0 + spaceX;
			gui.pixelOffset = new Vector2(tempX, gui.pixelOffset.y);
			float tempY = gui.pixelOffset.y + (Screen.height / 2 - guiSizeY / 2) - spaceY;
			gui.pixelOffset = new Vector2(gui.pixelOffset.x, tempY);
		}
		
		if(location == dguiLocations.Middle)
		{
			// Centring uses integer division: on a 1024-wide screen with guiSizeX 150, x = 512 -
			// 75 = 437 before spaceX; a guiSizeX of 151 gives the same 75.
			float tempX = gui.pixelOffset.x + (Screen.width / 2 - guiSizeX / 2) + spaceX;
			gui.pixelOffset = new Vector2(tempX, gui.pixelOffset.y);
			float tempY = gui.pixelOffset.y + (Screen.height / 2 - guiSizeY / 2) + spaceY;
			gui.pixelOffset = new Vector2(gui.pixelOffset.x, tempY);
		}
		
		if(location == dguiLocations.Right)
		{
			float tempX = gui.pixelOffset.x + (Screen.width - guiSizeX) - spaceX;
			gui.pixelOffset = new Vector2(tempX, gui.pixelOffset.y);
			float tempY = gui.pixelOffset.y + (Screen.height / 2 - guiSizeY / 2) + spaceY;
			gui.pixelOffset = new Vector2(gui.pixelOffset.x, tempY);
		}
		
		if(location == dguiLocations.Bottom_Left)
		{
			float tempX = gui.pixelOffset.x + spaceX;
			gui.pixelOffset = new Vector2(tempX, gui.pixelOffset.y);
			float tempY = gui.pixelOffset.y + spaceY;
			gui.pixelOffset = new Vector2(gui.pixelOffset.x, tempY);
		}
		
		if(location == dguiLocations.Bottom)
		{
			float tempX = gui.pixelOffset.x + (Screen.width / 2 - guiSizeX / 2) + spaceX;
			gui.pixelOffset = new Vector2(tempX, gui.pixelOffset.y);
			float tempY = gui.pixelOffset.y + spaceY;
			gui.pixelOffset = new Vector2(gui.pixelOffset.x, tempY);
		}
		
		if(location == dguiLocations.Bottom_Right)
		{
			float tempX = gui.pixelOffset.x + (Screen.width - guiSizeX) - spaceX;
			gui.pixelOffset = new Vector2(tempX, gui.pixelOffset.y);
			float tempY = gui.pixelOffset.y + spaceY;
			gui.pixelOffset = new Vector2(gui.pixelOffset.x, tempY);
		}

	}
}
