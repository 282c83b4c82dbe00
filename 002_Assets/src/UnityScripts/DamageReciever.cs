/// <summary>
/// Routes each hit on an object to the damage-taking controller on that same object, checked in a
/// fixed order: player, simple AI, follow AI, breakable object, Hog King, Pumpkin Head, Minotaur.
/// Start caches those components along with the transform, the audio source and the scene's
/// SpawnManager. transferDamage then filters each hit by a cooldown, by the current spawn point and
/// by whether melee or projectile damage is ignored. An accepted hit plays a random sound loaded by
/// name from Resources, spawns a random offset hit prefab and restarts the cooldown that Update
/// counts down.
/// </summary>
[System.Serializable]
public class DamageReciever : UnityEngine.MonoBehaviour {
    public DR_HitPrefab hitPrefab;
    public float HitBufferDistance;
    public bool ignoreMeleeDamage;
    public bool ignoreProjectiles;
    // Spawning
    public bool onlyActiveWithSpawnPoints;
    /// <summary>
    /// When set, hits are accepted only while the SpawnManager's current spawn point is this one.
    /// </summary>
    public SpawnPoint onlyActiveWithThisSpawnPoint;
    // Sound
    public string[] hitSounds;
    public float hitSoundPitch;
    private UnityEngine.Transform theTransform;
    private UnityEngine.AudioSource theAudioSource;
    // Link
    private SpawnManager theSpawnManager;
    private AI_Controller_Simple theAI_Controller_Simple;
    private AI_Controller_Follow theAI_Controller_Follow;
    private PlayerController thePlayerController;
    private AI_Controller_HogKing theHogKingController;
    private AI_Controller_PumpkinHead theAI_Controller_PumpkinHead;
    private AI_Controller_Minotaur theAI_Controller_Minotaur;
    private BreakableObjects theBreakableObject;
    /// <summary>
    /// Cooldown in seconds written to hitDelay after each accepted hit. With 0, the next call is
    /// accepted again.
    /// </summary>
    public float hitPause;
    /// <summary>
    /// Starts at 0.25, so hits in the first quarter second are ignored until Update lowers it.
    /// </summary>
    private float hitDelay;
    public bool debug;
    public DamageReciever() {
        this.hitSoundPitch = 1;
        this.hitDelay = 0.25f;
    }
    /// <summary>
    /// Each cached reference stays null when its component is missing, and every routing branch in
    /// transferDamage checks its reference before use.
    /// </summary>
    public void Start() {
        // Component
        if (this.GetComponent(typeof(UnityEngine.Transform)) != null) this.theTransform = (UnityEngine.Transform)this.GetComponent(typeof(UnityEngine.Transform));
        // Controller Simple
        if (this.GetComponent(typeof(AI_Controller_Simple)) != null) this.theAI_Controller_Simple = (AI_Controller_Simple)this.GetComponent(typeof(AI_Controller_Simple));
        // Controller Follow
        if (this.GetComponent(typeof(AI_Controller_Follow)) != null) this.theAI_Controller_Follow = (AI_Controller_Follow)this.GetComponent(typeof(AI_Controller_Follow));
        // Player
        if (this.GetComponent(typeof(PlayerController)) != null) this.thePlayerController = (PlayerController)this.GetComponent(typeof(PlayerController));
        // Hog King
        if (this.GetComponent(typeof(AI_Controller_HogKing)) != null) this.theHogKingController = (AI_Controller_HogKing)this.GetComponent(typeof(AI_Controller_HogKing));
        // Breakable Object
        if (this.GetComponent(typeof(BreakableObjects)) != null) this.theBreakableObject = (BreakableObjects)this.GetComponent(typeof(BreakableObjects));
        // Pumpkin Head
        if (this.GetComponent(typeof(AI_Controller_PumpkinHead)) != null) this.theAI_Controller_PumpkinHead = (AI_Controller_PumpkinHead)this.GetComponent(typeof(AI_Controller_PumpkinHead));
        // Minotaur
        if (this.GetComponent(typeof(AI_Controller_Minotaur)) != null) this.theAI_Controller_Minotaur = (AI_Controller_Minotaur)this.GetComponent(typeof(AI_Controller_Minotaur));
        // Audio Source
        if (this.GetComponent(typeof(UnityEngine.AudioSource)) != null) this.theAudioSource = (UnityEngine.AudioSource)this.GetComponent(typeof(UnityEngine.AudioSource));
        // spawn point
        if (UnityEngine.GameObject.Find("SpawnManager") != null) this.theSpawnManager = (SpawnManager)UnityEngine.GameObject.Find("SpawnManager").GetComponent(typeof(SpawnManager));
    }
    /// <summary>
    /// Three gates come first: the cooldown must be spent, the spawn-point rule must hold, and any
    /// required specific spawn point must be current. theDamage is cast to int for the player,
    /// simple AI and Minotaur, so 7.9 arrives as 7 for them, while the others receive the float.
    /// </summary>
    public void transferDamage(float theDamage, UnityEngine.Transform attacker, bool isProjectile, float pushStrength, float pushTime) {
        if (!(this.hitDelay > 0)) if (!this.onlyActiveWithSpawnPoints || this.onlyActiveWithSpawnPoints && this.theSpawnManager != null && this.theSpawnManager.currentSpawnPoint != null) if (this.onlyActiveWithThisSpawnPoint == null || this.onlyActiveWithThisSpawnPoint != null && this.theSpawnManager != null && this.theSpawnManager.currentSpawnPoint == this.onlyActiveWithThisSpawnPoint) {
            // This message prints for every hit that passes the gates, whether or not debug is on.
            UnityEngine.MonoBehaviour.print(((UnityEngine.Object)this.gameObject).name + " (DamageReciever): Transfer Damage Recieved");
            // A jumping player takes no damage here, and control then falls through to the AI
            // checks below instead of returning.
            if (this.thePlayerController != null && !this.thePlayerController.flags.jumping) if (isProjectile && !this.ignoreProjectiles || !isProjectile && !this.ignoreMeleeDamage) {
                this.thePlayerController.InflictDamage((int)theDamage, attacker);
                // Play Sound
                PlayHitSound();
                this.hitDelay = this.hitPause;
                if (this.hitPrefab.thePrefab.Length >= 1) createHitPrefab();
                if (this.debug) UnityEngine.MonoBehaviour.print(((UnityEngine.Object)this.gameObject).name + " (DamageReciever) - transfering damage to PlayerController ( isProjectile: " + (object)isProjectile + " )");
                // Each branch returns after handling, so one hit reaches only one controller. The
                // exception is the Pumpkin Head branch, which continues on to the Minotaur check.
                return;
            }
            if (this.theAI_Controller_Simple != null) if (isProjectile && !this.ignoreProjectiles || !isProjectile && !this.ignoreMeleeDamage) {
                this.theAI_Controller_Simple.InflictDamage((int)theDamage, pushStrength, pushTime, attacker);
                // Play Sound
                PlayHitSound();
                this.hitDelay = this.hitPause;
                if (this.hitPrefab.thePrefab.Length >= 1) createHitPrefab();
                if (this.debug) UnityEngine.MonoBehaviour.print(((UnityEngine.Object)this.gameObject).name + " (DamageReciever) - transfering damage to AI_Controller_Simple ( isProjectile: " + (object)isProjectile + " )");
                return;
            }
            if (this.theAI_Controller_Follow != null) if (isProjectile && !this.ignoreProjectiles || !isProjectile && !this.ignoreMeleeDamage) {
                this.theAI_Controller_Follow.InflictDamage(theDamage);
                // Play Sound
                PlayHitSound();
                this.hitDelay = this.hitPause;
                if (this.hitPrefab.thePrefab.Length >= 1) createHitPrefab();
                if (this.debug) UnityEngine.MonoBehaviour.print(((UnityEngine.Object)this.gameObject).name + " (DamageReciever) - transfering damage to AI_Controller_Follow ( isProjectile: " + (object)isProjectile + " )");
                return;
            }
            if (this.theBreakableObject != null) if (isProjectile && !this.ignoreProjectiles || !isProjectile && !this.ignoreMeleeDamage) {
                this.theBreakableObject.InflictDamage(theDamage);
                // Play Sound
                PlayHitSound();
                this.hitDelay = this.hitPause;
                if (this.hitPrefab.thePrefab.Length >= 1) createHitPrefab();
                if (this.debug) UnityEngine.MonoBehaviour.print(((UnityEngine.Object)this.gameObject).name + " (DamageReciever) - transfering damage to BreakableObjects ( isProjectile: " + (object)isProjectile + " )");
                return;
            }
            if (this.theHogKingController != null) if (isProjectile && !this.ignoreProjectiles || !isProjectile && !this.ignoreMeleeDamage) {
                // The Hog King takes a third of projectile damage and one and a half times melee
                // damage, e.g. 30 becomes 10 or 45. A Hog King with no health left gets no sound,
                // prefab or cooldown, but the method still returns.
                if (this.theHogKingController.health > 0) {
                    if (isProjectile) this.theHogKingController.InflictDamage(theDamage / 3); else this.theHogKingController.InflictDamage(theDamage * 1.5f);
                    // Play Sound
                    PlayHitSound();
                    this.hitDelay = this.hitPause;
                    if (this.hitPrefab.thePrefab.Length >= 1) createHitPrefab();
                    if (this.debug) UnityEngine.MonoBehaviour.print(((UnityEngine.Object)this.gameObject).name + " (DamageReciever) - transfering damage to HogKingController ( isProjectile: " + (object)isProjectile + " )");
                }
                return;
            }
            // With no return after this branch, an object carrying both a Pumpkin Head and a
            // Minotaur controller takes damage on both from one hit.
            if (this.theAI_Controller_PumpkinHead != null) if (isProjectile && !this.ignoreProjectiles || !isProjectile && !this.ignoreMeleeDamage) {
                this.theAI_Controller_PumpkinHead.InflictDamage(theDamage);
                // Play Sound
                PlayHitSound();
                this.hitDelay = this.hitPause;
                if (this.hitPrefab.thePrefab.Length >= 1) createHitPrefab();
                if (this.debug) UnityEngine.MonoBehaviour.print(((UnityEngine.Object)this.gameObject).name + " (DamageReciever) - transfering damage to AI_Controller_PumpkinHead ( isProjectile: " + (object)isProjectile + " )");
            }
            if (this.theAI_Controller_Minotaur != null) if (isProjectile && !this.ignoreProjectiles || !isProjectile && !this.ignoreMeleeDamage) {
                this.theAI_Controller_Minotaur.InflictDamage((int)theDamage);
                // Play Sound
                PlayHitSound();
                this.hitDelay = this.hitPause;
                if (this.hitPrefab.thePrefab.Length >= 1) createHitPrefab();
                if (this.debug) UnityEngine.MonoBehaviour.print(((UnityEngine.Object)this.gameObject).name + " (DamageReciever) - transfering damage to AI_Controller_Minotaur ( isProjectile: " + (object)isProjectile + " )");
            }
        }
    }
    public void createHitPrefab() {
        if (this.hitPrefab != null && this.hitPrefab.thePrefab != null && this.theTransform != null && this.hitPrefab.thePrefab.Length >= 1) {
            // Random.Range with int bounds excludes the upper bound, so every index of thePrefab
            // can be chosen.
            int random = UnityEngine.Random.Range(0, this.hitPrefab.thePrefab.Length);
            UnityEngine.GameObject clone = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.hitPrefab.thePrefab[random], this.theTransform.position, this.theTransform.rotation);
            // The clone spawns at this object's position and rotation, and then each offset is
            // added to one world axis in turn, e.g. offsets (0, 1.5, 0) place it 1.5 units higher.
            UnityEngine.Vector3 position = clone.transform.position;
            position.x = clone.transform.position.x + this.hitPrefab.x_offset;
            clone.transform.position = position;
            position = clone.transform.position;
            position.y = clone.transform.position.y + this.hitPrefab.y_offset;
            clone.transform.position = position;
            position = clone.transform.position;
            position.z = clone.transform.position.z + this.hitPrefab.z_offset;
            clone.transform.position = position;
        }
    }
    public void Update() {
        // The cooldown may go slightly below zero, which transferDamage treats as spent.
        if (!(this.hitDelay <= 0)) this.hitDelay -= UnityEngine.Time.deltaTime;
    }
    public void PlayHitSound() {
        if (this.theAudioSource != null && this.hitSounds.Length > 0) {
            int ran = UnityEngine.Random.Range(0, this.hitSounds.Length);
            if (this.debug) UnityEngine.MonoBehaviour.print("DamageReciever (" + ((UnityEngine.Object)this.gameObject).name + ") - Loading selected sound: " + this.hitSounds[ran]);
            // Stopping first cuts off any hit sound still playing, so the new clip starts from its
            // beginning.
            this.theAudioSource.Stop();
            this.theAudioSource.clip = (UnityEngine.AudioClip)UnityEngine.Resources.Load(this.hitSounds[ran]);
            this.theAudioSource.pitch = this.hitSoundPitch;
            this.theAudioSource.Play();
        }
    }
}
