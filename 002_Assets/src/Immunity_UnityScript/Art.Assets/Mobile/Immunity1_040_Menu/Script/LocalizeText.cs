/*
 * Picks one language's text settings for a GUIText in Start, applies them on the first LateUpdate,
 * and then removes itself. Localizations matches ImmunityEngine.language, lower-cased, against six
 * fixed blocks and swaps the font when both font slots are filled. LateUpdate writes the chosen
 * string and adds a pixel offset that depends on screen width. Start must run before LateUpdate,
 * because LateUpdate reads the texts field that Localizations sets.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// One language's settings: whether it may be chosen, optional low- and high-resolution fonts,
/// pixel offsets and the string to show.
/// </summary>
[Serializable]
public class LocalizeSimpleTexts
{
	public bool allowThisLanguage;
	public Font newFont;
	public Font newHiResFont;
	public bool androidOffsetsOnly;
	public Vector2 offset;
	public Vector2 hiResOffset;
	public string _;
	public string theString;
	public LocalizeSimpleTexts()
	{
		androidOffsetsOnly = true;
	}
}

[Serializable]
public class LocalizeSimpleLocalizations
{
	public LocalizeSimpleTexts english;
	public LocalizeSimpleTexts chinese;
	public LocalizeSimpleTexts korean;
	public LocalizeSimpleTexts spanish;
	public LocalizeSimpleTexts french;
	public LocalizeSimpleTexts german;
}

[Serializable]
public class LocalizeSimpleText : MonoBehaviour
{
	private bool updateFlag;
	private LocalizeSimpleTexts texts;
	public LocalizeSimpleLocalizations localizations;
	
	public virtual void Start()
	{
		this.Localizations();
	}
	
	public virtual void LateUpdate()
	{
		if (!(this.updateFlag))
		{
			this.updateFlag = true;
			if ((UnityEngine.Object)this.GetComponent(typeof(GUIText)) != (UnityEngine.Object)null)
			{
				GUIText component = (GUIText)this.GetComponent(typeof(GUIText));
				component.text = this.texts.theString;
				// Offsets apply on every platform when androidOffsetsOnly is cleared, and
				// otherwise only when building for Android. They are added to the existing
				// pixelOffset, so the scene's placement stays the base.
				if (!(this.texts.androidOffsetsOnly) || ImmunityEngine.buildForAndroid)
				{
					// Screens 800 pixels wide or wider take hiResOffset. For example, width 1024
					// adds hiResOffset and width 480 adds offset.
					if (Screen.width >= 800)
					{
						component.pixelOffset = component.pixelOffset + this.texts.hiResOffset;
					}
					else
					{
						component.pixelOffset = component.pixelOffset + this.texts.offset;
					}
				}
			}
		}
		UnityEngine.Object.Destroy(this);
	}
	
	public virtual void Localizations()
	{
		// A language is used only if its name matches and its allowThisLanguage is set. For
		// example, "Spanish" with spanish disallowed falls through the French and German checks to
		// English.
		if (ImmunityEngine.language.ToLower() == "english" && this.localizations.english.allowThisLanguage)
		{
			this.texts = this.localizations.english;
		}
		else
		{
			if (ImmunityEngine.language.ToLower() == "chinese" && this.localizations.chinese.allowThisLanguage)
			{
				this.texts = this.localizations.chinese;
			}
			else
			{
				if (ImmunityEngine.language.ToLower() == "korean" && this.localizations.korean.allowThisLanguage)
				{
					this.texts = this.localizations.korean;
				}
				else
				{
					if (ImmunityEngine.language.ToLower() == "spanish" && this.localizations.spanish.allowThisLanguage)
					{
						this.texts = this.localizations.spanish;
					}
					else
					{
						if (ImmunityEngine.language.ToLower() == "french" && this.localizations.french.allowThisLanguage)
						{
							this.texts = this.localizations.french;
						}
						else
						{
							if (ImmunityEngine.language.ToLower() == "german" && this.localizations.german.allowThisLanguage)
							{
								this.texts = this.localizations.german;
							}
							else
							{
								this.texts = this.localizations.english;
							}
						}
					}
				}
			}
		}
		// Fonts are replaced only when both are assigned. The same 800-pixel rule chooses between
		// them, and the GUIText material is set to the chosen font's material.
		if (this.texts.newFont != (UnityEngine.Object)null && this.texts.newHiResFont != (UnityEngine.Object)null)
		{
			GUIText component = (GUIText)this.GetComponent(typeof(GUIText));
			if (Screen.width >= 800)
			{
				component.font = this.texts.newHiResFont;
				component.material = this.texts.newHiResFont.material;
			}
			else
			{
				component.font = this.texts.newFont;
				component.material = this.texts.newFont.material;
			}
		}
		// After this, this component no longer references the other languages' fonts when
		// UnloadUnusedAssets runs. Localizations can run only once, since a second call would find
		// localizations null.
		this.localizations = null;
		Resources.UnloadUnusedAssets();
	}
	
	public virtual void Main()
	{
	}
}
