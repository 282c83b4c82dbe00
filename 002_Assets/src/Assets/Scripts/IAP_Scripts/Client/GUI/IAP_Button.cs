using UnityEngine;

//The in-app purchase button that ImmunityEnginePurchases points at; nothing in the game starts a purchase from it.
[System.Serializable]
public class IAP_Button : MonoBehaviour
{
}
