/*
 * Turns a GUITexture into a menu button that fires on a touch that begins over it, a left mouse
 * click over it, or a RemoteHit message. Firing plays theSound, then quits or loads loadThisLevel,
 * and also switches ScreenController.currentScreen and clears fadeIn when screenToLoad is set.
 * Touch and mouse input count only once the texture alpha reaches buttonVisibility and the game is
 * neither paused nor in a purchase. A remote hit skips those checks. The first two seconds of
 * Time.time ignore all input. After firing, the button is tinted 0.8 grey for rolloverCooldown
 * seconds, then returns to 0.5.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
[RequireComponent(typeof(GUITexture))]
public class MainMenuButton : MonoBehaviour
{
	public float buttonVisibility = 0.4f;

	private GUITexture gui;

	private int count;

	private Touch touch;

	public string loadThisLevel;

	public bool quitGame;

	/// <summary>
	/// -1 or lower means firing leaves the current screen unchanged.
	/// </summary>
	public int screenToLoad = -1;

	public float cooldown;

	/// <summary>
	/// How long, in seconds, the lighter 0.8 tint lasts after the button fires.
	/// </summary>
	private float rolloverCooldown = 0.5f;

	public AudioClip theSound;

	public bool remoteHit;

	private GUILayer cameraGuiLayer;

	/// <summary>
	/// Only sets a flag; the action runs on the next Update that passes the two-second gate.
	/// </summary>
	public virtual void RemoteHit()
	{
		remoteHit = true;
	}

	public virtual void Start()
	{
		gui = (GUITexture) GetComponent(typeof(GUITexture));
		cameraGuiLayer = (GUILayer) Camera.main.GetComponent(typeof(GUILayer));
	}

	public virtual void Update()
	{
		// Time.time counts from the start of the game, not from when the scene loaded, so the gate
		// only matters right after launch.
		if (!(Time.time <= 2))
		{
			if ((gui.color.a >= buttonVisibility) && (!ImmunityEngine.pauseGame) && (!ImmunityEngine.purchaseInProgress))
			{
				// Only the first touch is tested, and only in the frame its phase is Began.
				count = Input.touchCount;
				if ((count >= 1) && (ScreenController.fadeIn))
				{
					touch = Input.GetTouch(0);
					if ((Input.GetTouch(0).phase == TouchPhase.Began) && (gui.HitTest(touch.position)) && (!ImmunityEngine.pauseGame))
					{
						cooldown = rolloverCooldown;
						if (theSound != null)
						{
							GlobalAudioSFX.playSound(theSound, 1);
						}
						// quitGame takes priority over loadThisLevel. screenToLoad is still
						// applied after either of them.
						if (quitGame)
						{
							UnityEngine.Debug.Log("QUITTING NINJA GUY!");
							Application.Quit();
						}
						else if (loadThisLevel != string.Empty)
						{
							Application.LoadLevel(loadThisLevel);
						}
						if (screenToLoad > -1)
						{
							ScreenController.currentScreen = screenToLoad;
							ScreenController.fadeIn = false;
						}
					}
				}
			}
			if ((gui.color.a >= buttonVisibility) && (Input.GetMouseButtonDown(0)) && (ScreenController.fadeIn) && (gui.HitTest(Input.mousePosition)) && (!ImmunityEngine.pauseGame) && (!ImmunityEngine.purchaseInProgress))
			{
				cooldown = rolloverCooldown;
				if (theSound != null)
				{
					GlobalAudioSFX.playSound(theSound, 1);
				}
				if (quitGame)
				{
					UnityEngine.Debug.Log("QUITTING NINJA GUY!");
					Application.Quit();
				}
				else if (loadThisLevel != string.Empty)
				{
					Application.LoadLevel(loadThisLevel);
				}
				if (screenToLoad > -1)
				{
					ScreenController.currentScreen = screenToLoad;
					ScreenController.fadeIn = false;
				}
			}
			// The flag is cleared first, so one RemoteHit fires the button once. This path ignores
			// alpha, pause and purchase state.
			if (remoteHit)
			{
				remoteHit = false;
				cooldown = rolloverCooldown;
				if (theSound != null)
				{
					GlobalAudioSFX.playSound(theSound, 1);
				}
				if (quitGame)
				{
					UnityEngine.Debug.Log("QUITTING NINJA GUY!");
					Application.Quit();
				}
				else if (loadThisLevel != string.Empty)
				{
					Application.LoadLevel(loadThisLevel);
				}
				if (screenToLoad > -1)
				{
					ScreenController.currentScreen = screenToLoad;
					ScreenController.fadeIn = false;
				}
			}
			// The tint is only written while the button is visible at all. The cooldown counts
			// down by deltaTime, so the 0.8 tint lasts about 0.5 s before it falls back to 0.5 and
			// the cooldown is pinned at 0.
			if (!(gui.color.a <= 0))
			{
				Color color;
				if (!(cooldown <= 0))
				{
					color = gui.color;
					color.r = 0.8f;
					gui.color = color;
					color = gui.color;
					color.g = 0.8f;
					gui.color = color;
					color = gui.color;
					color.b = 0.8f;
					gui.color = color;
					cooldown -= Time.deltaTime;
				}
				else
				{
					color = gui.color;
					color.r = 0.5f;
					gui.color = color;
					color = gui.color;
					color.g = 0.5f;
					gui.color = color;
					color = gui.color;
					color.b = 0.5f;
					gui.color = color;
					cooldown = 0;
				}
			}
		}
	}
}
