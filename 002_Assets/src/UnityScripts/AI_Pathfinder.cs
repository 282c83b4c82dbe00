/// <summary>
/// An empty component with no fields or behaviour.
/// </summary>
[System.Serializable]
public class AI_Pathfinder : UnityEngine.MonoBehaviour {
    public AI_Pathfinder() {
    }
}
