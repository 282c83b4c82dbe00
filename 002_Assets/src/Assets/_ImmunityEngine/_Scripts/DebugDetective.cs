/*
 * Holds a serializable set of debug and runtime values: language and build-target flags,
 * per-device debug switches, timing and speed values, pause state and purchase flags. The class
 * has fields only, with no logic of its own.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ImmunityEngineDebugClass
{
    public bool guiShowLanguage;

    public bool useAds;
    public bool buildForHD;
    public bool buildForDesktops;
    public bool buildForAndroid;
    public string language = string.Empty;
    public bool debugiPad;
    public bool debugiPhone4;
    public bool debugiPhone3;
    public DeviceClass deviceClass;

    public float timeNow;
    public float count;
    public float globalRotate;

    public string currentiPhoneGeneration;
    public bool usingOlderDevice;
    public float originalRuntimeSpeed;
    public float BlockDoubleClick;
    public bool pauseGame;
    public bool pauseScreenVisible;
    public bool applicationGenuine;
    public bool sandboxPurchases;



}
