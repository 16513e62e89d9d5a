using UnityEngine;

// A scene manager's single instance: cached, found in the scene while the cache is empty or destroyed.
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    protected static T instance;

    public static T Instance {
        get {
            if (instance == null)
                instance = FindObjectOfType<T> ();
            return instance;
        }
    }
}
