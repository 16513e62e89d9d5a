/*
 * Keeps a reusable set of projectile objects, each made from a randomly chosen prefab and parented
 * under parentPool. The set is filled in Start, handed out by GetPooledObject and returned with
 * PlaceInEndPool.
 */
using System.Collections.Generic;
using UnityEngine;
using CyneVik.GameConstructor;

public class LasetProjectilePool : Singleton<LasetProjectilePool>
{
    public GameObject[] prefabs;
    public List<GameObject> pooledObjects;
    public int amountPooledObj = 20;
    public bool willGrow = true;
    public GameObject parentPool;

    void Start()
    {
        pooledObjects = new List<GameObject>();
        for (int i = 0; i < amountPooledObj; i++)
        {
            GameObject newGO = Instantiate(prefabs[Random.Range(0, prefabs.Length)]);
            newGO.transform.SetParent(parentPool.transform);
            newGO.SetActive(false);
            pooledObjects.Add(newGO);
        }
    }

    public GameObject GetPooledObject() {
	    // The first inactive object is returned still inactive. The caller must activate it, or
	    // the next call returns the same object.
	    for(int i=0; i < pooledObjects.Count; i++) {
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }

	    // When every object is in use, the pool either adds one more object or returns null.
	    if(willGrow) {
            GameObject newGO = Instantiate(prefabs[Random.Range(0, prefabs.Length)]);
            newGO.transform.SetParent(parentPool.transform);
            newGO.SetActive(false);
            pooledObjects.Add(newGO);
            return newGO;
	    }
	    return null;
	}

    public void PlaceInEndPool(GameObject obj)
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            // Returning an object moves it to the end of the list and deactivates it. Because the
            // list is scanned from the front, objects released longest ago are reused first.
            if (pooledObjects[i].Equals(obj))
            {
                // The object is appended before its old slot is removed, so index i still points
                // at it. The break stops the loop before it reaches the appended copy. Objects not
                // in the list are ignored.
                pooledObjects.Add(pooledObjects[i]);
                pooledObjects[i].SetActive(false);
                pooledObjects.RemoveAt(i);
                break;
            }
        }
    }
}
