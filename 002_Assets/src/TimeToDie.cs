/*
 * Gives a thrown object a limited life. While move is set, Update moves it forward at moveSpeed
 * units per second and counts timeToDie down. When the count runs out, it clears the Player's
 * Kunai isThrowingKunai flag, spawns destroyPrefab shifted by prefabOffset and destroys the
 * object. LaunchPrefab spawns the same shifted prefab on demand without ending the object's life,
 * and Projectile calls it on a hit.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class TimeToDie : MonoBehaviour
{
    private Kunai playerKunai;
    public float timeToDie = 2.0f;
    public bool move = true;
    public int moveSpeed = 15;
    public GameObject destroyPrefab;
    public Vector3 prefabOffset = new Vector3();
    public virtual void Start()
    {
        playerKunai = GameObject.Find("Player").GetComponent(typeof(Kunai)) as Kunai;
    }

    public virtual void Update()
    {
        // There is no pause check here, so the lifetime keeps counting down while the game is
        // paused.
        if (timeToDie > 0) timeToDie -= Time.deltaTime;
        else
        {
            playerKunai.isThrowingKunai = false;
            if (destroyPrefab != null)
            {
                var theObject = (GameObject) UnityEngine.Object.Instantiate(destroyPrefab, transform.position, transform.rotation);
                // Adds prefabOffset one axis at a time in world space, ignoring rotation; a spawn
                // at (1,0,0) with offset (0,2,0) ends at (1,2,0).
                Vector3 position = theObject.transform.position;
                position.x = theObject.transform.position.x + prefabOffset.x;
                theObject.transform.position = position;
                position = theObject.transform.position;
                position.y = theObject.transform.position.y + prefabOffset.y;
                theObject.transform.position = position;
                position = theObject.transform.position;
                position.z = theObject.transform.position.z + prefabOffset.z;
                theObject.transform.position = position;
            }
            UnityEngine.Object.Destroy(gameObject);
        }

        // Still moves on the frame the object is destroyed, because Destroy is deferred until
        // after the frame.
        if (move) transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
    }

    public virtual void LaunchPrefab()
    {
        if (destroyPrefab != null)
        {
            var theObject = (GameObject) UnityEngine.Object.Instantiate(destroyPrefab, transform.position, transform.rotation);
            Vector3 position = theObject.transform.position;
            position.x = theObject.transform.position.x + prefabOffset.x;
            theObject.transform.position = position;
            position = theObject.transform.position;
            position.y = theObject.transform.position.y + prefabOffset.y;
            theObject.transform.position = position;
            position = theObject.transform.position;
            position.z = theObject.transform.position.z + prefabOffset.z;
            theObject.transform.position = position;
        }
    }
}
