using System;
using UnityEngine;

/// <summary>
/// The level's music player, on the "SoundTrack Manager" object: one track plays at a time
/// </summary>
/// 
///	idleMusic plays while nothing happens, battleMusic while there are "Enemy"-tagged objects in the level, dialogMusic
/// while a dialog is up ("The UI" has speechActive). Once CustomMusicToggle turns custom music on, customMusic plays in
/// their place. Each track plays at the volume it was given in the inspector and the others are stopped. The pause menu
/// (PauseUpdateScript) mutes every track; the playing one gets its volume back when the pause screen goes.
///

	[Serializable]
	public class SoundTrack : MonoBehaviour
	{
		public AudioSource idleMusic;
		public AudioSource battleMusic;
		public AudioSource dialogMusic;
		public AudioSource customMusic;
		
		private static bool useCustomMusic;
		private AudioSource[] tracks;
		private float[] volumes;
		private UI_Controller theUI;
		
		public virtual void  Start ()
		{
			this.tracks = new AudioSource[] { this.idleMusic, this.battleMusic, this.dialogMusic, this.customMusic };
			this.volumes = new float[this.tracks.Length];
			for (int i = 0; i < this.tracks.Length; i++)
			{
				this.volumes[i] = this.tracks[i].volume;
			}
			if (GameObject.Find ("The UI") != null)
			{
				this.theUI = (UI_Controller)GameObject.Find ("The UI").GetComponent (typeof(UI_Controller));
			}
		}
		
		public virtual void  Update ()
		{
			if (ImmunityEngine.pauseScreenVisible)
			{
				return;
			}
			AudioSource playing = this.idleMusic;
			if (useCustomMusic)
			{
				playing = this.customMusic;
			}
			else if (this.theUI != null && this.theUI.speechActive)
			{
				playing = this.dialogMusic;
			}
			else if (GameObject.FindGameObjectsWithTag ("Enemy").Length > 0)
			{
				playing = this.battleMusic;
			}
			for (int i = 0; i < this.tracks.Length; i++)
			{
				if (this.tracks[i] == playing)
				{
					this.tracks[i].volume = this.volumes[i];
					if (!this.tracks[i].isPlaying)
					{
						this.tracks[i].Play ();
					}
				}
				else if (this.tracks[i].isPlaying)
				{
					this.tracks[i].Stop ();
				}
			}
		}
		
		public static void  ToggleCustomMusic (bool on)
		{
			useCustomMusic = on;
		}
	}
