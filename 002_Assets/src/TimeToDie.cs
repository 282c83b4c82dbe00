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
        if (timeToDie > 0) timeToDie -= Time.deltaTime;
        else
        {
            playerKunai.isThrowingKunai = false;
            if (destroyPrefab != null)
            {
                var theObject = (GameObject) UnityEngine.Object.Instantiate(destroyPrefab, transform.position, transform.rotation);
                float x = theObject.transform.position.x + prefabOffset.x;
                Vector3 position = theObject.transform.position;
                position.x = x;
                theObject.transform.position = position;
                float y = theObject.transform.position.y + prefabOffset.y;
                Vector3 position0 = theObject.transform.position;
                position0.y = y;
                theObject.transform.position = position0;
                float z = theObject.transform.position.z + prefabOffset.z;
                Vector3 position1 = theObject.transform.position;
                position1.z = z;
                theObject.transform.position = position1;
            }
            UnityEngine.Object.Destroy(gameObject);
        }

        if (move) transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
    }

    public virtual void LaunchPrefab()
    {
        if (destroyPrefab != null)
        {
            var theObject = (GameObject) UnityEngine.Object.Instantiate(destroyPrefab, transform.position, transform.rotation);
            float x = theObject.transform.position.x + prefabOffset.x;
            Vector3 position = theObject.transform.position;
            position.x = x;
            theObject.transform.position = position;
            float y = theObject.transform.position.y + prefabOffset.y;
            Vector3 position0 = theObject.transform.position;
            position0.y = y;
            theObject.transform.position = position0;
            float z = theObject.transform.position.z + prefabOffset.z;
            Vector3 position1 = theObject.transform.position;
            position1.z = z;
            theObject.transform.position = position1;
        }
    }
}
