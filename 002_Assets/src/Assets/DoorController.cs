/*
 * On start, looks up each listed name and, where the object carries a DoorOpen component, sets
 * that door to open or closed. It then removes its own GameObject unless destroyWhenDone is off.
 */
using UnityEngine;
[System.Serializable]
public partial class DoorController : MonoBehaviour
{
	public string[] openTheseDoors;
	public string[] closeTheseDoors;
	public bool destroyWhenDone = true;
	public bool debug;
	
	public virtual void Start ()
	{
		int doorIndex;
		if (openTheseDoors.Length >0)
		{
			for (doorIndex=0; doorIndex < openTheseDoors.Length; ++doorIndex)
			{
				// Names with no matching object, or whose object has no DoorOpen, are skipped
				// without notice.
				if (GameObject.Find (openTheseDoors[doorIndex])!=null && (DoorOpen)GameObject.Find (openTheseDoors[doorIndex]).GetComponent(typeof(DoorOpen))!=null)
				{
					DoorOpen scr = (DoorOpen)GameObject.Find (openTheseDoors[doorIndex]).GetComponent(typeof(DoorOpen));
					scr.openDoor = true;
					if (debug) {print (gameObject.name+": opening "+scr.gameObject.name);}
				}
			}
		}
		// The close list runs after the open list, so a name present in both ends with its door
		// closed.
		if (closeTheseDoors.Length >0)
		{
			for (doorIndex=0; doorIndex < closeTheseDoors.Length; ++doorIndex)
			{
				if (GameObject.Find (closeTheseDoors[doorIndex])!=null && (DoorOpen)GameObject.Find (closeTheseDoors[doorIndex]).GetComponent(typeof(DoorOpen))!=null)
				{
					DoorOpen scr = (DoorOpen)GameObject.Find (closeTheseDoors[doorIndex]).GetComponent(typeof(DoorOpen));
					scr.openDoor = false;
					if (debug) {print (gameObject.name+": closing "+scr.gameObject.name);}
				}
			}
		}
		if (destroyWhenDone) {Object.Destroy (gameObject);}
	}
}
