/*
 * Slides a scrollable list in along x when ScreenController.currentScreen equals thisScreen and
 * slides it out otherwise. While it is shown, touch drags, the vertical axis and the mouse wheel
 * move it along y, clamped between bottomScreen and topScreen. Start places the list off-screen at
 * awayValue and at defaultScreen height, and it works out halfWay for later use. After any frame
 * in which y changed, Update sends RemoteHit to episode1 or episode2, depending on which side of
 * halfWay the list now sits. Nothing moves while ImmunityEngine.pauseGame is set.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class EpisodeList : MonoBehaviour
{
	public int thisScreen = 1;

	/// <summary>
	/// x positions when hidden (awayValue) and shown (closeValue). The slide-in only eases while x
	/// is above closeValue, and the slide-out only while x is below awayValue, so the motion is
	/// smooth only when closeValue is less than awayValue; otherwise the list snaps.
	/// </summary>
	public float awayValue;

	public float closeValue;

	public float speed = 2;

	private Transform theList;

	public float defaultScreen = 29.20503f;

	public float topScreen = 29.20503f;

	public float bottomScreen;

	public float halfWay;

	public float scrollSpeed = 0.007f;

	public float ipadCloseValue = -8.087326f;

	public bool isScrolling;

	public GameObject episode1;

	public GameObject episode2;

	public virtual void Start()
	{
		// Midpoint of the scroll range; with topScreen 29.20503 and bottomScreen 0 it is
		// 14.602515.
		halfWay = ((topScreen - bottomScreen) / 2) + bottomScreen;
		theList = (Transform) GetComponent(typeof(Transform));
		Vector3 localPosition;
		localPosition = theList.localPosition;
		localPosition.x = awayValue;
		theList.localPosition = localPosition;
		localPosition = theList.localPosition;
		localPosition.y = defaultScreen;
		theList.localPosition = localPosition;
		if (ImmunityEngine.buildForHD)
		{
			// Halves the touch scroll factor on HD builds, from 0.007 to 0.0035 units per pixel.
			scrollSpeed /= 2;
		}
	}

	public virtual void Update()
	{
		if (!ImmunityEngine.pauseGame)
		{
			Vector2 deltaPosition;
			Vector3 localPosition;
			// Recorded before any input is applied, so the RemoteHit check at the end can tell
			// whether touch, axis or wheel moved the list this frame.
			float startY = theList.localPosition.y;
			if ((ScreenController.currentScreen == thisScreen) && (ScreenController.fadeIn))
			{
				if (!(theList.localPosition.x <= closeValue))
				{
					// MoveTowards never overshoots, so at speed 2 the list moves at most 2 units
					// per second and stops exactly on closeValue.
					float x = Mathf.MoveTowards(theList.localPosition.x, closeValue, Time.deltaTime * speed);
					localPosition = theList.localPosition;
					localPosition.x = x;
					theList.localPosition = localPosition;
				}
				else
				{
					localPosition = theList.localPosition;
					localPosition.x = closeValue;
					theList.localPosition = localPosition;
				}
			}
			if (ScreenController.currentScreen != thisScreen)
			{
				if (!(theList.localPosition.x >= awayValue))
				{
					float x = Mathf.MoveTowards(theList.localPosition.x, awayValue, Time.deltaTime * speed);
					localPosition = theList.localPosition;
					localPosition.x = x;
					theList.localPosition = localPosition;
				}
				else
				{
					localPosition = theList.localPosition;
					localPosition.x = awayValue;
					theList.localPosition = localPosition;
				}
			}
			if ((ScreenController.currentScreen == thisScreen) && (ScreenController.fadeIn) && (Input.touchCount == 1) && (Input.GetTouch(0).phase == TouchPhase.Moved))
			{
				deltaPosition = Input.GetTouch(0).deltaPosition;
				// isScrolling only reports a drag of more than 2 pixels vertically in one frame;
				// the list is moved by any drag either way.
				if ((deltaPosition.y > 2) || (!(deltaPosition.y >= -2)))
				{
					isScrolling = true;
				}
				else
				{
					isScrolling = false;
				}
				// A 100-pixel upward drag at 0.007 moves the list up 0.7 units, before clamping to
				// the range.
				float y = theList.localPosition.y + (deltaPosition.y * scrollSpeed);
				localPosition = theList.localPosition;
				localPosition.y = y;
				theList.localPosition = localPosition;
				if (!(theList.localPosition.y <= topScreen))
				{
					localPosition = theList.localPosition;
					localPosition.y = topScreen;
					theList.localPosition = localPosition;
				}
				else if (!(theList.localPosition.y >= bottomScreen))
				{
					localPosition = theList.localPosition;
					localPosition.y = bottomScreen;
					theList.localPosition = localPosition;
				}
			}
			if ((ScreenController.currentScreen == thisScreen) && (ScreenController.fadeIn))
			{
				if (Input.GetAxis("Vertical") != 0)
				{
					// The axis is inverted and divided by 50 and is not scaled by deltaTime, so a
					// full press moves the list 0.02 units per frame, and the speed depends on
					// frame rate.
					float y = theList.localPosition.y + (Input.GetAxis("Vertical") * -1) / 50;
					localPosition = theList.localPosition;
					localPosition.y = y;
					theList.localPosition = localPosition;
				}
				if (Input.GetAxis("Mouse ScrollWheel") != 0)
				{
					float y = theList.localPosition.y + (Input.GetAxis("Mouse ScrollWheel") * -1);
					localPosition = theList.localPosition;
					localPosition.y = y;
					theList.localPosition = localPosition;
				}
				// A second clamp is needed because the axis and wheel movements above are not
				// clamped by the touch branch.
				if (!(theList.localPosition.y <= topScreen))
				{
					localPosition = theList.localPosition;
					localPosition.y = topScreen;
					theList.localPosition = localPosition;
				}
				else if (!(theList.localPosition.y >= bottomScreen))
				{
					localPosition = theList.localPosition;
					localPosition.y = bottomScreen;
					theList.localPosition = localPosition;
				}
				// Reads this object's own transform, which is theList. If clamping returns y
				// exactly to startY, no message is sent; at or below halfWay episode1 is hit, and
				// above it episode2.
				if ((theList.localPosition.y != startY) && !(transform.localPosition.y > halfWay))
				{
					episode1.SendMessage("RemoteHit", string.Empty);
				}
				else if ((theList.localPosition.y != startY) && !(transform.localPosition.y <= halfWay))
				{
					episode2.SendMessage("RemoteHit", string.Empty);
				}
			}
		}
	}
}
