/*
 * Declares plain data groups for a following AI character: component references, health stats,
 * animation clip setups, movement, and proximity settings. None of these classes has logic, so
 * their values change only through whatever component holds an instance. AI_Controller itself is
 * an empty MonoBehaviour.
 */
using System;
using Boo.Lang;
using UnityEngine;

/// <summary>
/// [Serializable] lets Unity save an instance of this plain class when it is held in a
/// MonoBehaviour field, so its public fields show and persist in the inspector as a nested group.
/// </summary>
[Serializable]
public class AI_Controller_Follow_References {
	public CharacterController theController;
	public Animation theAnimation;
	public Renderer theRenderer;
	public Extra_UI_Controller theExtraUIController;
	public Camera theFollowCamera;
	public AudioSource theAudio;
}

[Serializable]
public class AI_Controller_Follow_Stats {
	public float health = 100;
	public float maxHealth = 100;
	
	public float regenerationPerSecond = 1;
	public float regenerationCounter = 1;
	public bool isHit = false;
	public bool isDead = false;
	public bool deathEndFlag = false;
}

[Serializable]
public class AI_Controller_Follow_Animation {
	public string currentAnimation;
		
	public float largestWeight = 0.0f;
	public AnimationState animState;
	
	public AI_Controller_Follow_Animation_Setup idle;
	public AI_Controller_Follow_Animation_Setup walk;
	public AI_Controller_Follow_Animation_Setup[] scared;
	public AI_Controller_Follow_Animation_Setup[] hit;
	public AI_Controller_Follow_Animation_Setup[] death;
}

[Serializable]
public class AI_Controller_Follow_Animation_Setup {
	public string name;
	public float speed;
}

[Serializable]
public class AI_Controller_Follow_Movement {
	public float speed = 5;
	public float update = 0;
	public float updateCounter = 0;
	public bool grounded = false;
	public bool bounce = false;
	public float bounceCounter = 0;
}

[Serializable]
public class AI_Controller_Follow_Proximity {
	public float distance = 0;
	public float margin = 7;
	public bool inProximity = false;
}

[Serializable]
public class AI_Controller : MonoBehaviour {
}
