/*
 * Switches coins on and off. CoinActivation can find every object tagged Coin that has a
 * CoinCollider and either clear its isActive flag or, on the call from Start, deactivate it. It
 * then activates the named group and sets isActive on each direct child carrying a CoinCollider.
 * Start calls it at once only when this object has no collider; otherwise it waits to be called.
 * It ends by destroying either the whole object or just this component, so it runs once per
 * component.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class Collectable_COIN_ActivateObjects : MonoBehaviour
{
    public bool deactivateAllCoinsAtStart = false;
    public bool disableGameObjectsAtStart = false;
    public string coinGroupToActivate = string.Empty;
    public bool destroyObjectWhenDone = false;
    /// <summary>
    /// True only during Start, so coin objects are deactivated only when CoinActivation runs from
    /// Start.
    /// </summary>
    private bool justStarted = true;
    private GameObject theGroup;
    private GameObject[] deactivatedCoins;
    public virtual void Start()
    {
        if (!(UnityEngine.Object) this.collider) this.CoinActivation();
        justStarted = false;
    }

    public virtual void CoinActivation()
    {
        if (deactivateAllCoinsAtStart || disableGameObjectsAtStart)
        {
            // FindGameObjectsWithTag returns only active objects, so coins deactivated earlier are
            // not found again.
            deactivatedCoins = GameObject.FindGameObjectsWithTag("Coin");
            if (deactivatedCoins.Length > 0)
            {
                int i = 0;
                for (i = 0; i < deactivatedCoins.Length; i++)
                {
                    if (deactivatedCoins[i].GetComponent(typeof(CoinCollider)) as CoinCollider != null)
                    {
                        if (deactivateAllCoinsAtStart)
                        {
                            var theCoinCollider = deactivatedCoins[i].GetComponent(typeof(CoinCollider)) as CoinCollider;
                            theCoinCollider.isActive = false;
                        }
                        if (disableGameObjectsAtStart && justStarted) deactivatedCoins[i].gameObject.SetActiveRecursively(false);
                    }
                }
            }
        }

        // An empty group name skips activation and goes straight to the self-destroy step.
        if (coinGroupToActivate != string.Empty)
        {
            theGroup = GameObject.Find(coinGroupToActivate);
            if (theGroup != null)
            {
                theGroup.SetActiveRecursively(true);
                Transform theTransform;
                {
                    // Enumerating a Transform visits only its direct children, so coins nested
                    // deeper in the group stay inactive.
                    var _enumerator = UnityRuntimeServices.GetEnumerator(theGroup.transform);
                    while (_enumerator.MoveNext())
                    {
                        theTransform = (Transform)Boo.Lang.Runtime.RuntimeServices.Coerce(_enumerator.Current, typeof(Transform));
                        if (theTransform.gameObject.GetComponent(typeof(CoinCollider)) as CoinCollider != null)
                        {
                            var theCoinCollider = theTransform.gameObject.GetComponent(typeof(CoinCollider)) as CoinCollider;
                            UnityRuntimeServices.Update(_enumerator, theTransform);
                            theCoinCollider.isActive = true;
                        }
                    }
                }
            }
        }

        if (destroyObjectWhenDone) UnityEngine.Object.Destroy(gameObject); else UnityEngine.Object.Destroy(this);
    }
}
