using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class AI_Controller_Follow_Scared
{
	public bool canGetScared;
	public Transform scarePoint;
	/// <summary>
	/// Seconds between re-aims at scarePoint; updateCounter holds the running countdown.
	/// </summary>
	public float update;
	public float updateCounter;
} //end of Scared

[System.Serializable]
public class AI_Controller_Follow_UI
{
	public UI_Bar_Choice use;
	public barMode style;
	public string title = "Actor Name";
	public bool linkHealth = true;
} //end of UI

[System.Serializable]
public class AI_Controller_Follow_End
{
	public DS_ObjectCreation[] createTheseObjectsOnDestroy;
} //end of Follow Actions


[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(DamageReciever))]
[System.Serializable]
public class AI_Controller_Follow : MonoBehaviour 
{
	//define
	public string followThisObject = "Player";
	private Transform follow;
	public string state = "Follow";
	public AI_Controller_Follow_References references;
	public AI_Controller_Follow_Stats stats;
	public AI_Controller_Follow_Animation animations;
	public AI_Controller_Follow_Movement movement;
	public AI_Controller_Follow_Proximity proximity;
	public AI_Controller_Follow_Scared scared;
	public AI_Controller_Simple_EnemyAudio audioSetup;
	public AI_Controller_Follow_UI UI;
	public AI_Controller_Follow_End end;
	public bool debug = false;
	
	//start
	public virtual void Start()
	{
		//find objects
		if(followThisObject != string.Empty && GameObject.Find(followThisObject) != null)
			follow = (Transform)GameObject.Find(followThisObject).GetComponent(typeof(Transform));
			
		// Without an object named "The UI" the controller stays unset and UI_Link never runs.
		if(GameObject.Find("The UI") != null)
			references.theExtraUIController = (Extra_UI_Controller)GameObject.Find("The UI").GetComponent(typeof(Extra_UI_Controller));
		
		//other
		movement.grounded = true;
		// Other rigidbodies and controllers do not collide with this controller.
		references.theController.detectCollisions = false;
		setupShaders(false);
	} //end of Start
	
	//update
	public virtual void Update()
	{
		// The animation scan is skipped whenever ImmunityEngine.count is a multiple of 3. The
		// highest-weight state wins and ties keep the first. If no state has weight above zero,
		// animState keeps its previous value.
		if(ImmunityEngine.count % 3 != 0 && references.theAnimation != null)
		{
			//record the active animation
			animations.largestWeight = 0;
			
			foreach(AnimationState animationState in references.theAnimation) 
			{
				if(animationState != null) //make sure the animation actually exists
				{
					if(animationState.weight > animations.largestWeight)
					{
						animations.largestWeight = animationState.weight;
						animations.animState = animationState;
					}
				}
			} //end of foreach
			
			if(animations.animState != null && animations.animState.name != null)
			{
				animations.currentAnimation = animations.animState.name;
			}
		}
		
	//step 0: countdowns
		if(audioSetup.delay > 0)
			audioSetup.delay -= Time.deltaTime;
		
	//step 1: ai check
		if(stats.health <= 0) //character is dead
		{
			// The order of these checks sets priority: dead, then hit, then scared, then follow.
			// Scared holds for as long as scarePoint is set.
			state = "Dead";
			stats.isDead = true;
			references.theFollowCamera.enabled = false;
			Dead_AI();
		}
		else if(stats.isHit) //if hit mode
		{
			state = "Hit";
			Hit_AI();
		}
		//scared
		else if(scared.canGetScared == true && scared.scarePoint != null)
		{
			state = "Scared";
			references.theFollowCamera.enabled = true;
			Scared_AI();
		}
		else //else normal mode
		{
			state = "Follow";
			references.theFollowCamera.enabled = false;
			Follow_AI();
		}
		
		if(references.theExtraUIController != null)
		{
			if(UI.use != UI_Bar_Choice.NONE)
				UI_Link();
		}
		
	}//end of update
	
