using System;
using UnityEngine;

//Sits beside the pause menu scripts: keeps the cursor hidden while the game runs. PauseUpdateScript disables it
//when the pause screen opens (PauseMenuScript shows the cursor), PauseMenuScript enables it again on resume.
[Serializable]
public class HideCursorScript : MonoBehaviour
{
    public virtual void Update()
    {
        Screen.showCursor = false;
    }
}
