using UnityEngine;

[System.Serializable]
public class DialogController : MonoBehaviour {
	
	
	private UI_Controller			theController;
	private PlayerController		thePlayer;
	private AudioListenerManager	listener;
	private NinjaSpeech				ninjaSpeech;
	private UI_Controller			theUI;
	
	public float startAfterXSeconds = 1.5f;
	public int startID  = 1;
	private int currentID  = 0;
	public string _  = "";
	public bool launched;
	
	
	public DialogScreen currentDialog;
	
	private int waitForTransition  = 0;
	public bool endDialogWhenPossible;
	private bool playerLifeBugFix;
	
	
	
	

	//=========================================================================================
	// Reference the controllers and audio from one spot at the start

	public void Start() {
		theController 	= GameObject.Find("The UI").GetComponent(typeof(UI_Controller)) as UI_Controller;
		thePlayer     	= GameObject.Find("Player").GetComponent(typeof(PlayerController)) as PlayerController;
		listener      	= GameObject.Find("Engine/Audio").GetComponent(typeof(AudioListenerManager)) as AudioListenerManager;
		ninjaSpeech		= GameObject.Find("Ninja Speech").GetComponent(typeof(NinjaSpeech)) as NinjaSpeech;
		theUI         	= GameObject.Find("The UI").GetComponent(typeof(UI_Controller)) as UI_Controller;
		
		// Start passes startID itself, which takes the immediate branch, so the first screen
		// activates without waiting for a fade.
		FindDialog(startID);
		StopOtherDialogs();
	}
	
	
	//=========================================================================================
	// Handles the start of new dialog screen requests
	public void FindDialog(object theID) {
		// Any other ID only arms a screen change. Update swaps screens once the UI reports
		// changeScreenMidFade. An ID of zero or below is stored but never applied, because Update
		// only acts on waitForTransition > 0.
		if (!object.Equals(theID, startID)) {
			theController.changingScreen	= true;
			theController.changeScreenMidFade = false;
			waitForTransition	= System.Convert.ToInt32(theID);
		} else {FindDialog2(theID);}
	}
	public void FindDialog2(object theID) {
		currentID = 0;
		currentDialog = null;//plays the screen, the references and gets it started
		// Every DialogScreen on this object with a matching ID is activated. With duplicate IDs,
		// currentDialog ends up as the last one found. No match leaves currentDialog null. The ID
		// must be a boxed int for object.Equals to match dialogID.
		Component[] src = gameObject.GetComponents(typeof(DialogScreen));
		foreach (DialogScreen dialogScreen in src) {if (object.Equals(dialogScreen.dialogID, theID)) {
			currentDialog		= dialogScreen;
			currentDialog.isActive	= true;
			currentID		= System.Convert.ToInt32(theID);
		}}
	}

	//=========================================================================================
	//	Runs the controller mainloop
	public void Update() {
		if (startAfterXSeconds>0) {startAfterXSeconds -= Time.deltaTime;}
		
		// Launches only once, after the delay, and only while the player is grounded, not falling,
		// and the UI is ready.
		if (ImmunityEngine.timenow>1 && startAfterXSeconds<=0 && !launched && !thePlayer.flags.falling && thePlayer.references.theCharacter.isGrounded && theUI.readyForPlayer) { launched = true;
			theController.speechActive	= true;
			listener.theTarget 			= theController.transform;
			ninjaSpeech.dialogPlaying	= true;
					
			// Runs only once. A player at zero or less health is set back to 1 and not dead, so
			// the dialog does not start over a dead player.
			if (playerLifeBugFix==false) {playerLifeBugFix = true;
				if (thePlayer.playerStats.health<=0) {
					thePlayer.playerStats.health	= 1;
					thePlayer.flags.isDead		= false;
					
					print("BUGFIX: Player Died just before dialog. (DIALOG CONTROLLER)");
				}
			}
		}
		
		// Waits for readyForDialog before clearing the UI flags. Destroying this object also
		// removes the DialogScreen components on it.
		if (endDialogWhenPossible && theController.readyForDialog) {
			theController.speechActive 			= false;
			theController.readyForPlayer 		= false;
			theController.changingScreen		= false;
			theController.startFade				= false;
			theController.midFade				= false;
			listener.theTarget 					= null;
			ninjaSpeech.dialogPlaying			= false;
			Destroy(gameObject);
		}
		
		if (waitForTransition>0) {
			if (theController.changeScreenMidFade) {
				FindDialog2(waitForTransition);
				waitForTransition = 0;
			}
		}
	}
	
	
	// STOP OTHER DIALOGS
	public void StopOtherDialogs() {GameObject[] obj_results  = GameObject.FindGameObjectsWithTag("DialogController");
		foreach (GameObject go in obj_results) {if (go!=null && go != this.gameObject && go.GetComponent(typeof(DialogController))!=null) {
			DialogController dial  = go.GetComponent(typeof(DialogController)) as DialogController;
			print(this.gameObject.name+": telling another DialogController object to quit - object to stop is called "+dial.gameObject.name);
			
			if (dial!=null) {
				dial.endDialogWhenPossible	= true;
				// Resets this controller's delay to 2 seconds, whatever was left, so the other
				// controllers get time to shut down first.
				startAfterXSeconds			= 2;
			}
		}}
	}


}