	//ai0: Dead
	public virtual void Dead_AI()
	{
		// Dead_AI runs every frame while health is zero or below. The currentAnimation check keeps
		// a death clip from being re-picked each frame. deathEndFlag makes FinalFunction run once,
		// even when no death clips are set.
		if((animations.death).Length > 0) //check if this state can even exist
		{
			//step 2: check animations
			bool stop = false;
			
			foreach(AI_Controller_Follow_Animation_Setup a in animations.death)
			{
				if(animations.currentAnimation == a.name)
					stop = true;
			}
			
			//if not playing one already
			if(stop == false)
			{
				//randomly select animation, play
				AI_Controller_Follow_Animation_Setup anime = AnimationRandomizer(animations.death);
				animations.currentAnimation = anime.name;
				references.theAnimation.CrossFade(anime.name);
				references.theAnimation.wrapMode = WrapMode.ClampForever;
				references.theAnimation[anime.name].speed = anime.speed;
				if(debug == true)
					print(gameObject.name + ": (AI_CONTROLLER_FOLLOW) Playing animation " + anime.name);
				
				//end
				if(stats.deathEndFlag == false)
				{
					stats.deathEndFlag = true;
					FinalFunction();
				}
				
			} //end of animation play check
		} //end of can even be here check
		else if(stats.deathEndFlag == false)
		{
			stats.deathEndFlag = true;
			FinalFunction();
		}
	} //end of Dead 
	
	//ai1: Hit
	public virtual void Hit_AI()
	{
		if((animations.hit).Length > 0) //check if this state can even exist
		{
			//step 2: check animations
			foreach(AI_Controller_Follow_Animation_Setup anime in animations.hit)
			{
				if(animations.currentAnimation == anime.name)
				{//if same animation found
					// The hit state ends only once the clip matching currentAnimation reaches its
					// end.
					if(references.theAnimation[anime.name].normalizedTime >= 1) //if animation is at the end, reset
					{
						stats.isHit = false;
						references.theAnimation.CrossFade(anime.name);
						references.theAnimation.wrapMode = WrapMode.Loop;
						references.theAnimation[anime.name].speed = anime.speed;
					}
				} //end of same animation found
			} //end of foreach
		}

	} //end of Hit
	
	//ai2: Follow
	public virtual void Follow_AI()
	{
		//regeneration
		if(stats.regenerationCounter > 0)
			stats.regenerationCounter -= Time.deltaTime;
		else
		{
			// Regeneration adds regenerationPerSecond once per second, capped at maxHealth. With
			// the counter at 0, the first Follow frame adds at once.
			stats.health += stats.regenerationPerSecond;
			stats.regenerationCounter = 1;
				if(stats.health > stats.maxHealth)
					stats.health = stats.maxHealth;
		}
		
		//reset if in the air
		if(references.theController.isGrounded)
			movement.grounded = true;
		else
		{
			movement.grounded = false;
			// A zero-vector SimpleMove still applies gravity, pulling the actor down while
			// airborne.
			references.theController.SimpleMove(transform.TransformDirection(new Vector3(0,0,0)));
		}
			
	//step 1: update
		if(!(movement.updateCounter > 0))
		{
			//reset counter
			movement.updateCounter = movement.update;
			
			//look at the follow object
			transform.LookAt(follow);
			
			//bounce
			if(movement.bounce == true)
			{
				// This scales the raw quaternion y component, not an Euler angle. A y of 0.6
				// becomes a value between -0.15 and -0.6.
				float theY = transform.rotation.y * -1 * UnityEngine.Random.Range(.25f, 1);
				Quaternion newRotation = transform.rotation;
				newRotation.y = theY;
				transform.rotation = newRotation;
			}
				
			//negated
			int theX = 0;
				// Zeroing the quaternion x here and z below leaves only y and w. After LookAt
				// toward a higher or lower target, the actor turns about the vertical axis only.
				Quaternion closeWeirdNewRotation = transform.rotation;
				closeWeirdNewRotation.x = theX;
				transform.rotation = closeWeirdNewRotation;
				
			int theZ = 0;
				Quaternion farWeirdNewRotation = transform.rotation;
				farWeirdNewRotation.z = theZ;
				transform.rotation = farWeirdNewRotation;	
			
		} //end of delay timer
		else
			movement.updateCounter -= Time.deltaTime; //countdown, no peeking
		
	//step 2: update distance
		//add proximity to player
		if(follow != null)
			proximity.distance = Vector3.Distance(transform.position, follow.position);
		// If follow was never found, distance keeps its previous value.
		if(proximity.distance <= proximity.margin)
			proximity.inProximity = true;
		else
			proximity.inProximity = false;
		
		
		// SimpleMove takes a speed in units per second, so movement.speed is not scaled by
		// deltaTime here.
		if(proximity.inProximity == false && references.theController != null && movement.grounded == true)
		{
			//move forward
			//(walk/run depends on movement.speed)
			references.theController.SimpleMove(transform.TransformDirection(Vector3.forward) * movement.speed);
			
			if(animations.currentAnimation != animations.walk.name)
			{
				references.theAnimation.CrossFade(animations.walk.name);
				references.theAnimation.wrapMode = WrapMode.Loop;
				references.theAnimation[animations.walk.name].speed = animations.walk.speed;
			} //end of can play walk animation
		}
		else
		{
			//idle
			if(animations.currentAnimation != animations.idle.name)
			{
				references.theAnimation.CrossFade(animations.idle.name);
				references.theAnimation.wrapMode = WrapMode.Loop;
				references.theAnimation[animations.idle.name].speed = animations.idle.speed;
			} //end of can play idle animation
		}
		
	}//end of Follow
	
