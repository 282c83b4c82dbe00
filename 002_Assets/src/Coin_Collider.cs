/*
 * Lets a coin be collected when the object named Player comes close. While isActive is set, it
 * measures the distance every quarter second. Within 20 units it starts a time-to-live countdown.
 * Within 4 units it plays the coin sound, adds one coin to the player's stats, spawns the destroy
 * effect unless the device is older, and removes itself. If the countdown runs out first, the coin
 * spawns the effect and is destroyed without being collected.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CoinCollider : MonoBehaviour
{
    private PlayerController thePlayerController;
    private GameObject thePlayer;
    public bool isActive = false;
    public bool triggerTimeToLive = false;
    public float timeToLive = 10.0f;
    public AudioClip coinSound = null;
    public GameObject DestroyPrefab = null;
    public Renderer glowRenderer = null;
    private float theDistance = 1000.0f;
    /// <summary>
    /// Quarter-second throttle for the distance check, so the distance is not measured every frame.
    /// </summary>
    private float countDown = 0.25f;
    public virtual void Start()
    {
        thePlayerController = GameObject.Find("Player").GetComponent(typeof(PlayerController)) as PlayerController;
        thePlayer = GameObject.Find("Player");
    }

    public virtual void Update()
    {
        if (countDown > 0 && (!ImmunityEngine.pauseGame)) countDown -= Time.deltaTime;
        else if (countDown <= 0 && isActive)
        {
            countDown = 0.25f;
            theDistance = Vector3.Distance(transform.position, thePlayer.transform.position);
            if (theDistance < 20.0f) triggerTimeToLive = true;
            if (theDistance < 4.0f)
            {
                GlobalAudioSFX.playSound(coinSound, 1);
                thePlayerController.playerStats.coins = thePlayerController.playerStats.coins + 1;
                if (!ImmunityEngine.usingOlderDevice)
                {
                    var theDestroyPrefab =
                        (GameObject) UnityEngine.Object.Instantiate(DestroyPrefab, transform.position, transform.rotation);
                }
                UnityEngine.Object.Destroy(gameObject);
            }
        }

        // The countdown stops while paused, but expiry is still acted on once timeToLive is at or
        // below zero.
        if (triggerTimeToLive && timeToLive > 0 && (!ImmunityEngine.pauseGame)) timeToLive -= Time.deltaTime;
        else if (triggerTimeToLive && timeToLive <= 0)
        {
            var theDestroyPrefab =
                (GameObject) UnityEngine.Object.Instantiate(DestroyPrefab, transform.position, transform.rotation);
            // Destroys the per-renderer material copy that reading .material creates, which would
            // otherwise outlive the coin.
            if (glowRenderer != null) UnityEngine.Object.Destroy(glowRenderer.material);
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
