/*
 * Sets materialToOptimize's main texture to hiResTexture when unknownDevice is set, or to
 * standardTexture otherwise, then removes itself. Awake applies the choice directly when
 * performFunctionOnUpdate is false; otherwise executeCode holds it and the first Update's Trigger
 * applies it.
 */
using UnityEngine;

[System.Serializable]
public class TextureSwap : MonoBehaviour{
	
	public string optimizationName;
	public Material materialToOptimize;
	
	public Texture standardTexture;
	public Texture hiResTexture;
	public bool destroyGameObjectWhenDone;
	
	private string currentiPhoneGeneration;
	public bool iPhone2g;
	public bool iPhone3g;
	public bool iPhone3gs = true;
	public bool iPod1g;
	public bool iPod2g;
	public bool iPod3g = true;
	public bool unknownDevice = true;
	public bool iPadDevice = true;
	public bool performFunctionOnUpdate = true;
	private int executeCode;
	
	public void Awake(){
	    // If ImmunityEngine.alwaysTrue is false, no texture is chosen and executeCode stays 0.
	    if(!ImmunityEngine.alwaysTrue){ }else{
		   currentiPhoneGeneration = "Unknown";
		
			//Hi-Res
		   if( unknownDevice ){
			   if( !performFunctionOnUpdate ){ useHiResTexture(false); }else{ executeCode = 1; }
		   }else{
			   if( !performFunctionOnUpdate ){ keepStandardTexture(false); }else{ executeCode = 2; }
		   }
        }
		// With destroyGameObjectWhenDone, the whole object is removed at the end of the frame,
		// whichever path was chosen above.
		if(destroyGameObjectWhenDone){ Destroy(gameObject); }
	}
	
	public void Update(){
		if( performFunctionOnUpdate ){ Trigger(); }else{ Destroy(this); }
	}
	
	public void Trigger(){
		if( executeCode == 1 ){
			print(gameObject.name+": Trigger() executeCode ==1");
			useHiResTexture(true);
			executeCode = 0;
		}
		
		if( executeCode == 2 ){
			print(gameObject.name+": Trigger() executeCode ==2");
			keepStandardTexture(true);
			executeCode = 0;
		}
	}
    
    
	/// <summary>
	/// Destroying the component here stops further Update calls once the texture is set.
	/// </summary>
	public void useHiResTexture(bool withYield){
		materialToOptimize.mainTexture = hiResTexture;
		print(gameObject.name+" - "+optimizationName+": using Hi-Res Texture");
		Destroy(this);
	}
	
	public void keepStandardTexture(bool withYield){
		materialToOptimize.mainTexture = standardTexture;
		print(gameObject.name+" - "+optimizationName+": using Low-Res Texture");
		Destroy(this);
	}
}
