// Stand-in for the Unity player loop: scene load, messages, Instantiate and Destroy, coroutines, the
// frame loop and input. The host (example/) drives it through the public members of Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

    public static class Engine {
        public static Action<string> Output = Console.WriteLine;
        internal static List<GameObject> sceneObjects = new List<GameObject> ();
        internal static bool loading;
        static bool endOfFrame;
        static List<Coroutine> coroutines = new List<Coroutine> ();
        static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>> ();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();

        public static void Print (string line) { Output (line); }

        // Builds the scene: every field is set before any Awake, as when Unity loads a scene file.
        public static void Load (Action build) {
            loading = true;
            try {
                build ();
            } finally {
                loading = false;
            }
            foreach (var g in sceneObjects.Where (g => g.transform.parent == null).ToList ())
                Awaken (g);
        }

        // A prefab is an asset: never found, awakened or updated; only cloned.
        public static void MarkAsset (GameObject g) {
            g.isAsset = true;
            sceneObjects.Remove (g);
            foreach (Transform c in g.transform)
                MarkAsset (c.gameObject);
        }

        // One frame; input, when given, is the taps and drags the event system handles after Start.
        public static void Frame (Action input = null) {
            Time.frameCount++;
            // Every frame advances by exactly fixedDeltaTime (1/60 s at timeScale 1). Unity
            // advances by the real time that has passed, so runs here repeat exactly.
            Time.unscaledDeltaTime = Time.fixedDeltaTime;
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += Time.unscaledDeltaTime;
            foreach (var b in Live ())
                if (!b.started && b.isActiveAndEnabled && !b.destroyed) {
                    b.started = true;
                    Send (b, "Start");
                }
            input?.Invoke ();
            // FixedUpdate and the physics step run exactly once per frame here, and not at all
            // while timeScale is 0. Unity runs as many fixed steps as the built-up scaled time
            // calls for, which can be none or several.
            if (Time.timeScale > 0) {
                Broadcast ("FixedUpdate");
                Physics.Step (Time.fixedDeltaTime);
            }
            Broadcast ("Update");
            RunCoroutines (false);
            Broadcast ("LateUpdate");
            DG.Tweening.DOTween.Tick (Time.deltaTime, Time.unscaledDeltaTime);
            RunCoroutines (true);
            foreach (var d in destroys.Where (d => d.Value <= Time.time).ToList ()) {
                destroys.Remove (d);
                DestroyNow (d.Key);
            }
            Input.keys.Clear ();
            Input.mouseUp = false;
        }

        public static void Run (float seconds) {
            for (int i = 0; i < Mathf.RoundToInt (seconds / Time.fixedDeltaTime); i++)
                Frame ();
        }

        public static void KeyUp (KeyCode key) {
            Input.keys.Add (key);
            Frame ();
        }

        public static void MouseUp (bool overUI, Action tap = null) {
            Input.mouseUp = true;
            Input.overUI = overUI;
            Frame (tap);
        }

        // Ends the running game so that a new scene can be loaded (the saved PlayerPrefs stay).
        public static void Reset () {
            foreach (var g in sceneObjects)
                foreach (var c in g.components)
                    c.destroyed = g.destroyed = true;
            sceneObjects.Clear ();
            coroutines.Clear ();
            destroys.Clear ();
            Physics.contacts.Clear ();
            DG.Tweening.DOTween.KillAll ();
            Time.time = Time.unscaledTime = 0;
            Time.timeScale = 1;
        }

        static List<MonoBehaviour> Live () {
            return sceneObjects.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
        }

        static void Broadcast (string message) {
            foreach (var b in Live ())
                if (b.started && b.isActiveAndEnabled && !b.destroyed)
                    Send (b, message);
        }

        internal static MethodInfo FindMethod (Type type, string name, int argc) {
            string key = type.FullName + "." + name + argc;
            MethodInfo m;
            if (!methods.TryGetValue (key, out m)) {
                for (var t = type; m == null && t != typeof (MonoBehaviour) && t != typeof (Behaviour); t = t.BaseType)
                    m = t.GetMethods (BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault (x => x.Name == name && x.GetParameters ().Length == argc);
                methods[key] = m;
            }
            return m;
        }

        internal static void Send (Component c, string message, object arg = null) {
            if (!(c is Behaviour))
                return;
            var m = FindMethod (c.GetType (), message, arg == null ? 0 : 1);
            try {
                m?.Invoke (c, arg == null ? null : new[] { arg });
            } catch (TargetInvocationException e) {
                Print ("error: " + e.InnerException);
            }
        }

        internal static void Enable (Component c) {
            var b = c as Behaviour;
            if (b == null)
                return;
            if (!b.awoken) {
                b.awoken = true;
                Send (b, "Awake");
            }
            if (b.enabled && !b.enabledCalled && b.go.activeInHierarchy && !b.destroyed) {
                b.enabledCalled = true;
                Send (b, "OnEnable");
            }
        }

        internal static void Disable (Behaviour b) {
            if (b.enabledCalled) {
                b.enabledCalled = false;
                Send (b, "OnDisable");
            }
        }

        static void Awaken (GameObject g) {
            foreach (var c in g.components.ToList ())
                if (g.activeInHierarchy)
                    Enable (c);
            foreach (Transform t in g.transform)
                if (t.gameObject.activeInHierarchy)
                    Awaken (t.gameObject);
        }

        static void Deactivate (GameObject g) {
            foreach (var b in g.components.OfType<Behaviour> ().ToList ())
                Disable (b);
            coroutines.RemoveAll (c => c.owner.go == g && (c.done = true));
            foreach (Transform t in g.transform)
                if (t.gameObject.activeSelf)
                    Deactivate (t.gameObject);
        }

        internal static void ActivationChanged (GameObject g, bool was) {
            if (loading || g.isAsset || g.activeInHierarchy == was)
                return;
            if (was)
                Deactivate (g);
            else
                Awaken (g);
        }

        internal static void ScheduleDestroy (Object obj, float t) {
            if (obj != null)
                destroys.Add (new KeyValuePair<Object, float> (obj, Time.time + t));
        }

        static void DestroyNow (Object obj) {
            if (obj == null)
                return;
            var g = obj as GameObject;
            if (g != null) {
                if (g.activeInHierarchy)
                    Deactivate (g);
                foreach (Transform t in g.transform)
                    DestroyNow (t.gameObject);
                foreach (var c in g.components.ToList ())
                    DestroyNow (c);
                g.transform.parent?.children.Remove (g.transform);
                sceneObjects.Remove (g);
            } else if (obj is Component) {
                var c = (Component)obj;
                if (c is Behaviour)
                    Disable ((Behaviour)c);
                if (c is Behaviour && ((Behaviour)c).awoken)
                    Send (c, "OnDestroy");
                coroutines.RemoveAll (r => r.owner == c && (r.done = true));
                if (!(c is Transform))
                    c.go.components.Remove (c);
            }
            obj.destroyed = true;
        }

        // Clones the whole hierarchy with its components and serialized fields; references inside the
        // clone point at the clones. The clones then wake up unless the scene is still loading.
        internal static T Clone<T> (T original, Transform parent, bool worldPositionStays, Vector3? position) where T : Object {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
            bool wasLoading = loading;
            loading = true;
            var root = CloneTree (source, map);
            foreach (var pair in map.ToList ())
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields (pair.Key, pair.Value, map, true);
            root.name = source.name + "(Clone)";
            if (parent != null)
                root.transform.SetParent (parent, worldPositionStays);
            if (position.HasValue)
                root.transform.position = position.Value;
            loading = wasLoading;
            if (!loading && root.activeInHierarchy && !root.isAsset)
                Awaken (root);
            return (T)map[original];
        }

        static GameObject CloneTree (GameObject s, Dictionary<object, object> map) {
            var g = new GameObject (s.name, s.transform is RectTransform);
            g.tag = s.tag;
            g.layer = s.layer;
            g.SetActive (s.activeSelf);
            map[s] = g;
            map[s.transform] = g.transform;
            g.transform.localPosition = s.transform.localPosition;
            g.transform.localScale = s.transform.localScale;
            g.transform.rotation = s.transform.rotation;
            if (s.transform is RectTransform)
                ((RectTransform)g.transform).rect = ((RectTransform)s.transform).rect;
            foreach (var c in s.components.Where (c => !(c is Transform))) {
                var n = (Component)Activator.CreateInstance (c.GetType ());
                n.go = g;
                g.components.Add (n);
                if (c is Behaviour)
                    ((Behaviour)n).enabled = ((Behaviour)c).enabled;
                map[c] = n;
            }
            foreach (Transform t in s.transform)
                CloneTree (t.gameObject, map).transform.SetParent (g.transform, false);
            return g;
        }

        // Components keep what Unity serializes: public or [SerializeField] fields (and the stand-ins'
        // public properties); other classes of this library are copied whole.
        static void CopyFields (object from, object to, Dictionary<object, object> map, bool serializedOnly) {
            for (var t = from.GetType (); t != typeof (Behaviour) && t != typeof (Component) && t != typeof (object); t = t.BaseType)
                foreach (var f in t.GetFields (BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!serializedOnly || (f.IsPublic || f.IsDefined (typeof (SerializeField)) || f.Name.EndsWith ("k__BackingField")) && !f.IsDefined (typeof (NonSerializedAttribute)))
                        f.SetValue (to, CloneValue (f.GetValue (from), map));
        }

        static object CloneValue (object v, Dictionary<object, object> map) {
            object done;
            if (v == null || v is string || v is Type || v.GetType ().IsValueType)
                return v;
            if (map.TryGetValue (v, out done) || v is Object)
                return done ?? v;
            var d = v as Delegate;
            if (d != null)
                return d.Target is Object && map.TryGetValue (d.Target, out done) ? Delegate.CreateDelegate (d.GetType (), done, d.Method) : d;
            var a = v as Array;
            if (a != null) {
                var na = (Array)a.Clone ();
                map[v] = na;
                for (int i = 0; i < a.Length; i++)
                    na.SetValue (CloneValue (a.GetValue (i), map), i);
                return na;
            }
            if (v is IList && v.GetType ().IsGenericType) {
                var nl = (IList)Activator.CreateInstance (v.GetType ());
                map[v] = nl;
                foreach (var x in (IList)v)
                    nl.Add (CloneValue (x, map));
                return nl;
            }
            // The clone shares objects of classes from other assemblies, apart from arrays and
            // generic lists. Unity would give the clone its own copy of a [Serializable] class
            // instead.
            if (v.GetType ().Assembly != typeof (Engine).Assembly)
                return v;
            var n = RuntimeHelpers.GetUninitializedObject (v.GetType ());
            map[v] = n;
            CopyFields (v, n, map, false);
            return n;
        }

        internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string name) {
            if (!owner.go.activeInHierarchy) {
                Print ("error: Coroutine couldn't be started because " + owner.name + " is inactive");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = name };
            coroutines.Add (c);
            Step (c);
            return c;
        }

        internal static void StopCoroutines (Predicate<Coroutine> which) {
            coroutines.RemoveAll (c => which (c) && (c.done = true));
        }

        static void Step (Coroutine c) {
            bool more = false;
            try {
                more = c.routine.MoveNext ();
            } catch (Exception e) {
                Print ("error: " + e);
            }
            if (!more || c.done) {
                c.done = true;
                coroutines.Remove (c);
                return;
            }
            var wait = c.routine.Current;
            if (wait is IEnumerator)
                wait = StartCoroutine (c.owner, (IEnumerator)wait, null);
            c.wait = wait;
            c.frame = Time.frameCount;
            c.atEndOfFrame = endOfFrame;
            if (wait is WaitForSeconds)
                c.until = Time.time + ((WaitForSeconds)wait).seconds;
        }

        static bool Ready (Coroutine c) {
            if (c.wait is WaitForEndOfFrame)
                return endOfFrame && (Time.frameCount > c.frame || !c.atEndOfFrame);
            if (endOfFrame || Time.frameCount == c.frame)
                return false;
            if (c.wait is WaitForSeconds)
                return Time.time >= c.until;
            if (c.wait is Coroutine)
                return ((Coroutine)c.wait).done;
            if (c.wait is CustomYieldInstruction)
                return !((CustomYieldInstruction)c.wait).keepWaiting;
            return true;
        }

        static void RunCoroutines (bool atEndOfFrame) {
            endOfFrame = atEndOfFrame;
            foreach (var c in coroutines.ToList ())
                if (!c.done && Ready (c))
                    Step (c);
            endOfFrame = false;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done, atEndOfFrame;
        internal object wait;
        internal int frame;
        internal float until;
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal float seconds;
        public WaitForSeconds (float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction {
        public abstract bool keepWaiting { get; }
    }

    public static class Time {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime;
        /// <summary>
        /// Unity's default fixedDeltaTime is 0.02 s. Here it is 1/60 s, and it is also the length
        /// of every frame.
        /// </summary>
        public static float timeScale = 1, fixedDeltaTime = 1 / 60f;
        public static int frameCount;
    }

    public static class Input {
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode> ();
        internal static bool mouseUp, overUI;
        public static bool GetKeyUp (KeyCode key) { return keys.Contains (key); }
        /// <summary>
        /// Only the left button is reported; any other button gives false here, where Unity reports
        /// that button.
        /// </summary>
        public static bool GetMouseButtonUp (int button) { return button == 0 && mouseUp; }
    }

    /// <summary>
    /// The numeric values differ from Unity's, where Space is 32 and A is 97, so casts between
    /// KeyCode and int do not match it.
    /// </summary>
    public enum KeyCode {
        None, Space, Return, Escape,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }
}
