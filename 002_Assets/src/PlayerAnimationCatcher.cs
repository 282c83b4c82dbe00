/*
 * Passes ResetIdle on to the assigned PlayerController, and does nothing while pc is unset.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerAnimationCatcher : MonoBehaviour
{
    public PlayerController pc;

    virtual public void ResetIdle () {
		if (pc != null)
		   pc.ResetIdle();
	}
    virtual public void Main() {}
}
