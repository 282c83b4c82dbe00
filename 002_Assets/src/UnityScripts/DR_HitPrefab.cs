/// <summary>
/// Settings for DamageReciever.createHitPrefab. One prefab is picked at random and shifted by
/// world-axis offsets.
/// </summary>
[System.Serializable]
public class DR_HitPrefab {
    // Prefab to generate on Hit
    public UnityEngine.GameObject[] thePrefab;
    // Offset where to generate the hit prefab
    public float x_offset;
    public float y_offset;
    public float z_offset;
}
