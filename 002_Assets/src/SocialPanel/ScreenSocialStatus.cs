/*
 * Shows a two-line Twitter and Facebook status in this object's GUIText, using strings from the
 * language set chosen at Start. Start must run Localizations before Update reads texts.
 * Localizations also swaps the font when the set supplies one, then drops the localizations
 * reference and unloads unused assets. LateUpdate shifts the text position once, on its first
 * frame.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(GUIText))]
public class SocialStatus : MonoBehaviour
{
    private GUIText gui;

    private bool twitter;

    private bool facebook;

    private string twitterStr;

    private string facebookStr;

    private bool updateFlag;

    private SocialTexts texts;

    public SocialLocalizations localizations;

    public SocialStatus()
    {
    }

    public virtual void Start()
    {
        gui = (GUIText)GetComponent(typeof(GUIText));
        Localizations();
    }

    public virtual void Update()
    {
        if (twitter)
            twitterStr = texts.twitterActive;
        else
            twitterStr = texts.twitterNotActive;
        if (facebook)
            facebookStr = texts.facebookActive;
        else
            facebookStr = texts.facebookNotActive;
        // Rebuilt every frame from the two flags: for example, Twitter on and Facebook off give
        // twitterActive, a space and newline, then facebookNotActive.
        gui.text = twitterStr + " \n" + facebookStr;
    }

    public virtual void LateUpdate()
    {
        // updateFlag limits this to one run, so the offset is added once rather than every frame;
        // with androidOffsetsOnly set, no offset is added at all.
        if (!updateFlag)
        {
            updateFlag = true;
            if ((GUIText)GetComponent(typeof(GUIText)) != null)
            {
                GUIText component = (GUIText)GetComponent(typeof(GUIText));
                if (texts.androidOffsetsOnly)
                    return;
                // Screens 800 pixels wide or more, such as 960, take hiResOffset; narrower ones,
                // such as 480, take offset.
                if (Screen.width >= 800)
                    component.pixelOffset = component.pixelOffset + texts.hiResOffset;
                else
                    component.pixelOffset = component.pixelOffset + texts.offset;
            }
        }
    }

    public virtual void Localizations()
    {
        // Compares ImmunityEngine.language in lower case with each language whose set allows it.
        // An unknown or disallowed language falls back to English, even when English itself is
        // disallowed.
        if (ImmunityEngine.language.ToLower() == "english" && localizations.english.allowThisLanguage)
            texts = localizations.english;
        else
            if (ImmunityEngine.language.ToLower() == "chinese" && localizations.chinese.allowThisLanguage)
                texts = localizations.chinese;
            else
                if (ImmunityEngine.language.ToLower() == "korean" && localizations.korean.allowThisLanguage)
                    texts = localizations.korean;
                else
                    if (ImmunityEngine.language.ToLower() == "spanish" && localizations.spanish.allowThisLanguage)
                        texts = localizations.spanish;
                    else
                        if (ImmunityEngine.language.ToLower() == "french" && localizations.french.allowThisLanguage)
                            texts = localizations.french;
                        else
                            if (ImmunityEngine.language.ToLower() == "german" && localizations.german.allowThisLanguage)
                                texts = localizations.german;
                            else
                                texts = localizations.english;
        if (texts.newFont != null)
        {
            GUIText component = (GUIText)GetComponent(typeof(GUIText));
            component.font = texts.newFont;
            component.material = texts.newFont.material;
        }
        // After this, localizations is null, so Localizations must not run a second time.
        localizations = null;
        Resources.UnloadUnusedAssets();
    }
}
