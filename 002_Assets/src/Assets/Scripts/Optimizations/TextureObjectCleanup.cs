/*
 * Every 0.25 seconds, destroys this GameObject once neither a TextureSwap nor a
 * TextureOptimization component remains on it.
 */
using UnityEngine;

[System.Serializable]
public class TextureObjectCleanup : MonoBehaviour{
	
	public float timer = 0.25f;
	
    public void Start(){
		timer = 0.25f;
	}
	
	public void Update(){
		if(timer > 0){ timer -= Time.deltaTime; }else{
			if(this.GetComponent(typeof(TextureSwap)) == null && this.GetComponent(typeof(TextureOptimization)) == null){ Destroy(gameObject); }else{ timer = 0.25f; }
		}
	}
}
