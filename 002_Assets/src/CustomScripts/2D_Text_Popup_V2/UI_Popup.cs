/*
 * Shows a popup made of two dim GUITexture panels, an icon and an OnGUI text box. Start finds the
 * player and UI objects by name, lays out the panels and icon for the current screen size, and
 * makes all three invisible. Update fades the panels in, then the icon, and watches for the player
 * action chosen in options.endTrigger. When that action happens, Update fades everything out, runs
 * the end actions and destroys the object. The flags object and desktopText.fade carry this state
 * between frames, and OnGUI reads the fade value.
 */
using UnityEngine;

// The classes below will be available in the Unity Inspector
// The way I lay them out here is how they will appear in the Inspector, so rearange them as you see fit

[System.Serializable]
public class UIP_References {
	/// <summary>
	/// These must be assigned in the Inspector; the player and UI references below are filled in by
	/// Start.
	/// </summary>
	public GUITexture icon;
	public GUITexture darkLeft, darkRight;
	public PlayerController thePlayer;
	public CharacterController thePlayerCC;
	public UI_Controller ui;
}

[System.Serializable]
public class UIP_Flags {
	/// <summary>
	/// Each is set once its fade-in reaches its target, and the icon fade only starts after
	/// hasFadedInDims is true.
	/// </summary>
	public bool hasFadedInDims;
	public bool hasFadedInIcon;
	public bool FadeOut;
	public bool endTrigger; // This flag is enabled when the UIP_EndTrigger requirements are met
}

[System.Serializable]
public class UIP_Options {
	/// <summary>
	/// Target alpha for both dim panels; the last fade-in step snaps them to exactly this value.
	/// </summary>
	public float dimOpacity = 0.4f;
	public UIP_DimOptions dimAllignment;
	public UIP_EndTrigger endTrigger;
}

[System.Serializable]
public class UIP_IconPosition {
	/// <summary>
	/// Percentages from 0 to 100, clamped by SetIconPosition; 0 puts the inset at x or y 0, and 100
	/// puts the icon's far edge on the screen edge.
	/// </summary>
	public Vector2 iphonePercentage;
	public Vector2 retinaPercentage;
	public Vector2 ipadPercentage;
	public Vector2 kindlePercentage;
	public Vector2 desktopPercentage;
}

[System.Serializable]
public class UIP_Animation {
	public bool animate;
	/// <summary>
	/// Seconds each frame stays on screen before AnimateIcon swaps it.
	/// </summary>
	public float speed = 0.5f;
	/// <summary>
	/// Resources paths, loaded one at a time by AnimateIcon.
	/// </summary>
	public string[] frames;
	[System.NonSerialized] public float delay;
	/// <summary>
	/// One-based; the texture loaded is frames[currentFrame - 1].
	/// </summary>
	[System.NonSerialized] public int currentFrame = 1;
}

[System.Serializable]
public class UIP_Actions {
	public ImmunityActions atStart;
	public ImmunityActions atEnd;
	public ImmunityTimedAction timed;
}

[System.Serializable]
public class UIP_DesktopText {
	public GUISkin uiSkin;
	/// <summary>
	/// Alpha used by OnGUI for the text box. It rises or falls by 1 per second, so a full fade
	/// takes about one second.
	/// </summary>
	public float fade;
	public string text;
}

// MONOBEHAVIOUR:

[System.Serializable]
public class UI_Popup : MonoBehaviour {
	public UIP_References references;
	public UIP_Flags flags;
	public UIP_Options options;
	public UIP_IconPosition iconPosition;
	public UIP_Animation iconAnimation;
	public UIP_Actions actions;
	public UIP_DesktopText desktopText;

	public void Start () {
		// Find references
		references.thePlayer = (PlayerController) GameObject.Find("Player").GetComponent(typeof(PlayerController));
		references.thePlayerCC = (CharacterController) GameObject.Find("Player").GetComponent(typeof(CharacterController));
		references.ui = (UI_Controller) GameObject.Find("The UI").GetComponent(typeof(UI_Controller));
		// At the origin, the pixelInset rectangles set below are measured from the screen's
		// bottom-left corner.
		transform.position = new Vector3(0,0,0);
		
		// SET UP DIMS POSITION AND SIZE
		SetAlignment();

		// SET UP ICON POSITION:
		SetIconPosition();
		
		// All three start invisible, and Update fades them in.
		SetAlpha(references.icon, 0);
		SetAlpha(references.darkLeft, 0);
		SetAlpha(references.darkRight, 0);
		iconAnimation.currentFrame = 1;
	}

