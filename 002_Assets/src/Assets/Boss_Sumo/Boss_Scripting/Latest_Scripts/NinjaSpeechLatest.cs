/*
 * Holds only voice-line lists; NinjaSpeech.Awake copies them from a prefab that has this
 * component.
 */
using System;
using UnityEngine;

[Serializable]
public class NinjaSpeechLatest : MonoBehaviour
{
	public AudioClip[] hitSounds;

	public string[] focusSounds;

	public string[] fallSounds;

	public string[] approachSounds;

	public string[] defeatedWaveSounds;

	public string[] extraLifeSounds;

	public string[] deathSounds;

	public virtual void Main()
	{
	}
}
