/*
 * Empty component that adds nothing beyond MonoBehaviour itself.
 */
using UnityEngine;

[System.Serializable]
public class DeleteAudioListener : MonoBehaviour {
}
