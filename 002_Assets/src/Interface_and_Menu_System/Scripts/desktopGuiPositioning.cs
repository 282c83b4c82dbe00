/*
 * Anchors a GUITexture to one of nine screen positions in pixels, and moves listed GUITexture and
 * GUIText children so they keep their offset from it. On the first Update, Setup does several
 * things in order. It records the texture's size and clears the transform so pixelInset works in
 * screen pixels. It applies a dguiOverride when the ImmunityEngine build flags or platform match,
 * and records each child's offset. It then has Placement compute the new inset from the Screen
 * size, the texture size and the spacing, and finally re-applies the child offsets.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(GUITexture))]
public class desktopGuiPositioning : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, which runs before the first Update, so Setup can rely on it.
	/// </summary>
	private GUITexture gui;

	/// <summary>
	/// Width and height of the inset, read once in Setup before Placement moves it; Placement uses
	/// them to centre the texture and to align it to the right or top edge.
	/// </summary>
	private int guiSizeX;

	private int guiSizeY;

	public dguiLocations location;

	public dguiOverride overide;

	public bool desktopBuildsOnly;

	public int spaceX;

	public int spaceY;

    public dguiLocationChildObjects[] childObjects;

    private bool isActive;

	/// <summary>
	/// Makes Setup run only once, on the first frame.
	/// </summary>
	private bool launched;

	public desktopGuiPositioning()
	{
		desktopBuildsOnly = true;
	}

	public virtual void Start()
	{
		gui = (GUITexture)GetComponent(typeof(GUITexture));
	}

	public virtual void Update()
	{
		if (!launched)
		{
			launched = true;
			Setup();
		}
	}

	public virtual void Setup()
	{
		bool overrideOn = true;
		guiSizeX = (int)gui.pixelInset.width;
		guiSizeY = (int)gui.pixelInset.height;
		// Keeps the local z, which orders GUITextures against each other, while position and scale
		// are cleared; with zero scale the pixelInset alone sets the texture's pixel rectangle,
		// measured from the bottom-left of the screen.
		float z = base.transform.localPosition.z;
		base.transform.position = Vector3.zero;
		base.transform.localScale = Vector3.zero;
		Vector3 localPosition = base.transform.localPosition;
		localPosition.z = z;
		base.transform.localPosition = localPosition;
		isActive = false;
		// Placement runs when desktopBuildsOnly is off or the build is for desktops; otherwise the
		// inset is left as authored.
		if ((desktopBuildsOnly && ImmunityEngine.buildForDesktops) || !desktopBuildsOnly)
		{
			isActive = true;
		}
		// When an override matches, its location and spacing replace the inspector values before
		// Placement reads them.
		if (overide.overideALL || (ImmunityEngine.buildForDesktops && overide.overideForDesktops == overrideOn) || (ImmunityEngine.buildForHD && overide.overideForHD == overrideOn) || (ImmunityEngine.buildForAndroid && overide.overideForHD == overrideOn) || (ImmunityEngine.buildForHD && overide.overrideForHdIOS && Application.platform == RuntimePlatform.IPhonePlayer))
		{
			location = overide.overideLocation;
			spaceX = overide.overideSpaceX;
			spaceY = overide.overideSpaceY;
		}
		// Offsets are taken before the inset is reset, as child position minus this texture's
		// position; for example, texture x 50 and child x 70 give offsetX 20.
		if (childObjects.Length > 0)
		{
			for (int i = 0; i < childObjects.Length; i++)
			{
				if (childObjects[i].theGUITexture != null)
				{
					childObjects[i].offsetX = (int)(gui.pixelInset.x - childObjects[i].theGUITexture.pixelInset.x) * -1;
					childObjects[i].offsetY = (int)(gui.pixelInset.y - childObjects[i].theGUITexture.pixelInset.y) * -1;
				}
				if (childObjects[i].theGUIText != null)
				{
					childObjects[i].offsetX = (int)(gui.pixelInset.x - childObjects[i].theGUIText.pixelOffset.x) * -1;
					childObjects[i].offsetY = (int)(gui.pixelInset.y - childObjects[i].theGUIText.pixelOffset.y) * -1;
				}
			}
		}
		if (isActive)
		{
            // Zeroes the inset origin because Placement adds to the current x and y; without this,
            // the authored inset would be added to the computed anchor.
            Rect pixelInset = gui.pixelInset;
            pixelInset.x = 0;
            gui.pixelInset = pixelInset;
            Rect pixelInset2 = gui.pixelInset;
            pixelInset2.y = 0;
            gui.pixelInset = pixelInset2;
            Placement();
        }
		// Puts each child at the texture's new position plus its stored offset, so with x placed
		// at 422 the child above goes to 442. When Placement did not run, this leaves the children
		// where they were.
		if (childObjects.Length > 0)
		{
			for (int j = 0; j < childObjects.Length; j++)
			{
				if (childObjects[j].theGUITexture != null)
				{
					var x = gui.pixelInset.x + childObjects[j].offsetX;
					var pixelInset = childObjects[j].theGUITexture.pixelInset;
					pixelInset.x = x;
					childObjects[j].theGUITexture.pixelInset = pixelInset;

					var y = gui.pixelInset.y + childObjects[j].offsetY;
					var pixelInset2 = childObjects[j].theGUITexture.pixelInset;
					pixelInset2.y = y;
					childObjects[j].theGUITexture.pixelInset = pixelInset2;
				}
				if (childObjects[j].theGUIText != null)
				{
					var x = gui.pixelInset.x + childObjects[j].offsetX;
					var pixelOffset = childObjects[j].theGUIText.pixelOffset;
					pixelOffset.x = x;
					childObjects[j].theGUIText.pixelOffset = pixelOffset;

					var y = gui.pixelInset.y + childObjects[j].offsetY;
					var pixelOffset2 = childObjects[j].theGUIText.pixelOffset;
					pixelOffset2.y = y;
					childObjects[j].theGUIText.pixelOffset = pixelOffset2;
				}
			}
		}
	}

	/// <summary>
	/// Adds an anchor to the current inset origin, so it expects that origin at zero as Setup
	/// leaves it, and y grows upward. On a 1024x768 screen, a 200x100 texture at Top with spaceX 10
	/// and spaceY 20 gets x = 512 - 100 + 10 = 422 and y = 768 - 100 - 20 = 648. A location that
	/// matches no branch stays at the bottom-left.
	/// </summary>
	public virtual void Placement()
	{
		if (location == dguiLocations.Top_Left)
		{
			float x = gui.pixelInset.x + (float)0 + (float)spaceX;
			Rect pixelInset = gui.pixelInset;
			pixelInset.x = x;
			gui.pixelInset = pixelInset;

			float y = gui.pixelInset.y + (float)(Screen.height - guiSizeY) - (float)spaceY;
			Rect pixelInset2 = gui.pixelInset;
			pixelInset2.y = y;
			gui.pixelInset = pixelInset2;
		}
		else if (location == dguiLocations.Top)
		{
			float x = gui.pixelInset.x + (float)(Screen.width / 2 - guiSizeX / 2) + (float)spaceX;
			Rect pixelInset = gui.pixelInset;
			pixelInset.x = x;
			gui.pixelInset = pixelInset;

			float y = gui.pixelInset.y + (float)(Screen.height - guiSizeY) - (float)spaceY;
			Rect pixelInset2 = gui.pixelInset;
			pixelInset2.y = y;
			gui.pixelInset = pixelInset2;
		}
		else if (location == dguiLocations.Top_Right)
		{
			// Right-aligned, so spaceX is subtracted to pull the texture in from the right edge.
			float x = gui.pixelInset.x + (float)(Screen.width - guiSizeX) - (float)spaceX;
			Rect pixelInset = gui.pixelInset;
			pixelInset.x = x;
			gui.pixelInset = pixelInset;

			float y = gui.pixelInset.y + (float)(Screen.height - guiSizeY) - (float)spaceY;
			Rect pixelInset2 = gui.pixelInset;
			pixelInset2.y = y;
			gui.pixelInset = pixelInset2;
		}
		else if (location == dguiLocations.Left)
		{
			float x = gui.pixelInset.x + (float)0 + (float)spaceX;
			Rect pixelInset = gui.pixelInset;
			pixelInset.x = x;
			gui.pixelInset = pixelInset;

			float y = gui.pixelInset.y + (float)(Screen.height / 2 - guiSizeY / 2) - (float)spaceY;
			Rect pixelInset2 = gui.pixelInset;
			pixelInset2.y = y;
			gui.pixelInset = pixelInset2;
		}
		else if (location == dguiLocations.Middle)
		{
			float x = gui.pixelInset.x + (float)(Screen.width / 2 - guiSizeX / 2) + (float)spaceX;
			Rect pixelInset = gui.pixelInset;
			pixelInset.x = x;
			gui.pixelInset = pixelInset;

			float y = gui.pixelInset.y + (float)(Screen.height / 2 - guiSizeY / 2) + (float)spaceY;
			Rect pixelInset2 = gui.pixelInset;
			pixelInset2.y = y;
			gui.pixelInset = pixelInset2;
		}
		else if (location == dguiLocations.Right)
		{
			float x = gui.pixelInset.x + (float)(Screen.width - guiSizeX) - (float)spaceX;
			Rect pixelInset = gui.pixelInset;
			pixelInset.x = x;
			gui.pixelInset = pixelInset;

			float y = gui.pixelInset.y + (float)(Screen.height / 2 - guiSizeY / 2) + (float)spaceY;
			Rect pixelInset2 = gui.pixelInset;
			pixelInset2.y = y;
			gui.pixelInset = pixelInset2;
		}
		else if (location == dguiLocations.Bottom_Left)
		{
			// Bottom anchors sit at y 0, so spaceY lifts the texture up from the bottom edge.
			float x = gui.pixelInset.x + (float)spaceX;
			Rect pixelInset = gui.pixelInset;
			pixelInset.x = x;
			gui.pixelInset = pixelInset;

			float y = gui.pixelInset.y + (float)spaceY;
			Rect pixelInset2 = gui.pixelInset;
			pixelInset2.y = y;
			gui.pixelInset = pixelInset2;
		}
		else if (location == dguiLocations.Bottom)
		{
			float x = gui.pixelInset.x + (float)(Screen.width / 2 - guiSizeX / 2) + (float)spaceX;
			Rect pixelInset = gui.pixelInset;
			pixelInset.x = x;
			gui.pixelInset = pixelInset;

			float y = gui.pixelInset.y + (float)spaceY;
			Rect pixelInset2 = gui.pixelInset;
			pixelInset2.y = y;
			gui.pixelInset = pixelInset2;
		}
		else if (location == dguiLocations.Bottom_Right)
		{
			float x = gui.pixelInset.x + (float)(Screen.width - guiSizeX) - (float)spaceX;
			Rect pixelInset = gui.pixelInset;
			pixelInset.x = x;
			gui.pixelInset = pixelInset;

			float y = gui.pixelInset.y + (float)spaceY;
			Rect pixelInset2 = gui.pixelInset;
			pixelInset2.y = y;
			gui.pixelInset = pixelInset2;
		}
	}
}