	/// <summary>
	/// Scared mirrors Follow but walks toward scarePoint. Its turn timer counts down only while
	/// walking, and its bounce has no random factor.
	/// </summary>
	public virtual void Scared_AI()
	{
		//reset if in the air
		if(references.theController.isGrounded)
			movement.grounded = true;
		else
		{
			movement.grounded = false;
			references.theController.SimpleMove(transform.TransformDirection(new Vector3(0,0,0)));
		}
		
		//proximity update
		proximity.distance = Vector3.Distance(transform.position, scared.scarePoint.position);
		if(proximity.distance <= proximity.margin)
			proximity.inProximity = true;
		else
			proximity.inProximity = false;
		
		if(proximity.inProximity == false && references.theController != null && movement.grounded == true)
		{
			//move forward
			references.theController.SimpleMove(transform.TransformDirection(Vector3.forward) * movement.speed);
			
			//play animation
			if(animations.currentAnimation != animations.walk.name)
			{
				references.theAnimation.CrossFade(animations.walk.name);
				references.theAnimation.wrapMode = WrapMode.Loop;
				references.theAnimation[animations.walk.name].speed = animations.walk.speed;
			} //end of can play walk animation
			
			
			//update direction
			if(!(scared.updateCounter > 0))
			{
				//reset counter
				scared.updateCounter = scared.update;
				
				//look at the scare point
				transform.LookAt(scared.scarePoint);
				
				//bounce
				if(movement.bounce == true)
				{
					float theY = transform.rotation.y * -1;
					Quaternion newRotation = transform.rotation;
					newRotation.y = theY;
					transform.rotation = newRotation;
				}
					
				//negated
				int theX = 0;
					Quaternion closeWeirdNewRotation = transform.rotation;
					closeWeirdNewRotation.x = theX;
					transform.rotation = closeWeirdNewRotation;
					
				int theZ = 0;
					Quaternion farWeirdNewRotation = transform.rotation;
					farWeirdNewRotation.z = theZ;
					transform.rotation = farWeirdNewRotation;
				
			} //end of delay timer
			else
				scared.updateCounter -= Time.deltaTime; //countdown, no peeking
			
		}
		else
		{
			//scared idle
			if((animations.scared).Length > 0) //check if this state can even exist
			{
				//check animations
				bool stop = false;
				
				foreach(AI_Controller_Follow_Animation_Setup a in animations.scared)
				{
					if(animations.currentAnimation == a.name)
					{
						stop = true;
						
						if(debug == true)
							print(gameObject.name + ": (AI_CONTROLLER_FOLLOW) Scared animation " + a.name + " is playing");
					}
				}
				
				//if not playing one already
				if(stop == false)
				{
					//randomly select animation, play
					AI_Controller_Follow_Animation_Setup anime = AnimationRandomizer(animations.scared);
					animations.currentAnimation = anime.name;
					references.theAnimation.CrossFade(anime.name);
					references.theAnimation.wrapMode = WrapMode.Loop;
					references.theAnimation[anime.name].speed = anime.speed;
					if(debug == true)
					print(gameObject.name + ": (AI_CONTROLLER_FOLLOW) Playing animation " + anime.name);
				}
			} //end of can even be here check
		
		}//end of if in proximity else
		
	}//end of Scared
		
