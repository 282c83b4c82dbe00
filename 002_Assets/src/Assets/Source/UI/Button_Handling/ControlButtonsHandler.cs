using UnityEngine;

//-------------------------------------------------
// Handles the slide positioning of the action buttons
//-------------------------------------------------
[System.Serializable]

[RequireComponent(typeof(GUITexture))]
public class ControlButtonsHandler : MonoBehaviour {
	
	private GUITexture handler;		// the handler
	private Controls theControls;
	
	public GUITexture attack;
	public GUITexture jump;
	public GUITexture special;
	public GUITexture kunai;
	
	private Vector2 attackOffset;
	private Vector2 jumpOffset;
	private Vector2 specialOffset;
	
	private int taps;
	private float tapCounter;
	private bool dragging = false;
	private Vector2 dragOffset;						// offset from found point at touch
	
	private bool resetFlag = false;
	private float resetWait = 0;
	
	private bool updateCustomPositionAtStart = false;
	private Rect sceneInset;						// the handler's place in the scene
	
	/// <summary>
	/// The object is destroyed if attack, jump, special or the handler texture is missing. kunai is
	/// not required.
	/// </summary>
	public virtual void Start () {

		// if we have GUITexture handler
		if ((GetComponent(typeof(GUITexture)) as GUITexture) != null)
			handler = GetComponent(typeof(GUITexture)) as GUITexture;
			
		// theControls
		theControls = GameObject.Find("Controls").GetComponent(typeof(Controls)) as Controls;
		
		// missing buttons or handler
		if (attack == null || jump == null || special == null || handler == null) {
			// destroy object
			enabled = false;
			Destroy(this.gameObject);
			return;
		}
			
		// attackOffset
		attackOffset.x 		= handler.pixelInset.x - attack.pixelInset.x;
		attackOffset.y 		= handler.pixelInset.y - attack.pixelInset.y;
		jumpOffset.x 		= handler.pixelInset.x - jump.pixelInset.x;
		jumpOffset.y 		= handler.pixelInset.y - jump.pixelInset.y;
		specialOffset.x 	= handler.pixelInset.x - special.pixelInset.x;
		specialOffset.y 	= handler.pixelInset.y - special.pixelInset.y;
		sceneInset			= handler.pixelInset;
	}

