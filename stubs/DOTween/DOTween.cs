// Stand-in for DOTween: tweens, sequences and the shortcuts the game calls, advanced by the host's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening.Core {
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening {
    public delegate void TweenCallback();
    /// <summary>
    /// Only five of DOTween's eases exist here, and both Unset and OutQuad take the OutQuad curve.
    /// </summary>
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad }

    public abstract class Tween {
        public TweenCallback onUpdate, onComplete;
        internal Ease ease = Ease.OutQuad;
        internal float delay, elapsed;
        internal bool isIndependentUpdate, autoKill = true, playing = true, complete, killed, started, nested;
        internal object owner;
        internal abstract float Duration { get; }
        internal abstract void Apply(float p, bool fire);
        internal virtual void Startup() { }

        // Moves to p seconds into the tween; fire=false only sets values (rewind).
        internal void Goto(float p, bool fire) {
            if (!started) { started = true; Startup(); }
            float d = Duration;
            if (p > d) p = d;
            if (p < 0) p = 0;
            Apply(p, fire);
            if (!fire || killed) return;
            if (onUpdate != null) onUpdate();
            if (p >= d && !complete) {
                complete = true;
                if (onComplete != null) onComplete();
            }
        }

        internal void Done() {
            playing = false;
            if (autoKill) Kill();
        }

        internal void Kill() {
            killed = true;
            playing = false;
            DOTween.tweens.Remove(this);
        }

        internal void DoPlay() {
            if (killed || nested || complete) return;
            playing = true;
            if (Duration <= 0 && delay <= 0) { Goto(0, true); Done(); }
        }

        public void Restart() {
            if (killed || nested) return;
            Rewind();
            playing = true;
            if (delay <= 0) Goto(0, true);
            if (complete) Done();
        }

        internal void Rewind() {
            elapsed = 0;
            complete = playing = false;
            if (started) Goto(0, false);
        }

        public CustomYieldInstruction WaitForCompletion() => new TweenWait { t = this };

        class TweenWait : CustomYieldInstruction {
            internal Tween t;
            public override bool keepWaiting => !t.killed && !t.complete;
        }
    }

    public class Tweener : Tween {
        internal float duration;
        internal bool from;
        Action startup;
        Action<float> apply;
        internal override float Duration => duration;
        internal override void Startup() => startup();

        internal override void Apply(float p, bool fire) {
            float k = duration > 0 ? p / duration : 1;
            switch (ease) {
                case Ease.Linear: break;
                case Ease.InQuad: k = k * k; break;
                case Ease.InOutQuad: k = k < 0.5f ? 2 * k * k : 1 - 2 * (1 - k) * (1 - k); break;
                default: k = 1 - (1 - k) * (1 - k); break;
            }
            apply(k);
        }

        internal static Tweener Make<T>(DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> lerp) {
            var tw = new Tweener { duration = duration };
            T a = default(T), b = end;
            tw.startup = () => { if (tw.from) { a = end; b = get(); } else a = get(); };
            tw.apply = k => set(lerp(a, b, k));
            DOTween.tweens.Add(tw);
            return tw;
        }
    }

    public sealed class Sequence : Tween {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        float duration;
        internal override float Duration => duration;

        public Sequence Append(Tween t) => Insert(duration, t);

        public Sequence Insert(float atPosition, Tween t) {
            t.nested = true;
            t.playing = false;
            DOTween.tweens.Remove(t);
            items.Add(new KeyValuePair<float, Tween>(atPosition, t));
            duration = Math.Max(duration, atPosition + t.Duration);
            return this;
        }

        internal override void Apply(float p, bool fire) {
            if (!fire) {
                for (int i = items.Count - 1; i >= 0; i--) {
                    var t = items[i].Value;
                    t.complete = false;
                    if (t.started) t.Goto(p - items[i].Key, false);
                }
                return;
            }
            foreach (var it in items.ToArray())
                if (p >= it.Key && !it.Value.complete && !killed) it.Value.Goto(p - it.Key, true);
        }
    }

    public static class DOTween {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() {
            var s = new Sequence();
            tweens.Add(s);
            return s;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Tweener.Make(getter, setter, endValue, duration, F);

        public static void KillAll() {
            foreach (var t in tweens.ToArray()) t.Kill();
        }

        /// <summary>
        /// Tweens move only when the host calls this, unlike DOTween, which updates them itself
        /// through its own component every frame.
        /// </summary>
        internal static void Tick(float deltaTime, float unscaledDeltaTime) {
            foreach (var t in tweens.ToArray()) {
                if (t.killed || !t.playing) continue;
                try {
                    t.elapsed += t.isIndependentUpdate ? unscaledDeltaTime : deltaTime;
                    if (t.elapsed >= t.delay) t.Goto(t.elapsed - t.delay, true);
                    if (t.complete && !t.killed) t.Done();
                } catch (Exception) {
                    t.Kill(); // safe mode: a tween whose target is gone is dropped
                }
            }
        }

        internal static float F(float a, float b, float k) => a + (b - a) * k;
        internal static Vector3 V(Vector3 a, Vector3 b, float k) => a + (b - a) * k;
        internal static Color C(Color a, Color b, float k) => new Color(F(a.r, b.r, k), F(a.g, b.g, k), F(a.b, b.b, k), F(a.a, b.a, k));
    }

    public static class ShortcutExtensions {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Make(() => target.position, v => target.position = v, endValue, duration, DOTween.V);

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            Tweener.Make(() => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, DOTween.F);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            Tweener.Make(() => target.color, c => target.color = c, endValue, duration, DOTween.C);
    }

    public static class TweenSettingsExtensions {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween { t.DoPlay(); return t; }

        // The target jumps to endValue now and tweens back to where it was.
        public static T From<T>(this T t) where T : Tweener {
            t.from = true;
            if (!t.started) t.Goto(0, false);
            return t;
        }
    }
}
