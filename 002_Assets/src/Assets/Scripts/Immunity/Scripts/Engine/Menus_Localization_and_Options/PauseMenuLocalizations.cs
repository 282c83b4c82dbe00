/*
 * Serializable holders for pause-menu text. PauseMenutexts carries one language's button and
 * prompt strings plus optional low- and high-res GUI skins. PauseMenuLocalizations groups one set
 * per supported language for PauseMenuScript.Localizations to choose from.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class PauseMenutexts
{
    public bool allowThisLanguage;

    public GUISkin guiLowRes;

    public GUISkin guiHiRes;

    public string _;

    public string resume;

    public string restart;

    public string mainMenu;

    public string restartThisLevel;

    public string backToMainMenu;

    public string no;

    public string yes;

    public string quit;
}

[Serializable]
public class PauseMenuLocalizations
{
    public PauseMenutexts english;

    public PauseMenutexts chinese;

    public PauseMenutexts korean;

    public PauseMenutexts japanese;

    public PauseMenutexts spanish;

    public PauseMenutexts french;

    public PauseMenutexts german;
}
