/*
 * Sets the emit flag of each assigned particle emitter once at start, then destroys its own
 * GameObject.
 */
using UnityEngine;

[System.Serializable]
public class ToggleEmitters : MonoBehaviour {
	public ParticleEmitter[] theEmitters;
	public bool theToggle;

	void Start () {
		if (theEmitters.Length > 0) {
			for (int i = 0; i < theEmitters.Length; i++) {
				if (theEmitters[i] != null)
					theEmitters[i].emit = theToggle;
			}
		}
		Destroy(this.gameObject);
	}
}
