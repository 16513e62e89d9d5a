// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform. Messages, coroutines and the frame loop live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        internal bool destroyed;
        public string name { get; set; }

        public static bool operator == (Object x, Object y) {
            bool xNull = (object)x == null || x.destroyed, yNull = (object)y == null || y.destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals (x, y);
        }
        public static bool operator != (Object x, Object y) { return !(x == y); }
        public static implicit operator bool (Object o) { return o != null; }
        public override bool Equals (object other) { return ReferenceEquals (this, other); }
        public override int GetHashCode () { return base.GetHashCode (); }
        /// <summary>
        /// Gives just the name; Unity's ToString also appends the type in parentheses.
        /// </summary>
        public override string ToString () { return name; }

        public static T Instantiate<T> (T original) where T : Object { return Engine.Clone (original, null, false, null); }
        public static T Instantiate<T> (T original, Transform parent) where T : Object { return Engine.Clone (original, parent, false, null); }
        public static T Instantiate<T> (T original, Transform parent, bool worldPositionStays) where T : Object {
            return Engine.Clone (original, parent, worldPositionStays, null);
        }
        /// <summary>
        /// The rotation argument is ignored here, unlike Unity, which sets the clone's rotation
        /// from it.
        /// </summary>
        public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
            return Engine.Clone (original, null, false, position);
        }
        /// <summary>
        /// Rotation is ignored here as well, unlike Unity.
        /// </summary>
        public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
            return Engine.Clone (original, parent, false, position);
        }

        public static void Destroy (Object obj, float t = 0) { Engine.ScheduleDestroy (obj, t); }

        public static T FindObjectOfType<T> () where T : Object { return FindObjectsOfType<T> ().FirstOrDefault (); }
        public static T[] FindObjectsOfType<T> () where T : Object {
            if (typeof (T) == typeof (GameObject))
                return Engine.sceneObjects.Where (g => g.activeInHierarchy).Cast<T> ().ToArray ();
            return Engine.sceneObjects.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()).ToArray ();
        }
    }

    public sealed class GameObject : Object {
        internal List<Component> components = new List<Component> ();
        internal bool isAsset;
        bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }

        internal GameObject (string name, bool rect) {
            this.name = name;
            transform = rect ? new RectTransform () : new Transform ();
            transform.go = this;
            components.Add (transform);
            Engine.sceneObjects.Add (this);
        }
        public GameObject (string name, params Type[] types) : this (name, types.Contains (typeof (RectTransform))) {
            foreach (var t in types)
                if (!typeof (Transform).IsAssignableFrom (t))
                    AddComponent (t);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        /// <summary>
        /// A plain string compare: a tag that is not defined gives false here, unlike Unity, which
        /// throws.
        /// </summary>
        public bool CompareTag (string t) { return tag == t; }

        public void SetActive (bool value) {
            if (value == active)
                return;
            bool was = activeInHierarchy;
            active = value;
            Engine.ActivationChanged (this, was);
        }

        public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
        public Component AddComponent (Type type) {
            foreach (RequireComponent r in type.GetCustomAttributes (typeof (RequireComponent), true))
                if (GetComponent (r.m_Type) == null)
                    AddComponent (r.m_Type);
            var c = (Component)Activator.CreateInstance (type);
            c.go = this;
            components.Add (c);
            if (activeInHierarchy && !isAsset && !Engine.loading)
                Engine.Enable (c);
            return c;
        }

        public Component GetComponent (Type type) { return components.FirstOrDefault (c => type.IsInstanceOfType (c) && !c.destroyed); }
        public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
        public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }
        public T GetComponentInChildren<T> () { return GetComponentsInChildren<T> (false).FirstOrDefault (); }
        // The object itself is always searched; its children only when active, unless includeInactive.
        public T[] GetComponentsInChildren<T> (bool includeInactive = false) {
            return GetComponents<T> ().Concat (transform.children.Where (c => includeInactive || c.gameObject.activeInHierarchy)
                .SelectMany (c => c.gameObject.GetComponentsInChildren<T> (includeInactive))).ToArray ();
        }
        public T GetComponentInParent<T> () {
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.GetComponents<T> ())
                    return c;
            return default (T);
        }
    }

    public class Component : Object {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public new string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag (string t) { return go.tag == t; }
        public Component GetComponent (Type type) { return go.GetComponent (type); }
        public T GetComponent<T> () { return go.GetComponent<T> (); }
        public T[] GetComponents<T> () { return go.GetComponents<T> (); }
        public T GetComponentInChildren<T> () { return go.GetComponentInChildren<T> (); }
        public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return go.GetComponentsInChildren<T> (includeInactive); }
        public T GetComponentInParent<T> () { return go.GetComponentInParent<T> (); }
    }

    public class Behaviour : Component {
        bool on = true;
        internal bool awoken, enabledCalled, started;
        public bool enabled {
            get { return on; }
            set {
                if (on == value)
                    return;
                on = value;
                if (!go.activeInHierarchy || !awoken)
                    return;
                if (value)
                    Engine.Enable (this);
                else
                    Engine.Disable (this);
            }
        }
        public bool isActiveAndEnabled { get { return on && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine, null); }
        public Coroutine StartCoroutine (string methodName, object value = null) {
            var m = Engine.FindMethod (GetType (), methodName, value == null ? 0 : 1);
            var args = value == null ? null : new[] { Convert.ChangeType (value, m.GetParameters ()[0].ParameterType) };
            return Engine.StartCoroutine (this, (IEnumerator)m.Invoke (this, args), methodName);
        }
        public void StopCoroutine (IEnumerator routine) { Engine.StopCoroutines (c => c.owner == this && c.routine == routine); }
        public void StopCoroutine (Coroutine routine) { Engine.StopCoroutines (c => c == routine); }
        public void StopCoroutine (string methodName) { Engine.StopCoroutines (c => c.owner == this && c.methodName == methodName); }
        public void StopAllCoroutines () { Engine.StopCoroutines (c => c.owner == this); }
    }

    public class Transform : Component, IEnumerable {
        internal List<Transform> children = new List<Transform> ();
        Transform parentT;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Rotation is a plain field here with no parent-relative form, and position and scale
        /// ignore it, unlike Unity.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get { return parentT; } set { SetParent (value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild (int i) { return children[i]; }
        /// <summary>
        /// Only a direct child with exactly this name is found; Unity also accepts a
        /// slash-separated path.
        /// </summary>
        public Transform Find (string n) { return children.FirstOrDefault (c => c.name == n); }
        public Transform FindChild (string n) { return Find (n); }
        public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }

        public Vector3 lossyScale {
            get { return parentT == null ? localScale : Vector3.Scale (parentT.lossyScale, localScale); }
        }
        public Vector3 position {
            get { return parentT == null ? localPosition : parentT.position + Vector3.Scale (parentT.lossyScale, localPosition); }
            set { localPosition = parentT == null ? value : Vector3.Unscale (value - parentT.position, parentT.lossyScale); }
        }

        public void SetParent (Transform p) { SetParent (p, true); }
        public void SetParent (Transform p, bool worldPositionStays) {
            Vector3 pos = position, scale = lossyScale;
            bool was = go.activeInHierarchy;
            if (parentT != null)
                parentT.children.Remove (this);
            parentT = p;
            if (p != null) {
                p.children.Add (this);
                if (p.go.isAsset)
                    Engine.MarkAsset (go);
            }
            if (worldPositionStays) {
                position = pos;
                localScale = p == null ? scale : Vector3.Unscale (scale, p.lossyScale);
            }
            Engine.ActivationChanged (go, was);
        }
    }

    public class RectTransform : Transform {
        /// <summary>
        /// A writable field with a fixed default here; in Unity rect is read-only and follows the
        /// anchors and size.
        /// </summary>
        public Rect rect = new Rect (0, 0, 100, 100);
    }
}
