/// <summary>
/// Runs a stationary enemy that turns toward a target each frame and, while isActive, fires a copy
/// of projectile every two seconds and mirrors its health onto one of three shared UI bars. Damage
/// arrives through InflictDamage, which a half-second limiter throttles. When health reaches zero
/// the death branch runs once: it spawns, destroys and activates the configured objects, waits
/// deathDelay seconds, spawns the explosion and destroy prefabs, and then removes its own object a
/// quarter second later through a pair of coroutines. Start must run before Update, because it
/// caches the transform and the UI controller found on "The UI".
/// </summary>
[System.Serializable]
public class AI_Controller_PumpkinHead : UnityEngine.MonoBehaviour {
    public bool isActive;
    private UnityEngine.Transform theTransform;
    private Extra_UI_Controller theExtraUIController;
    public UnityEngine.Transform target;
    public UnityEngine.GameObject projectile;
    public DS_ObjectCreation[] createTheseObjectsOnDestroy;
    public UnityEngine.GameObject[] destroyTheseObjectsOnDestroy;
    public UnityEngine.GameObject[] activateThisObjectOnDestroy;
    public UnityEngine.GameObject explosianPrefab;
    public UnityEngine.Transform[] explosianPoints;
    public UnityEngine.GameObject destroyPrefab;
    public int health; // Returns health in points
    public int maxHealth;
    public bool isDead;
    /// <summary>
    /// Set once the zero-health branch has run, so the on-destroy objects are created, destroyed
    /// and activated only one time.
    /// </summary>
    private bool endFlag;
    /// <summary>
    /// Set once the delayed explosion branch has run, so the prefabs and the DieNow coroutine do
    /// not fire again on later frames before the object is gone.
    /// </summary>
    private bool deathFlag;
    public float deathDelay;
    public float projectileCounter;
    /// <summary>
    /// Seconds left before InflictDamage accepts another hit. It starts at 0.5, so hits in the
    /// first half second after creation are ignored.
    /// </summary>
    private float damageLimiter;
    public AI_Controller_Follow_UI UI;
    public bool debug;
    public AI_Controller_PumpkinHead() {
        this.health = 100;
        this.maxHealth = 100;
        this.deathDelay = 1;
        this.projectileCounter = 2;
        this.damageLimiter = 0.5f;
    }
    public void Start() {
        // Setting
        this.theTransform = this.transform;
        // The object named "The UI" must exist when Start runs, because Find returns null
        // otherwise and the GetComponent call on it throws.
        this.theExtraUIController = (Extra_UI_Controller)UnityEngine.GameObject.Find("The UI").GetComponent(typeof(Extra_UI_Controller));
        // off
        this.isDead = false;
    }
    // Update is called once per frame
    public void Update() {
        // Faces target every frame, whether active or not, and this is also the rotation that new
        // projectiles spawn with.
        this.theTransform.LookAt(this.target);
        // Damage Limiter
        if (!(this.damageLimiter <= 0)) this.damageLimiter -= UnityEngine.Time.deltaTime;
        if (this.isActive) {
            UI_Link();
            // The counter counts down while alive. Once it reaches zero and the game is not
            // paused, it resets to 2 and a projectile spawns, so one shot leaves every two
            // seconds. During a pause the counter stays at or below zero, so a shot fires as soon
            // as the pause ends.
            if (!(this.projectileCounter <= 0) && this.health > 0) this.projectileCounter -= UnityEngine.Time.deltaTime; else if (this.health > 0 && !ImmunityEngine.pauseGame) {
                this.projectileCounter = 2;
                // Spawn Projectile
                UnityEngine.GameObject clone = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.projectile, this.gameObject.transform.position, this.gameObject.transform.rotation);
            }
        }
        // Death Counter
        if (this.isActive && this.health <= 0 && !this.endFlag) {
            this.endFlag = true;
            // create objects
            if (this.createTheseObjectsOnDestroy.Length > 0) {
                // Entries with no createObject are skipped, and an entry without createLocation
                // spawns at this enemy's own transform.
                for (int i = 0; i < this.createTheseObjectsOnDestroy.Length; i++) if (this.createTheseObjectsOnDestroy[i].createObject != null) {
                    UnityEngine.Transform t = this.transform;
                    if (this.createTheseObjectsOnDestroy[i].createLocation != null) t = this.createTheseObjectsOnDestroy[i].createLocation;
                    UnityEngine.GameObject clone = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.createTheseObjectsOnDestroy[i].createObject, t.position, t.rotation);
                }
            }
            // destroy objects
            if (this.destroyTheseObjectsOnDestroy.Length > 0) {
                foreach (UnityEngine.GameObject g in this.destroyTheseObjectsOnDestroy) if (g != null) UnityEngine.Object.Destroy(g);
            }
            // activate objects
            if (this.activateThisObjectOnDestroy.Length > 0) {
                foreach (UnityEngine.GameObject g in this.activateThisObjectOnDestroy) if (g != null) g.SetActiveRecursively(true);
            }
            // off
            this.isDead = true;
        }
        // With deathDelay 1, dying sets isDead, and then about one second of frames counts down
        // before the explosion branch runs. The countdown only advances while isActive stays true.
        if (this.isDead && this.isActive && !(this.deathDelay <= 0)) this.deathDelay -= UnityEngine.Time.deltaTime; else if (this.isDead && this.isActive && !(this.deathDelay > 0) && !this.deathFlag) {
            // create explosian prefabs
            if (this.explosianPoints.Length > 0 && this.explosianPrefab != null) {
                foreach (UnityEngine.Transform t in this.explosianPoints) {
                    UnityEngine.GameObject clone = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.explosianPrefab, t.position, t.rotation);
                }
            }
            // create destroy Prefab
            if (this.destroyPrefab != null) {
                UnityEngine.GameObject clone = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.destroyPrefab, this.gameObject.transform.position, this.gameObject.transform.rotation);
            }
            this.deathFlag = true;
            // DieNow waits on DieNow2, which destroys this object 0.25 seconds later, so removal
            // comes about deathDelay plus 0.25 seconds after health hit zero.
            StartCoroutine(DieNow());
        }
    }
    public System.Collections.IEnumerator DieNow() {
        yield return StartCoroutine(DieNow2());
        yield break;
    }
    public System.Collections.IEnumerator DieNow2() {
        yield return new UnityEngine.WaitForSeconds(0.25f);
        UnityEngine.Object.Destroy(this.gameObject);
        yield break;
    }
    // Damage Handler
    public void InflictDamage(float theDamage) {
        // A hit only applies once the limiter has run out, and each applied hit restarts a 0.5
        // second window in which further hits are dropped. Damage is subtracted as a float and
        // truncated toward zero, e.g. 100 - 12.7 = 87.3 becomes 87.
        if (!(this.damageLimiter > 0)) {
            this.damageLimiter = 0.5f;
            this.health = (int)(this.health - theDamage);
        }
        // This message prints even for hits that the limiter dropped.
        if (this.debug) UnityEngine.MonoBehaviour.print(((UnityEngine.Object)this.gameObject).name + ": Recieved Damage");
    }
    // UI Link
    public void UI_Link() {
        // Bar to Use
        ExtraUISetup bar = null;
        // Picks which of the three shared bars on the UI controller this enemy writes to, so
        // enemies choosing the same bar overwrite each other's values every frame.
        if (this.UI.use == UI_Bar_Choice.BAR_A) bar = this.theExtraUIController.barA; else if (this.UI.use == UI_Bar_Choice.BAR_B) bar = this.theExtraUIController.barB; else if (this.UI.use == UI_Bar_Choice.BAR_C) bar = this.theExtraUIController.barC;
        // In Use
        if (this.health > 0) bar.isActive = true; else bar.isActive = false;
        bar.barMode = this.UI.style;
        bar.subtitle = this.UI.title;
        if (this.UI.linkHealth) {
            bar.currentValue = this.health;
            bar.minValue = 0;
            bar.maxValue = this.maxHealth;
            // The divider is a fiftieth of maxHealth, e.g. 2 for the default 100.
            bar.standardDivider = (float)this.maxHealth * 1f / 50f;
        }
    }
}