	//bounce
	public virtual System.Collections.IEnumerator OnControllerColliderHit(ControllerColliderHit hit)
	{
		// Unity runs an IEnumerator message as a coroutine. Layers 11 and 16 never start a bounce.
		// No new bounce starts until TurnOffBounce clears the flag one second later.
		if(movement.bounce == false && !(movement.bounceCounter > 0) && hit.gameObject.layer != 11 && hit.gameObject.layer != 16)
		{
			movement.bounce = true;
			movement.bounceCounter = 2;
			if(debug == true)
				print(gameObject.name + " - has collided an object called: " + hit.gameObject.name);
			
			yield return StartCoroutine(TurnOffBounce());
		}
		
	}//end of bounce
	
	public virtual System.Collections.IEnumerator TurnOffBounce()
	{
		yield return new WaitForSeconds(1);
		movement.bounce = false;
		movement.bounceCounter = 0;

	}//end of bounce
	
	//damage melee
	public virtual void InflictDamage(float theDamage)
	{
		// Damage is ignored while a hit clip plays or once dead. With no hit clips, isHit is
		// cleared at once, so the next damage lands.
		if(stats.isHit == false && !(stats.health <= 0))
		{
			stats.health -= theDamage;
			GlobalAudioSFX.HitPlay();
			stats.isHit = true;
			
			//do an animation
			AI_Controller_Follow_Animation_Setup anime = AnimationRandomizer(animations.hit);
			if(anime != null)
			{
				animations.currentAnimation = anime.name;
				references.theAnimation.Play(anime.name);
				references.theAnimation.wrapMode = WrapMode.ClampForever;
				references.theAnimation[anime.name].speed = anime.speed;
			}
			else
				stats.isHit = false;
			
			//play hit sound
			if(audioSetup.isActive == true && !(audioSetup.delay > 0))
				PlayAISound(audioSetup.gettingHit);

		}
	}
	
	//anime
	public virtual AI_Controller_Follow_Animation_Setup AnimationRandomizer(AI_Controller_Follow_Animation_Setup[] anime)
	{
		if(anime != null && (anime).Length > 0)
		{
			// The int overload excludes the upper bound, so the index runs from 0 to Length-1.
			int randomSelect = UnityEngine.Random.Range(0, (anime).Length);
			AI_Controller_Follow_Animation_Setup randomSelectedAnimation = anime[randomSelect];
			
			if(debug == true)
				print(gameObject.name + ": (AI_Controller_Follow/AnimationRandomizer) - Selected: " + randomSelectedAnimation.name);
			
			return randomSelectedAnimation;
		}
		else
		{
			print(gameObject.name + ": (AI_Controller_Follow/AnimationRandomizer) - cannot select animation because there are none set.");
			// Callers must handle null. Dead_AI only calls with a non-empty array, and
			// InflictDamage checks for it.
			return null;
		}
		
	}
	
	//UI
	public virtual void UI_Link()
	{
		ExtraUISetup use = null;
		
		if(UI.use == UI_Bar_Choice.BAR_A)
			use = references.theExtraUIController.barA;
		else if(UI.use == UI_Bar_Choice.BAR_B)
			use = references.theExtraUIController.barB;
		else if(UI.use == UI_Bar_Choice.BAR_C)
			use = references.theExtraUIController.barC;
		
		use.isActive = true;	
		use.barMode = UI.style;
		use.subtitle = UI.title;
		if(UI.linkHealth == true)
		{
			use.currentValue = stats.health;
			use.minValue = 0;
			use.maxValue = (int)stats.maxHealth;
			// The bar divider is maxHealth/50, so 200 gives 4. maxValue is truncated, so 99.9
			// shows as 99.
			use.standardDivider = stats.maxHealth * 1 / 50.0f;
		} //end of if health is linked
	}
	
