/// <summary>
/// On its first Update, sets scared.scarePoint on the AI_Controller_Follow of each object named in
/// the list to scarePoint, and then by default removes itself. Names that find no object, and
/// objects without that controller, are skipped.
/// </summary>
[System.Serializable]
public class SetFollowScaredPoint : UnityEngine.MonoBehaviour {
    private bool hasRun;
    public string[] objectsToFindAndSet;
    public UnityEngine.Transform scarePoint;
    public bool disableGameObjectAtStart;
    public bool deleteComponentWhenDone;
    public SetFollowScaredPoint() {
        this.disableGameObjectAtStart = true;
        this.deleteComponentWhenDone = true;
    }
    public void Start() {
        // With no scarePoint assigned, the followers are pointed at this object's own transform.
        if (this.scarePoint == null) this.scarePoint = this.gameObject.transform;
        // An inactive object gets no Update calls, so with the default true the assignment waits
        // until something reactivates this object.
        if (this.disableGameObjectAtStart) this.gameObject.active = false;
    }
    public void Update() {
        if (!this.hasRun) {
            // hasRun keeps the work to a single frame even when the component is not destroyed
            // afterwards.
            this.hasRun = true;
            if (this.objectsToFindAndSet.Length > 0) {
                foreach (string objectName in this.objectsToFindAndSet) if (UnityEngine.GameObject.Find(objectName) != null) {
                    UnityEngine.GameObject targetObject = UnityEngine.GameObject.Find(objectName);
                    if (targetObject.GetComponent(typeof(AI_Controller_Follow)) != null) {
                        AI_Controller_Follow followController = (AI_Controller_Follow)targetObject.GetComponent(typeof(AI_Controller_Follow));
                        followController.scared.scarePoint = this.scarePoint;
                    }
                }
            }
            if (this.deleteComponentWhenDone) UnityEngine.Object.Destroy(this);
        }
    }
}
