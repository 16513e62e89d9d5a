/*
 * Holds a level's block prefab and width, and fits the main camera to that width.
 */
using UnityEngine;

public class LevelData : MonoBehaviour
{
    public GameObject blockPrefab;
    public int widthLevel;

    [HideInInspector]
    public int target;

    public void SetCameraWidth()
    {
        // The visible width is 2 × size × aspect, so it equals widthLevel. For example, width 10
        // and aspect 0.5 give size 10.
        Camera.main.orthographicSize = (Mathf.Abs(widthLevel) / Camera.main.aspect / 2f);
    }

    public override string ToString()
    {
        return blockPrefab.gameObject.name;
    }
}
