/*
 * Applies projectile damage through distance checks instead of physics when useDistanceNotPhysics
 * is set. Start caches the Player object's components and the objects tagged Enemy and Breakable
 * at that moment. In distance mode it also removes the sphere collider and rigidbody. While
 * unpaused, Update counts down the hit delay. Once distanceUpdate has elapsed, it tests enemies,
 * the player and breakables each frame against distanceProximity. A hit transfers damage and may
 * play a sound, launch the TimeToDie prefab, and destroy the projectile or this component.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class Projectile : MonoBehaviour
{
    public float projectileDamage = 10;
    public bool hitBreakables = false;
    public bool hitEnemies = true;
    public bool hitPlayer = false;
    public bool autoKillPlayer = false;
    public bool destroyProjectileOnHit = true;
    public bool destroyComponentOnHit = false;
    public bool updatePlayerKunai = false;
    public bool causeDaze = false;
    public float dazeValue = 20.0f;
    public float pushStrength = 0.0f;
    public float pushTime = 0.0f;
    public bool useDistanceNotPhysics = false;
    public bool hasHit = false;
    public bool ignoreHitFlag = false;
    public float hitDelay = 2.0f;
    /// <summary>
    /// Seconds left before another hit may land; once it reaches zero, Update clears hasHit.
    /// </summary>
    private float hitDelayCounter;
    public float distanceProximity = 3.0f;
    public bool increaseProximityOnLegacyDevices = false;
    /// <summary>
    /// Initial delay before distance checks start; it is never reset, so after it reaches zero the
    /// checks run every frame.
    /// </summary>
    public float distanceUpdate = 0.25f;
    public float distanceCounter = 1.0f;
    public string customSoundPath = string.Empty;
    private GameObject[] breakables;
    private DamageReciever theDamageReciever;
    private DamageReciever thePlayer;
    private Kunai playerKunai;
    private PlayerController thePlayerController;
    private Transform thePlayerTransform;
    private GameObject[] enemies;
    private TimeToDie timeToDie;
    public virtual void Start()
    {
        if (GetComponent(typeof(TimeToDie)) as TimeToDie != null) timeToDie = GetComponent(typeof(TimeToDie)) as TimeToDie;
        playerKunai = GameObject.Find("Player").GetComponent(typeof(Kunai)) as Kunai;
        thePlayerController = GameObject.Find("Player").GetComponent(typeof(PlayerController)) as PlayerController;
        thePlayer = GameObject.Find("Player").GetComponent(typeof(DamageReciever)) as DamageReciever;
        thePlayerTransform = GameObject.Find("Player").GetComponent(typeof(Transform)) as Transform;
        // Targets are gathered once here, so enemies or breakables spawned later are never hit.
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        breakables = GameObject.FindGameObjectsWithTag("Breakable");
        // With the default 3.0 this widens the reach to 4.5 units.
        if (ImmunityEngine.usingOlderDevice && increaseProximityOnLegacyDevices) distanceProximity *= 1.5f;
        if (useDistanceNotPhysics)
        {
            if (GetComponent(typeof(SphereCollider)) as SphereCollider != null)
            {
                var theCollider = GetComponent(typeof(SphereCollider)) as SphereCollider;
                // Removing the collider and rigidbody takes this object out of physics simulation
                // and collisions in distance mode.
                UnityEngine.Object.Destroy(theCollider);
            }
            if (GetComponent(typeof(Rigidbody)) as Rigidbody != null)
            {
                var theRigidbody = GetComponent(typeof(Rigidbody)) as Rigidbody;
                UnityEngine.Object.Destroy(theRigidbody);
            }
        }
    }

    public virtual void Update()
    {
        if (!ImmunityEngine.pauseGame)
        {
            if (hitDelayCounter > 0) hitDelayCounter -= Time.deltaTime; else hasHit = false;
            // The hasHit check here blocks the distance checks until the hit delay runs out.
            if (useDistanceNotPhysics && !hasHit)
            {
                if (distanceUpdate > 0) distanceUpdate -= Time.deltaTime;
                else
                {
                    if (hitEnemies)
                    {
                        int i = 0;
                        for (i = 0; i < enemies.Length; i++)
                        {
                            if (enemies[i] != null && enemies[i].GetComponent(typeof(DamageReciever)) as DamageReciever != null)
                            {
                                theDamageReciever = enemies[i].GetComponent(typeof(DamageReciever)) as DamageReciever;
                                // Reach is distanceProximity plus the target's HitBufferDistance;
                                // for example 3 + 1.5 means a hit only inside 4.5 units.
                                if (Vector3.Distance(enemies[i].transform.position, transform.position) >= distanceProximity + theDamageReciever.HitBufferDistance) continue;
                                // Checked inside the loop: after one hit sets the counter, later
                                // enemies in this scan are skipped. With ignoreHitFlag the counter
                                // stays at zero, so several enemies can be hit at once.
                                if (hitDelayCounter > 0) continue;
                                theDamageReciever.transferDamage(projectileDamage, transform, true, pushStrength, pushTime);
                                if (!ignoreHitFlag)
                                {
                                    hasHit = true;
                                    hitDelayCounter = hitDelay;
                                }
                                if (customSoundPath != string.Empty) GlobalAudioSFX.LoadAndPlaySound(customSoundPath, 1, 1);
                                if (timeToDie != null) timeToDie.LaunchPrefab();
                                // Destroy is deferred to the end of the frame, so the rest of this
                                // Update, including the player and breakable checks, still runs.
                                if (destroyProjectileOnHit) UnityEngine.Object.Destroy(gameObject);
                                if (destroyComponentOnHit) UnityEngine.Object.Destroy(this);
                            }
                        }
                    }
                    // Unlike enemies and breakables, the player's reach does not add
                    // HitBufferDistance.
                    if (hitPlayer && thePlayer != null && thePlayerTransform != null
                        && Vector3.Distance(thePlayerTransform.position, transform.position) < distanceProximity
                        && hitDelayCounter <= 0)
                    {
                        thePlayer.transferDamage(projectileDamage, transform, true, pushStrength, pushTime);
                        if (autoKillPlayer && !hasHit)
                        {
                            // Forces the death state directly: zero health, the dead flag, the
                            // death animation played once at normal speed, the death line and the
                            // hit sound.
                            thePlayerController.playerStats.health = 0;
                            thePlayerController.flags.isDead = true;
                            thePlayerController.references.animationTarget[thePlayerController.animationNames.animationDeath].speed = 1f;
                            thePlayerController.references.animationTarget[thePlayerController.animationNames.animationDeath].wrapMode = WrapMode.Once;
                            thePlayerController.references.animationTarget.CrossFade(thePlayerController.animationNames.animationDeath);
                            thePlayerController.references.theNinjaSpeech.NinjaDie();
                            GlobalAudioSFX.HitPlay();
                        }
                        if (!ignoreHitFlag)
                        {
                            hasHit = true;
                            hitDelayCounter = hitDelay;
                        }
                        if (customSoundPath != string.Empty) GlobalAudioSFX.LoadAndPlaySound(customSoundPath, 1, 1);
                        if (causeDaze) thePlayerController.dazePlayer(dazeValue);
                        if (timeToDie != null) timeToDie.LaunchPrefab();
                        if (destroyProjectileOnHit) UnityEngine.Object.Destroy(gameObject);
                        if (destroyComponentOnHit) UnityEngine.Object.Destroy(this);
                    }

                    // Breakables are checked without looking at hitDelayCounter and without a
                    // facing requirement.
                    if (hitBreakables) AttackBreakables(projectileDamage, 1, false);
                    if (ignoreHitFlag) hasHit = false;
                }
            }
        }
    }

    /// <summary>
    /// Damages each cached breakable within distanceProximity plus its HitBufferDistance. With
    /// mustBeFacing set, a breakable must also pass the forward dot-product test. Damage is sent
    /// with the third argument false, unlike the enemy and player hits.
    /// </summary>
    public virtual void AttackBreakables(float theDamage, int theMode, bool mustBeFacing)
    {
        if (breakables.Length > 0)
        {
            Transform theBreakable;
            DamageReciever theDamageReciever;
            float theBufferSpace;
            bool hitTarget;
            int i = 0;
            for (i = 0; i < breakables.Length; i++)
            {
                if (breakables[i] != null && breakables[i].GetComponent(typeof(DamageReciever)) as DamageReciever != null)
                {
                    theBreakable = breakables[i].transform;
                    theDamageReciever = breakables[i].GetComponent(typeof(DamageReciever)) as DamageReciever;
                    theBufferSpace = theDamageReciever.HitBufferDistance;
                    hitTarget = false;
                    // The offset is not normalized, so the score grows with distance: a target 2
                    // units straight ahead scores 2, while one 0.4 units ahead scores 0.4 and
                    // fails.
                    if (Vector3.Dot(transform.TransformDirection(Vector3.forward), theBreakable.position - transform.position) >= 0.5f) hitTarget = true;
                    if (Vector3.Distance(transform.position, theBreakable.position) >= distanceProximity + theBufferSpace) continue;
                    // Skips only when mustBeFacing is set and the facing test failed.
                    if (mustBeFacing && (!(mustBeFacing && hitTarget))) continue;
                    theDamageReciever.transferDamage(theDamage, transform, false, pushStrength, pushTime);
                    if (!ignoreHitFlag)
                    {
                        hasHit = true;
                        hitDelayCounter = hitDelay;
                    }
                    if (customSoundPath != string.Empty) GlobalAudioSFX.LoadAndPlaySound(customSoundPath, 1, 1);
                    if (timeToDie != null) timeToDie.LaunchPrefab();
                    if (destroyProjectileOnHit) UnityEngine.Object.Destroy(gameObject);
                    if (destroyComponentOnHit) UnityEngine.Object.Destroy(this);
                }
            }
        }
    }
}