	public void Update () {
		// While speech is active the text fade holds its value. It can step slightly past 1 or
		// below 0, which the destroy check tolerates because it uses <= 0.
		if (!references.ui.speechActive) {
			if (desktopText.fade < 1 && !flags.endTrigger && Time.time > 2)
				desktopText.fade += (Time.deltaTime / 1);
			else if (desktopText.fade > 0 && flags.endTrigger && Time.time > 2)
				desktopText.fade -= (Time.deltaTime / 1);
		}
		

		// Time.time counts from the start of the game, not from this popup, so a popup created
		// after two seconds starts at once. Pausing freezes every fade below.
		if (Time.time > 2 && !ImmunityEngine.pauseGame) {
			// RUN ACTIONS
			if (!actions.atStart.triggered)
				ImmunityClasses.RunImmunityActions(actions.atStart, transform);
			
			if (actions.timed.useTimedActions)
				ImmunityClasses.ImmunityTimedAction(actions.timed, transform);
			
			// IN Details		
			if (!flags.endTrigger && !flags.hasFadedInDims) {
				// Panels gain 0.5 alpha per second, so reaching the default 0.4 takes about 0.8 s.
				// darkRight copies darkLeft to keep the two equal.
				if (references.darkLeft.color.a < options.dimOpacity) {
					SetAlpha(references.darkLeft, references.darkLeft.color.a + (Time.deltaTime / 2));
					SetAlpha(references.darkRight, references.darkLeft.color.a);
				} else {
					SetAlpha(references.darkLeft, options.dimOpacity);
					SetAlpha(references.darkRight, options.dimOpacity);
					flags.hasFadedInDims = true;
				}
			}
			// Icon gains 1.3 alpha per second up to a cap of 0.5, which takes roughly 0.38 s.
			if (!flags.endTrigger && flags.hasFadedInDims && !flags.hasFadedInIcon) {
				if (references.icon.color.a < 0.5f) {
					SetAlpha(references.icon, references.icon.color.a + (Time.deltaTime * 1.3f));
				} else {
					SetAlpha(references.icon, 0.5f);
					flags.hasFadedInIcon = true;
				}
			}
			
			// OUT Details
			if (flags.endTrigger) {
				// The icon can drop below 0 for one frame before this else branch writes exactly
				// 0.
				if (references.icon.color.a > 0) {
					SetAlpha(references.icon, references.icon.color.a - Time.deltaTime);
				} else {
					SetAlpha(references.icon, 0);
				}

				if (references.darkLeft.color.a > 0) {
					SetAlpha(references.darkLeft, references.darkLeft.color.a - Time.deltaTime);
					SetAlpha(references.darkRight, references.darkLeft.color.a);
				} else {
					SetAlpha(references.darkLeft, 0);
					SetAlpha(references.darkRight, 0);
				}
				
				// The exact == 0 tests work because the else branches above write 0 exactly. The
				// end actions, the memory call and the destroy run once, when every alpha and the
				// text fade have reached zero.
				if (references.icon.color.a == 0) {
					if (references.darkLeft.color.a == 0) {
						if (references.darkRight.color.a == 0 && desktopText.fade <= 0) {
							ImmunityClasses.RunImmunityActions(actions.atEnd, transform);
							ImmunityEngine.FreeUpMemory(2);
							Destroy(this.gameObject);
						}
					}
				}
			}
			
			// ICON ANIMATION
			if (iconAnimation.animate && iconAnimation.frames.Length > 0)
				AnimateIcon();
		}
		
		// These checks ignore pause, but each one still waits for Time.time > 2. Once endTrigger
		// is set they stop, so the trigger never resets.
		if (!flags.endTrigger) {
			// Check to see if the player has met the requirements for the exit trigger:
			if (options.endTrigger == UIP_EndTrigger.Move
			    && references.thePlayerCC.velocity != new Vector3(0,0,0) && references.thePlayerCC.isGrounded && Time.time > 2) {
				flags.endTrigger = true;
			} else {
				if (options.endTrigger == UIP_EndTrigger.Attack) {
					if (references.thePlayer.flags.attacking == true || references.thePlayer.flags.moveAttacking) {
						if (Time.time > 2) {
							flags.endTrigger = true;
							// The return only skips the remaining trigger checks for this frame.
							return;
						}
					}
				}

				if (options.endTrigger == UIP_EndTrigger.Jump
				    && references.thePlayer.flags.jumping == true && Time.time > 2) {
					flags.endTrigger = true;
				} else if (options.endTrigger == UIP_EndTrigger.Kunai
				    && references.thePlayer.flags.kunaiAttacking == true && Time.time > 2) {
					flags.endTrigger = true;
				} else if (options.endTrigger == UIP_EndTrigger.Special
				    && references.thePlayer.flags.specialAttacking == true && Time.time > 2) {
					flags.endTrigger = true;
				}
			}
		}
	}

