/*
 * Plays the player character's voice lines on its own AudioSource while following the player's
 * position. Awake may replace the inspector clip lists with those from a prefab loaded from
 * Resources; Start finds the player. Update watches the player's hit and falling flags and two
 * public request flags, picks a random entry from the matching list, and plays either a clip
 * directly or one loaded from a path under "Audio/Speech/NinjaGuy/". While dialogPlaying is true,
 * every playback request is refused and any sound still playing is stopped.
 */
using System;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class NinjaSpeech : MonoBehaviour
{
	private PlayerController thePlayer;

	public AudioClip[] hitSounds;

	public string[] focusSounds;

	public string[] fallSounds;

	public string[] approachSounds;

	public string[] defeatedWaveSounds;

	public string[] extraLifeSounds;

	public string[] deathSounds;

	private AudioSource theSource;

	public bool dialogPlaying;

	private int randomInt;

	private string loadPath;

	/// <summary>
	/// Set whenever a spoken line starts and cleared once the source goes quiet; only hit sounds
	/// and NeedMoreFocus check it, while the other lines ignore it and cut in.
	/// </summary>
	private bool audioLock;

	public bool isHit;

	public bool isFalling;

	public bool isApproachingEnemies;

	public bool defeatedEnemyWave;

	private string ninjaSpeechLatest = "Prefabs/Audio Setups/Player/NinjaSpeechLatest";

	public virtual void Awake()
	{
		// If the prefab or its NinjaSpeechLatest component cannot be found, the inspector lists
		// stay as they are.
		GameObject prefab = (GameObject)Resources.Load(ninjaSpeechLatest);
		if (prefab != null)
		{
			NinjaSpeechLatest speechLatest = (NinjaSpeechLatest)prefab.GetComponent(typeof(NinjaSpeechLatest));
			if (speechLatest != null)
			{
				hitSounds = speechLatest.hitSounds;
				focusSounds = speechLatest.focusSounds;
				fallSounds = speechLatest.fallSounds;
				approachSounds = speechLatest.approachSounds;
				defeatedWaveSounds = speechLatest.defeatedWaveSounds;
				extraLifeSounds = speechLatest.extraLifeSounds;
				deathSounds = speechLatest.deathSounds;
				print("NinjaSpeech - updated successfully");
			}
		}
	}

	public virtual void Start()
	{
		thePlayer = (PlayerController)GameObject.Find("Player").GetComponent(typeof(PlayerController));
		theSource = (AudioSource)GetComponent(typeof(AudioSource));
	}

	public virtual void PlayTheSound(AudioClip theClip, float theVolume)
	{
		// Stopping first makes the new clip replace whatever is playing, instead of being ignored.
		if (theClip != null && !dialogPlaying)
		{
			theSource.Stop();
			theSource.clip = theClip;
			theSource.volume = theVolume;
			theSource.Play();
		}
	}

	public virtual void LoadAndPlayTheSound(string theClip, float theVolume)
	{
		if (theClip != null && !dialogPlaying)
		{
			theSource.Stop();
			theSource.clip = (AudioClip)Resources.Load(theClip);
			theSource.volume = theVolume;
			theSource.Play();
		}
	}

	public virtual void ExtraLife()
	{
		// Random.Range on integers excludes its upper bound, so a list of 4 names yields indices 0
		// to 3.
		randomInt = UnityEngine.Random.Range(0, Extensions.get_length(extraLifeSounds));
		loadPath = "Audio/Speech/NinjaGuy/ExtraLife/" + extraLifeSounds[randomInt];
		audioLock = true;
		LoadAndPlayTheSound(loadPath, 1f);
	}

	public virtual void NeedMoreFocus()
	{
		// Focus lines wait until no other line is playing, unlike ExtraLife, NinjaDie, NinjaTaunt
		// and NinjaVictory.
		if (!audioLock)
		{
			randomInt = UnityEngine.Random.Range(0, Extensions.get_length(focusSounds));
			loadPath = "Audio/Speech/NinjaGuy/Focus/" + focusSounds[randomInt];
			audioLock = true;
			LoadAndPlayTheSound(loadPath, 1f);
		}
	}

	public virtual void NinjaDie()
	{
		randomInt = UnityEngine.Random.Range(0, Extensions.get_length(deathSounds));
		loadPath = "Audio/Speech/NinjaGuy/Death/" + deathSounds[randomInt];
		audioLock = true;
		LoadAndPlayTheSound(loadPath, 1f);
	}

	public virtual void NinjaTaunt()
	{
		randomInt = UnityEngine.Random.Range(0, Extensions.get_length(approachSounds));
		loadPath = "Audio/Speech/NinjaGuy/Approach/" + approachSounds[randomInt];
		audioLock = true;
		LoadAndPlayTheSound(loadPath, 1f);
	}

	public virtual void NinjaVictory()
	{
		randomInt = UnityEngine.Random.Range(0, Extensions.get_length(defeatedWaveSounds));
		loadPath = "Audio/Speech/NinjaGuy/Victories/" + defeatedWaveSounds[randomInt];
		audioLock = true;
		LoadAndPlayTheSound(loadPath, 1f);
	}

	public virtual void Update()
	{
		// Nothing is tracked or triggered during the first 1.5 seconds of timenow.
		if (!(ImmunityEngine.timenow <= 1.5f))
		{
			if (!theSource.isPlaying)
			{
				audioLock = false;
			}
			transform.position = thePlayer.transform.position;
			// isHit turns the player's hit flag into a single trigger, so one hit plays one sound;
			// the sound can fire again only after the flag clears below.
			if (thePlayer.flags.isHit && !isHit && Extensions.get_length(hitSounds) > 0 && !audioLock)
			{
				isHit = true;
				randomInt = UnityEngine.Random.Range(0, Extensions.get_length(hitSounds));
				PlayTheSound(hitSounds[randomInt], 0.7f);
			}
			if (!thePlayer.flags.isHit)
			{
				isHit = false;
			}
			// Both of these are public one-shot requests: when set, a single line plays on the
			// next frame and the flag is cleared.
			if (isApproachingEnemies && Extensions.get_length(approachSounds) > 0)
			{
				randomInt = UnityEngine.Random.Range(0, Extensions.get_length(approachSounds));
				loadPath = "Audio/Speech/NinjaGuy/Approach/" + approachSounds[randomInt];
				audioLock = true;
				LoadAndPlayTheSound(loadPath, 1f);
				isApproachingEnemies = false;
			}
			if (defeatedEnemyWave && Extensions.get_length(defeatedWaveSounds) > 0)
			{
				randomInt = UnityEngine.Random.Range(0, Extensions.get_length(defeatedWaveSounds));
				loadPath = "Audio/Speech/NinjaGuy/Victories/" + defeatedWaveSounds[randomInt];
				audioLock = true;
				LoadAndPlayTheSound(loadPath, 1f);
				defeatedEnemyWave = false;
			}
			// isFalling latches on the first frame of a fall, so the falling line plays once per
			// fall.
			if (!isFalling && Extensions.get_length(fallSounds) > 0 && (thePlayer.flags.falling || thePlayer.animationNames.currentAnimation == thePlayer.animationNames.animationFalling))
			{
				isFalling = true;
				randomInt = UnityEngine.Random.Range(0, Extensions.get_length(fallSounds));
				loadPath = "Audio/Speech/NinjaGuy/Falling/" + fallSounds[randomInt];
				audioLock = true;
				LoadAndPlayTheSound(loadPath, 1f);
			}
			// The latch is released only when the falling flag, the startedFalling flag and the
			// falling animation are all off.
			if (!thePlayer.flags.falling && !thePlayer.flags.startedFalling && thePlayer.animationNames.currentAnimation != thePlayer.animationNames.animationFalling)
			{
				isFalling = false;
			}
		}
		// This check sits outside the time gate, so dialog silences this voice from the very first
		// frame.
		if (dialogPlaying && theSource.isPlaying)
		{
			theSource.Stop();
		}
	}

	public virtual void Main()
	{
	}
}
