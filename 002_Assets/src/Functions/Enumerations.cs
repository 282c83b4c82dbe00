/*
 * Declares plain serializable enumerations used as settings by other scripts. No member has an
 * explicit value, so each takes its position from 0 upward. Inserting or reordering members
 * therefore changes which member an already stored number means.
 */
using System;

[Serializable]
public enum ConstraintAxis
{
    X, 
    Y, 
    Z
}

[Serializable]
public enum DBCPos
{
    Left, 
    Top
}

[Serializable]
public enum DeviceClass
{
    Legacy, 
    Standard, 
    HiRes, 
    Desktop
}

[Serializable]
public enum Publishers
{
    IMMUNITY, 
    CHINA_RENNETIX, 
    KOREA_ELVITEC
}

[Serializable]
public enum dguiLocations
{
    Top_Left, 
    Top, 
    Top_Right, 
    Left, 
    Middle, 
    Right, 
    Bottom_Left, 
    Bottom, 
    Bottom_Right
}

[Serializable]
public enum MaterialSetupPresets
{
    NONE, 
    SCENE_FLAT, 
    SCENE_LIGHTMAPPED, 
    SCENE_TRANSPARENT
}

[Serializable]
public enum MaterialSetupSelectShader
{
    iPhone_Vertex_Colored, 
    iPhone_Transparent_Vertex_Color, 
    iPhone_Transparent_Vertex_Color_UI, 
    iPhone_Lightmapped, 
    iPhone_Sky, 
    Transparent_Vertex_Color, 
    Transparent_Cutout_VertexLit, 
    Transparent_Cutout_Diffuse, 
    Diffuse, 
    HardSurfaceShader
}

[Serializable]
public enum NinjaSpeechEnum
{
    Taunt, 
    Victory
}

/// <summary>
/// AutoDetect is 0, so a new field of this type starts on it.
/// </summary>
[Serializable]
public enum DebugLanguage
{
    AutoDetect, 
    English, 
    Chinese, 
    Korean, 
    Japanese, 
    Spanish, 
    German, 
    French
}

[Serializable]
public enum UIP_DimOptions
{
    Left, 
    Middle, 
    Right, 
    Full, 
    None
}

[Serializable]
public enum UIP_EndTrigger
{
    Move, 
    Jump, 
    Attack, 
    Kunai, 
    Special, 
    Any
}

[Serializable]
public enum UI_Bar_Choice
{
    NONE, 
    BAR_A, 
    BAR_B, 
    BAR_C
}

/// <summary>
/// Same members as barLetters but a distinct type; converting between the two needs a cast.
/// </summary>
[Serializable]
public enum barLetter
{
    A, 
    B, 
    C
}

[Serializable]
public enum barLetters
{
    A, 
    B, 
    C
}

[Serializable]
public enum barMode
{
    Enemy, 
    Friend, 
    Timer, 
    Hidden
}

/// <summary>
/// Values run from All at 0 to Unknown at 6.
/// </summary>
[Serializable]
public enum deviceResolutions
{
    All, 
    Editor, 
    iPhone_480, 
    Retina_960, 
    iPad_1024, 
    Desktop, 
    Unknown
}

[Serializable]
public enum subLocalization
{
    LineA, 
    LineB, 
    LineC, 
    None
}
