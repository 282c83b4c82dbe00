using UnityEngine;

/// <summary>
/// Camera zone trigger. When the player enters, it pushes this zone's rotation, speed and zoom
/// limits to the shared camera settings and fires any trigger components found on this object at
/// Start.
/// </summary>
[System.Serializable]
public class AI_Pathfinder_Tracker : MonoBehaviour {
	public string zoneName = "Give This Zone A Name";
	private GameObject thePlayer;
	
	private ZoomCamera theCameraZoom;
	
	private bool hasCoinActivation;
	private Collectable_COIN_ActivateObjects theCoinActivation;

	private bool hasTrapTriggers;
	private TriggerTraps theTrapTrigger;
	
	private bool hasShootProjectileTriggers;
	private TriggerShootProjectiles theShootProjectileTrigger;
	
	private bool hasBreakableTriggers;
	private TriggerBreakableObjects theBreakableTrigger;
	
	public string[] activateTheseObjectsOnEnter;
	private float desktopCameraMultiplier = 2.0f;
	private string _ = string.Empty;
	
	public bool useThisZoneAtStart;
	
	public float cameraXRotation;
	public float cameraYRotation;
	public float cameraZRotation;
	
	public float cameraZoomMinDistance = -5.0f;
	public float cameraZoomMaxDistance = 1.0f;
	
	public float cameraSpeed = 0.8f;
	
	public void Start(){
		//Find the Player (Just used to make sure it exists in the level)
		thePlayer = GameObject.Find("Player");
		//Find the camera zoom component of the level scene camera
		theCameraZoom = (ZoomCamera)(GameObject.Find ("Camera").GetComponent(typeof(ZoomCamera)));
		
		//Check to see if this tracker can activate objects from the collectable type "coin"
		if((Collectable_COIN_ActivateObjects)GetComponent(typeof(Collectable_COIN_ActivateObjects)) != null){
			hasCoinActivation = true;
			// Cached once at Start, so trigger components added later are never fired.
			theCoinActivation = ((Collectable_COIN_ActivateObjects)GetComponent(typeof(Collectable_COIN_ActivateObjects)));
		}
		
		//Check to see if this tracker can activate a trigger type "trap"
		if((TriggerTraps)GetComponent(typeof(TriggerTraps)) != null){
			hasTrapTriggers =	true;
			theTrapTrigger = ((TriggerTraps)GetComponent(typeof(TriggerTraps)));
		}
		
		//Check to see if this tracker can activate a trigger of the type "shoot projectiles"
		if((TriggerShootProjectiles)GetComponent(typeof(TriggerShootProjectiles)) != null){
			hasShootProjectileTriggers = true;
			theShootProjectileTrigger = ((TriggerShootProjectiles)GetComponent(typeof(TriggerShootProjectiles)));
		}
		
		//Check to see if this tracker can activate a trigger type "breakable objects"
		if((TriggerBreakableObjects)GetComponent(typeof(TriggerBreakableObjects))!= null){
			hasBreakableTriggers = true;
			theBreakableTrigger = ((TriggerBreakableObjects)GetComponent(typeof(TriggerBreakableObjects)));
		}
		
		// Applies this zone before any trigger is entered. If several zones set this, the zone
		// whose Start runs last wins.
		if(useThisZoneAtStart == true){
			// CameraZoneRotation is static and shared by every zone, so the last zone to write it
			// decides the camera.
			CameraZoneRotation.RotationX = cameraXRotation;
			CameraZoneRotation.RotationY = cameraYRotation;
			CameraZoneRotation.RotationZ = cameraZRotation;
			CameraZoneRotation.speed = cameraSpeed;
			theCameraZoom.zoomMax = cameraZoomMaxDistance;
			theCameraZoom.zoomMin = cameraZoomMinDistance;
		}
		
	}
	
	/// <summary>
	/// Only objects tagged "Player" react. Camera settings and the trap, projectile and breakable
	/// triggers fire again on every entry.
	/// </summary>
	public void OnTriggerEnter(Collider trigger){
		//Check to see if the player was the one who entered the trigger
		if(trigger.gameObject.tag == "Player"){
			
			//Setup the new camera position settings
			CameraZoneRotation.RotationX = cameraXRotation;
			CameraZoneRotation.RotationY = cameraYRotation;
			CameraZoneRotation.RotationZ = cameraZRotation;
			CameraZoneRotation.speed = cameraSpeed;
			theCameraZoom.zoomMax = cameraZoomMaxDistance;
			theCameraZoom.zoomMin = cameraZoomMinDistance;
			
			//Trigger any "coin" type colleciton activations - which are usually code sequences
			if(hasCoinActivation == true){
				theCoinActivation.CoinActivation();
				//Deactivate it after it is collected the first time
				hasCoinActivation = false;
				theCoinActivation = null;
			}
			
			//Trigger any "trap" type trigger activation sequences
			if(true == hasTrapTriggers) theTrapTrigger.Trigger();
			
			//Trigger any "shoot projectile" type trigger activation sequences
			if(hasShootProjectileTriggers == true) theShootProjectileTrigger.Trigger();
			
			//Trigger any "breakable objects" or "breakable wall" type trigger activation sequences
			if(hasBreakableTriggers == true) theBreakableTrigger.Trigger();
			
			//Activate any objects that is entered into this tracker.
			if(activateTheseObjectsOnEnter.Length > 0){
				// Names with no matching object are skipped. Each match is activated together with
				// its children.
				GameObject _obj;
				foreach(string objectName in activateTheseObjectsOnEnter){
					if(GameObject.Find(objectName) != null){
						_obj = GameObject.Find(objectName);
						_obj.SetActiveRecursively(true);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Same camera update and one-time coin activation as entering, without a collision. Traps,
	/// projectiles, breakables and the object list are not fired.
	/// </summary>
	public void ActivateCameraZone(){
		//Setup the new camera position settings
			CameraZoneRotation.RotationX = cameraXRotation;
			CameraZoneRotation.RotationY = cameraYRotation;
			CameraZoneRotation.RotationZ = cameraZRotation;
			CameraZoneRotation.speed = cameraSpeed;
			theCameraZoom.zoomMax = cameraZoomMaxDistance;
			theCameraZoom.zoomMin = cameraZoomMinDistance;
			
			//Trigger any "coin" type colleciton activations - which are usually code sequences
			if(hasCoinActivation == true){
				theCoinActivation.CoinActivation();
				//Deactivate it after it is collected the first time
				hasCoinActivation = false;
				theCoinActivation = null;
			}
	}
	
}
