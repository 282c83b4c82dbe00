/*
 * Gives a scene object health that InflictDamage drains. Once Update sees health at or below zero,
 * it destroys each object it finds in the scene under a name in destroyObjectsOnEnd, spawns each
 * prefab set in createObjectsAtEnd, then destroys itself.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(IgnoreEnemyCount))]
[RequireComponent(typeof(DamageReciever))]

public class BreakableObjects : MonoBehaviour
{
	public	float	health				= 5.0f;
	public	float	legacyDeviceHealth	= 1.0f;
	public	string[]	destroyObjectsOnEnd;
	public	DS_ObjectCreation[]	createObjectsAtEnd;

	public virtual void InflictDamage( float theDamage )
	{
		health -= theDamage;
	}

	void Start()
	{
		// Start runs after the inspector values are applied, so on older devices
		// legacyDeviceHealth replaces the inspector health outright rather than scaling it.
		if( ImmunityEngine.usingOlderDevice ) { health = legacyDeviceHealth; }
	}

	// Update is called once per frame
	void Update ()
	{
		if( health <= 0 )
		{
			if( destroyObjectsOnEnd.Length > 0 )
			{
				for( int i = 0; i < destroyObjectsOnEnd.Length; i++ )
				{
					if( GameObject.Find( destroyObjectsOnEnd[i] ) != null )
					{
						GameObject	theObject	= GameObject.Find( destroyObjectsOnEnd[i] );
						Destroy( theObject );
					}
				}
			}
			
			if( createObjectsAtEnd.Length > 0 )
			{
				for( int i = 0; i < createObjectsAtEnd.Length; i++ )
				{
					if( createObjectsAtEnd[i].createObject != null )
					{
						Transform	createHere	= transform;
						if( createObjectsAtEnd[i].createLocation != null ) { createHere = createObjectsAtEnd[i].createLocation; }
						// The transform for each spawn is chosen in priority order: a scene object
						// found by findGameObjectLocation, then createLocation, then this object's
						// own transform.
						if( GameObject.Find( createObjectsAtEnd[i].findGameObjectLocation ) != null ) { createHere = GameObject.Find( createObjectsAtEnd[i].findGameObjectLocation ).transform; }


						GameObject	objInstance = (GameObject)Instantiate( createObjectsAtEnd[i].createObject, createHere.position, createHere.rotation );
					}
				}
			}
			
			Destroy( gameObject );
		}
	}
}
