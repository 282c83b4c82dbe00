/*
 * Holds inspector values only: a block count, a rotation and a zone name.
 */
using UnityEngine;

[System.Serializable]
public class AI_Pathfinder_Transitional : MonoBehaviour {
	public int blockOverrideCount = 30;
	public int RotationOverride = 360;
	public string moveToZone = string.Empty;
}
