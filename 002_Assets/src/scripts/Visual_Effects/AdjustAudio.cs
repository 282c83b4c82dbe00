/*
 * Applies one-off settings to the sibling AudioSource at Start, then by default removes this
 * component, leaving the AudioSource in place.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class AdjustAudio : MonoBehaviour
{
	private AudioSource theAudio;

	public bool adjustVolumeWithMusicSaveSettings;

	public bool turnOffAudio;

	public bool onlyInEditor;

	public bool destroyComponent;

	public AdjustAudio()
	{
		turnOffAudio = true;
		onlyInEditor = true;
		destroyComponent = true;
	}

	public virtual void Start()
	{
		theAudio = (AudioSource)this.GetComponent(typeof(AudioSource));
		if (adjustVolumeWithMusicSaveSettings && PlayerPrefs.HasKey("SETTINGS_MUSIC"))
		{
			// Scales the saved music setting, so a stored 0.8 gives a volume of 0.52.
			theAudio.volume = 0.65f * PlayerPrefs.GetFloat("SETTINGS_MUSIC");
		}
		// With the default settings, the audio is stopped and its clip cleared only when running
		// in the editor.
		if (turnOffAudio && (Application.isEditor || !onlyInEditor))
		{
			theAudio.Stop();
			theAudio.clip = null;
		}
		if (destroyComponent)
		{
			UnityEngine.Object.Destroy(this);
		}
	}
}
