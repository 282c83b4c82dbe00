/// <summary>
/// Plays a death animation once on a corpse, then sinks the mesh and fades the mesh and shadow
/// materials for deadFadeCount seconds before destroying the object. Update does the sinking and
/// fading while the count is positive, and LateUpdate destroys the materials and the object once it
/// reaches zero.
/// </summary>
[System.Serializable]
public class EnemyCorpseScript : UnityEngine.MonoBehaviour {
    // Link
    public UnityEngine.Animation theAnimation;
    public UnityEngine.Transform theMesh;
    public UnityEngine.Renderer theShadow;
    public UnityEngine.Renderer theMeshRenderer;
    public string animationDie;
    public float deadFadeCount;
    public float deadOpacityMultiplyer;
    public EnemyCorpseScript() {
        this.deadFadeCount = 3;
        this.deadOpacityMultiplyer = 0.01f;
    }
    public void Start() {
        if (this.theAnimation != null) {
            this.theAnimation.CrossFade(this.animationDie);
            this.theAnimation.wrapMode = UnityEngine.WrapMode.Once;
            this.theAnimation[this.animationDie].speed = 1;
        }
    }
    public void Update() {
        if (!(this.deadFadeCount <= 0)) {
            this.deadFadeCount -= UnityEngine.Time.deltaTime;
            // Sinks at a quarter unit per second, so the default three seconds lowers the mesh
            // about 0.75 units.
            if (this.theMesh != null) this.theMesh.Translate(UnityEngine.Vector3.up * UnityEngine.Time.deltaTime * -1 / 4);
            // Opacity
            if (this.theMeshRenderer != null) {
                UnityEngine.Color color = this.theMeshRenderer.material.color;
                // Alpha drops by a fixed amount per frame rather than per second. At 60 frames per
                // second a step of 0.01 takes a full alpha to zero in about 1.7 seconds.
                color.a = this.theMeshRenderer.material.color.a - this.deadOpacityMultiplyer;
                this.theMeshRenderer.material.color = color;
            }
            if (this.theShadow != null) if (!object.Equals(this.theShadow.material.color.a, null)) {
                UnityEngine.Color color = this.theShadow.material.color;
                color.a = this.theShadow.material.color.a - 0.015f;
                this.theShadow.material.color = color;
            }
        }
    }
    public void LateUpdate() {
        if (!(this.deadFadeCount > 0)) {
            // Reading .material gives each renderer its own material instance, so those instances
            // are destroyed explicitly along with the object.
            if (this.theMeshRenderer != null) UnityEngine.Object.Destroy(this.theMeshRenderer.material);
            if (this.theShadow != null) UnityEngine.Object.Destroy(this.theShadow.material);
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }
}
