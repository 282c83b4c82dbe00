/*
 * Spawns the kunai prefab at this object's position and rotation, with a half-second cooldown that
 * Update counts down each frame.
 */
using System;
using UnityEngine;

[Serializable]
public class Kunai : MonoBehaviour
{
    public GameObject kunaiPrefab;
    public int kunaiCount;
    public bool isThrowingKunai;
    public int kunaiThrowSpeed;
    public float kunaiDelay;
    
    public Kunai() {
        kunaiCount = 10;
        kunaiThrowSpeed = 15;
    }

	/// <summary>
	/// Ignored while the cooldown runs, so a throw at t=0 blocks further throws until about t=0.5.
	/// </summary>
	virtual public void ThrowKunai () {
		if (kunaiDelay > 0)
			return;
		
		isThrowingKunai = true;
		kunaiDelay = 0.5f; 
		GameObject theKunai;
		theKunai = (GameObject) Instantiate(kunaiPrefab,gameObject.transform.position, gameObject.transform.rotation);
	}
    virtual public void Update() {
		if (kunaiDelay > 0)
			kunaiDelay -= Time.deltaTime;
	}
    virtual public void Main() {}
}
