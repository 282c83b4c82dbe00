/*
 * Exposes a single AudioSource and three hit clips through static fields, so any script can play
 * sound effects without a reference. Start copies the inspector values into the statics, and every
 * static method then reuses that one source, so each new sound replaces the one before it.
 * LateUpdate stops playback while the game is paused.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[Serializable]
public class GlobalAudioSFX : MonoBehaviour
{
	[NonSerialized]
	public static AudioSource SFXaudio;

	[NonSerialized]
	public static int theSFXRandomizer;

	public float hitPlayVolume = 0.7f;

	public bool dontFreeUpRAM;

	public AudioClip audioHit1;

	public AudioClip audioHit2;

	public AudioClip audioHit3;

	/// <summary>
	/// Static copies of the inspector values, which are read by the static HitPlay method.
	/// </summary>
	[NonSerialized]
	public static float staticHitPlayVolume;

	[NonSerialized]
	public static AudioClip staticAudioHit1;

	[NonSerialized]
	public static AudioClip staticAudioHit2;

	[NonSerialized]
	public static AudioClip staticAudioHit3;

	public virtual void Start()
	{
		SFXaudio = (AudioSource)GetComponent(typeof(AudioSource));
		staticHitPlayVolume = hitPlayVolume;
		staticAudioHit1 = audioHit1;
		staticAudioHit2 = audioHit2;
		staticAudioHit3 = audioHit3;
		// Unless dontFreeUpRAM is set, only the instance references are cleared; HitPlay still
		// uses the static copies.
		if (!dontFreeUpRAM)
		{
			audioHit1 = null;
			audioHit2 = null;
			audioHit3 = null;
		}
	}

	public virtual void LateUpdate()
	{
		// This runs every frame, so any sound started during a pause is stopped by the end of that
		// frame.
		if (ImmunityEngine.pauseGame && SFXaudio != null && SFXaudio.isPlaying)
		{
			SFXaudio.Stop();
		}
	}

	public static void HitPlay()
	{
		// The float range 1 to 3.4 is truncated: values from 1 to just under 2 give 1, values from
		// 2 to just under 3 give 2, and 3 to 3.4 give 3, so the third clip plays least often
		// (about 0.4 of 2.4, or roughly 17%).
		theSFXRandomizer = (int)UnityEngine.Random.Range(1f, 3.4f);
		if (theSFXRandomizer == 1)
		{
			if (SFXaudio != null)
			{
				SFXaudio.clip = staticAudioHit1;
				SFXaudio.volume = staticHitPlayVolume;
				SFXaudio.pitch = 1;
				SFXaudio.Play();
			}
		}
		else if (theSFXRandomizer == 2)
		{
			if (SFXaudio != null)
			{
				SFXaudio.clip = staticAudioHit2;
				SFXaudio.volume = staticHitPlayVolume;
				SFXaudio.pitch = 1;
				SFXaudio.Play();
			}
		}
		else if (SFXaudio != null)
		{
			SFXaudio.clip = staticAudioHit3;
			SFXaudio.volume = staticHitPlayVolume;
			SFXaudio.pitch = 1;
			SFXaudio.Play();
		}
	}

	public static void playSound(AudioClip theSound, float theVolume)
	{
		if (theSound != null)
		{
			SFXaudio.clip = theSound;
			SFXaudio.volume = theVolume;
			SFXaudio.pitch = 1;
			SFXaudio.Play();
		}
	}

	/// <summary>
	/// Loads the clip by Resources path and plays it at the given pitch, where the other methods
	/// use a pitch of 1.
	/// </summary>
	public static void LoadAndPlaySound(string theSound, float theVolume, float thePitch)
	{
		SFXaudio.clip = (AudioClip)Resources.Load(theSound);
		SFXaudio.volume = theVolume;
		SFXaudio.pitch = thePitch;
		SFXaudio.Play();
	}

	public virtual void Main()
	{
	}
}