	public virtual void Update () {
		
		// Load Saved Position - Some wierd bug in iOS4 is causing it to reset positions during 
		// runtime if called in "Start".
		if (!updateCustomPositionAtStart) {
			updateCustomPositionAtStart = true;
			LoadCustomHandlerPosition();
		}
		
		if (!ImmunityEngine.pauseGame) {
			// single touch - this is the ONLY possible way for buttons to even work 
			if(Input.touchCount == 1) {
				// A drag starts only when the touch begins on the handler. dragOffset keeps the
				// grabbed point under the finger instead of snapping the corner to it.
				if (Input.GetTouch(0).phase == TouchPhase.Began) {
					if (handler.HitTest(Input.GetTouch(0).position)) {
						dragging = true;
						
						// figure our drag offset for this one.
						dragOffset.x = handler.pixelInset.x - Input.GetTouch(0).position.x;		
						dragOffset.y = handler.pixelInset.y - Input.GetTouch(0).position.y;
						
						// tap counter
						taps++;
						// Every tap restarts the 0.5 s window, so three taps each within 0.5 s of
						// the previous one count as a triple tap.
						tapCounter = .5f;
					}
				}

				// begin a move and return if we're done there
				if (Input.GetTouch(0).phase == TouchPhase.Moved) {
					if (dragging) {
						Rect inset = handler.pixelInset;
						
						// relocate our handler on the fly to match the distance that was traveled
						inset.x = Input.GetTouch(0).position.x + dragOffset.x;
						inset.y = Input.GetTouch(0).position.y + dragOffset.y;
						
						// within our range (moving on the fly)
						
						// keep within the right edge of the screen
						if (!(inset.x <= (Screen.width - inset.width))) {
							inset.x = Screen.width - inset.width;
						}
						
						// iPad and other devices (can move button up a bit more on bigger hands)
						if (Screen.width <= 960) {
							// These are integer divisions. A 960-wide screen gives a minimum x of
							// 720; a 1024-wide screen gives 341 * 2 + 1 = 683.
							if (!(inset.x >= (Screen.width / 8) * 6)) {
								inset.x = (Screen.width / 8) * 6;
							}
						} else {
							if (!(inset.x >= (Screen.width / 3) * 2 + 1)) {
								inset.x = (Screen.width / 3) * 2 + 1;
							}
						}
						
						// keep above the bottom of the screen
						if (!(inset.y >= 0)) {
							inset.y = 0;
						}
						
						// iPad and other devices (can move button up a bit more on bigger hands)
						if (Screen.width <= 960) {
							// iPhone/iPod
							if (!(inset.y <= (Screen.height / 8) - 1)) {
								inset.y = (Screen.height / 8) - 1;
							}							
						} else {
							// iPad
							if (!(inset.y <= (Screen.height / 4) - 1)) {
								inset.y = (Screen.height / 4) - 1;
							}
						}
						
						handler.pixelInset = inset;
					
					// update button positions
					updateButtonPositions();
					
					}
				}
				
				// we're all done
				if (Input.GetTouch(0).phase == TouchPhase.Ended) {
					if (dragging) {
						dragging = false;
						
						print ("ControlButtonsHandler: Saving Custom Handler Position");
						
						// (((X))) Save Locations in Player Prefs
						if (PlayerPrefs.HasKey("UI_BUTTON_HANDLE_X")) {
							PlayerPrefs.DeleteKey("UI_BUTTON_HANDLE_X");
							PlayerPrefs.SetInt("UI_BUTTON_HANDLE_X", (int)(handler.pixelInset.x));
						} else {
							PlayerPrefs.SetInt("UI_BUTTON_HANDLE_X", (int)(handler.pixelInset.x));
						}
										
						// (((Y))) Save Locations in Player Prefs
						if (PlayerPrefs.HasKey("UI_BUTTON_HANDLE_Y")) {
							PlayerPrefs.DeleteKey("UI_BUTTON_HANDLE_Y");
							PlayerPrefs.SetInt("UI_BUTTON_HANDLE_Y", (int)(handler.pixelInset.y));
						} else {
							PlayerPrefs.SetInt("UI_BUTTON_HANDLE_Y", (int)(handler.pixelInset.y));
						}
					}
				}
				
			} else {
				// turn drag off
				dragging = false;
			}
			
			// show or hide handler
			Color handlerColor = handler.color;
			if (dragging) {
				// make it visible
				handlerColor.a = .5f;
			} else {
				// make it semi-transparent
				handlerColor.a = .1f;
			}
			handler.color = handlerColor;
			
			// tap logic
			//-------------------------------------------------
			// tap counter
			if (tapCounter > 0) {
				tapCounter -= Time.deltaTime;
			} else {
				taps = 0;
				tapCounter = 0;
			}
			
			// do we reset?
			if (taps > 2) {
				taps = 0;
				ResetLocations();
				
				// -----------------------------------------------
				// (delay while reset butons) Delay Reset of Position
				resetWait = .5f;
				resetFlag = true;
				theControls.tempIgnore = true;
				// -----------------------------------------------
			}
			
			// (delay while reset butons) Delay Reset of Position
			if (resetWait > 0 && resetFlag) {
				resetWait -= Time.deltaTime;
			} else if (resetWait <= 0 && resetFlag) {
				resetFlag = false;
				theControls.tempIgnore = false;
			}
			//-------------------------------------------------
			
		} else {
			// just turn everything off while in pause menu
			Color pausedColor = handler.color;
			// The handler is fully hidden while paused and gets no touch handling.
			pausedColor.a = 0;
			handler.color = pausedColor;
		}
		
	}
	
	
	//-------------------------------------------------
	// update to location with offset
	//-------------------------------------------------
	public virtual void updateButtonPositions() {
		Rect attackInset = attack.pixelInset;
		attackInset.x = handler.pixelInset.x - attackOffset.x;
		attackInset.y = handler.pixelInset.y - attackOffset.y;
		attack.pixelInset = attackInset;
		
		Rect specialInset = special.pixelInset;
		specialInset.x = handler.pixelInset.x - specialOffset.x;
		specialInset.y = handler.pixelInset.y - specialOffset.y;
		special.pixelInset = specialInset;
		
		Rect jumpInset = jump.pixelInset;
		jumpInset.x = handler.pixelInset.x - jumpOffset.x;
		jumpInset.y = handler.pixelInset.y - jumpOffset.y;
		jump.pixelInset = jumpInset;
	}
	