	/// <summary>
	/// Screen.width / 3 is integer division before the float multiply. At a width of 1024, Left
	/// gives a 32 px strip at x 0 and a right panel from 341 with width 716.1. That panel runs past
	/// the right edge and leaves 32 to 341 undimmed. Middle leaves 341 to 682 undimmed.
	/// </summary>
	public void SetAlignment () {
		if (options.dimAllignment == UIP_DimOptions.Left) {
			print(gameObject.name + ": aligning left");
			references.darkLeft.pixelInset = new Rect(0, 0, 32, Screen.height);
			references.darkRight.pixelInset = new Rect(Screen.width / 3, 0, (Screen.width / 3 * 2.1f), Screen.height);
		} else if (options.dimAllignment == UIP_DimOptions.Middle) {
			print(gameObject.name + ": aligning Middle");
			references.darkLeft.pixelInset = new Rect(0, 0, Screen.width / 3, Screen.height);
			references.darkRight.pixelInset = new Rect(Screen.width / 3 * 2, 0, (Screen.width / 3 * 2.1f), Screen.height);
		} else if (options.dimAllignment == UIP_DimOptions.Right) {
			print(gameObject.name + ": aligning Right");
			references.darkLeft.pixelInset = new Rect(0, 0, (Screen.width / 3 * 1.8f), Screen.height);
			references.darkRight.pixelInset = new Rect(Screen.width - 32, 0, 32, Screen.height);
		} else if (options.dimAllignment == UIP_DimOptions.Full) {
			print(gameObject.name + ": aligning Full Screen");
			// The left panel alone covers the whole screen with margin, and the right one is
			// parked off-screen at zero size.
			references.darkLeft.pixelInset = new Rect(-32, -32, Screen.width * 2, Screen.height * 2);
			references.darkRight.pixelInset = new Rect(-64, -64, 0, 0);
		} else {
			print(gameObject.name + ": removing borders ..");
			// Any other alignment value hides both panels by giving them zero size off-screen.
			references.darkLeft.pixelInset = new Rect(-64, -64, 0, 0);
			references.darkRight.pixelInset = new Rect(-64, -64, 0, 0);
		}
	}

