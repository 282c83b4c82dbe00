/*
 * Snaps one transform to another's position on start, then by default destroys its own GameObject.
 * A name, when given and found, overrides the matching assigned reference. Kept alive, Update can
 * keep copying that position each frame, copy it just once, or follow
 * AudioListenerManager.currentlyFollowing.
 */
using UnityEngine;
[System.Serializable]
public partial class MoveObject : MonoBehaviour
{
	public string moveFind;
	public string toFind;
	public Transform move;
	public Transform to;
	public bool followAudio;
	public bool followInUpdate;
	public bool followInUpdateOnce;
	public bool destroyThisObjectOnStart = true;
	
	private AudioListenerManager theAudioListenerManager;
	
	public virtual void Start ()
	{
		if (moveFind != string.Empty && GameObject.Find (moveFind) != null) {move = GameObject.Find (moveFind).transform;}
		if (toFind != string.Empty && GameObject.Find (toFind) != null) {to = GameObject.Find (toFind).transform;}
		if (move!=null && to != null) {move.transform.position = to.transform.position;}
		
		if (destroyThisObjectOnStart) {Object.Destroy (gameObject);}
	}
	
	public virtual void Update ()
	{
		if (followInUpdate && !followAudio)
		{
			if (move!=null && to != null) {move.transform.position = to.transform.position;}
			if (followInUpdateOnce)
			{
				followInUpdate = false;
				followInUpdateOnce = false;
			}
		}
		// followAudio takes over from the plain follow above and needs move to be set.
		if (followAudio && AudioListenerManager.currentlyFollowing != null) {move.transform.position = AudioListenerManager.currentlyFollowing.transform.position;}
	}
}
