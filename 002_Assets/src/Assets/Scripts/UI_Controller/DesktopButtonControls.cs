/*
 * Drives keyboard and gamepad menu selection over a list of GUITexture buttons, but only while
 * ScreenController.currentScreen equals this component's currentScreen. This object's own
 * GUITexture is the highlight: it pulses in alpha, matches the selected button's height, and can
 * sit to the left of that button. Input is read only while ScreenController.fadeIn is true.
 * blockInput gives a 0.25-second pause after every move or confirm, so a held stick steps one
 * button at a time. Confirming sends RemoteHit to the selected button's object.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(GUITexture))]
[RequireComponent(typeof(AudioSource))]
public class DesktopButtonControls : MonoBehaviour {
	public int currentScreen = 0;
	public GUITexture[] buttons;
	public int currentButton = 0;
	public AudioClip moveClip;
	public AudioClip selectClip;
	public bool buttonsAreVertical = true;
	/// <summary>
	/// Only DBCPos.Left moves the highlight; with any other value, x and y keep what they already
	/// had.
	/// </summary>
	public DBCPos position;
	private float blockInput = 0.0f;

	public void Update() {
		if (currentScreen == ScreenController.currentScreen) {
			// blockInput counts down by frame time and is clamped at 0. Any value above 0 blocks
			// both navigation and confirm.
			if (blockInput > 0) {
				blockInput -= Time.deltaTime;
			} else {
				blockInput = 0;
			}
			
			// buttons must be non-empty and currentButton must be a valid index. The wrap-around
			// logic below keeps the index within 0..Length-1.
			GUITexture buttonImage = buttons[currentButton];
			if (buttonImage != null) {
				// Alpha is |cos(t)|/2, so it swings between 0 and 0.5. For example, at t=0 it is
				// 0.5, and at t≈1.571 it is 0.
				float highlightAlpha = ((Mathf.Cos(Time.time) >= 0) ? Mathf.Cos(Time.time) : (Mathf.Cos(Time.time) * -1)) / 2;
				Color highlightColor = guiTexture.color;
				highlightColor.a = highlightAlpha;
				guiTexture.color = highlightColor;
				Rect widthInset = guiTexture.pixelInset;
				// The width is set to the button's height, so the highlight is a square as tall as
				// the selected button.
				widthInset.width = buttonImage.pixelInset.height;
				guiTexture.pixelInset = widthInset;
				Rect heightInset = guiTexture.pixelInset;
				heightInset.height = buttonImage.pixelInset.height;
				guiTexture.pixelInset = heightInset;
				if (position == DBCPos.Left) {
					Rect xInset = guiTexture.pixelInset;
					// x = button x − highlight width − 10, placing the highlight 10 pixels left of
					// the button. For example, a button at x 200 with a 40-wide highlight gives
					// 150.
					xInset.x = Convert.ToSingle(buttonImage.pixelInset.x - guiTexture.pixelInset.width - 10);
					guiTexture.pixelInset = xInset;
					Rect yInset = guiTexture.pixelInset;
					yInset.y = Convert.ToSingle(buttonImage.pixelInset.y);
					guiTexture.pixelInset = yInset;
				}
			}
			
			if (ScreenController.fadeIn) {
				if (buttonsAreVertical) {
					if (Input.GetAxis("Vertical") > 0) {
						if (!(blockInput > 0)) {
							// Positive vertical input (up) moves to the previous button. From
							// index 0 it wraps to the last index.
							if (currentButton > 0)
								currentButton--;
							else
								currentButton = buttons.Length - 1;
							
							audio.clip = moveClip;
							audio.Play();
							blockInput = 0.25f;
							// Input.ResetInputAxes zeroes all axes and buttons for a frame, so the
							// same push is not read again right away.
							Input.ResetInputAxes();
						}
					}
					if (Input.GetAxis("Vertical") < 0) {
						if (!(blockInput > 0)) {
							blockInput = 0.25f;
							Input.ResetInputAxes();
							
							// Negative vertical input (down) moves to the next button. From the
							// last index it wraps to 0.
							if (currentButton < buttons.Length - 1)
								currentButton++;
							else
								currentButton = 0;
							
							if (!(moveClip == null)) {
								audio.clip = moveClip;
								audio.Play();
							}
						}
					}
				} else {
					if (Input.GetAxis("Horizontal") < 0) {
						if (!(blockInput > 0)) {
							if (currentButton > 0)
								currentButton--;
							else
								currentButton = buttons.Length - 1;
							
							audio.clip = moveClip;
							audio.Play();
							blockInput = 0.25f;
							Input.ResetInputAxes();
						}
					}
					if (Input.GetAxis("Horizontal") > 0) {
						if (!(blockInput > 0)) {
							blockInput = 0.25f;
							
							if (currentButton < buttons.Length - 1)
								currentButton++;
							else
								currentButton = 0;
							
							if (!(moveClip == null)) {
								audio.clip = moveClip;
								audio.Play();
							}
						}
					}
				}

				// A confirm is the release frame of Fire1, Fire2, Fire3, Jump or Return, and it is
				// accepted only when blockInput has run out.
				if ((Input.GetButtonUp("Fire1") && blockInput <= 0) || (Input.GetButtonUp("Fire2") && blockInput <= 0) || (Input.GetButtonUp("Fire3") && blockInput <= 0) || (Input.GetButtonUp("Jump") && blockInput <= 0) || (Input.GetKeyUp(KeyCode.Return) && !(blockInput > 0))) {
					blockInput = 0.25f;
					Input.ResetInputAxes();
					// The button's object must handle RemoteHit. DesktopRemoteTouchRedirect is one
					// handler that passes the message on to another object.
					if (buttonImage != null)
						buttonImage.gameObject.SendMessage("RemoteHit", string.Empty);
					
					if (!(selectClip == null)) {
						audio.clip = selectClip;
						audio.Play();
					}
				}
			}
		}
	}
}
