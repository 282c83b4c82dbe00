/*
 * Makes a character react when tapped or clicked while ScreenController.currentScreen is 0.
 * LateUpdate raycasts a new touch or mouse press, and if it lands on this object outside an
 * optional GUITexture, calls PlayerInteract. PlayerInteract plays a hit animation and sound for
 * the first three touches and a talk animation with a loaded taunt clip from the fourth. Update
 * finds the animation with the most weight, returns to idle when a hit ends or the taunt audio
 * stops, and turns the parent toward or away from the camera. Input counts only while idle
 * dominates and no reaction is running.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(AudioSource))]
public class TouchNinjaGuy : MonoBehaviour
{
    public bool debug;

    public bool isActive;

    public GUITexture ignoreIfThisGUIwasTouched;

    private Animation anim;

    private Transform theMesh;

    private AudioSource theSource;

    public AudioClip[] hitSounds;

    /// <summary>
    /// Resources paths of taunt clips, loaded on demand by LoadAndPlayTheSound.
    /// </summary>
    public string[] ninjaTaunts;

    /// <summary>
    /// Set during a talk reaction; Update then turns the parent up toward a yaw of 334 degrees, and
    /// back down toward 300 once it is cleared.
    /// </summary>
    private bool lookAtCamera;

    private Transform theParent;

    private RaycastHit hit;

    private Ray ray;

    private AnimationState animState;

    /// <summary>
    /// Name of the state with the highest weight, refreshed by GetCurrentAnimation each active
    /// Update; input is accepted only while it equals animationIdle.
    /// </summary>
    private string currentAnimation;

    /// <summary>
    /// True from a reaction's start until Update crossfades back to idle.
    /// </summary>
    private bool isInteracting;

    /// <summary>
    /// Reactions since the last taunt; the fourth and later touches taunt, and a finished taunt
    /// resets it to 0.
    /// </summary>
    private int howManyTouches;

    private int randomInt;

    public string animationIdle;

    public string animationHit1;

    public string animationHit2;

    public string animationTalk;

    public string animationTalk2;

    public TouchNinjaGuy()
    {
        // These names must match states on the Animation component, since anim[name] is indexed
        // with them.
        debug = true;
        isActive = true;
        animationIdle = "Idle 01";
        animationHit1 = "Hit 1";
        animationHit2 = "Hit 2";
        animationTalk = "Talking";
        animationTalk2 = "Talking 2";
    }

    public virtual void Start()
    {
        theMesh = transform;
        anim = (Animation)GetComponent(typeof(Animation));
        theSource = (AudioSource)GetComponent(typeof(AudioSource));
        theParent = gameObject.transform.parent;
    }

    public virtual void LateUpdate()
    {
        if (!ImmunityEngine.pauseGame)
        {
            if (isActive)
            {
                // If a touch and a mouse press both fire in one frame, isInteracting set by the
                // first PlayerInteract blocks the second.
                if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    if (!isInteracting && currentAnimation == animationIdle)
                    {
                        ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
                        Debug.DrawLine(ray.origin, ray.direction * 10);
                        if (Physics.Raycast(ray.origin, ray.direction * 10, out hit) && hit.transform == theMesh)
                        {
                            // A hit on the character is dropped when the touch point also falls on
                            // ignoreIfThisGUIwasTouched.
                            if (ignoreIfThisGUIwasTouched != null && ignoreIfThisGUIwasTouched.HitTest(Input.touches[0].position))
                            {
                                if (debug)
                                    print("We touched the GUITexture, don't hit the Ninja!");
                            }
                            else
                            {
                                if (debug)
                                    print("We Touched The Player");
                                PlayerInteract();
                            }
                        }
                    }
                }
                if (!isInteracting && currentAnimation == animationIdle && Input.GetMouseButtonDown(0))
                {
                    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    Debug.DrawLine(ray.origin, ray.direction * 10);
                    if (Physics.Raycast(ray.origin, ray.direction * 10, out hit) && hit.transform == theMesh)
                    {
                        if (ignoreIfThisGUIwasTouched != null && ignoreIfThisGUIwasTouched.HitTest(Input.mousePosition))
                        {
                            if (debug)
                                print("We touched the GUITexture, don't hit the Ninja!");
                        }
                        else
                        {
                            if (debug)
                                print("We Touched The Player");
                            PlayerInteract();
                        }
                    }
                }
            }
        }
    }

    public virtual void PlayerInteract()
    {
        howManyTouches++;
        isInteracting = true;
        // Range over floats gives 0 to 1.4, which the cast truncates to 0 or 1. A roll of 1.0 or
        // more is needed for 1, so about 0.4 of 1.4 (roughly 29%) of calls pick Hit 1 or Talk, and
        // the rest pick Hit 2 or Talk 2.
        int choice = (int)UnityEngine.Random.Range(0f, 1.4f);
        // Example: touches 1 to 3 give hit reactions; the fourth finds howManyTouches at 4 and
        // taunts.
        if (howManyTouches < 4)
        {
            if (choice == 1)
            {
                if (debug)
                    print("Play Anime: Hit 1");
                // ClampForever holds the last frame and keeps the state active, so Update can see
                // normalizedTime reach 1.
                anim[animationHit1].wrapMode = WrapMode.ClampForever;
                anim.Rewind(animationHit1);
                anim.Play(animationHit1, PlayMode.StopAll);
                anim[animationHit1].speed = 0.75f;
                GlobalAudioSFX.HitPlay();
                // Integer Range excludes the upper bound, so the index stays inside hitSounds; an
                // empty array throws here.
                randomInt = UnityEngine.Random.Range(0, hitSounds.Length);
                PlayTheSound(hitSounds[randomInt], 0.7f, 1.2f);
            }
            else
            {
                if (debug)
                    print("Play Anime: Hit 2");
                anim[animationHit2].wrapMode = WrapMode.ClampForever;
                anim.Play(animationHit2, PlayMode.StopAll);
                anim[animationHit2].speed = 0.75f;
                GlobalAudioSFX.HitPlay();
                randomInt = UnityEngine.Random.Range(0, hitSounds.Length);
                PlayTheSound(hitSounds[randomInt], 0.7f, 1.2f);
            }
        }
        else
        {
            if (choice == 1)
            {
                if (debug)
                    print("Play Anime: Talk");
                // Talk loops, so Update ends it when the taunt audio stops rather than from
                // normalizedTime.
                anim[animationTalk].wrapMode = WrapMode.Loop;
                anim.Play(animationTalk, PlayMode.StopAll);
                anim[animationTalk].speed = 0.3f;
                lookAtCamera = true;
                GlobalAudioSFX.HitPlay();
                randomInt = UnityEngine.Random.Range(0, ninjaTaunts.Length);
                LoadAndPlayTheSound(ninjaTaunts[randomInt], 1f, 1.2f);
            }
            else
            {
                if (debug)
                    print("Play Anime: Talk2");
                anim[animationTalk2].wrapMode = WrapMode.Loop;
                anim.Rewind(animationTalk2);
                anim.Play(animationTalk2, PlayMode.StopAll);
                anim[animationTalk2].speed = 0.3f;
                lookAtCamera = true;
                GlobalAudioSFX.HitPlay();
                randomInt = UnityEngine.Random.Range(0, ninjaTaunts.Length);
                LoadAndPlayTheSound(ninjaTaunts[randomInt], 1f, 1.2f);
            }
        }
    }

    public virtual void PlayTheSound(AudioClip theClip, float theVolume, float thePitch)
    {
        if (theClip != null)
        {
            // The old clip is detached before UnloadUnusedAssets, so the source no longer
            // references a previously loaded taunt when unused assets are unloaded.
            theSource.Stop();
            theSource.clip = null;
            Resources.UnloadUnusedAssets();
            theSource.clip = theClip;
            theSource.volume = theVolume;
            theSource.pitch = thePitch;
            theSource.Play();
        }
    }

    public virtual void LoadAndPlayTheSound(string theClip, float theVolume, float thePitch)
    {
        if (theClip != null)
        {
            theSource.Stop();
            // Resources.Load returns null when no asset exists at the path, leaving the source
            // with no clip.
            theSource.clip = (AudioClip)Resources.Load(theClip);
            theSource.volume = theVolume;
            theSource.pitch = thePitch;
            theSource.Play();
        }
    }

    public virtual void GetCurrentAnimation()
    {
        // Keeps the state with the largest weight above 0; if no state has positive weight,
        // animState stays as set by an earlier call.
        float maxWeight = 0;
        foreach (AnimationState animationState in anim)
        {
            if (animationState.weight > maxWeight)
            {
                maxWeight = animationState.weight;
                animState = animationState;
            }
        }
        currentAnimation = animState.name;
    }

    public virtual void Update()
    {
        // Active only on screen 0; on any other screen the else branch forces idle and resets the
        // reaction state.
        if (ScreenController.currentScreen == 0)
            isActive = true;
        else
            isActive = false;
        if (isActive && !ImmunityEngine.pauseGame)
        {
            if (lookAtCamera)
            {
                // Turns at 100 degrees per second: at 60 fps each frame adds about 1.67 degrees,
                // so 300 to 334 takes about 0.34 s. The check runs before each step, so the last
                // step can pass the limit.
                if (theParent.eulerAngles.y < 334)
                {
                    Vector3 angles = theParent.eulerAngles;
                    angles.y = theParent.eulerAngles.y + Time.deltaTime * 100;
                    theParent.eulerAngles = angles;
                }
            }
            if (!lookAtCamera)
            {
                if (theParent.eulerAngles.y > 300)
                {
                    Vector3 angles = theParent.eulerAngles;
                    angles.y = theParent.eulerAngles.y - Time.deltaTime * 100;
                    theParent.eulerAngles = angles;
                }
            }
            GetCurrentAnimation();
            if (isInteracting)
            {
                // Either hit state reaching normalizedTime 1 ends the reaction.
                if (anim[animationHit1].normalizedTime >= 1f || anim[animationHit2].normalizedTime >= 1f)
                {
                    if (debug)
                        print("Play Anime: Idle");
                    anim[animationIdle].wrapMode = WrapMode.Loop;
                    anim.CrossFade(animationIdle);
                    anim[animationIdle].speed = 1;
                    isInteracting = false;
                }
            }
            // A taunt ends when the audio source stops. This clears lookAtCamera so the parent
            // turns back, and resets howManyTouches to 0.
            if (isInteracting && !theSource.isPlaying)
            {
                if (currentAnimation == animationTalk || currentAnimation == animationTalk2)
                {
                    if (debug)
                        print("Play Anime: Idle");
                    anim[animationIdle].wrapMode = WrapMode.Loop;
                    anim.CrossFade(animationIdle);
                    anim[animationIdle].speed = 1;
                    isInteracting = false;
                    lookAtCamera = false;
                    howManyTouches = 0;
                }
            }
        }
        else
        {
            // currentAnimation is set to idle here, so this reset runs once after leaving screen 0
            // rather than every frame; GetCurrentAnimation only refreshes it again once the
            // character is active on screen 0.
            if (currentAnimation != animationIdle)
            {
                if (debug)
                    print("Play Anime: Idle");
                anim[animationIdle].wrapMode = WrapMode.Loop;
                anim.CrossFade(animationIdle);
                anim[animationIdle].speed = 1;
                currentAnimation = animationIdle;
                isInteracting = false;
                lookAtCamera = false;
                howManyTouches = 0;
            }
            if (!lookAtCamera)
            {
                if (theParent.eulerAngles.y > 300)
                {
                    Vector3 angles = theParent.eulerAngles;
                    angles.y = theParent.eulerAngles.y - Time.deltaTime * 100;
                    theParent.eulerAngles = angles;
                }
            }
        }
    }
}
