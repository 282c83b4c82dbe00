/*
 * Runs a paused end-of-battle screen as a frame-by-frame sequence tracked by step. After a start
 * delay, it fades in a black overlay and removes the listed scene objects. It then grows and fades
 * in the first panel, then the second panel along with a red kill count, holds them, fades
 * everything out and spawns the listed objects. Both panels share the size and offset state in
 * guiSetup, so that size is reset to zero between them. Start must run first: it caches the target
 * size, hides every element and reads the kill total once.
 */
using System;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class Arena_Timed_Battle_Victory : MonoBehaviour
{
	public GUITexture theGUI;

	public GUITexture theGUI2;

	public GUIText killCount;

	public GUITexture theBlack;

	private Arena_Timed_Battle arenaTimedBattle;

	/// <summary>
	/// When true, the game is forced back into pause on every frame, so other code cannot unpause
	/// it while this screen exists.
	/// </summary>
	public bool continuousPause = true;

	/// <summary>
	/// Sequence stage: 0 black fade, 1 first panel, 2 second panel with kills, 3 hold, 4 fade out,
	/// 5 finished; no branch handles 5, so from then on Update only keeps the pause.
	/// </summary>
	private int step;

	public GSUI_GUISetup guiSetup;

	public DS_ObjectCreation[] createTheseObjectsOnDestroy;

	public destroyTheseObjects[] destroyTheseObjectsOnBlack;

	public bool debug = true;

	public virtual void Start()
	{
		arenaTimedBattle = (Arena_Timed_Battle)GameObject.Find("Arena Setup/Arena Timed Battle").GetComponent(typeof(Arena_Timed_Battle));
		// The x and y of 0.5 put the object at the middle of its parent's space, which UpdateGUI
		// treats as the centre point of each panel.
		gameObject.transform.localPosition = new Vector3(0.5f, 0.5f, 1000);
		Color blackColor = theBlack.color;
		blackColor.a = 0;
		theBlack.color = blackColor;
		Color guiColor = theGUI.color;
		guiColor.a = 0;
		theGUI.color = guiColor;
		Color gui2Color = theGUI2.color;
		gui2Color.a = 0;
		theGUI2.color = gui2Color;
		// The kill text is made red, then its alpha is zeroed separately, so it stays hidden until
		// step 2 fades it in.
		killCount.material.color = Color.red;
		Color killColor = killCount.material.color;
		killColor.a = 0;
		killCount.material.color = killColor;
		// The kill total is read only here, so kills counted after this screen starts do not
		// appear.
		killCount.text = "Kills: " + arenaTimedBattle.kills.ToString();
		// The inspector size becomes the target size, and the live size starts at zero so each
		// panel can grow from nothing.
		guiSetup.cacheWidth = (int)guiSetup.theWidth;
		guiSetup.cacheHeight = (int)guiSetup.theHeight;
		guiSetup.theWidth = 0;
		guiSetup.theHeight = 0;
		UpdateGUI(theGUI);
		UpdateGUI(theGUI2);
		ImmunityEngine.pauseGame = true;
		if (debug)
		{
			print(this.gameObject.name + ": GameStatusUI.js - Started");
		}
	}

	public virtual void Update()
	{
		if (continuousPause)
		{
			ImmunityEngine.pauseGame = true;
		}
		if (guiSetup.timeUntilStart <= 0)
		{
			if (step == 0)
			{
				// The overlay stops at half opacity; at 0.25 alpha per second it gets there after
				// about 2 seconds.
				if (theBlack.color.a >= 0.5f)
				{
					Color blackColor = theBlack.color;
					blackColor.a = 0.5f;
					theBlack.color = blackColor;
					// Scene objects are removed and unused assets released only once, at the
					// moment the overlay reaches its cap, because step moves on right after.
					DestroyObjects();
					Resources.UnloadUnusedAssets();
					step = 1;
				}
				else
				{
					Color blackColor = theBlack.color;
					blackColor.a = theBlack.color.a + Time.deltaTime * 0.25f;
					theBlack.color = blackColor;
				}
			}
			else if (step == 1)
			{
				if (guiSetup.theWidth >= guiSetup.cacheWidth)
				{
					guiSetup.theWidth = guiSetup.cacheWidth;
				}
				else
				{
					// Growth per second is a fraction of the target; for example, with cacheWidth
					// 400 and growSpeed 2, width rises by 800 per second and is clamped to 400 on
					// the following frame.
					guiSetup.theWidth += Time.deltaTime * ((float)guiSetup.cacheWidth * guiSetup.growSpeed);
				}
				if (guiSetup.theHeight >= guiSetup.cacheHeight)
				{
					guiSetup.theHeight = guiSetup.cacheHeight;
				}
				else
				{
					guiSetup.theHeight += Time.deltaTime * ((float)guiSetup.cacheHeight * guiSetup.growSpeed);
				}
				UpdateGUI(theGUI);
				if (theGUI.color.a >= 0.5f)
				{
					Color guiColor = theGUI.color;
					guiColor.a = 0.5f;
					theGUI.color = guiColor;
				}
				else
				{
					Color guiColor = theGUI.color;
					guiColor.a = theGUI.color.a + Time.deltaTime * guiSetup.opacitySpeed;
					theGUI.color = guiColor;
				}
				// These exact comparisons hold because alpha and size are snapped to their caps
				// above, and UpdateGUI has already copied the snapped size into pixelInset on this
				// frame.
				if (step == 1 && theGUI.color.a == 0.5f && theGUI.pixelInset.width == (float)guiSetup.cacheWidth && theGUI.pixelInset.height == (float)guiSetup.cacheHeight)
				{
					step = 2;
					// Resetting the shared size lets the second panel grow from zero, while the
					// first panel keeps its full inset because step 2 no longer updates it.
					guiSetup.theWidth = 0f;
					guiSetup.theHeight = 0f;
				}
			}
			else if (step == 2)
			{
				if (guiSetup.theWidth >= (float)guiSetup.cacheWidth)
				{
					guiSetup.theWidth = guiSetup.cacheWidth;
				}
				else
				{
					// The second panel grows at twice the first panel's rate.
					guiSetup.theWidth += Time.deltaTime * ((float)guiSetup.cacheWidth * (guiSetup.growSpeed * 2));
				}
				if (guiSetup.theHeight >= (float)guiSetup.cacheHeight)
				{
					guiSetup.theHeight = guiSetup.cacheHeight;
				}
				else
				{
					guiSetup.theHeight += Time.deltaTime * ((float)guiSetup.cacheHeight * (guiSetup.growSpeed * 2));
				}
				UpdateGUI(theGUI2);
				if (theGUI2.color.a >= 0.5f)
				{
					Color gui2Color = theGUI2.color;
					gui2Color.a = 0.5f;
					theGUI2.color = gui2Color;
					Color killColor = killCount.material.color;
					// The kill text alpha is double the panel alpha, so it reaches full opacity
					// (1.0) when the panel reaches its 0.5 cap.
					killColor.a = theGUI2.color.a * 2;
					killCount.material.color = killColor;
				}
				else
				{
					Color gui2Color = theGUI2.color;
					gui2Color.a = theGUI2.color.a + Time.deltaTime * guiSetup.opacitySpeed;
					theGUI2.color = gui2Color;
					Color killColor = killCount.material.color;
					killColor.a = theGUI2.color.a * 2;
					killCount.material.color = killColor;
				}
				if (step == 2 && theGUI2.color.a == 0.5f && theGUI2.pixelInset.width == (float)guiSetup.cacheWidth && theGUI2.pixelInset.height == (float)guiSetup.cacheHeight)
				{
					step = 3;
				}
			}
			else if (step == 3)
			{
				// Holds both panels on screen for timeUntilEnd seconds before the fade-out begins.
				if (guiSetup.timeUntilEnd <= 0)
				{
					guiSetup.timeUntilEnd = 0;
					step = 4;
				}
				else
				{
					guiSetup.timeUntilEnd -= Time.deltaTime;
				}
			}
			else if (step == 4)
			{
				if (theGUI.color.a <= 0)
				{
					Color guiColor = theGUI.color;
					guiColor.a = 0;
					theGUI.color = guiColor;
					Color killColor = killCount.material.color;
					killColor.a = 0;
					killCount.material.color = killColor;
				}
				else
				{
					Color guiColor = theGUI.color;
					guiColor.a = theGUI.color.a - Time.deltaTime * guiSetup.opacitySpeed;
					theGUI.color = guiColor;
					Color killColor = killCount.material.color;
					// During the fade-out, the kill text follows the first panel's alpha rather
					// than the second's.
					killColor.a = theGUI.color.a * 2;
					killCount.material.color = killColor;
				}
				if (theGUI2.color.a <= 0)
				{
					Color gui2Color = theGUI2.color;
					gui2Color.a = 0;
					theGUI2.color = gui2Color;
				}
				else
				{
					Color gui2Color = theGUI2.color;
					gui2Color.a = theGUI2.color.a - Time.deltaTime * guiSetup.opacitySpeed;
					theGUI2.color = gui2Color;
				}
				// Both alphas are snapped to exactly 0 above, which makes this equality reachable,
				// so OnEnd runs only once.
				if (step == 4 && theGUI.color.a == 0 && theGUI2.color.a == 0)
				{
					step = 5;
					OnEnd();
				}
			}
		}
		else
		{
			// Nothing in the sequence starts until this countdown reaches zero.
			guiSetup.timeUntilStart -= Time.deltaTime;
		}
	}

	public virtual void UpdateGUI(GUITexture functionTheGUI)
	{
		// Rect is a struct, so the inset is copied, changed and written back for every field;
		// changing the copy alone would not alter the texture.
		Rect inset = functionTheGUI.pixelInset;
		inset.width = guiSetup.theWidth;
		functionTheGUI.pixelInset = inset;
		inset = functionTheGUI.pixelInset;
		inset.height = guiSetup.theHeight;
		functionTheGUI.pixelInset = inset;
		inset = functionTheGUI.pixelInset;
		// Centres the panel on the object plus an offset; for example, width 400 with xOffset 0
		// gives x = -200, so the panel spans -200 to 200.
		inset.x = guiSetup.theWidth / 2 * -1 + guiSetup.xOffset;
		functionTheGUI.pixelInset = inset;
		inset = functionTheGUI.pixelInset;
		inset.y = guiSetup.theHeight / 2 * -1 + guiSetup.yOffset;
		functionTheGUI.pixelInset = inset;
	}

	public virtual void OnEnd()
	{
		if (Extensions.get_length(createTheseObjectsOnDestroy) > 0)
		{
			for (int i = 0; i < Extensions.get_length(createTheseObjectsOnDestroy); i++)
			{
				// Entries with no prefab are skipped.
				if (!(createTheseObjectsOnDestroy[i].createObject != null))
				{
					continue;
				}
				// An object spawns at its entry's location if one is given, or else at this
				// object's position and rotation.
				Transform location = this.transform;
				if (createTheseObjectsOnDestroy[i].createLocation != null)
				{
					location = createTheseObjectsOnDestroy[i].createLocation;
				}
				GameObject createdObject = (GameObject)Instantiate(createTheseObjectsOnDestroy[i].createObject, location.position, location.rotation);
				if (debug)
				{
					print(this.gameObject.name + ": GameStatusUI.js - Created Object: " + createdObject.name);
				}
			}
		}
	}

	public virtual void DestroyObjects()
	{
		if (Extensions.get_length(destroyTheseObjectsOnBlack) <= 0)
		{
			return;
		}
		for (int i = 0; i < Extensions.get_length(destroyTheseObjectsOnBlack); i++)
		{
			// Each entry can remove objects in up to three independent ways (by name, by direct
			// reference and by tag), and all of them that are set are applied.
			if (destroyTheseObjectsOnBlack[i].objectNameToFind != null)
			{
				if (debug)
				{
					print(this.gameObject.name + ": GameStatusUI.js - Finding Object By Name ..");
				}
				GameObject foundObject = GameObject.Find(destroyTheseObjectsOnBlack[i].objectNameToFind);
				if (foundObject != null)
				{
					if (debug)
					{
						print(this.gameObject.name + ": GameStatusUI.js - Deleted Object: " + foundObject.name);
					}
					Destroy(foundObject);
				}
			}
			if (destroyTheseObjectsOnBlack[i].objectToDelete != null)
			{
				if (debug)
				{
					print(this.gameObject.name + ": GameStatusUI.js - Deleted Selected Object By Name: " + destroyTheseObjectsOnBlack[i].objectToDelete.name);
				}
				Destroy(destroyTheseObjectsOnBlack[i].objectToDelete);
			}
			// An empty tag string turns off removal by tag for this entry.
			if (destroyTheseObjectsOnBlack[i].DestroyObjectsByTag == string.Empty)
			{
				continue;
			}
			if (debug)
			{
				print(this.gameObject.name + ": GameStatusUI.js - Destroy Objects By Tag ..");
			}
			GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(destroyTheseObjectsOnBlack[i].DestroyObjectsByTag);
			if (Extensions.get_length(taggedObjects) <= 0)
			{
				continue;
			}
			for (int j = 0; j < Extensions.get_length(taggedObjects); j++)
			{
				if (taggedObjects[j].gameObject != null)
				{
					if (debug)
					{
						print(this.gameObject.name + ": GameStatusUI.js - Deleted 'Tagged' Object: " + taggedObjects[j].name);
					}
					Destroy(taggedObjects[j].gameObject);
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
