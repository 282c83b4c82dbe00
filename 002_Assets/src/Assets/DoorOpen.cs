/*
 * Slides a transform between its starting position and an offset from it whenever openDoor
 * changes. Start records both end points. Update picks the direction from openDoor, advances a
 * 0-to-1 timer and calls Move to interpolate. With autoTrigger it flips openDoor at each end, so
 * the door cycles by itself.
 */
using UnityEngine;
using System;
[System.Serializable]
public partial class DoorOpen : MonoBehaviour
{
	public bool openDoor;
	public Transform theTransform;
	public float timerMustBeGreaterThan = 2;
	public bool springMode;
	public bool autoTrigger;
	public Vector3 originalLocation;
	/// <summary>
	/// Entered as a relative offset; Start adds the starting position, so afterwards it holds the
	/// absolute open position.
	/// </summary>
	public Vector3 moveOffset;
	public float theSpeed = 1;
	public GameObject toggleGameObject;
	
	/// <summary>
	/// Interpolation progress, reset to 0 whenever openDoor changes so each trip starts from its
	/// beginning. It grows by theSpeed per second, so with theSpeed 1 a trip takes about one
	/// second.
	/// </summary>
	private float timer;
	
	private bool trackChange;
	
	public virtual void Start ()
	{
		if (theTransform==null) {theTransform = transform;}
		originalLocation.x = theTransform.position.x;
		originalLocation.y = theTransform.position.y;
		originalLocation.z = theTransform.position.z;
		moveOffset.x = (moveOffset.x + theTransform.position.x);
		moveOffset.y = (moveOffset.y + theTransform.position.y);
		moveOffset.z = (moveOffset.z + theTransform.position.z);
	}
	
	public virtual void Update ()
	{
		if (trackChange!=openDoor)
		{
			timer = 0;
			trackChange = openDoor;
		}
		
		// Nothing moves until Time.time, the seconds since the game started, exceeds
		// timerMustBeGreaterThan. A position counts as arrived when it is equal after rounding
		// each axis to two decimals.
		if (openDoor && !(Time.time <= timerMustBeGreaterThan))
		{
			if (!(System.Math.Round ((double)(theTransform.position.x), 2) == System.Math.Round ((double)(moveOffset.x), 2) && System.Math.Round ((double)(theTransform.position.y), 2) == System.Math.Round ((double)(moveOffset.y), 2) && System.Math.Round ((double)(theTransform.position.z), 2) == System.Math.Round ((double)(moveOffset.z), 2)))
			{
				if (!(timer >= 1)) {timer += (Time.deltaTime * theSpeed);}
				Move (originalLocation,moveOffset);
			}
		}
		if (!openDoor && !(Time.time <= timerMustBeGreaterThan))
		{
			if (!(System.Math.Round ((double)(theTransform.position.x), 2) == System.Math.Round ((double)(originalLocation.x), 2) && System.Math.Round ((double)(theTransform.position.y), 2) == System.Math.Round ((double)(originalLocation.y), 2) && System.Math.Round ((double)(theTransform.position.z), 2) == System.Math.Round ((double)(originalLocation.z), 2)))
			{
				if (!(timer >= 1)) {timer += (Time.deltaTime * theSpeed);}
				Move (moveOffset,originalLocation);
			}
		}
		if (autoTrigger && !(Time.time <= timerMustBeGreaterThan))
		{
			// When the door is open and already at the open position, or when it is closed, this
			// sets openDoor false. The next check sets it true once the door is back at its start,
			// so the door keeps opening and closing.
			if (!(openDoor && (System.Math.Round ((double)(theTransform.position.x), 2) != System.Math.Round ((double)(moveOffset.x), 2) || System.Math.Round ((double)(theTransform.position.y), 2) != System.Math.Round ((double)(moveOffset.y), 2) || System.Math.Round ((double)(theTransform.position.z), 2) != System.Math.Round ((double)(moveOffset.z), 2))))
			{
				openDoor = false;
			}
			if (openDoor || (System.Math.Round ((double)(theTransform.position.x), 2) == System.Math.Round ((double)(originalLocation.x), 2) && System.Math.Round ((double)(theTransform.position.y), 2) == System.Math.Round ((double)(originalLocation.y), 2) && System.Math.Round ((double)(theTransform.position.z), 2) == System.Math.Round ((double)(originalLocation.z), 2)))
			{
				openDoor = true;
			}
		}
		if (toggleGameObject!=null)
		{
			if (openDoor) {toggleGameObject.active = true;}
			else {toggleGameObject.active = false;}
		}
	}
	
	public virtual void Move (Vector3 start, Vector3 end)
	{
		// Spring mode covers a fraction of the remaining distance each frame and eases in on the
		// end; otherwise the position follows the timer along the straight line from start to end.
		if (springMode) {theTransform.position = Vector3.Lerp (theTransform.position, end, Time.deltaTime * theSpeed);}
		else {theTransform.position = Vector3.Lerp (start, end, timer);}
	}
}
