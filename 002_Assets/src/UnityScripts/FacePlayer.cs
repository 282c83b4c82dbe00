/// <summary>
/// Turns this object toward the object named "Player" every frame, then overwrites each locked
/// Euler axis with its fixed angle.
/// </summary>
[System.Serializable]
public class FacePlayer : UnityEngine.MonoBehaviour {
    public UnityEngine.Transform thePlayer;
    public bool lockX;
    public float lockX_Rotate;
    public bool lockY;
    public float lockY_Rotate;
    public bool lockZ;
    public float lockZ_Rotate;
    public FacePlayer() {
    }
    public void Start() => this.thePlayer = UnityEngine.GameObject.Find("Player").transform;
    public void Update() {
        this.transform.LookAt(this.thePlayer);
        // Locks apply after LookAt, so with lockX on and lockX_Rotate 0 the x angle stays 0 and
        // the object only turns about its other axes.
        if (this.lockX) {
            UnityEngine.Vector3 rotation = this.transform.eulerAngles;
            rotation.x = this.lockX_Rotate;
            this.transform.eulerAngles = rotation;
        }
        if (this.lockY) {
            UnityEngine.Vector3 rotation = this.transform.eulerAngles;
            rotation.y = this.lockY_Rotate;
            this.transform.eulerAngles = rotation;
        }
        if (this.lockZ) {
            UnityEngine.Vector3 rotation = this.transform.eulerAngles;
            rotation.z = this.lockZ_Rotate;
            this.transform.eulerAngles = rotation;
        }
    }
}
