/*
 * Builds four box walls just outside the main camera's view and refits them every physics step, so
 * they follow camera moves and zoom. The side and top walls carry the bounce material. The bottom
 * wall is a trigger with a DeathZoneTrigger, so balls pass into it.
 */
using UnityEngine;

public class CollidersOnCamera : MonoBehaviour {

    public float colDepth = 4f;

    /// <summary>
    /// Read only in Awake, so it must be set before then; assigning it later does not reach the
    /// walls.
    /// </summary>
    public PhysicMaterial bouncePhysicMaterial;
    public float zPosition;

    private Vector2 screenSize;

    private Transform topCollider;
    private Transform bottomCollider;
    private Transform leftCollider;
    private Transform rightCollider;

    private Vector3 cameraPos;

    private void Awake () {
        topCollider = new GameObject ("TopCollider").transform;
        bottomCollider = new GameObject ("BottomCollider").transform;
        rightCollider = new GameObject ("RightCollider").transform;
        leftCollider = new GameObject ("LeftCollider").transform;

        BoxCollider boxColTop = topCollider.gameObject.AddComponent<BoxCollider> ();
        boxColTop.material = bouncePhysicMaterial;
        BoxCollider boxColRight = rightCollider.gameObject.AddComponent<BoxCollider> ();
        boxColRight.material = bouncePhysicMaterial;
        BoxCollider boxColLeft = leftCollider.gameObject.AddComponent<BoxCollider> ();
        boxColLeft.material = bouncePhysicMaterial;

        bottomCollider.gameObject.AddComponent<BoxCollider> ();
        bottomCollider.gameObject.AddComponent<DeathZoneTrigger> ();

        // A trigger reports contact instead of blocking, which gives the DeathZoneTrigger trigger
        // events rather than a bounce.
        bottomCollider.gameObject.GetComponent<BoxCollider> ().isTrigger = true;

        topCollider.SetParent (transform);
        bottomCollider.SetParent (transform);
        rightCollider.SetParent (transform);
        leftCollider.SetParent (transform);
    }

    void FixedUpdate () {
        UpdateColliderSize ();
    }

    public void UpdateColliderSize () {
        cameraPos = Camera.main.transform.position;

        // This is half the view width in world units. If the left and right screen edges map to x
        // = -10 and 10, the distance is 20 and screenSize.x is 10.
        screenSize.x = Vector2.Distance (Camera.main.ScreenToWorldPoint (new Vector2 (0, 0)), Camera.main.ScreenToWorldPoint (new Vector2 (Screen.width, 0))) * 0.5f;
        screenSize.y = Vector2.Distance (Camera.main.ScreenToWorldPoint (new Vector2 (0, 0)), Camera.main.ScreenToWorldPoint (new Vector2 (0, Screen.height))) * 0.5f;

        rightCollider.localScale = new Vector3 (colDepth, screenSize.y * 2, colDepth);
        // With that half width and colDepth 4, the wall's center is 10 + 2 = 12 from the camera,
        // so its inner face lies on the screen edge.
        rightCollider.position = new Vector3 (cameraPos.x + screenSize.x + rightCollider.localScale.x * 0.5f, cameraPos.y, zPosition);

        leftCollider.localScale = new Vector3 (colDepth, screenSize.y * 2, colDepth);
        leftCollider.position = new Vector3 (cameraPos.x - screenSize.x - leftCollider.localScale.x * 0.5f, cameraPos.y, zPosition);

        bottomCollider.localScale = new Vector3 (screenSize.x * 2, colDepth, colDepth);
        bottomCollider.position = new Vector3 (cameraPos.x, cameraPos.y - screenSize.y - bottomCollider.localScale.y * 0.5f, zPosition);

        topCollider.localScale = new Vector3 (screenSize.x * 2, colDepth, colDepth);
        // Like the other walls, the top one sits outside the screen edge by half its thickness,
        // so its inner face lines up with the top edge.
        topCollider.position = new Vector3 (cameraPos.x, cameraPos.y + screenSize.y + topCollider.localScale.y * 0.5f, zPosition);
    }
}
