/*
 * Each frame, after other updates, moves its object onto the assigned target if one is set, or
 * else onto the object named "Player", and stores whichever it followed in a shared static field.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioListenerManager : MonoBehaviour
{
	private Transform thePlayer;

	public Transform theTarget;

	[NonSerialized]
	public static Transform currentlyFollowing;

	public virtual void Start()
	{
		thePlayer = GameObject.Find("Player").transform;
		currentlyFollowing = thePlayer;
	}

	public virtual void LateUpdate()
	{
		if (theTarget != null)
		{
			transform.position = theTarget.transform.position;
			currentlyFollowing = theTarget;
		}
		else if (thePlayer != null)
		{
			transform.position = thePlayer.transform.position;
			currentlyFollowing = thePlayer;
		}
	}

	public virtual void Main()
	{
	}
}
