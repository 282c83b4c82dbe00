using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(GUITexture))]
public class desktopGuiPositioning : MonoBehaviour
{
	private GUITexture gui;

	private int guiSizeX;

	private int guiSizeY;

	public dguiLocations location;

	public dguiOverride overide;

	public bool desktopBuildsOnly;

	public int spaceX;

	public int spaceY;

    public dguiLocationChildObjects[] childObjects;

    private bool isActive;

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
		bool flag = true;
		guiSizeX = (int)gui.pixelInset.width;
		guiSizeY = (int)gui.pixelInset.height;
		float z = base.transform.localPosition.z;
		base.transform.position = Vector3.zero;
		base.transform.localScale = Vector3.zero;
		dguiLocationChildObjects dguiLocationChildObjects2;
		Vector3 localPosition = base.transform.localPosition;
		localPosition.z = z;
		base.transform.localPosition = localPosition;
		isActive = false;
		if ((desktopBuildsOnly && ImmunityEngine.buildForDesktops) || !desktopBuildsOnly)
		{
			isActive = true;
		}
		if (overide.overideALL || (ImmunityEngine.buildForDesktops && overide.overideForDesktops == flag) || (ImmunityEngine.buildForHD && overide.overideForHD == flag) || (ImmunityEngine.buildForAndroid && overide.overideForHD == flag) || (ImmunityEngine.buildForHD && overide.overrideForHdIOS && Application.platform == RuntimePlatform.IPhonePlayer))
		{
			location = overide.overideLocation;
			spaceX = overide.overideSpaceX;
			spaceY = overide.overideSpaceY;
		}
		if (childObjects.Length > 0)
		{
			dguiLocationChildObjects[] array = childObjects;
			int i = 0;
			for (int length = array.Length; i < length; i++)
			{
				if (array[i].theGUITexture != null)
				{
					dguiLocationChildObjects2 = array[i];
					dguiLocationChildObjects2.offsetX = (int)(gui.pixelInset.x - array[i].theGUITexture.pixelInset.x) * -1;
					dguiLocationChildObjects2.offsetY = (int)(gui.pixelInset.y - array[i].theGUITexture.pixelInset.y) * -1;
				}
				if (array[i].theGUIText != null)
				{
					dguiLocationChildObjects2 = array[i];
					dguiLocationChildObjects2.offsetX = (int)(gui.pixelInset.x - array[i].theGUIText.pixelOffset.x) * -1;
					dguiLocationChildObjects2.offsetY = (int)(gui.pixelInset.y - array[i].theGUIText.pixelOffset.y) * -1;
				}
			}
		}
		if (isActive)
		{
            Rect pixelInset = gui.pixelInset;
            pixelInset.x = 0;
            gui.pixelInset = pixelInset;
            Rect pixelInset2 = gui.pixelInset;
            pixelInset2.y = 0;
            gui.pixelInset = pixelInset2;
            Placement();
        }
		if (childObjects.Length > 0)
		{
			dguiLocationChildObjects[] array2 = childObjects;
			int j = 0;
			for (int length = array2.Length; j < length; j++)
			{
				if (array2[j].theGUITexture != null)
				{
					var x = gui.pixelInset.x + array2[j].offsetX;
					var pixelInset = array2[j].theGUITexture.pixelInset;
					pixelInset.x = x;
					array2[j].theGUITexture.pixelInset = pixelInset;

					var y = gui.pixelInset.y + array2[j].offsetY;
					var pixelInset2 = array2[j].theGUITexture.pixelInset;
					pixelInset2.y = y;
					array2[j].theGUITexture.pixelInset = pixelInset2;
				}
				if (array2[j].theGUIText != null)
				{
					var x = gui.pixelInset.x + array2[j].offsetX;
					var pixelOffset = array2[j].theGUIText.pixelOffset;
					pixelOffset.x = x;
					array2[j].theGUIText.pixelOffset = pixelOffset;

					var y = gui.pixelInset.y + array2[j].offsetY;
					var pixelOffset2 = array2[j].theGUIText.pixelOffset;
					pixelOffset2.y = y;
					array2[j].theGUIText.pixelOffset = pixelOffset2;
				}
			}
		}
	}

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
			float x5 = gui.pixelInset.x + (float)(Screen.width / 2 - guiSizeX / 2) + (float)spaceX;
			Rect pixelInset5 = gui.pixelInset;
			pixelInset5.x = x5;
			gui.pixelInset = pixelInset5;

			float y5 = gui.pixelInset.y + (float)(Screen.height - guiSizeY) - (float)spaceY;
			Rect pixelInset7 = gui.pixelInset;
			pixelInset7.y = y5;
			gui.pixelInset = pixelInset7;
		}
		else if (location == dguiLocations.Top_Right)
		{
			float x10 = gui.pixelInset.x + (float)(Screen.width - guiSizeX) - (float)spaceX;
			Rect pixelInset10 = gui.pixelInset;
			pixelInset10.x = x10;
			gui.pixelInset = pixelInset10;

			float y10 = gui.pixelInset.y + (float)(Screen.height - guiSizeY) - (float)spaceY;
			Rect pixelInset12 = gui.pixelInset;
			pixelInset12.y = y10;
			gui.pixelInset = pixelInset12;
		}
		else if (location == dguiLocations.Left)
		{
			float x15 = gui.pixelInset.x + (float)0 + (float)spaceX;
			Rect pixelInset15 = gui.pixelInset;
			pixelInset15.x = x15;
			gui.pixelInset = pixelInset15;

			float y15 = gui.pixelInset.y + (float)(Screen.height / 2 - guiSizeY / 2) - (float)spaceY;
			Rect pixelInset17 = gui.pixelInset;
			pixelInset17.y = y15;
			gui.pixelInset = pixelInset17;
		}
		else if (location == dguiLocations.Middle)
		{
			float x20 = gui.pixelInset.x + (float)(Screen.width / 2 - guiSizeX / 2) + (float)spaceX;
			Rect pixelInset20 = gui.pixelInset;
			pixelInset20.x = x20;
			gui.pixelInset = pixelInset20;

			float y20 = gui.pixelInset.y + (float)(Screen.height / 2 - guiSizeY / 2) + (float)spaceY;
			Rect pixelInset22 = gui.pixelInset;
			pixelInset22.y = y20;
			gui.pixelInset = pixelInset22;
		}
		else if (location == dguiLocations.Right)
		{
			float x25 = gui.pixelInset.x + (float)(Screen.width - guiSizeX) - (float)spaceX;
			Rect pixelInset25 = gui.pixelInset;
			pixelInset25.x = x25;
			gui.pixelInset = pixelInset25;

			float y25 = gui.pixelInset.y + (float)(Screen.height / 2 - guiSizeY / 2) + (float)spaceY;
			Rect pixelInset27 = gui.pixelInset;
			pixelInset27.y = y25;
			gui.pixelInset = pixelInset27;
		}
		else if (location == dguiLocations.Bottom_Left)
		{
			float x30 = gui.pixelInset.x + (float)spaceX;
			Rect pixelInset30 = gui.pixelInset;
			pixelInset30.x = x30;
			gui.pixelInset = pixelInset30;

			float y30 = gui.pixelInset.y + (float)spaceY;
			Rect pixelInset32 = gui.pixelInset;
			pixelInset32.y = y30;
			gui.pixelInset = pixelInset32;
		}
		else if (location == dguiLocations.Bottom)
		{
			float x35 = gui.pixelInset.x + (float)(Screen.width / 2 - guiSizeX / 2) + (float)spaceX;
			Rect pixelInset35 = gui.pixelInset;
			pixelInset35.x = x35;
			gui.pixelInset = pixelInset35;

			float y35 = gui.pixelInset.y + (float)spaceY;
			Rect pixelInset37 = gui.pixelInset;
			pixelInset37.y = y35;
			gui.pixelInset = pixelInset37;
		}
		else if (location == dguiLocations.Bottom_Right)
		{
			float x40 = gui.pixelInset.x + (float)(Screen.width - guiSizeX) - (float)spaceX;
			Rect pixelInset40 = gui.pixelInset;
			pixelInset40.x = x40;
			gui.pixelInset = pixelInset40;

			float y40 = gui.pixelInset.y + (float)spaceY;
			Rect pixelInset42 = gui.pixelInset;
			pixelInset42.y = y40;
			gui.pixelInset = pixelInset42;
		}
	}
}
