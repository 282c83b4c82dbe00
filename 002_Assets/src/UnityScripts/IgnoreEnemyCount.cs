/// <summary>
/// A component whose constructor and Start method do nothing.
/// </summary>
[System.Serializable]
public class IgnoreEnemyCount : UnityEngine.MonoBehaviour {
    public IgnoreEnemyCount() {
    }
    public void Start() {
    }
}
