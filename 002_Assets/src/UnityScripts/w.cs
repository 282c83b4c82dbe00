/// <summary>
/// An empty component with no fields or behaviour.
/// </summary>
[System.Serializable]
public class w : UnityEngine.MonoBehaviour {
    public w() {
    }
}
