/*
 * One-shot activator: on start it finds or uses a target object, optionally enables its renderer,
 * sets it active or inactive, disables listed renderers and, by default, destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class activateobject : MonoBehaviour {
	public GameObject @object;
	public string objectToFind;
    private Renderer theRenderer;
    public bool activateRenderer;
    public bool activateToggle = true;
    public bool activateRecursively;

    public Renderer[] disableRenderers;
	
	public bool destroyWhenDone = true;
		
	void Start () {
		// A non-empty name overrides the assigned object; if no active object has that name, the
		// target becomes null and is skipped.
		if (objectToFind != "")
			@object = GameObject.Find(objectToFind);
		if (@object != null) {
	        if (activateRenderer == true)
	          if (@object.GetComponent<Renderer>() != null)
	              @object.renderer.enabled = true;

	        if (activateRecursively == false)
	        	@object.active = activateToggle;
	        else
				@object.SetActiveRecursively(activateToggle);
		}
	
		if (disableRenderers.Length > 0) {
			for (int i = 0; i < disableRenderers.Length; i++) {
				if (disableRenderers[i] != null)
					disableRenderers[i].enabled = false;
			}
		}

		if (destroyWhenDone == true)
			Destroy(gameObject);
	}
}
