/*
 * Runs this object's configured action sets against its transform. Once two seconds of game time
 * have passed and the game is unpaused, the start set runs and the timed set is updated each
 * frame. OnDisable picks the disable or destroy set.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class genericActions
{
    public ImmunityActions atStart;
    public ImmunityTimedAction timed;
    public ImmunityActions onDisable;
    public ImmunityActions onDestroy;
}

[Serializable]
public class Action : MonoBehaviour
{
    public genericActions actions;
    public virtual void Update()
    {
        if (Time.time > 2 && (!ImmunityEngine.pauseGame))
        {
            // Rechecked every frame, so the start set keeps running until its triggered flag
            // becomes true.
            if (!actions.atStart.triggered) ImmunityClasses.RunImmunityActions(actions.atStart, transform);
            if (actions.timed.useTimedActions) ImmunityClasses.ImmunityTimedAction(actions.timed, transform);
        }
    }

    public virtual void OnDisable()
    {
        // Uses gameObject.active to pick the set, because OnDisable is reached both when the
        // object is still active and when it is not.
        if (gameObject.active) ImmunityClasses.RunImmunityActions(actions.onDisable, transform);
        else ImmunityClasses.RunImmunityActions(actions.onDestroy, transform);
    }
}