	/// <summary>
	/// The first matching resolution bucket wins, so 1024x600 and 1024x580 take the kindle values
	/// before the &lt;=1024x768 test. Larger screens keep the Inspector inset unless
	/// buildForDesktops is set. The desktop block runs last and overrides any bucket. Clamped
	/// percentages are written back into the fields.
	/// </summary>
	public void SetIconPosition () {
		// SET UP ICON POSITION:
		if (Screen.width <= 480 && Screen.height <= 320) {
			if (iconPosition.iphonePercentage.x > 100) {iconPosition.iphonePercentage.x = 100;}
			else if (iconPosition.iphonePercentage.x < 0) {iconPosition.iphonePercentage.x = 0;}
			if (iconPosition.iphonePercentage.y > 100) {iconPosition.iphonePercentage.y = 100;}
			else if (iconPosition.iphonePercentage.y < 0) {iconPosition.iphonePercentage.y = 0;}
			Rect iconInset = references.icon.pixelInset;
			// Example: width 480, icon width 64, x at 50 gives 0.5 * 416 = 208.
			iconInset.x = (iconPosition.iphonePercentage.x / 100) * (Screen.width - iconInset.width);
			iconInset.y = (iconPosition.iphonePercentage.y / 100) * (Screen.height - iconInset.height);
			references.icon.pixelInset = iconInset;
		} else if (Screen.width <= 960 && Screen.height <= 640) {
			if (iconPosition.retinaPercentage.x > 100) {iconPosition.retinaPercentage.x = 100;}
			else if (iconPosition.retinaPercentage.x < 0) {iconPosition.retinaPercentage.x = 0;}
			if (iconPosition.retinaPercentage.y > 100) {iconPosition.retinaPercentage.y = 100;}
			else if (iconPosition.retinaPercentage.y < 0) {iconPosition.retinaPercentage.y = 0;}
			Rect iconInset = references.icon.pixelInset;
			iconInset.x = (iconPosition.retinaPercentage.x / 100) * (Screen.width - iconInset.width);
			iconInset.y = (iconPosition.retinaPercentage.y / 100) * (Screen.height - iconInset.height);
			references.icon.pixelInset = iconInset;
		} else if ((Screen.width == 1024 && Screen.height == 600) || (Screen.width == 1024 && Screen.height == 580)) {
			if (iconPosition.kindlePercentage.x > 100) {iconPosition.kindlePercentage.x = 100;}
			else if (iconPosition.kindlePercentage.x < 0) {iconPosition.kindlePercentage.x = 0;}
			if (iconPosition.kindlePercentage.y > 100) {iconPosition.kindlePercentage.y = 100;}
			else if (iconPosition.kindlePercentage.y < 0) {iconPosition.kindlePercentage.y = 0;}
			Rect iconInset = references.icon.pixelInset;
			iconInset.x = (iconPosition.kindlePercentage.x / 100) * (Screen.width - iconInset.width);
			iconInset.y = (iconPosition.kindlePercentage.y / 100) * (Screen.height - iconInset.height);
			references.icon.pixelInset = iconInset;
		} else if (Screen.width <= 1024 && Screen.height <= 768) {
			if (iconPosition.ipadPercentage.x > 100) {iconPosition.ipadPercentage.x = 100;}
			else if (iconPosition.ipadPercentage.x < 0) {iconPosition.ipadPercentage.x = 0;}
			if (iconPosition.ipadPercentage.y > 100) {iconPosition.ipadPercentage.y = 100;}
			else if (iconPosition.ipadPercentage.y < 0) {iconPosition.ipadPercentage.y = 0;}
			Rect iconInset = references.icon.pixelInset;
			iconInset.x = (iconPosition.ipadPercentage.x / 100) * (Screen.width - iconInset.width);
			iconInset.y = (iconPosition.ipadPercentage.y / 100) * (Screen.height - iconInset.height);
			references.icon.pixelInset = iconInset;
		}
		if (ImmunityEngine.buildForDesktops) {
			if (iconPosition.desktopPercentage.x > 100) {iconPosition.desktopPercentage.x = 100;}
			else if (iconPosition.desktopPercentage.x < 0) {iconPosition.desktopPercentage.x = 0;}
			if (iconPosition.desktopPercentage.y > 100) {iconPosition.desktopPercentage.y = 100;}
			else if (iconPosition.desktopPercentage.y < 0) {iconPosition.desktopPercentage.y = 0;}
			Rect iconInset = references.icon.pixelInset;
			iconInset.x = (iconPosition.desktopPercentage.x / 100) * (Screen.width - iconInset.width);
			iconInset.y = (iconPosition.desktopPercentage.y / 100) * (Screen.height - iconInset.height);
			references.icon.pixelInset = iconInset;
		}
	}

	/// <summary>
	/// Delay grows each frame. On the frame after it reaches speed, it resets and the frame
	/// advances, so swaps come about every speed seconds plus one frame. With three frames and
	/// currentFrame starting at 1, the loads go frames[1], frames[2], frames[0], then repeat.
	/// </summary>
	public void AnimateIcon () {
		// Animate icon
		if (iconAnimation.delay < iconAnimation.speed) {
			iconAnimation.delay += Time.deltaTime;
		} else if (iconAnimation.delay >= iconAnimation.speed) {
			iconAnimation.delay = 0;
			if (iconAnimation.currentFrame < iconAnimation.frames.Length)
				iconAnimation.currentFrame++;
			else
				iconAnimation.currentFrame = 1;
			references.icon.texture = (Texture) Resources.Load(iconAnimation.frames[iconAnimation.currentFrame - 1]);
		}
	}

	public void OnGUI () {	
		if (!references.ui.speechActive) {
			if (desktopText.uiSkin != null) {
				GUI.skin = desktopText.uiSkin;
			}
			Rect desktopTextRect;
			// The text box is full width, 80 px tall, with its top 130 px below the top of the
			// screen.
			desktopTextRect = new Rect(0, Screen.height - 130, Screen.width, 80);
			SetGUIAlpha(desktopText.fade);
			// The box background is capped at 0.5 alpha while the label uses the full fade value.
			SetGUIAlpha(Mathf.Clamp(desktopText.fade, 0, 0.5f));
			GUI.Box(desktopTextRect, string.Empty);
			SetGUIAlpha(desktopText.fade);
			GUI.Label(desktopTextRect, desktopText.text);
		}
	}

	/// <summary>
	/// Color is a struct, so the copy is edited and then assigned back to apply it.
	/// </summary>
	private static void SetAlpha (GUITexture texture, float alpha) {
		Color colour = texture.color;
		colour.a = alpha;
		texture.color = colour;
	}

	/// <summary>
	/// GUI.color stays in effect for every later GUI call in this OnGUI pass.
	/// </summary>
	private static void SetGUIAlpha (float alpha) {
		Color colour = GUI.color;
		colour.a = alpha;
		GUI.color = colour;
	}

}
