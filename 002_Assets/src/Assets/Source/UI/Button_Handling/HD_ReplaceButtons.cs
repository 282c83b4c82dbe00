using UnityEngine;

//-------------------------------------------------
// HD Button Handling - Specifics
//-------------------------------------------------
[System.Serializable]

[RequireComponent(typeof(Controls))]
public class HD_ReplaceButtons : MonoBehaviour {
	
	private Controls theControls;
	private ImmunityEngine theEngine;
	
	// JUMP
	public Texture jumpNormalTexture;  		// texture for jump button
	public Texture jumpRolloverTexture;  	// texture for jump button
	
	// ATTACK
	public Texture attackNormalTexture;    	// texture for attack button
	public Texture attackRolloverTexture;  	// texture for attack button
	
	// KUNAI
	public Texture kunaiNormalTexture;    	// texture for kunai button
	public Texture kunaiRolloverTexture;  	// texture for kunai button
	
	// SPECIAL
	public Texture specialNormalTexture;    // texture for special button
	public Texture specialRolloverTexture;  // texture for special button
	
	public virtual void Awake (){
		theControls = GetComponent(typeof(Controls)) as Controls;
		// A GameObject named "Engine" must be active when Awake runs; otherwise Find returns null
		// and the GetComponent call throws.
		theEngine = GameObject.Find("Engine").GetComponent(typeof(ImmunityEngine)) as ImmunityEngine;
		
		// The component removes itself at the end of the frame it wakes in, so both cached
		// references last only that long.
		Destroy(this);
	}
}
