using System.Collections;
using UnityEngine;

// A ball: held on a paddle (Idle) or flying at a steady speed (Fly).
public class Ball : MonoBehaviour {

    public bool ballInPlay;
    public SpriteRenderer[] ballSprites;
    public ParticleSystem[] particles;
    public float speed = 20;

    private Rigidbody body;
    private Vector3 baseScale;
    private float[] baseAlpha;
    private Transform home;
    private float speedUp = 1, speedDown = 1, areaSpeed;
    private bool powered;

    private Gamefield Field { get { return Singleton<GameplayManager>.Instance.gameField; } }

    private void Awake () {
        body = GetComponent<Rigidbody> ();
        body.useGravity = false;
        if (!ballInPlay)
            body.isKinematic = true;
        baseScale = transform.localScale;
        baseAlpha = new float[ballSprites.Length];
        for (int i = 0; i < ballSprites.Length; i++)
            baseAlpha [i] = ballSprites [i].color.a;
    }

    // Speed now: the slow area's (if lower) or the base speed with the spells' factors.
    private float CurrentSpeed () {
        float s = speed * speedUp * speedDown;
        return areaSpeed > 0 ? Mathf.Min (s, areaSpeed) : s;
    }

    public void ChangeState (BallState state, Player player, Vector3 direction) {
        if (state == BallState.Idle) {
            ballInPlay = false;
            body.isKinematic = true;
            body.velocity = Vector3.zero;
            // Held on the paddle as its child, so it rides with it; launched, it goes back under the
            // parent it had (a pooled ball to its pool), or beside the paddle.
            if (player != null && transform.parent != player.transform) {
                home = transform.parent;
                transform.SetParent (player.transform, true);
            }
        } else {
            if (player != null && transform.parent == player.transform)
                transform.SetParent (home != null ? home : player.transform.parent, true);
            ballInPlay = true;
            body.isKinematic = false;
            if (direction == Vector3.zero)
                direction = Turn (Vector3.up, Random.Range (-45f, 45f));
            body.velocity = direction.normalized * CurrentSpeed ();
        }
    }

    // Keeps the speed steady and the path off the horizontal.
    private void FixedUpdate () {
        if (!ballInPlay || body.isKinematic)
            return;
        Vector3 v = body.velocity;
        v.z = 0;
        if (v == Vector3.zero)
            return;
        v = v.normalized;
        if (Mathf.Abs (v.y) < 0.2f)
            v = new Vector3 (v.x, v.y < 0 ? -0.2f : 0.2f, 0).normalized;
        body.velocity = v * CurrentSpeed ();
    }

    private void OnCollisionEnter (Collision collision) {
        if (!ballInPlay || !collision.collider.CompareTag ("Player"))
            return;
        SingletonPrefab<SoundManager>.Instance.PlayBallCollisionPlayerSound ();
        Player player = collision.gameObject.GetComponent<Player> ();
        if (player != null && player.HasMagnit ())
            ChangeState (BallState.Idle, player, Vector3.zero);
    }

    // A ball put away loses its timed effects (its coroutines stop with it) and gets back its look:
    // its sprites' alpha and its particles, which a win fades and hides.
    private void OnDisable () {
        speedUp = speedDown = 1;
        areaSpeed = 0;
        transform.localScale = baseScale;
        for (int i = 0; i < ballSprites.Length; i++) {
            Color c = ballSprites [i].color;
            c.a = baseAlpha [i];
            ballSprites [i].color = c;
        }
        for (int i = 0; i < particles.Length; i++)
            particles [i].gameObject.SetActive (true);
        if (powered)
            SetPower (false);
    }

    public void OnSlowAreaIn (float speedArea) { areaSpeed = speedArea; }

    public void OnSlowAreaOut () { areaSpeed = 0; }

    public void HideAllParticles () {
        for (int i = 0; i < particles.Length; i++)
            particles [i].gameObject.SetActive (false);
    }

    // n more balls from the pool, here, flying 30, -30, 60... degrees off this one's way.
    public void Clone (int n) {
        Vector3 dir = ballInPlay ? body.velocity : Vector3.up;
        for (int i = 0; i < n; i++) {
            GameObject obj = Singleton<BallsPool>.Instance.GetPooledObject ();
            if (obj == null)
                return;
            obj.transform.position = transform.position;
            obj.SetActive (true);
            float angle = (i % 2 == 0 ? 30 : -30) * (i / 2 + 1);
            obj.GetComponent<Ball> ().ChangeState (BallState.Fly, Field.player, Turn (dir, angle));
        }
    }

    private static Vector3 Turn (Vector3 v, float degrees) {
        float r = degrees * Mathf.Deg2Rad, c = Mathf.Cos (r), s = Mathf.Sin (r);
        return new Vector3 (v.x * c - v.y * s, v.x * s + v.y * c, 0);
    }

    IEnumerator SetBigger (float time) {
        transform.localScale = baseScale * Field.scaleBigBall;
        yield return new WaitForSeconds (time);
        transform.localScale = baseScale;
    }

    IEnumerator SetPowerBall (float time) {
        SetPower (true);
        yield return new WaitForSeconds (time);
        SetPower (false);
    }

    // Blocks as triggers let the ball pass through and break them.
    private void SetPower (bool on) {
        powered = on;
        Block[] blocks = Field.allBlockOnField;
        for (int i = 0; blocks != null && i < blocks.Length; i++)
            if (blocks [i] != null)
                blocks [i].SetTrigger (on);
    }

    IEnumerator SpeedUp (float time) {
        speedUp = 1.5f;
        yield return new WaitForSeconds (time);
        speedUp = 1;
    }

    IEnumerator SpeedDown (float time) {
        speedDown = 0.6f;
        yield return new WaitForSeconds (time);
        speedDown = 1;
    }
}