	//end
	public virtual void FinalFunction()
	{
		//if we are droping things
		if((end.createTheseObjectsOnDestroy).Length > 0)
		{ 
			for(int i = 0; i < (end.createTheseObjectsOnDestroy).Length; i++)
			{
				if(end.createTheseObjectsOnDestroy[i].createObject != null)
				{
					// Entries with no createObject are skipped. The rest spawn at createLocation,
					// or at this actor if it is unset.
					Transform fakeTransform = this.transform;
					if(end.createTheseObjectsOnDestroy[i].createLocation != null)
						fakeTransform = end.createTheseObjectsOnDestroy[i].createLocation;
					
					GameObject newObject = (GameObject)Instantiate(end.createTheseObjectsOnDestroy[i].createObject, fakeTransform.position,
									 												fakeTransform.rotation);
				}
			}
		} //end of make them drop
		
		// The death sound plays only if no earlier sound's delay is still running.
		if(audioSetup.isActive == true && !(audioSetup.delay > 0))
			PlayAISound(audioSetup.death);

	} //end of final
	
	public virtual void PlayAISound(AI_Controller_Simple_EnemyAudio_Sound[] theLibrary)
	{
		//AI speaks
		print (gameObject.name + " (PlayAISound) Function recieved");
		if(audioSetup.isActive == true && audioSetup.blockAudio == false && references.theAudio != null && theLibrary != null && (theLibrary).Length > 0 && !(audioSetup.delay > 0))
		{
			// The float range is truncated to an index from 0 to Length-1, with the last index
			// weighted higher. For Length 3 the value spans 0 to 2.4, so index 2 gets 1.4/2.4 of
			// picks.
			int randomSelect = (int)(UnityEngine.Random.Range(1, (theLibrary).Length + 0.4f) - 1);
			if(debug == true || debug == false)
				print(gameObject.name + "PlayAISound randomSelect: " + randomSelect + " path: " + theLibrary[randomSelect].soundPath);
			references.theAudio.clip = (AudioClip)Resources.Load(theLibrary[randomSelect].soundPath);
			references.theAudio.volume = theLibrary[randomSelect].volume;
			references.theAudio.pitch = theLibrary[randomSelect].pitch;
			references.theAudio.Play();
			// The clip's delay blocks every later sound until Update counts it down.
			audioSetup.delay = theLibrary[randomSelect].delay;
		}
	}//end of ai speech
	
	//shader
	public virtual void setupShaders(bool transparent)
	{
		if(transparent == false)
		{
			if(ImmunityEngine.buildForDesktops == true)
			{
				// sharedMaterial changes the material asset shared by every renderer using it.
				// Mobile builds use a 0.5 gray tint, and alpha is always 1, even for the
				// transparent shaders.
				references.theRenderer.sharedMaterial.shader = Shader.Find("Diffuse");
				Color shaderColor = references.theRenderer.sharedMaterial.color;
				shaderColor.a = 1;
				shaderColor.r = 1;
				shaderColor.g = 1;
				shaderColor.b = 1;
				references.theRenderer.sharedMaterial.color = shaderColor;
			}
			else
			{
				references.theRenderer.sharedMaterial.shader = Shader.Find("iPhone/Vertex Colored");
				Color shaderColor = references.theRenderer.sharedMaterial.color;
				shaderColor.a = 1;
				shaderColor.r = .5f;
				shaderColor.g = .5f;
				shaderColor.b = .5f;
				references.theRenderer.sharedMaterial.color = shaderColor;
			}
		}//end of not transparent
		else //else is transparent
		{
			if(ImmunityEngine.buildForDesktops == true)
			{
				references.theRenderer.sharedMaterial.shader = Shader.Find("Transparent/Diffuse");
				Color shaderColor = references.theRenderer.sharedMaterial.color;
				shaderColor.a = 1;
				shaderColor.r = 1;
				shaderColor.g = 1;
				shaderColor.b = 1;
				references.theRenderer.sharedMaterial.color = shaderColor;
			}
			else
			{
				references.theRenderer.sharedMaterial.shader = Shader.Find("iPhone/Transparent/Vertex Color");
				Color shaderColor = references.theRenderer.sharedMaterial.color;
				shaderColor.a = 1;
				shaderColor.r = .5f;
				shaderColor.g = .5f;
				shaderColor.b = .5f;
				references.theRenderer.sharedMaterial.color = shaderColor;
			}
		}
	}//end of setup shaders
	
} //end of script
