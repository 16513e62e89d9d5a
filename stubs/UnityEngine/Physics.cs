// Stand-in for Unity's 3D physics, the least that lets a ball play: rigidbodies move by their velocity
// (plus gravity), axis-aligned boxes that newly overlap get OnTriggerEnter or OnCollisionEnter, a moving
// body that overlaps a solid box bounces off it, boxes that part after a trigger get OnTriggerExit.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public class PhysicMaterial : Object { }

    public class Rigidbody : Component {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
    }

    public class Collider : Behaviour {
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody> (); } }
        public virtual Bounds bounds { get { return new Bounds (transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        /// <summary>
        /// Rotation is ignored here, unlike Unity, whose bounds enclose the rotated box.
        /// </summary>
        public override Bounds bounds {
            get {
                var s = Vector3.Scale (size, transform.lossyScale);
                return new Bounds (transform.position + Vector3.Scale (center, transform.lossyScale),
                                   new Vector3 (Mathf.Abs (s.x), Mathf.Abs (s.y), Mathf.Abs (s.z)));
            }
        }
    }

    public class Collision {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public static class Physics {
        public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
        static HashSet<int> ignored = new HashSet<int> ();
        /// <summary>
        /// Only entering contacts and trigger exits are reported here; Unity also sends
        /// OnCollisionStay, OnCollisionExit and OnTriggerStay.
        /// </summary>
        internal static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>> ();

        public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore = true) {
            foreach (int key in new[] { layer1 * 32 + layer2, layer2 * 32 + layer1 })
                if (ignore)
                    ignored.Add (key);
                else
                    ignored.Remove (key);
        }

        internal static void Step (float dt) {
            foreach (var body in Object.FindObjectsOfType<Rigidbody> ().Where (b => !b.isKinematic)) {
                if (body.useGravity)
                    body.velocity += gravity * dt;
                body.transform.position += body.velocity * dt;
            }
            var colliders = Object.FindObjectsOfType<Collider> ().Where (c => c.enabled).ToArray ();
            var moving = colliders.Select (c => c.attachedRigidbody != null).ToArray ();
            var now = new HashSet<KeyValuePair<Collider, Collider>> ();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++) {
                    Collider a = colliders[i], b = colliders[j];
                    if ((!moving[i] && !moving[j]) || ignored.Contains (a.gameObject.layer * 32 + b.gameObject.layer))
                        continue;
                    var pair = new KeyValuePair<Collider, Collider> (a, b);
                    if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy || !Overlap (a.bounds, b.bounds))
                        continue;
                    now.Add (pair);
                    if (!contacts.Contains (pair))
                        Touch (a, b);
                    else if (!a.isTrigger && !b.isTrigger) {
                        Bounce (a, b);
                        Bounce (b, a);
                    }
                }
            foreach (var gone in contacts.Where (p => !now.Contains (p) && (p.Key.isTrigger || p.Value.isTrigger)))
                if (gone.Key.gameObject.activeInHierarchy && gone.Value.gameObject.activeInHierarchy) {
                    Tell (gone.Key, "OnTriggerExit", gone.Value);
                    Tell (gone.Value, "OnTriggerExit", gone.Key);
                }
            contacts = now;
        }

        static bool Overlap (Bounds a, Bounds b) {
            return Mathf.Abs (a.center.x - b.center.x) < (a.size.x + b.size.x) / 2
                && Mathf.Abs (a.center.y - b.center.y) < (a.size.y + b.size.y) / 2
                && Mathf.Abs (a.center.z - b.center.z) < (a.size.z + b.size.z) / 2;
        }

        static void Touch (Collider a, Collider b) {
            if (a.isTrigger || b.isTrigger) {
                Tell (a, "OnTriggerEnter", b);
                Tell (b, "OnTriggerEnter", a);
                return;
            }
            Bounce (a, b);
            Bounce (b, a);
            Tell (a, "OnCollisionEnter", new Collision { collider = b });
            Tell (b, "OnCollisionEnter", new Collision { collider = a });
        }

        // Mirrors the moving body's velocity on the axis of least overlap and pushes it out.
        static void Bounce (Collider mover, Collider other) {
            // The material is never read, so a bounce keeps full speed on the reflected axis, and
            // z is never resolved; in Unity bounciness and friction come from the PhysicMaterial.
            var body = mover.attachedRigidbody;
            if (body == null || body.isKinematic)
                return;
            Bounds a = mover.bounds, b = other.bounds;
            float dx = (a.size.x + b.size.x) / 2 - Mathf.Abs (a.center.x - b.center.x);
            float dy = (a.size.y + b.size.y) / 2 - Mathf.Abs (a.center.y - b.center.y);
            var v = body.velocity;
            if (dx < dy) {
                float side = a.center.x < b.center.x ? -1 : 1;
                if (v.x * side < 0)
                    v.x = -v.x;
                body.transform.position += new Vector3 (side * dx, 0, 0);
            } else {
                float side = a.center.y < b.center.y ? -1 : 1;
                if (v.y * side < 0)
                    v.y = -v.y;
                body.transform.position += new Vector3 (0, side * dy, 0);
            }
            body.velocity = v;
        }

        static void Tell (Collider c, string message, object arg) {
            // Only the collider's own object is told; Unity also sends these messages to the
            // attached rigidbody's object.
            foreach (var b in c.gameObject.GetComponents<MonoBehaviour> ())
                if (c.gameObject.activeInHierarchy)
                    Engine.Send (b, message, arg);
        }
    }
}
