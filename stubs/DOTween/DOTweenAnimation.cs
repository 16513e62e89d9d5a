// Stand-in for DOTween Pro's DOTweenAnimation and DOTweenVisualManager: inspector-built tweens with UnityEvent callbacks.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening.Core {
    public enum DOTweenAnimationType { None, Move, Fade, Color }
    public enum VisualManagerPreset { Custom, PoolingSystem }
    public enum OnEnableBehaviour { None, Play, Restart, RestartFromSpawnPoint }
    public enum OnDisableBehaviour { None, Pause, Rewind, Kill, KillAndComplete, DestroyGameObject }
}

namespace DG.Tweening {
    // Move: localPosition to endValueV3 (by it if isRelative); Fade: alpha of the Graphic or
    // SpriteRenderer here to endValueFloat; Color: to endValueColor. isFrom plays back from there.
    // Start values are taken at Awake (or first play); the tween is built at its first play.
    public class DOTweenAnimation : MonoBehaviour {
        static readonly List<DOTweenAnimation> all = new List<DOTweenAnimation>();

        public DOTweenAnimationType animationType;
        public float duration = 1, delay;
        public Ease easeType = Ease.OutQuad;
        public bool autoPlay = true, autoKill = true, isIndependentUpdate, isRelative, isFrom;
        public string id = "";
        public Vector3 endValueV3;
        public float endValueFloat;
        public Color endValueColor = new Color(1, 1, 1, 1);
        public bool hasOnPlay, hasOnComplete, hasOnRewind;
        public UnityEvent onPlay = new UnityEvent(), onComplete = new UnityEvent(), onRewind = new UnityEvent();

        Tween tween;
        bool captured;
        Vector3 pos0;
        Color col0;

        void Awake() {
            if (!all.Contains(this)) all.Add(this);
            Capture();
        }

        void Start() {
            if (autoPlay && Live() == null) DOPlay();
        }

        void OnDestroy() {
            all.Remove(this);
            if (Live() != null) tween.Kill();
        }

        void Capture() {
            if (captured) return;
            captured = true;
            pos0 = transform.localPosition;
            var g = GetComponent<Graphic>();
            var s = GetComponent<SpriteRenderer>();
            col0 = g != null ? g.color : s != null ? s.color : new Color(1, 1, 1, 1);
        }

        void SetColor(Color c) {
            var g = GetComponent<Graphic>();
            if (g != null) g.color = c;
            var s = GetComponent<SpriteRenderer>();
            if (s != null) s.color = c;
        }

        // A clone copies the field, so a tween is ours only if it names us as owner.
        Tween Live() => tween != null && !tween.killed && tween.owner == (object)this ? tween : null;

        Tween Get() {
            if (Live() != null) return tween;
            Capture();
            Color c = animationType == DOTweenAnimationType.Color ? endValueColor : col0;
            if (animationType == DOTweenAnimationType.Fade) c.a = endValueFloat;
            var t = animationType == DOTweenAnimationType.Move
                ? Tweener.Make(() => pos0, v => transform.localPosition = v, isRelative ? pos0 + endValueV3 : endValueV3, duration, DOTween.V)
                : Tweener.Make(() => col0, SetColor, c, duration, DOTween.C);
            t.from = isFrom;
            t.ease = easeType;
            t.autoKill = autoKill;
            t.isIndependentUpdate = isIndependentUpdate;
            t.delay = delay;
            t.playing = false;
            t.owner = this;
            t.onComplete = () => { if (hasOnComplete) onComplete.Invoke(); };
            return tween = t;
        }

        public void DOPlay() {
            var t = Get();
            if (t.playing || t.complete) return;
            if (hasOnPlay) onPlay.Invoke();
            t.DoPlay();
        }

        public void DORestart() {
            var t = Get();
            if (hasOnPlay) onPlay.Invoke();
            t.Restart();
        }

        public void DORewind() {
            if (Live() == null) return;
            tween.Rewind();
            if (hasOnRewind) onRewind.Invoke();
        }

        // Restarts every awakened DOTweenAnimation with this id, wherever it is.
        public void DORestartAllById(string id) {
            all.RemoveAll(a => a == null);
            foreach (var a in all.ToArray())
                if (a != null && a.id == id) a.DORestart();
        }
    }

    // Plays or restarts the DOTweenAnimations on its object on enable; rewinds them on disable.
    public class DOTweenVisualManager : MonoBehaviour {
        public VisualManagerPreset preset;
        public OnEnableBehaviour onEnableBehaviour;
        public OnDisableBehaviour onDisableBehaviour;

        void OnEnable() {
            foreach (var a in GetComponents<DOTweenAnimation>()) {
                if (onEnableBehaviour == OnEnableBehaviour.Play) a.DOPlay();
                else if (onEnableBehaviour != OnEnableBehaviour.None) a.DORestart();
            }
        }

        void OnDisable() {
            if (onDisableBehaviour != OnDisableBehaviour.Rewind) return;
            foreach (var a in GetComponents<DOTweenAnimation>()) a.DORewind();
        }
    }
}
