/*
 * Moves the object back and forth along local x by theSpeed units per frame, flipping moveFlag at
 * each end.
 */
using UnityEngine;
[System.Serializable]
public partial class LeftAndRightMover : MonoBehaviour
{
	public float theLeftPos;
	public float theRightPos;
	public float theSpeed = 0.1f;
	public bool moveFlag;
	
	public virtual void Update ()
	{
		if (!moveFlag) {if (!(transform.localPosition.x <= theRightPos))
		{
			Vector3 towardRight = transform.localPosition;
			towardRight.x = transform.localPosition.x - theSpeed;
			transform.localPosition = towardRight;
		}}
		// While moveFlag is false, x falls until it is at or below theRightPos, then the flag
		// flips. With theRightPos 0, theLeftPos 2 and speed 0.1, each leg takes about 20 frames.
		if ((!moveFlag && transform.localPosition.x == theRightPos) || (!moveFlag && !(transform.localPosition.x >= theRightPos))) {moveFlag = true;}
		if (moveFlag) {if (!(transform.localPosition.x >= theLeftPos))
		{
			Vector3 towardLeft = transform.localPosition;
			towardLeft.x = transform.localPosition.x + theSpeed;
			transform.localPosition = towardLeft;
		}}
		if ((moveFlag && transform.localPosition.x == theLeftPos) || (moveFlag && !(transform.localPosition.x <= theLeftPos))) {moveFlag = false;}
	}
}
