/// <summary>
/// An empty component with no fields or behaviour.
/// </summary>
[System.Serializable]
public class LookAtPlayer : UnityEngine.MonoBehaviour {
    public LookAtPlayer() {
    }
}
