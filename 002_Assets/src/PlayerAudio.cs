/*
 * Plays the player's sound effects by following the animation name that PlayerController reports.
 * Start finds the controller, the UI controller and the local AudioSource, and copies the
 * controller's animation names so the string comparisons match it. Each Update, unless a speech is
 * active, it notes a change of animation and plays one clip for jumps, landings, attacks, run
 * attacks, jump attacks and kunai throws. While running, it also plays footsteps at two points of
 * each run cycle. Every clip goes through NinjaAudioPlay, which cuts off whatever the single
 * AudioSource was playing.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerAudio : MonoBehaviour
{
    public AudioClip audioJump;
    public AudioClip audioLand;
    public AudioClip audioAttack1;
    public AudioClip audioAttack2;
    public AudioClip audioAttack3;
    public AudioClip audioMoveAttack;
    public AudioClip audioJumpAttack;
    public AudioClip audioKunai;
    public AudioClip audioWalk1;
    public AudioClip audioWalk2;
    public AudioClip audioWalk3;
    public AudioClip audioWalk4;
    public bool debug;
    private string currentAnimation;
    /// <summary>
    /// Set when the controller's animation name changes and cleared only by NinjaAudioPlay, so an
    /// animation's clip plays once per change; after a change to an animation with no clip, such as
    /// the run, it stays set until a footstep clip plays.
    /// </summary>
    private bool changeFlag;
    private int theRandomizer;
    public float defaultWalkCooldown;
    private float walkCooldown;
    private UI_Controller uiController;
    private bool audioIsPlaying;
    /// <summary>
    /// Set whenever an animation clip starts in Update and cleared again in LateUpdate of the same
    /// frame.
    /// </summary>
    private bool audioLimiter;
    private AudioSource theAudio;
    /// <summary>
    /// False while waiting for the 0.4–0.5 footstep window of the run cycle and true while waiting
    /// for the 0.8–0.9 window, so each window plays at most one step per loop.
    /// </summary>
    private bool alternateFoot;
    private PlayerController theAnimeController;
    private string animationIdle;
    private string animationRun;
    private string animationJump;
    private string animationJumpLand;
    private string animationFalling;
    private string animationAttack1;
    private string animationAttack2;
    private string animationAttack3;
    private string animationAttack4;
    private string animationAttack5;
    private string animationAttack6;
    private string animationAttack7;
    private string animationAttack8;
    private string animationAttack9;
    private string animationAttack10;
    private string animationAttack11;
    private string animationAttack12;
    private string animationAttack13;
    private string animationAttack14;
    private string animationAttack15;
    private string animationAttack16;
    private string animationAttackRun;
    private string animationAttackKunai;
    private string animationJumpAttack;
    
    /// <summary>
    /// These default names only serve until Start replaces them with the controller's names.
    /// </summary>
    public PlayerAudio() {
        defaultWalkCooldown = 0.15f;
        animationIdle = "Idle 2";
        animationRun = "Running 3";
        animationJump = "Jump Full";
        animationJumpLand = "Jump Landing";
        animationFalling = "Falling";
        animationAttack1 = "Attack 1";
        animationAttack2 = "Attack 2";
        animationAttack3 = "Attack 3";
        animationAttack4 = "Attack 4";
        animationAttack5 = "Attack 5";
        animationAttack6 = "Attack 6";
        animationAttack7 = "Attack 7";
        animationAttack8 = "Attack 8";
        animationAttack9 = "Attack 9";
        animationAttack10 = "Attack 10";
        animationAttack11 = "Attack 11";
        animationAttack12 = "Attack 12";
        animationAttack13 = "Attack 13";
        animationAttack14 = "Attack 14";
        animationAttack15 = "Attack 15";
        animationAttack16 = "Attack 16";
        animationAttackRun = "Kamikaze";
        animationAttackKunai = "Kunai";
        animationJumpAttack = "Jump Attack";
    }

    /// <summary>
    /// Needs objects named "Player" and "The UI" carrying the components fetched here, plus an
    /// AudioSource on this object.
    /// </summary>
    virtual public void Start () {
		theAnimeController = (PlayerController)GameObject.Find("Player").GetComponent(typeof(PlayerController));
		uiController = (UI_Controller)GameObject.Find ("The UI").GetComponent (typeof(UI_Controller));
		theAudio = (AudioSource)GetComponent(typeof(AudioSource));
		animationIdle = theAnimeController.animationNames.animationIdle;
		animationRun = theAnimeController.animationNames.animationRun;
		animationJump = theAnimeController.animationNames.animationJump;
		animationJumpLand = theAnimeController.animationNames.animationJumpLand;
		animationFalling = theAnimeController.animationNames.animationFalling;
		animationAttack1 = theAnimeController.animationNames.animationAttack1;
		animationAttack2 = theAnimeController.animationNames.animationAttack2;
		animationAttack3 = theAnimeController.animationNames.animationAttack3;
		animationAttack4 = theAnimeController.animationNames.animationAttack4;
		animationAttack5 = theAnimeController.animationNames.animationAttack5;
		animationAttack6 = theAnimeController.animationNames.animationAttack6;
		animationAttack7 = theAnimeController.animationNames.animationAttack7;
		animationAttack8 = theAnimeController.animationNames.animationAttack8;
		animationAttack9 = theAnimeController.animationNames.animationAttack9;
		animationAttack10 = theAnimeController.animationNames.animationAttack10;
		animationAttack11 = theAnimeController.animationNames.animationAttack11;
		animationAttack12 = theAnimeController.animationNames.animationAttack12;
		animationAttack13 = theAnimeController.animationNames.animationAttack13;
		animationAttack14 = theAnimeController.animationNames.animationAttack14;
		animationAttack15 = theAnimeController.animationNames.animationAttack15;
		animationAttack16 = theAnimeController.animationNames.animationAttack16;
		animationAttackRun = theAnimeController.animationNames.animationAttackRun;
		animationAttackKunai = theAnimeController.animationNames.animationAttackKunai;
		animationJumpAttack = theAnimeController.animationNames.animationJumpAttack;
		
		// On older devices debug tracing is forced off, and Update skips footsteps there too.
		if (ImmunityEngine.usingOlderDevice)
			debug = false;
		
	}
    
    /// <summary>
    /// A null clip leaves the current sound playing and changeFlag set; otherwise the source stops,
    /// takes the new clip and volume, and restarts, so each new clip cuts off the previous one.
    /// </summary>
    virtual public void NinjaAudioPlay (AudioClip theClip, float theVolume) {
		
        if (debug)
			print ("START NINJAAUDIOPLAY FUNCTION");
		
		if (theClip != null) {
			theAudio.audio.Stop();
			theAudio.audio.clip = theClip;
			changeFlag = false;
			theAudio.audio.clip = theClip;
			theAudio.audio.volume = theVolume;
			theAudio.audio.Play();
		}
		
		if (debug)
			print ("END NINJAAUDIOPLAY FUNCTION");

	}
    
    virtual public void Update () {
		
		// All audio logic is suspended while the UI reports an active speech; with no UI
		// controller it always runs.
		if (uiController == null || (uiController != null && !uiController.speechActive)) {
			
            // audioIsPlaying mirrors the AudioSource state each frame while no speech is active.
            if (theAudio.audio.isPlaying) {
				audioIsPlaying = true;
			}
			else {
				audioIsPlaying = false;
			}
            
            if (walkCooldown > 0)
				walkCooldown -= Time.deltaTime;

			if (theAnimeController != null && theAnimeController.animationNames.currentAnimation != null) {
				
                // Comparing with the last seen name makes a clip fire only on a transition, not on
                // every frame the animation stays active.
                if (theAnimeController.animationNames.currentAnimation != currentAnimation) {
					
                    changeFlag = true;
					currentAnimation = theAnimeController.animationNames.currentAnimation;
				
                }
            }
			
            // The branches are exclusive, so at most one clip starts here per frame.
            if (changeFlag) {
				
                if (currentAnimation == animationJump && !audioLimiter) {
					NinjaAudioPlay(audioJump, 0.8f);
					audioLimiter = true;
				}
				else if (currentAnimation == animationJumpLand && !audioLimiter) {
					NinjaAudioPlay(audioLand, 0.8f);
					audioLimiter = true;
				}
				else if (currentAnimation == animationAttack1 ||
				currentAnimation == animationAttack2 ||
				currentAnimation == animationAttack3 ||
				currentAnimation == animationAttack4 ||
				currentAnimation == animationAttack5 ||
				currentAnimation == animationAttack6 ||
				currentAnimation == animationAttack7 ||
				currentAnimation == animationAttack8 ||
				currentAnimation == animationAttack9 ||
				currentAnimation == animationAttack10 ||
				currentAnimation == animationAttack11 ||
				currentAnimation == animationAttack12 ||
				currentAnimation == animationAttack13 ||
				currentAnimation == animationAttack14 ||
				currentAnimation == animationAttack15 ||
				currentAnimation == animationAttack16) {
					
                    // The float Range includes 3.4 and the cast truncates: [1,2) gives 1, [2,3)
                    // gives 2 and [3,3.4] gives 3, so the third attack clip is picked about 17% of
                    // the time and the others about 42% each.
                    theRandomizer = (int) UnityEngine.Random.Range(1, 3.4f);
					
                    if (theRandomizer == 1 && !audioLimiter) {
						NinjaAudioPlay(audioAttack1, 1);
						audioLimiter = true;
					}
					else if (theRandomizer == 2 && !audioLimiter) {
						NinjaAudioPlay(audioAttack2, 1);
						audioLimiter = true;
					}
					else if (!audioLimiter) {
						NinjaAudioPlay(audioAttack3, 1);
						audioLimiter = true;
					}			
				}
				else if (currentAnimation == animationAttackRun && !audioLimiter) {
					NinjaAudioPlay(audioMoveAttack, 0.6f);
					audioLimiter = true;
				}
				else if (currentAnimation == animationJumpAttack && !audioLimiter) {
					NinjaAudioPlay(audioJumpAttack, 0.6f);
					audioLimiter = true;
				}
				else if (currentAnimation == animationAttackKunai && !audioLimiter) {
					NinjaAudioPlay(audioKunai, 1);
					audioLimiter = true;
				}
			}
			// Play the walk clips
			
                if (currentAnimation == animationRun && !ImmunityEngine.usingOlderDevice && !ImmunityEngine.pauseGame) {
				
                    // This is the fraction of the current run loop: a normalizedTime of 2.45 gives
                    // 0.45, which falls in the first footstep window.
                    float curNormTime = theAnimeController.references.animationTarget.animation[currentAnimation].normalizedTime - 
					Mathf.Floor(theAnimeController.references.animationTarget.animation[currentAnimation].normalizedTime);
					
                    // Player the right foot first
					if (!alternateFoot && curNormTime >= 0.4f && curNormTime <= 0.5f) {
						// Same truncation as the attack pick: 1, 2 and 3 each come up about 29% of
						// the time and 4 about 12%, with the final else handling 4.
						theRandomizer = (int) UnityEngine.Random.Range(1, 4.4f);
						alternateFoot = true;
						
                        if (theRandomizer == 1)
							NinjaAudioPlay(audioWalk1, 1);
						else if (theRandomizer == 2)
							NinjaAudioPlay(audioWalk2, 1);
						else if (theRandomizer == 3)
							NinjaAudioPlay(audioWalk3, 1);
						else
							NinjaAudioPlay(audioWalk4, 1);
					}
					// Player the left foot first
					if (alternateFoot && curNormTime >= 0.8f && curNormTime <= 0.9f) {
						// Clearing alternateFoot rearms the 0.4–0.5 window, so steps alternate
						// between the two windows; if a frame jumps over a window, the other one
						// waits for it on a later loop.
						theRandomizer = (int) UnityEngine.Random.Range(1, 4.4f);
						alternateFoot = false;
						
                        if (theRandomizer == 1)
							NinjaAudioPlay(audioWalk1, 1);
						else if (theRandomizer == 2)
							NinjaAudioPlay(audioWalk2, 1);
						else if (theRandomizer == 3)
							NinjaAudioPlay(audioWalk3, 1);
						else
							NinjaAudioPlay(audioWalk4, 1);
					}				
				}
			
		}
	}

    /// <summary>
    /// Runs after every Update, so audioLimiter never carries over into the next frame.
    /// </summary>
    virtual public void LateUpdate () {
		if (audioLimiter)
			audioLimiter = false;
	}
    virtual public void Main() {}
}
