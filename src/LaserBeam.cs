using UnityEngine;

// A laser shot: flies up while firing; back to the pool at a block or past the top of the view.
public class LaserBeam : MonoBehaviour {

    public float speed = 20;
    private bool firing;

    public void SetFiring (bool on) {
        firing = on;
    }

    private void Update () {
        if (!firing)
            return;
        transform.position += Vector3.up * speed * Time.deltaTime;
        if (transform.position.y > Camera.main.ViewportToWorldPoint (new Vector3 (0, 1, 0)).y)
            BackToPool ();
    }

    // The block breaks in its own OnTriggerEnter.
    private void OnTriggerEnter (Collider other) {
        if (firing && other.GetComponent<Block> () != null)
            BackToPool ();
    }

    private void BackToPool () {
        firing = false;
        Singleton<LasetProjectilePool>.Instance.PlaceInEndPool (gameObject);
    }
}
