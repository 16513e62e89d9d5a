using UnityEngine;

// A singleton that keeps one instance: a second copy destroys its own object.
public class SingletonPrefab<T> : Singleton<T> where T : MonoBehaviour {

    protected virtual void Awake () {
        if (instance == null)
            instance = this as T;
        else if (instance != this)
            Destroy (gameObject);
    }
}
