// Stand-in for 2D Toolkit: tk2dSprite and a tk2dUILayout whose bounds size the BoxCollider on its object.
using UnityEngine;

public class tk2dSprite : MonoBehaviour { }

public class tk2dUILayout : MonoBehaviour {
    public Vector3 bMin, bMax;

    public Vector3 GetMinBounds() { return bMin; }
    public Vector3 GetMaxBounds() { return bMax; }

    public void SetBounds(Vector3 min, Vector3 max) {
        bMin = min;
        bMax = max;
        var box = GetComponent<BoxCollider>();
        if (box == null) return;
        box.size = new Vector3(max.x - min.x, max.y - min.y, box.size.z);
        box.center = new Vector3((min.x + max.x) / 2f, (min.y + max.y) / 2f, box.center.z);
    }
}
