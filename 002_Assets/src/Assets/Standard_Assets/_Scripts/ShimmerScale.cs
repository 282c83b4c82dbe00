/*
 * Pulses its object's scale back and forth between minScale and maxScale at growSpeed units per
 * second, adding the same step to all three axes. Only the x scale is compared with the limits. A
 * frame that reaches a limit just flips direction, so the opposite motion starts on the next
 * frame.
 */
using UnityEngine;

[System.Serializable]
public class ShimmerScale : MonoBehaviour {
	private Transform theObject;
	private bool growing = true;
	public float minScale = 1.0f;
	public float maxScale = 1.5f;
	public float growSpeed = 0.1f;
	
	void Start () {
		theObject = transform;
	}
	
	void Update () {
		
		if (growing == true) {
			// Growth can overshoot maxScale by up to one frame's step: x at 1.49 with growSpeed
			// 0.1 and deltaTime 0.2 becomes 1.51.
			if (theObject.localScale.x < maxScale) {
		        float scale = theObject.localScale.x  + (growSpeed * Time.deltaTime);
		        Vector3 tempScale = theObject.localScale;
		        tempScale.x = scale;
		        theObject.localScale = tempScale;
				
				scale = theObject.localScale.y + (growSpeed * Time.deltaTime);
		        tempScale = theObject.localScale;
		        tempScale.y = scale;
		        theObject.localScale = tempScale;
				
				scale = theObject.localScale.z + (growSpeed * Time.deltaTime);
		        tempScale = theObject.localScale;
		        tempScale.z = scale;
		        theObject.localScale = tempScale;
		        return;
		    }
			
			if ((growing == true) && (theObject.localScale.x >= maxScale)) {
				growing = false;
				return;
			}
		}		

		if (growing == false) {
			// Shrinking can likewise end slightly under minScale.
			if (theObject.localScale.x > minScale) {
		        float scale = theObject.localScale.x  - (growSpeed * Time.deltaTime);
		        Vector3 tempScale = theObject.localScale;
		        tempScale.x = scale;
		        theObject.localScale = tempScale;
				
				scale = theObject.localScale.y - (growSpeed * Time.deltaTime);
		        tempScale = theObject.localScale;
		        tempScale.y = scale;
		        theObject.localScale = tempScale;
				
				scale = theObject.localScale.z - (growSpeed * Time.deltaTime);
		        tempScale = theObject.localScale;
		        tempScale.z = scale;
		        theObject.localScale = tempScale;
		        return;
		    }
			
			if ((growing == false) && (theObject.localScale.x <= minScale)) {
				growing = true;
			}
		}
	}
}
