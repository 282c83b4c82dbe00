/*
 * Shares three speech AudioSources and one boss AudioSource through static fields, so any script
 * can play a clip by its Resources path. Start finds the channels by object name and enables
 * playback; if any of the three regular channels is missing, it destroys its own object instead.
 * Update and Play keep channelFree pointing at the first idle channel, checked in the order 1, 2,
 * 3.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemySpeech : MonoBehaviour
{
	[NonSerialized]
	public static bool isActive;

	[NonSerialized]
	public static AudioSource channel1;

	[NonSerialized]
	public static AudioSource channel2;

	[NonSerialized]
	public static AudioSource channel3;

	[NonSerialized]
	public static AudioSource channelBoss;

	/// <summary>
	/// The channel that the next Play call will use; it is null when all three regular channels are
	/// busy.
	/// </summary>
	[NonSerialized]
	private static AudioSource channelFree;

	/// <summary>
	/// A static copy of debug, so the static Play methods can decide whether to print.
	/// </summary>
	[NonSerialized]
	public static bool staticdebug;

	public bool debug;

	private bool debugIsActive;

	/// <summary>
	/// Private copies of the static channel references, filled in only inside the editor.
	/// </summary>
	private AudioSource debugChannel1;

	private AudioSource debugChannel2;

	private AudioSource debugChannel3;

	private AudioSource debugChannelBoss;

	private AudioSource debugChannelFree;

	public virtual void Start()
	{
		channel1 = (AudioSource)GameObject.Find("ES Channel 1")?.GetComponent(typeof(AudioSource));
		channel2 = (AudioSource)GameObject.Find("ES Channel 2")?.GetComponent(typeof(AudioSource));
		channel3 = (AudioSource)GameObject.Find("ES Channel 3")?.GetComponent(typeof(AudioSource));
		if (GameObject.Find("ES Channel Boss") != null)
		{
			channelBoss = (AudioSource)GameObject.Find("ES Channel Boss").GetComponent(typeof(AudioSource));
		}
		if (Application.isEditor)
		{
			debugChannel1 = channel1;
			debugChannel2 = channel2;
			debugChannel3 = channel3;
			debugChannelBoss = channelBoss;
		}
		else
		{
			// Debug output is switched off in builds, whatever the inspector says.
			debug = false;
		}
		staticdebug = debug;
		if (ImmunityEngine.buildForAndroid)
		{
			isActive = true;
		}
		// In builds playback is always turned on; in the editor isActive stays at its earlier
		// static value unless buildForAndroid is set.
		if (!Application.isEditor)
		{
			isActive = true;
		}
		// If any regular channel is missing, playback is disabled and the component removes its
		// object.
		if (channel1 == null || channel2 == null || channel3 == null)
		{
			isActive = false;
			print("ENEMYSPEECH.js - Destroying EnemySpeech Object because one or more audio channels were not found.");
			Destroy(this.gameObject);
			enabled = false;
		}
		if (Application.isEditor)
		{
			debugIsActive = isActive;
		}
	}

	public virtual void Update()
	{
		// Picks the first idle channel in the order 1, 2, 3, so channel 1 is used whenever it is
		// free.
		if (!channel1.isPlaying)
		{
			channelFree = channel1;
		}
		else if (!channel2.isPlaying)
		{
			channelFree = channel2;
		}
		else if (!channel3.isPlaying)
		{
			channelFree = channel3;
		}
		else
		{
			channelFree = null;
		}
		if (Application.isEditor)
		{
			debugChannelFree = channelFree;
		}
	}

	public static void Play(string theSound, float theVolume, float thePitch)
	{
		if (!isActive)
		{
			return;
		}
		if (channelFree != null)
		{
			// The clip is loaded from Resources by path; if nothing loads, no sound plays, but the
			// free-channel scan below still runs.
			AudioClip audioClip = (AudioClip)Resources.Load(theSound);
			if (audioClip != null)
			{
				channelFree.clip = audioClip;
				channelFree.volume = theVolume;
				channelFree.pitch = thePitch;
				channelFree.Play();
			}
			// Rescanning right away means a second Play call in the same frame finds the channel
			// just started as busy and moves on; for example, two calls use channel 1 and then
			// channel 2.
			if (!channel1.isPlaying)
			{
				channelFree = channel1;
			}
			else if (!channel2.isPlaying)
			{
				channelFree = channel2;
			}
			else if (!channel3.isPlaying)
			{
				channelFree = channel3;
			}
			else
			{
				channelFree = null;
			}
		}
		else if (staticdebug)
		{
			print("EnemySpeech.js couldnt play sound because no audio channels are free");
		}
	}

	public static void BossPlay(string theSound, float theVolume, float thePitch)
	{
		if (!isActive)
		{
			return;
		}
		// The boss channel is a single source, so a new boss clip replaces any boss clip already
		// playing.
		if (channelBoss != null)
		{
			AudioClip audioClip = (AudioClip)Resources.Load(theSound);
			if (audioClip != null)
			{
				channelBoss.clip = audioClip;
				channelBoss.volume = theVolume;
				channelBoss.pitch = thePitch;
				channelBoss.Play();
			}
		}
		else if (staticdebug)
		{
			print("EnemySpeech.js couldnt play Boss clip because the 'Boss Channel' hasn't been setup.");
		}
	}

	public virtual void Main()
	{
	}
}
