/*
 * A pickup that checks the distance to the object named Player every quarter second while the game
 * is unpaused. Within proximity it plays a sound, triggers the ninja speech, adds a life and
 * spawns a burst one unit lower along its own down axis. Then it removes itself.
 */
using UnityEngine;
[System.Serializable]
public partial class HeartCollider : MonoBehaviour
{
	private PlayerController thePlayerController;
	private GameObject thePlayer;
	private NinjaSpeech theNinjaSpeech;
	public float proximity = 4;
	private float theDistance = 1000;
	public GameObject DestroyPrefab;
	public AudioClip lifeSound;
	public Renderer glowRenderer;
	private float countDown = 0.25f;
	
	public virtual void Start ()
	{
		thePlayerController = (PlayerController)GameObject.Find ("Player").GetComponent(typeof(PlayerController));
		thePlayer = GameObject.Find ("Player");
		theNinjaSpeech = (NinjaSpeech)GameObject.Find ("Ninja Speech").GetComponent(typeof(NinjaSpeech));
	}
	
	public virtual void Update ()
	{
		if (!(countDown <= 0) && !ImmunityEngine.pauseGame) {countDown -= Time.deltaTime;}
		else
		{
			// Once the countdown has reached zero, this check also runs while the game is paused.
			if (countDown <= 0)
			{
				countDown = 0.25f;
				theDistance = Vector3.Distance (transform.position,thePlayer.transform.position);
				if (theDistance < proximity)
				{
					GlobalAudioSFX.playSound (lifeSound,1);
					theNinjaSpeech.ExtraLife ();
					thePlayerController.playerStats.lives += 1;
					GameObject burst = (GameObject)GameObject.Instantiate (DestroyPrefab,transform.position,transform.rotation);
					burst.transform.Translate (0,-1,0);
					// The renderer's material instance is destroyed explicitly because it is not
					// freed along with the GameObject.
					Object.Destroy (glowRenderer.material);
					Object.Destroy (gameObject);
				}
			}
		}
	}
}
