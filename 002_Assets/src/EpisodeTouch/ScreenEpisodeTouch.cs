/*
 * Lets the player choose an episode on screen 1 by tapping or clicking its mesh, and opens it on a
 * double tap. Start settles the lock from PlayerPrefs keys and finds the next button, back button
 * and list objects by name. LateUpdate then raycasts each new touch or click against this
 * transform and writes the choice into the static ScreenController.selectedEpisode and
 * selectedLevel. It also fades the material so the selected episode stands out. DoubleTap switches
 * ScreenController to screen 2.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
[RequireComponent(typeof(Renderer))]
public class TouchEpisode : MonoBehaviour
{
    private EpisodeList theEpisodeList;

    public int episodeID;

    public bool episodeLocked;

    /// <summary>
    /// PlayerPrefs key names; a locked episode opens only when every one of them exists.
    /// </summary>
    public string[] episodeUnlockKeys;

    public bool debug;

    public AudioClip theSound;

    public GameObject lockIcon;

    /// <summary>
    /// Click count toward a mouse double tap; LateUpdate clears it once tapCountdown runs out or
    /// the list is scrolling.
    /// </summary>
    public int taps;

    /// <summary>
    /// Tap count Unity reports for the current touch; 2 or more on this mesh triggers DoubleTap.
    /// </summary>
    public int realTaps;

    /// <summary>
    /// Seconds left in the double-click window, set to 0.7 on each click on this mesh.
    /// </summary>
    public float tapCountdown;

    private Transform theMesh;

    public LayerMask layerMask;

    private RaycastHit hit;

    private Ray ray;

    private Renderer theRenderer;

    /// <summary>
    /// Seconds the current touch has been held since it began on this mesh; a release before 0.25
    /// counts as a tap.
    /// </summary>
    private float touchDuration;

    private bool hasTouched;

    private GUITexture episodeNext;

    private GUITexture episodeBack;

    /// <summary>
    /// When set, the next LateUpdate on screen 1 runs the click path once, even without a mouse
    /// press and without the next/back button check.
    /// </summary>
    public bool remoteHit;

    public AudioClip remoteClip;

    public TouchEpisode()
    {
        // Defaults; Start forces debug off again outside the editor.
        episodeID = 1;
        debug = true;
    }

    public virtual void RemoteHit()
    {
        // Acts only for an unlocked episode that isn't already selected, and resets selectedLevel
        // to 0.
        if (!episodeLocked && ScreenController.selectedEpisode != episodeID)
        {
            ScreenController.selectedEpisode = episodeID;
            ScreenController.selectedLevel = 0;
            if (remoteClip != null)
            {
                audio.clip = remoteClip;
                audio.Play();
            }
        }
    }

    public virtual void Start()
    {
        theMesh = transform;
        theRenderer = (Renderer)GetComponent(typeof(Renderer));
        // Objects with exactly these names and components must exist in the scene, because
        // LateUpdate calls HitTest on the buttons and reads isScrolling from the list.
        episodeNext = (GUITexture)GameObject.Find("Episode Next Button").GetComponent(typeof(GUITexture));
        episodeBack = (GUITexture)GameObject.Find("Episode Back Button").GetComponent(typeof(GUITexture));
        theEpisodeList = (EpisodeList)GameObject.Find("Episode List").GetComponent(typeof(EpisodeList));
        if (!Application.isEditor)
            debug = false;
        // Counts how many unlock keys PlayerPrefs holds. For example, with three keys and two
        // present, foundKeys is 2 and the episode stays locked. An episode not marked locked, or
        // one with an empty key array, ends unlocked.
        if (episodeLocked && episodeUnlockKeys.Length > 0)
        {
            int foundKeys = 0;
            for (int i = 0; i < episodeUnlockKeys.Length; i++)
            {
                if (PlayerPrefs.HasKey(episodeUnlockKeys[i]))
                    foundKeys++;
                else
                    print("Level '" + gameObject.name + "' couldn't find key: " + episodeUnlockKeys[i]);
            }
            if (foundKeys == episodeUnlockKeys.Length)
                episodeLocked = false;
        }
        else
            episodeLocked = false;
    }

    public virtual void LateUpdate()
    {
        // Closes the double-click window. taps drops to 0 once the countdown reaches zero, and at
        // once while the list scrolls, so clicks before a scroll don't combine with later ones.
        if (tapCountdown <= 0 || theEpisodeList.isScrolling)
        {
            if (taps != 0)
                print(gameObject.name + " taps = 0");
            taps = 0;
        }
        else
            tapCountdown -= Time.deltaTime;
        if (!ImmunityEngine.pauseGame)
        {
            if (ScreenController.currentScreen == 1 && ScreenController.fadeIn)
            {
                // Touch path: only a new single touch outside both arrow buttons, on an unlocked
                // episode with no hold in progress, is raycast against layerMask.
                if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began && !episodeLocked && !hasTouched && !episodeNext.HitTest(Input.GetTouch(0).position) && !episodeBack.HitTest(Input.GetTouch(0).position))
                {
                    ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
                    Debug.DrawLine(ray.origin, ray.direction * 10);
                    if (Physics.Raycast(ray.origin, ray.direction * 10, out hit, float.PositiveInfinity, layerMask))
                    {
                        // Hitting this mesh starts a hold and records Unity's tap count. Hitting
                        // another object clears the hold and sets realTaps to 0, so no double tap
                        // fires.
                        if (hit.transform == theMesh)
                        {
                            hasTouched = true;
                            realTaps = Input.GetTouch(0).tapCount;
                        }
                        else
                        {
                            hasTouched = false;
                            touchDuration = 0;
                            realTaps = 0;
                        }
                        if (realTaps >= 2)
                        {
                            print(gameObject.name + " taps = " + realTaps);
                            DoubleTap();
                        }
                    }
                }
                // && binds tighter than ||. This runs for a pending remoteHit, or for a mouse
                // press outside both arrow buttons, on an unlocked episode with no touch held.
                if (remoteHit && !episodeLocked && !hasTouched || Input.GetMouseButtonDown(0) && !episodeLocked && !hasTouched && !episodeNext.HitTest(Input.mousePosition) && !episodeBack.HitTest(Input.mousePosition))
                {
                    remoteHit = false;
                    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    Debug.DrawLine(ray.origin, ray.direction * 10);
                    if (Physics.Raycast(ray.origin, ray.direction * 10, out hit, float.PositiveInfinity, layerMask))
                    {
                        print("clicked: " + hit.transform.gameObject.name);
                        if (hit.transform == theMesh)
                        {
                            // Both branches reselect the episode and play the sound; only a change
                            // of episode also resets selectedLevel to 0.
                            if (ScreenController.selectedEpisode != episodeID)
                            {
                                ScreenController.selectedEpisode = episodeID;
                                ScreenController.selectedLevel = 0;
                                hasTouched = false;
                                touchDuration = 0;
                                GlobalAudioSFX.playSound(theSound, 1);
                            }
                            else
                            {
                                ScreenController.selectedEpisode = episodeID;
                                hasTouched = false;
                                touchDuration = 0;
                                GlobalAudioSFX.playSound(theSound, 1);
                            }
                            // Example: a click at time 0 sets taps to 1 and the window to 0.7 s. A
                            // second click 0.5 s later makes taps 2 and opens the episode. A click
                            // at 0.8 s instead finds taps reset to 0 and counts as 1.
                            taps++;
                            tapCountdown = 0.7f;
                            if (taps >= 2)
                                DoubleTap();
                        }
                        else
                        {
                            hasTouched = false;
                            touchDuration = 0;
                        }
                    }
                }
                if (hasTouched && Input.touchCount == 1)
                    touchDuration += Time.deltaTime;
                // A touch that began on this mesh and ends in under 0.25 s selects the episode;
                // longer holds don't.
                if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended && !episodeLocked && hasTouched && !(touchDuration >= 0.25f))
                {
                    if (debug)
                        print("We Touched The Episode: " + episodeID);
                    ScreenController.selectedEpisode = episodeID;
                    ScreenController.selectedLevel = 0;
                    hasTouched = false;
                    touchDuration = 0;
                    GlobalAudioSFX.playSound(theSound, 1);
                }
                // With no fingers down any hold is cleared, including touches that ended after
                // 0.25 s.
                if (Input.touchCount == 0)
                {
                    hasTouched = false;
                    touchDuration = 0;
                }
            }
            // Only the selected, unlocked episode on screen 1 during fadeIn gets alpha 1; every
            // other episode gets 0.4 and shows the lock icon if locked. The colour is written to
            // sharedMaterial, so renderers sharing that material change with it.
            if (ScreenController.selectedEpisode == episodeID && ScreenController.currentScreen == 1 && ScreenController.fadeIn && !episodeLocked)
            {
                Color selectedColor = theRenderer.sharedMaterial.color;
                selectedColor.a = 1;
                theRenderer.sharedMaterial.color = selectedColor;
                if (lockIcon.active)
                    lockIcon.active = false;
            }
            else
            {
                Color dimmedColor = theRenderer.sharedMaterial.color;
                dimmedColor.a = 0.4f;
                theRenderer.sharedMaterial.color = dimmedColor;
                if (!episodeLocked && lockIcon.active)
                    lockIcon.active = false;
                if (episodeLocked && !lockIcon.active)
                    lockIcon.active = true;
            }
            // A locked episode can't stay selected: selectedEpisode goes back to 0.
            if (ScreenController.selectedEpisode == episodeID && episodeLocked)
            {
                ScreenController.selectedEpisode = 0;
            }
        }
    }

    /// <summary>
    /// Opens the episode by moving ScreenController to screen 2 with fadeIn off, and stops list
    /// scrolling; taps is cleared so the next click starts a new count.
    /// </summary>
    public virtual void DoubleTap()
    {
        print(gameObject.name + " DoubleTap Function");
        taps = 0;
        ScreenController.currentScreen = 2;
        ScreenController.fadeIn = false;
        GlobalAudioSFX.playSound(theSound, 1);
        theEpisodeList.isScrolling = false;
    }
}
