// Stand-in for UnityEngine.Events: UnityEvent with runtime listeners, called in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase {
        internal List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners() { calls.Clear(); }
    }

    public class UnityEvent : UnityEventBase {
        public void AddListener(UnityAction call) { calls.Add(call); }
        /// <summary>
        /// A listener added twice loses only one copy here, whereas Unity's RemoveListener removes
        /// every matching call.
        /// </summary>
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void Invoke() {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void Invoke(T0 arg0) {
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }
}
