using System;
using UnityEngine;

[System.Serializable]
public class DialogScreen : UnityEngine.MonoBehaviour
{
	public DS_References references;
	public bool isActive;
	public int dialogID = 1;
	public DS_Screen screen;
	public DS_Localizations localization;
	public DS_Navigation navigation;
	public DS_Actions actions;
	
	
	int count;
	Touch touch;
	bool gotReferences;
	

	
	
	public void Start ()
	{
		// Each named object must exist when this starts, or GetComponent is called on null and
		// throws.
		references.uiController		= UnityEngine.GameObject.Find("The UI").GetComponent(typeof(UI_Controller)) as UI_Controller;
		references.ui_audio				= UnityEngine.GameObject.Find("The UI").GetComponent(typeof(AudioSource)) as AudioSource;
		references.playerAudio			= UnityEngine.GameObject.Find("Player").GetComponent(typeof(AudioSource)) as AudioSource;
		references.thePlayerController	= UnityEngine.GameObject.Find("Player").GetComponent(typeof(PlayerController)) as PlayerController;
		references.dialogController 	= gameObject.GetComponent(typeof(DialogController)) as DialogController;
		references.skipDialogButton		= UnityEngine.GameObject.Find("SkipDialogButton").GetComponent(typeof(GUITexture)) as GUITexture;
		
		actions.createObjectsAtStartDone= false;
		
		
		// Localize runs here so the localized text and audio replace the Inspector values before
		// the screen is first shown.
		Localize();
		
	}
	
	
	public void Update ()
	{
		// CREATE THE UI OBJECT REFERENCES
		if (!gotReferences){
			// These are copied only on the first Update. If any are still null, the fallback
			// branch below looks them up by name.
			references.actorName 	= references.uiController.speechActorName;
			references.textLineA 	= references.uiController.speechTextA;
			references.textLineB 	= references.uiController.speechTextB;
			references.textLineC 	= references.uiController.speechTextC;
			references.portrait 	= references.uiController.speechPortrait;
			
			gotReferences 			= true;
		}
		//===========================================================================================================
		//	Main Dialog Handling Section for this screen
		if (references.uiController!=null && references.ui_audio!=null && references.dialogController!=null && references.actorName!=null && references.textLineA!=null && references.textLineB!=null && references.textLineC!=null && references.portrait!=null) {
			// Screens share the controller's start delay, including the 2 seconds set by
			// StopOtherDialogs.
			if (references.dialogController.startAfterXSeconds<=0) {

				// CREATE OBJECTS
				if (isActive && !actions.createObjectsAtStartDone && actions.createObjectsAtStart.Length>0) {actions.createObjectsAtStartDone = true;int i;
					for (i=0;i<actions.createObjectsAtStart.Length; i++) {if (actions.createObjectsAtStart[i].createObject!=null) {
						// decide where to spawn this object
						Transform theLocation	= transform;
						// A found findGameObjectLocation overrides createLocation. With neither,
						// the object spawns at this screen's transform.
						if (actions.createObjectsAtStart[i].createLocation!=null) {theLocation	= actions.createObjectsAtStart[i].createLocation;}
						if (GameObject.Find(actions.createObjectsAtStart[i].findGameObjectLocation)!=null) {theLocation	= GameObject.Find(actions.createObjectsAtStart[i].findGameObjectLocation).transform;}
						
						// spawn this object
						UnityEngine.Object.Instantiate(actions.createObjectsAtStart[i].createObject, theLocation.position, theLocation.rotation);
				}}}
				
				// ACTIVATE ANON
				if (isActive && actions.activateTheseObjectsAtStart.Length>0 && !actions.activateObjectsAtStartDone) {
					for (int i=0;i<actions.activateTheseObjectsAtStart.Length;i++) {
						if (actions.activateTheseObjectsAtStart[i]!=null) {
							GameObject theObject	=UnityEngine.GameObject.Find(actions.activateTheseObjectsAtStart[i]);
							if (theObject!=null) {theObject.SetActiveRecursively(true);}
						}
					}
					
					// Set after one pass, so names not found on this pass are never retried.
					actions.activateObjectsAtStartDone	= true;
				}
				

				// SCREEN REQUIRES SKIP BUTTON?
				if (isActive && references.skipDialogButton!=null && actions.allowDialogToBeSkipped) {
					references.uiController.CanSkip(true);
					// Player audio is stopped every frame while this screen is skippable.
					references.playerAudio.Stop();
					
					// Show skip button
					if (references.skipDialogButton.color.a<0.35f) {float alpha	= references.skipDialogButton.color.a + Time.deltaTime * 0.5f;Color theColor;theColor	= references.skipDialogButton.color;theColor.a = alpha;references.skipDialogButton.color	= theColor;}
					
					
					// Skip input counts only after the screen has been shown for over 1 second of
					// accepting time.
					if (references.timeDisplayed>1) {
						// Only check if the player hits this touch object after 1 second
						count = Input.touchCount;
						if (count > 0) {
							for (int i = 0; i < count; i++) { touch = Input.GetTouch(i);
								if (references.skipDialogButton.HitTest((UnityEngine.Vector3)touch.position) && references.uiController.speechActive && references.uiController.blockSkip==false) { 
									// Zeroing the countdown lets the end section below run on this
									// same frame.
									navigation.secondsToDisplay		= 0;
									references.uiController.skipRollover();
								}
							}
						}
						if (ImmunityEngine.buildForDesktops || ImmunityEngine.useKeyboard) {
							if (	Input.anyKeyDown && references.uiController.speechActive && references.uiController.blockSkip==false) {
								navigation.secondsToDisplay		= 0;
								references.uiController.skipRollover();
							}
						}
					}
				}
				else if (isActive && !actions.allowDialogToBeSkipped) {references.uiController.CanSkip(false);}
			


				// UPDATE TEXT OF THE OBJECTS
				if (isActive) { if (references.uiController.acceptingDialogs || references.uiController.changeScreenMidFade) {
					references.actorName.text	= screen.actorName;
					references.textLineA.text	= screen.textLineA;
					references.textLineB.text	= screen.textLineB;
					references.textLineC.text	= screen.textLineC;
					if (screen.portrait!=null) {references.portrait.texture	= screen.portrait;}
					// The UI portrait flag is raised only once per screen.
					if (screen.portraitFlag==false) {
						references.uiController.portraitFlag	= true;
						screen.portraitFlag			= true;
					}
					

					// LOAD THE SOUND IF THERE IS A FILE TO LOAD
					if (screen.soundFlag==false && screen.soundToLoad!=string.Empty){
						print("DialogScreen - Loading: "+screen.soundToLoad);
						screen.sound	= (AudioClip)Resources.Load(screen.soundToLoad);
						screen.soundFlag	= true;

						references.ui_audio.clip	= screen.sound;
						references.ui_audio.pitch	= screen.soundPitch;
						references.ui_audio.volume	= 1;
						references.ui_audio.Play();
					}
				}}
				
				
				// DIVE THE COUNTER
				if (isActive && navigation.secondsToDisplay>0 && references.uiController.acceptingDialogs) {navigation.secondsToDisplay	= navigation.secondsToDisplay - Time.deltaTime;}
				if (isActive && references.uiController.acceptingDialogs)   {references.timeDisplayed			= references.timeDisplayed + Time.deltaTime;}


				// IF COUNTER HAS BEEN REACHED, RUN THIS SECTION
				if (isActive && navigation.secondsToDisplay<=0 && navigation.endFlag==false)  {navigation.endFlag	= true;

					// CREATE OBJECTS AT END
					if (actions.createObjectsAtEnd.Length>0) {
						for (int i=0;i<actions.createObjectsAtEnd.Length; i++) {if (actions.createObjectsAtEnd[i].createObject!=null) {
							// decide where to spawn this object
							Transform theLocation	= transform;
							if (actions.createObjectsAtEnd[i].createLocation!=null) {theLocation	= actions.createObjectsAtEnd[i].createLocation;}
							if (GameObject.Find(actions.createObjectsAtEnd[i].findGameObjectLocation)!=null) {theLocation	= GameObject.Find(actions.createObjectsAtEnd[i].findGameObjectLocation).transform;}
							
							// spawn this object
							UnityEngine.Object.Instantiate(actions.createObjectsAtEnd[i].createObject, theLocation.position,theLocation.rotation);
					}}}


					// DESTROY THESE OBJECTS
					if (actions.findAndDestroyTheseObjectsOnDestroy.Length>0) {
						for (int i = 0;i<actions.findAndDestroyTheseObjectsOnDestroy.Length;i++) {
							if (GameObject.Find(actions.findAndDestroyTheseObjectsOnDestroy[i])!=null) {
								GameObject thisObj;thisObj	= GameObject.Find(actions.findAndDestroyTheseObjectsOnDestroy[i]);
								UnityEngine.Object.Destroy(thisObj);
						}}
					}
					
					
					// ACTIVATE THESE OBJECTS
					if (actions.activateTheseObjectsOnDestroy.Length>0) {
						for (int i = 0;i<actions.activateTheseObjectsOnDestroy.Length;i++) {
							if (actions.activateTheseObjectsOnDestroy[i]!=null) {actions.activateTheseObjectsOnDestroy[i].SetActiveRecursively(true);}
					}}
					

					// Change POSITION OF PLAYER SPAWN POINT
					if (actions.findAndSetNewPlayerSpawnPoint!=string.Empty && GameObject.Find(actions.findAndSetNewPlayerSpawnPoint)!=null && references.thePlayerController!=null) 	{
						// The spawn point changes only when the name is found and a player
						// controller is known.
						references.thePlayerController.references.spawn	=  GameObject.Find(actions.findAndSetNewPlayerSpawnPoint).GetComponent(typeof(Transform)) as Transform;
					}
					
					
					
					// Will cancel any ongoing FMV sequences
					if (actions.StopAllFmvSequences) {
						GameObject[] obj_results  = GameObject.FindGameObjectsWithTag("FMV");
						// This object itself is skipped if it carries the FMV tag.
						foreach (GameObject go in obj_results) {if (go!=null && go != this.gameObject) {
							FMV_Manager fmv  = go.GetComponent(typeof(FMV_Manager)) as FMV_Manager;
							if (fmv!=null) {fmv.EndNow();}
						}}
					}
					
					
					
					// A screenToLoadNext of 0 means there is no next screen.
					if (navigation.screenToLoadNext!=0) {
						// GARBAGE COLLECT BUT ONLY ON OLDER DEVICES
						screen.sound	= null;
						// Between screens, assets are unloaded only on older devices. At the end
						// of the dialog, the flag alone decides.
						if (actions.garbageCollectAfterScreen && ImmunityEngine.usingOlderDevice) {
							UnityEngine.Resources.UnloadUnusedAssets();print("DialogScreen: Called App Garbage Collect Unused Assets");
						}
						
						references.dialogController.FindDialog(navigation.screenToLoadNext);
						// For an ID other than startID, FindDialog only arms the switch. This
						// screen goes inactive while the next one waits for the mid-fade.
						isActive	= false;
					}
					// If both a next screen and endDialogAfterThis are set, both run. If neither
					// is set, the screen stays active with its text shown.
					if (navigation.endDialogAfterThis) {
						// GARBAGE COLLECT
						screen.sound	= null;
						if (actions.garbageCollectAfterScreen) {
							UnityEngine.Resources.UnloadUnusedAssets();print("DialogScreen: Called App Garbage Collect Unused Assets");
						}
						
						references.dialogController.endDialogWhenPossible	= true;
						isActive	= false;
					}
				}
				
				
					
					
					
		}
		}
		
		//======================================================================================
		// Need more time to load UI references
		else if (references.referenceCountdown<=0) {
			references.uiController		= UnityEngine.GameObject.Find("The UI").GetComponent(typeof(UI_Controller)) as UI_Controller;
			references.ui_audio				= UnityEngine.GameObject.Find("The UI").GetComponent(typeof(AudioSource)) as AudioSource;
			references.dialogController 	= gameObject.GetComponent(typeof(DialogController)) as DialogController;
			references.actorName 			= UnityEngine.GameObject.Find("Speech_ActorName").GetComponent(typeof(GUIText)) as GUIText;
			references.textLineA 			= UnityEngine.GameObject.Find("Speech_TextA").GetComponent(typeof(GUIText)) as GUIText;
			references.textLineB 			= UnityEngine.GameObject.Find("Speech_TextB").GetComponent(typeof(GUIText)) as GUIText;
			references.textLineC 			= UnityEngine.GameObject.Find("Speech_TextC").GetComponent(typeof(GUIText)) as GUIText;
			references.portrait 			= UnityEngine.GameObject.Find("Speech_Portrait").GetComponent(typeof(GUITexture)) as GUITexture;
			references.referenceCountdown	= 1;
		}
		else {references.referenceCountdown	= references.referenceCountdown - Time.deltaTime;}
	}
	
	
	//=========================================================================================
	//	LOCALIZE THE TEXT LINES IF NEED BE
	public void Localize() {
		// Language names must match exactly, and any other value keeps the Inspector text. Audio
		// is replaced only when that language's changeAudio is set.
		if (ImmunityEngine.useLocalizations) {
			if (ImmunityEngine.language=="Chinese") {
				// Chinese
				screen.actorName 	= localization.chinese.actorName;
				screen.textLineA 	= localization.chinese.textLineA;
				screen.textLineB 	= localization.chinese.textLineB;
				screen.textLineC 	= localization.chinese.textLineC;
				if (localization.chinese.changeAudio) {
					screen.soundToLoad	= localization.chinese.soundToLoad;
					screen.soundPitch	= localization.chinese.soundPitch;
				}
			}
			else if (ImmunityEngine.language=="Korean") {
				// Korean
				screen.actorName 	= localization.korean.actorName;
				screen.textLineA 	= localization.korean.textLineA;
				screen.textLineB 	= localization.korean.textLineB;
				screen.textLineC 	= localization.korean.textLineC;
				if (localization.korean.changeAudio) {
					screen.soundToLoad	= localization.korean.soundToLoad;
					screen.soundPitch	= localization.korean.soundPitch;
				}
			}
			else if (ImmunityEngine.language=="Japanese") {
				// Japanese
				screen.actorName 	= localization.japanese.actorName;
				screen.textLineA 	= localization.japanese.textLineA;
				screen.textLineB 	= localization.japanese.textLineB;
				screen.textLineC 	= localization.japanese.textLineC;
				if (localization.japanese.changeAudio) {
					screen.soundToLoad	= localization.japanese.soundToLoad;
					screen.soundPitch	= localization.japanese.soundPitch;
				}
			}
			else if (ImmunityEngine.language=="Spanish") {
				// Spanish
				screen.actorName 	= localization.spanish.actorName;
				screen.textLineA 	= localization.spanish.textLineA;
				screen.textLineB 	= localization.spanish.textLineB;
				screen.textLineC 	= localization.spanish.textLineC;
				if (localization.spanish.changeAudio) {
					screen.soundToLoad	= localization.spanish.soundToLoad;
					screen.soundPitch	= localization.spanish.soundPitch;
				}
			}
			else if (ImmunityEngine.language=="German") {
				// German
				screen.actorName 	= localization.german.actorName;
				screen.textLineA 	= localization.german.textLineA;
				screen.textLineB 	= localization.german.textLineB;
				screen.textLineC 	= localization.german.textLineC;
				if (localization.german.changeAudio) {
					screen.soundToLoad	= localization.german.soundToLoad;
					screen.soundPitch	= localization.german.soundPitch;
				}
			}
			else if (ImmunityEngine.language=="French") {
				// French
				screen.actorName 	= localization.french.actorName;
				screen.textLineA 	= localization.french.textLineA;
				screen.textLineB 	= localization.french.textLineB;
				screen.textLineC 	= localization.french.textLineC;
				if (localization.french.changeAudio) {
					screen.soundToLoad	= localization.french.soundToLoad;
					screen.soundPitch	= localization.french.soundPitch;
				}
			}
			else {print(gameObject.name+": Localization defaulting to English.");}
		}
	}
	
}
