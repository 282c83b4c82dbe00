/*
 * Counts, every frame, how many tracked objects have been destroyed and shows that progress on one
 * of three Extra_UI_Controller bars chosen by UI.use. UI_Link writes the subtitle and removes this
 * object once every tracked object is gone.
 */
using System;
using UnityEngine;

[Serializable]
public class UI_DestroyObjectTracker : MonoBehaviour
{
	public UI_DestroyObjectTrackerSetup UI;

	public GameObject[] trackObjects;

	private Extra_UI_Controller theExtraUIController;

	private int objectsDestroyed;

	public virtual void Start()
	{
		// Without an object named "The UI" the controller stays null, and UI_Link does nothing
		// while counting continues.
		if ((UnityEngine.Object)GameObject.Find("The UI") != (UnityEngine.Object)null)
		{
			theExtraUIController = (Extra_UI_Controller)GameObject.Find("The UI").GetComponent(typeof(Extra_UI_Controller));
		}
		UnityEngine.MonoBehaviour.print((object)("tracking objects: " + trackObjects.Length));
	}

	public virtual void Update()
	{
		if (trackObjects.Length > 0)
		{
			int destroyedCount = 0;
			for (int i = 0; i < trackObjects.Length; i++)
			{
                // Unity's == reports destroyed objects as null, so each destroyed entry counts
                // here.
                if (trackObjects[i] == null)
				{
					destroyedCount++;
				}
			}
			objectsDestroyed = destroyedCount;
		}
		else
		{
			// An empty list leaves nothing to track, so the tracker removes itself; UI_Link still
			// runs this frame.
			UnityEngine.Object.Destroy((UnityEngine.Object)base.gameObject);
		}
		UI_Link();
	}

	public virtual void UI_Link()
	{
		if (theExtraUIController == null)
		{
			return;
		}
		ExtraUISetup extraUISetup = null;
		if (UI.use == UI_Bar_Choice.BAR_A)
		{
			extraUISetup = theExtraUIController.barA;
		}
		else if (UI.use == UI_Bar_Choice.BAR_B)
		{
			extraUISetup = theExtraUIController.barB;
		}
		else if (UI.use == UI_Bar_Choice.BAR_C)
		{
			extraUISetup = theExtraUIController.barC;
		}
		extraUISetup.barMode = barMode.Hidden;
		if (objectsDestroyed != trackObjects.Length)
		{
			extraUISetup.isActive = true;
			// For example, 2 of 5 destroyed shows "2 / 5 " followed by UI.title.
			extraUISetup.subtitle = objectsDestroyed + " / " + trackObjects.Length + " " + UI.title;
		}
		else
		{
			extraUISetup.isActive = false;
			UnityEngine.Object.Destroy((UnityEngine.Object)base.gameObject);
		}
	}
}
