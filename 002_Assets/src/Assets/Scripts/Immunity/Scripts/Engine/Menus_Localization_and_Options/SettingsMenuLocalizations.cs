/*
 * Serializable holders for settings-menu text. SettingsMenutexts holds one language's labels, an
 * allowThisLanguage switch and optional low- and high-res skins, and SettingsMenuLocalizations
 * keeps one set per supported language.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class SettingsMenutexts
{
    public bool allowThisLanguage;

    public GUISkin guiLowRes;

    public GUISkin guiHiRes;

    public string _;

    public string music;

    public string developer;

    public string share;

    public string cancel;

    public string ok;
}

[Serializable]
public class SettingsMenuLocalizations
{
    public SettingsMenutexts english;

    public SettingsMenutexts chinese;

    public SettingsMenutexts korean;

    public SettingsMenutexts japanese;

    public SettingsMenutexts spanish;

    public SettingsMenutexts french;

    public SettingsMenutexts german;
}