	//-------------------------------------------------
	// Save Reset Locations
	//-------------------------------------------------
	public virtual void ResetLocations() {
		ResetLocationsWithoutSave();
		// (((X))) Save Locations in Player Prefs
		if (PlayerPrefs.HasKey("UI_BUTTON_HANDLE_X")) {
			PlayerPrefs.DeleteKey("UI_BUTTON_HANDLE_X");
			PlayerPrefs.SetInt("UI_BUTTON_HANDLE_X", (int)(handler.pixelInset.x));
		} else {
			PlayerPrefs.SetInt("UI_BUTTON_HANDLE_X", (int)(handler.pixelInset.x));
		}
						
		// (((Y))) Save Locations in Player Prefs
		if (PlayerPrefs.HasKey("UI_BUTTON_HANDLE_Y")) {
			PlayerPrefs.DeleteKey("UI_BUTTON_HANDLE_Y");
			PlayerPrefs.SetInt("UI_BUTTON_HANDLE_Y", (int)(handler.pixelInset.y));
		} else {
			PlayerPrefs.SetInt("UI_BUTTON_HANDLE_Y", (int)(handler.pixelInset.y));
		}
	}
	
	//-------------------------------------------------
	// Load Saved Locations
	//-------------------------------------------------
	public virtual void LoadCustomHandlerPosition() {
		// The same clamps as dragging are applied, so a position saved at another resolution still
		// lands in the allowed area. A missing key keeps the scene position on that axis.
		Rect inset = handler.pixelInset;
		
		// (((X))) Load Locations in Player Prefs
		if (PlayerPrefs.HasKey("UI_BUTTON_HANDLE_X")) {
			inset.x = PlayerPrefs.GetInt("UI_BUTTON_HANDLE_X");
		}
						
		// (((Y))) Load Locations in Player Prefs
		if (PlayerPrefs.HasKey("UI_BUTTON_HANDLE_Y")) {
			inset.y = PlayerPrefs.GetInt("UI_BUTTON_HANDLE_Y");
		}
		
		// keep within the right edge of the screen
		if (!(inset.x <= (Screen.width - inset.width))) {
			inset.x = Screen.width - inset.width;
		}
		
		// iPad and other devices (can move button up a bit more on bigger hands)
		if (Screen.width <= 960) {
			if (!(inset.x >= (Screen.width / 8) * 6)) {
				inset.x = (Screen.width / 8) * 6;
			}
		} else {
			if (!(inset.x >= (Screen.width / 3) * 2 + 1)) {
				inset.x = (Screen.width / 3) * 2 + 1;
			}
		}
		
		// keep above the bottom of the screen
		if (!(inset.y >= 0)) {
			inset.y = 0;
		}
		
		// iPad and other devices (can move button up a bit more on bigger hands)
		if (Screen.width <= 960) {
			// iPhone/iPod
			if (!(inset.y <= (Screen.height / 8) - 1)) {
				inset.y = (Screen.height / 8) - 1;
			}							
		} else {
			// iPad
			if (!(inset.y <= (Screen.height / 4) - 1)) {
				inset.y = (Screen.height / 4) - 1;
			}
		}
		
		handler.pixelInset = inset;
		
		updateButtonPositions();
	}
	
	//-------------------------------------------------
	// Reset Locations (without saving)
	//-------------------------------------------------
	public virtual void ResetLocationsWithoutSave() {
		// Leaves PlayerPrefs untouched. ResetLocations saves afterwards.
		handler.pixelInset = sceneInset;
		updateButtonPositions();
	}
	
}
