/*
 * Sets the filter mode and anisotropic level of textureToOptimize, using the optimize values when
 * unknownDevice is set and the standard values otherwise. Awake picks the path: without
 * performFunctionOnUpdate it runs at once; otherwise executeCode records the choice and Update
 * starts Trigger, which waits 0.1 seconds before applying it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TextureOptimization : MonoBehaviour{
	
	public string optimizationName;
	public Texture textureToOptimize;
	
	private string currentiPhoneGeneration;
	public bool iPhone2g = true;
	public bool iPhone3g = true;
	public bool iPhone3gs;
	public bool iPod1g = true;
	public bool iPod2g = true;
	public bool iPod3g;
	public bool unknownDevice;
	
	public int optimizeFilterMode;
	public int optimizeAnisoLevel;
	
	public int standardFilterMode = 1;
	public int standardAnisoLevel;
	
	public bool performFunctionOnUpdate = true;
	private int executeCode;

	public void Awake(){
        // When ImmunityEngine.alwaysTrue is false, nothing is chosen and executeCode stays 0, so
        // Trigger never applies anything.
        if(!ImmunityEngine.alwaysTrue){ return; }
		
		currentiPhoneGeneration = "Unknown";
		
		if( unknownDevice ){
			if( !performFunctionOnUpdate ){ StartCoroutine(doOptimization(false)); }else{ executeCode = 1; }
		}else{
			if( !performFunctionOnUpdate ){ StartCoroutine(doOtherOptimization(false)); }else{ executeCode = 2; }
		}
	}
	
	public void Update(){
		// Each finished optimization clears performFunctionOnUpdate, so the next Update destroys
		// this component.
		if( performFunctionOnUpdate ){ StartCoroutine(Trigger()); }else{ Destroy(this); }
	}
	
	public IEnumerator Trigger(){
		if( executeCode == 1 ){
			yield return StartCoroutine(doOptimization(true));
			executeCode = 0;
		}
		
		if( executeCode == 2 ){
			yield return StartCoroutine(doOtherOptimization(true));
			executeCode = 0;
		}
	}
	
	
    public IEnumerator doOptimization(bool withYield){
		if( withYield ){yield return new WaitForSeconds(0.1f); }
		// Mode codes map as 2 to trilinear, 1 to bilinear and any other value to point, e.g.
		// optimizeFilterMode 0 gives point filtering.
		if(optimizeFilterMode == 2){ textureToOptimize.filterMode = FilterMode.Trilinear; }else if(optimizeFilterMode == 1){ textureToOptimize.filterMode = FilterMode.Bilinear; }else{ textureToOptimize.filterMode = FilterMode.Point; }
		textureToOptimize.anisoLevel = optimizeAnisoLevel;
		performFunctionOnUpdate = false;
		print(gameObject.name+" - "+optimizationName+": completed Texture Optimization using (optimizeAnisoLevel)");
    }

	public IEnumerator doOtherOptimization(bool withYield){
		if( withYield ){yield return new WaitForSeconds(0.1f); }
        if(standardFilterMode == 2){ textureToOptimize.filterMode = FilterMode.Trilinear; }else if(standardFilterMode == 1){ textureToOptimize.filterMode = FilterMode.Bilinear; }else{ textureToOptimize.filterMode = FilterMode.Point; }
        textureToOptimize.anisoLevel = standardAnisoLevel;
		performFunctionOnUpdate = false;
		print(gameObject.name+" - "+optimizationName+": completed Texture Optimization using (standardAnisoLevel)");
	}
}
