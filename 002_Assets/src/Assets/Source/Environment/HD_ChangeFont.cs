/*
 * Swaps this object's GUIText to a higher-resolution font, either on desktop builds or on Android
 * screens at least 800 pixels wide, and can retexture the font material. It does this once in
 * Start and then removes itself.
 */
using UnityEngine;

//-------------------------------------------------
// Swap out fonts for GUI text
//-------------------------------------------------
[System.Serializable]

[RequireComponent(typeof(GUIText))]
public class HD_ChangeFont : MonoBehaviour {
	
	private GUIText		theText;
	public Font	newFont;				// font to load
	public Font androidFont;			// android font
	public bool iPad = true;
	public bool RetinaDisplay = true;
	public bool Desktops = true;
	public bool AndroidHD = true;
	public bool debug;
	public Texture2D replaceFontTexture;	// possible replace texture of existing font (i.e., adding alpha to the font)
	
	public virtual void  Start (){
		if (!ImmunityEngine.buildForHD)
			Destroy(this);
		
		if (ImmunityEngine.buildForAndroid) {
			if (androidFont != null) {
				// The Android font overrides newFont before either branch below reads it, so the
				// desktop and Android checks both apply the Android font when one is set.
				newFont = androidFont;
			}
		}
		
		if (ImmunityEngine.buildForHD || ImmunityEngine.buildForAndroid) {
			theText = GetComponent(typeof(GUIText)) as GUIText;
			
			if (ImmunityEngine.buildForDesktops && Desktops) {
				theText.font = newFont;
				// The material comes from the new font, so the glyph texture it draws with belongs
				// to that font.
				theText.material = newFont.material;
				
				if (debug)
					print(gameObject.name + " (HD_ChangeFont): Activated For Desktops");
			}
			
			if (ImmunityEngine.buildForAndroid) {
				// A screen 1024 pixels wide gets the new font, while one 480 pixels wide keeps the
				// font it was authored with.
				if (AndroidHD && Screen.width >= 800) {
					theText.font = newFont;
					theText.material = newFont.material;
		
					if (debug)
						print(gameObject.name + " (HD_ChangeFont): Activated For Android (800px +)");
				}
			}
			
			if (replaceFontTexture != null) {
				// This runs after any swap, so the texture goes onto whichever material the text
				// now holds.
				theText.material.mainTexture = replaceFontTexture;
			}

			// Destroy only removes the component at the end of the frame, which is why the code
			// after the earlier Destroy still runs.
			Destroy(this);
		}
	}
}
