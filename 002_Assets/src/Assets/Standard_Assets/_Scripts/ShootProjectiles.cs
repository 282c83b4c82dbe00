/*
 * Fires a projectile prefab from this object's position every shootEveryXsecs seconds, aimed along
 * its own rotation or a given transform's rotation.
 */
using UnityEngine;

[System.Serializable]
public class ShootProjectiles : MonoBehaviour {
	public GameObject projectilePrefab;
	public float shootEveryXsecs = 1;
	
	/// <summary>
	/// Starts at zero, so the first shot happens on the first frame.
	/// </summary>
	private float count;
	
	public Transform useThisDirectionForProjectile;
	
	void Update () {
		if (count > 0)
			count -= Time.deltaTime;
		else {
			count = shootEveryXsecs;
		
			if (projectilePrefab != null)
				if (useThisDirectionForProjectile == null) {
					GameObject projectile = (GameObject)Instantiate(projectilePrefab, gameObject.transform.position, gameObject.transform.rotation);
				} else {
					GameObject projectile = (GameObject)Instantiate(projectilePrefab, gameObject.transform.position, useThisDirectionForProjectile.rotation);
			}
		}
	}
}
