/*
 * Keeps a list of ball objects, each made from a random prefab and left inactive under one parent,
 * and hands out inactive ones on request. Returned objects are moved to the end of the list, so
 * the search for a free ball reaches them last.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallsPool : Singleton<BallsPool> {

    public GameObject[] prefabs;
    
    public List<GameObject> pooledObjects;
    public GameObject parentPool;
    public int amountPooledObj = 20;
    public bool willGrow = true;
    
    void Start () {

        pooledObjects = new List<GameObject> ();

        for (int i = 0; i < amountPooledObj; i++) {
            GameObject obj = Instantiate (prefabs [Random.Range(0, prefabs.Length)], parentPool.transform);

            obj.SetActive (false);
            pooledObjects.Add (obj);
        }
    }

    /// <summary>
    /// Returns the first inactive entry. If there is none and willGrow is set, it adds one more
    /// random prefab; otherwise it returns null.
    /// </summary>
    public GameObject GetPooledObject () {

        for (int i = 0; i < pooledObjects.Count; i++) {
            if (!pooledObjects [i].activeInHierarchy) {
                return pooledObjects [i];
            }
        }

        if (willGrow) {
            GameObject obj = Instantiate (prefabs [Random.Range(0, prefabs.Length)]);
            obj.transform.SetParent(parentPool.transform);
            obj.SetActive (false);
            pooledObjects.Add (obj);
            return obj;
        }

        return null;
    }

    public void PlaceInEndPool (GameObject obj) {

        for (int i = 0; i < pooledObjects.Count; i++) {
            if (pooledObjects [i].Equals (obj)) {
                // Appending before RemoveAt(i) moves the entry to the end, because index i still
                // points at it after the append.
                pooledObjects.Add (pooledObjects [i]);
                pooledObjects [i].transform.SetParent (parentPool.transform);
                pooledObjects [i].SetActive (false);
                pooledObjects.RemoveAt (i);
                return;
            }
        }
        // An object that is not in the list is destroyed instead.
        Destroy(obj);
    }
}
