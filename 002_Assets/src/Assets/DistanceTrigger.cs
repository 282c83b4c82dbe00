/*
 * Fires a one-shot set of scene events when a target comes within a set distance of this object.
 * Start defaults the target and the player reference to the object named Player. Update rechecks
 * the distance every scanEverySecsX seconds. On the first hit it calls RunEvents once, then
 * optionally fades a renderer before destroying this object.
 */
using UnityEngine;
[System.Serializable]
public partial class DistanceTrigger : MonoBehaviour
{
	public Transform theTarget;
	public float proximity = 20;
	public float scanEverySecsX = 5;
	/// <summary>
	/// Seconds left until the next distance check; it starts at zero, so the first check happens on
	/// the first unpaused frame.
	/// </summary>
	private float counter;
	
	public DS_ObjectCreation[] createTheseObjects;
	public GameObject[] destroyTheseObjects;
	public GameObject[] activateTheseObjects;
	public Transform setPlayerSpawnPoint;
	private float theDistance = 10000;
	/// <summary>
	/// Latches after RunEvents runs, so the events fire once even though the triggered branch below
	/// repeats every frame.
	/// </summary>
	private bool restricted;
	private PlayerController thePlayer;
	public bool triggered;
	public Renderer FadeRendererBeforeDestroy;
	public bool destroyAtEnd = true;
	
	public bool debugLine;
	
	public virtual void Start ()
	{
		if (theTarget==null) 
		{
			theTarget = (Transform)GameObject.Find ("Player").GetComponent(typeof(Transform));
		}
		if (GameObject.Find ("Player")!=null) {thePlayer = (PlayerController)GameObject.Find ("Player").GetComponent(typeof(PlayerController));}
	}
	
	public virtual void Update ()
	{
		if (debugLine && Application.isEditor) {Debug.DrawLine (theTarget.position,transform.position,Color.red);}
		// Once triggered, the sequence keeps running while the game is paused, so the fade and
		// destroy still finish.
		if (!ImmunityEngine.pauseGame || triggered)
		{
			if (!(counter <= 0)) {counter -= Time.deltaTime;}
			else
			{
				counter = scanEverySecsX;
				theDistance = Vector3.Distance (theTarget.position,transform.position);
				if (triggered || theDistance < proximity)
				{
					triggered = true;
					// Zeroing the counter makes every later frame re-enter this branch, and that
					// drives the fade below one step per frame.
					counter = 0;
					if (!restricted)
					{
						restricted = true;
						RunEvents ();
					}
					if (destroyAtEnd && FadeRendererBeforeDestroy==null) {Object.Destroy (gameObject);}
					if (destroyAtEnd && FadeRendererBeforeDestroy!=null)
					{
						if (!(FadeRendererBeforeDestroy.material.color.a <= 0))
						{
							// Alpha drops by two per second, so from an alpha of 1 the object is
							// destroyed about half a second after triggering.
							float newAlpha = FadeRendererBeforeDestroy.material.color.a - Time.deltaTime * 2;
							Color fadeColor = FadeRendererBeforeDestroy.material.color;
							fadeColor.a = newAlpha;
							FadeRendererBeforeDestroy.material.color = fadeColor;
						}
						else {Object.Destroy (gameObject);}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Instantiates each prefab at its given location, or at this object's position and rotation
	/// when none is set. Destroys and activates the listed objects, skipping null entries, and
	/// hands the spawn point to the player when both exist.
	/// </summary>
	public virtual void RunEvents ()
	{
		int i;
		if (createTheseObjects.Length>0)
		{
			for (i=0; i < createTheseObjects.Length; ++i)
			{
				if (createTheseObjects[i].createObject != null)
				{
					Transform theLocation = transform;
					if (createTheseObjects[i].createLocation!=null) {theLocation = createTheseObjects[i].createLocation;}
					GameObject newCreatedObj = (GameObject)GameObject.Instantiate (createTheseObjects[i].createObject,theLocation.position,theLocation.rotation);
				}
			}
		}
		if (destroyTheseObjects.Length >0)
		{
			for (int d = 0;d < destroyTheseObjects.Length;++d)
			{
				GameObject destroyObj = destroyTheseObjects[d];
				if (destroyObj != null)
				{
					Object.Destroy (destroyObj);
				}
			}
		}
		if (activateTheseObjects.Length>0)
		{
			GameObject[] toActivate = activateTheseObjects;
			for (int a = 0;a < toActivate.Length;++a)
			{
				GameObject activateObj = toActivate[a];
				if (activateObj != null)
				{
					activateObj.SetActiveRecursively (true);
				}
			}
		}
		if (setPlayerSpawnPoint!=null && thePlayer != null)
		{
			thePlayer.references.spawn = setPlayerSpawnPoint;
		}
	}
}
