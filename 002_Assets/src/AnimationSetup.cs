/*
 * Plays a timed sequence of animations on this object's Animation component. Start gives every
 * animation state one shared speed. Update advances a timer while the game is unpaused, and every
 * half second it plays each entry whose time has passed and that has not fired yet, applying that
 * entry's wrap mode and speed. An entry can also remove this component once it fires.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class TimedAnimation_AnimationSetup
{
    public string setupName;
    public float whenTimerReaches;
    public string animationToPlay;
    public float animationSpeed = 1.0f;
    public WrapMode loopStyle;
    /// <summary>
    /// Set by AnimationSetup when the entry fires, so each entry plays at most once.
    /// </summary>
    public bool triggered;
    public bool deleteComponentOnThisTrigger;
}

[Serializable]
[RequireComponent(typeof(Animation))]
public class AnimationSetup : MonoBehaviour
{
    private float timer = 0.0f;
    /// <summary>
    /// Seconds until the next scan of setup; reset to 0.5 after each scan, so an entry can fire up
    /// to half a second after its time.
    /// </summary>
    private float check = 0.5f;
    private Animation theAnimation;
    public float animationSpeed = 1.0f;
    public TimedAnimation_AnimationSetup[] setup;
    public virtual void Start()
    {
        if (GetComponent(typeof(Animation)) as Animation != null)
        {
            theAnimation = GetComponent(typeof(Animation)) as Animation;
            AnimationState theState;
            {
                // Enumerates the states through the animation property rather than theAnimation.
                var _enumerator = UnityRuntimeServices.GetEnumerator(animation);
                while (_enumerator.MoveNext())
                {
                    theState = (AnimationState)Boo.Lang.Runtime.RuntimeServices.Coerce(_enumerator.Current, typeof(AnimationState));
                    theState.speed = animationSpeed;
                    UnityRuntimeServices.Update(_enumerator, theState);
                }
            }
        }
    }

    public virtual void Update()
    {
        if (!ImmunityEngine.pauseGame)
        {
            timer += Time.deltaTime;
            if (setup.Length > 0)
            {
                if (check > 0) check -= Time.deltaTime;
                else
                {
                    check = 0.5f;
                    int i = 0;
                    for (i = 0; i < setup.Length; i++)
                    {
                        // Strict comparison against the running timer: an entry at 0 fires on the
                        // first scan, about 0.5 seconds in.
                        if (setup[i].whenTimerReaches < timer && !setup[i].triggered)
                        {
                            setup[i].triggered = true;
                            theAnimation.Play(setup[i].animationToPlay);
                            theAnimation.wrapMode = setup[i].loopStyle;
                            theAnimation[setup[i].animationToPlay].speed = setup[i].animationSpeed;
                            // Destroy takes effect after the frame, so later entries in this same
                            // scan can still fire.
                            if (setup[i].deleteComponentOnThisTrigger) UnityEngine.Object.Destroy(this);
                        }
                    }
                }
            }
        }
    }
}
