using System;
using UnityEngine;

[System.Serializable]
public class DS_References {
	public UI_Controller		uiController;
	public DialogController		dialogController;
	public GUITexture			skipDialogButton;
	public AudioSource			ui_audio;
	public AudioSource			playerAudio;
	public PlayerController		thePlayerController;
	public string				_	= "";
	public GUIText				actorName;
	public GUIText				textLineA;
	public GUIText				textLineB;
	public GUIText				textLineC;
	public GUITexture			portrait;	
	/// <summary>
	/// Seconds until the next retry of the name lookups.
	/// </summary>
	public float				referenceCountdown;
	
	/// <summary>
	/// Seconds this screen has been shown while the UI accepted dialogs.
	/// </summary>
	public float				timeDisplayed;
}
[System.Serializable]
public class DS_Screen {
	public string				actorName	= "";
	public string				textLineA	= "";
	public string				textLineB	= "";
	public string				textLineC	= "";
	
	public Texture				portrait;
	
	/// <summary>
	/// Resources path for the clip. Leaving it empty skips loading.
	/// </summary>
	public string				soundToLoad	= "Audio/Speech/NinjaGuy/";
	public AudioClip			sound;
	public float				soundPitch	= 1.0f;
	
	/// <summary>
	/// Once-per-screen flags. Nothing here resets them.
	/// </summary>
	public bool					soundFlag;
	public bool					portraitFlag;
}
[System.Serializable]
public class DS_Navigation {
	public bool					endFlag;
	/// <summary>
	/// Counted down only while the UI accepts dialogs. Zero or less ends the screen.
	/// </summary>
	public float				secondsToDisplay = 3;
	/// <summary>
	/// 0 means there is no next screen.
	/// </summary>
	public int					screenToLoadNext;
	public bool					endDialogAfterThis;
}
[System.Serializable]
public class DS_Actions {
	public bool					allowDialogToBeSkipped	= true;
	public string				findAndSetNewPlayerSpawnPoint;
	
	public DS_ObjectCreation[]	createObjectsAtStart;
	/// <summary>
	/// Start clears this flag, but activateObjectsAtStartDone is not cleared there.
	/// </summary>
	public bool					createObjectsAtStartDone;
	public DS_ObjectCreation[]	createObjectsAtEnd;
	
	public string[]				activateTheseObjectsAtStart;
	public bool					activateObjectsAtStartDone;
	
	public GameObject[]			activateTheseObjectsOnDestroy;
	public string[]				findAndDestroyTheseObjectsOnDestroy;
	public bool					StopAllFmvSequences;		
	
	public bool					garbageCollectAfterScreen	= true;
}
[System.Serializable]
public class DS_ObjectCreation {
	public GameObject			createObject;
	public Transform			createLocation;
	/// <summary>
	/// An object found by this name overrides createLocation.
	/// </summary>
	public string				findGameObjectLocation;
}
[System.Serializable]
public class DS_Localizations {
	public DS_Language			chinese;
	public DS_Language			korean;
	public DS_Language			japanese;
	public DS_Language			spanish;
	public DS_Language			german;
	public DS_Language			french;
}
[System.Serializable]
public class DS_Language {
	public string				actorName	= "";
	public string				textLineA	= "";
	public string				textLineB	= "";
	public string				textLineC	= "";

	/// <summary>
	/// soundToLoad and soundPitch apply only when this is set.
	/// </summary>
	public bool					changeAudio;
	public string				soundToLoad	= "Audio/Speech/NinjaGuy/";
	public float				soundPitch	= 1.0f;
}
