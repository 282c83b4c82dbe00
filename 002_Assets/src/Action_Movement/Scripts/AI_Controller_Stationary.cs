/*
 * Serializable data holders with no behaviour of their own, grouping inspector settings for enemy
 * AI: special abilities, audio libraries, push state and objects to create at lifecycle points.
 * The follow controller reads the audio types. PlayAISound picks an entry at random and loads its
 * clip by path. It then copies the entry's delay into the shared delay, which Update counts down.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RememberController
{
	//define
	public bool isBackedUp;
	public float heightRC;
	public float radiusRC;
	public float slopeLimitRC;
	public float stepOffsetRC;
	public Vector3 centerRC;
}

[System.Serializable]
public class AI_Controller_Simple_SpecialAbilities
{
	//define specials
	public bool isActive;
	public bool currentlyActive;
	public float performSpecialEveryXsecs = 10;
	public float countdown;
	public AI_Controller_Simple_Special_Dazed dazed;
	public AI_Controller_Simple_Special_Whirlwind whirlwind;

} //end of specials
	
//dazed (charasmatic)
[System.Serializable]
public class AI_Controller_Simple_Special_Dazed
{
	public bool isUsable;
	public bool isActive;
	public GameObject dazedSFX;
	public float countdown;
	public string dazeAnimation;
} //end of ai special dazed

//whirlwind (stupid, smart)
[System.Serializable]
public class AI_Controller_Simple_Special_Whirlwind
{
	public bool isUsable;
	public bool isActive;
	public GameObject whirlwindSFX;
	public AudioSource whirlwindAudio;
	public float duration = 5;
	public float countdown;
	public string whirlwindAnimation;
	public float animationSpeed = 2;
	public bool getDazedAfter;
	public float dazeCount = 10;
} //end of ai special whirlwind

[System.Serializable]
public class AI_Controller_Simple_EnemyAudio
{
	//define enemy attacking
	public bool isActive;
	public bool useBossChannel;
	public GameObject useAudioTemplate;
	/// <summary>
	/// When true, PlayAISound plays nothing, even with isActive set.
	/// </summary>
	public bool blockAudio;
	/// <summary>
	/// Seconds before another sound may play. The follow controller subtracts deltaTime from it
	/// each Update, and PlayAISound refuses to play while it is above zero.
	/// </summary>
	public float delay;
	public EnemySpeech enemySpeech;
	public AI_Controller_Simple_EnemyAudio_Sound[] spawned;
	public AI_Controller_Simple_EnemyAudio_Sound[] attacking;
	public AI_Controller_Simple_EnemyAudio_Sound[] gettingHit;
	public AI_Controller_Simple_EnemyAudio_Sound[] death;
	
}

[System.Serializable]
public class AI_Controller_Simple_EnemyAudio_Sound
{
	//define
	public string soundPath;
	public float volume = 1;
	public float pitch = 1;
	/// <summary>
	/// After this sound plays it becomes the owner's delay: with 1, no other sound plays for one
	/// second.
	/// </summary>
	public float delay = 1;
}

[System.Serializable]
public class AI_Controller_Push
{
	//depends on options
	public bool canBePushed = true;
	
	//defines
	public bool pushedThisFrame;
	public Vector3 direction;
	public float strength;
	public float time;
} //end of Push

[System.Serializable]
public class AI_Controller_Simple_Actions
{
	public DS_ObjectCreation[] createTheseObjectsOnStart;
	public DS_ObjectCreation[] createTheseObjectsOnRespawn;
	public DS_ObjectCreation[] createTheseObjectsOnDestroy;
} //end of Simple Actions
