/*
 * Holds a single inspector reference to an enemy audio component and has no behaviour of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioSetup : MonoBehaviour
{
	public AI_Controller_Simple_EnemyAudio audioSetup;

	public virtual void Main()
	{
	}
}
