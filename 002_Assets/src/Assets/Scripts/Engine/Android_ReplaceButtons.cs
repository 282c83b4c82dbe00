/*
 * When the build targets Android and the screen matches xRes by yRes, copies the six jump, attack
 * and special button textures into the Controls component on the same object, then removes itself.
 * RequireComponent guarantees that Controls exists.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Controls))]
public class Android_ReplaceButtons : MonoBehaviour{
	
	private Controls theControls;
	private ImmunityEngine theEngine;
	
	public int xRes;
	public int yRes;
	public bool andAllBiggerResolutions;
	
	public Texture jumpNormalTexture;
	public Texture jumpRolloverTexture;
	
	public Texture attackNormalTexture;
	public Texture attackRolloverTexture;
	
	public Texture specialNormalTexture;
	public Texture specialRolloverTexture;
	
	
	public void Start(){
		theControls = (Controls)this.GetComponent(typeof(Controls));
		// GameObject.Find returns null without an object named Engine, and GetComponent on that
		// null would throw.
		theEngine = (ImmunityEngine)GameObject.Find("Engine").GetComponent(typeof(ImmunityEngine));
		
		// With andAllBiggerResolutions, any screen at least xRes by yRes counts as a match.
		if(andAllBiggerResolutions && Screen.width >= xRes && Screen.height >= yRes){
			xRes = Screen.width;
			yRes = Screen.height;
		}
		
		if( ImmunityEngine.buildForAndroid && xRes == Screen.width && yRes == Screen.height ){
			theControls.jumpNormalTexture = jumpNormalTexture;
			theControls.jumpRolloverTexture = jumpRolloverTexture;
			theControls.attackNormalTexture = attackNormalTexture;
			theControls.attackRolloverTexture = attackRolloverTexture;
			theControls.specialNormalTexture = specialNormalTexture;
			theControls.specialRolloverTexture = specialRolloverTexture;
		}
		
		Destroy(this);
	}
}
