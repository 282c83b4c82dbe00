using System;
using UnityEngine;

/// <summary>
/// Turns on and off the stingy iPod sound DRM (Digital Rights Management) For Custom Music checks
/// </summary>
/// 
/// INSTRUCTIONS:
/// 
///	Use this script to handle stingy iPod sound DRM (Digital Rights Management) with custom music
/// checks. If there is no right management then only select the App Specific iPod selections will play
/// background at what ever volumes you wish to set for this. If it's on, and the Rights Management 
/// are correct then what ever you have setup for menu and game level background soundtracks will be played
/// if a user has audio setup on their iPod Player. For detailing the iPod DRM (Digital Rights Management) see this:
/// http://netforbeginners.about.com/od/hardwareproblems/a/ipod_drm.htm
/// 
/// To use this script, create a GameObject and then attach this script to that new GameObject. Make sure to place the 
/// GameObject you created in a loader script which is attached in your very first scene. The two scripts you want to consult
/// are the splash screen and title screen scripts.
/// 
/// You should only use this on devices which have a 3.0 or newer iOS software system. All you have to do is ensure that the newly 
/// created GameObject with this script attached is put in the very first loader scene. Setup another instance in each of your
/// levels so that it also switches the DRM checks =- and therefore your backgrounds if they are different than other levels =- on and off
/// appropriately. Setup your GameObject to toggle true/on two instances of this. Then setup another instance where it's toggled off or
/// false for when it's built for Lite mode without Custom Music ability. Before you know it iOS users are going to be able to toggle your 
/// custom soundtrack on and off by simply heading to bed. Seamlessly.
///

	[Serializable]
	public class CustomMusicToggle : MonoBehaviour
	{
		public bool toggleCustomMusic;
		
		/// <summary>
		/// Each instance acts once, in Start. When several start in one scene, the final state is
		/// whatever the last Start passed.
		/// </summary>
		public virtual void  Start ()
		{
			print (this.gameObject.name + ": turning custom music to " + this.toggleCustomMusic);
			SoundTrack.ToggleCustomMusic (this.toggleCustomMusic);
			// This removes the whole GameObject, not just this component, so anything else
			// attached to it goes too. Give this script a GameObject of its own.
			UnityEngine.Object.Destroy (this.gameObject);
		}
		public virtual void  Main ()
		{

		}
	}
