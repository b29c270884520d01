/*
 * Stands in for DOTween (DG.Tweening): value tweens, sequences and transform tweens, run on the
 * engine's frame clock (scaled time, or unscaled after SetUpdate(true)).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T value);

    public enum Ease { Linear, OutQuad }
    public enum RotateMode { FastBeyond360, WorldAxisAdd }
    public enum UpdateType { Normal }

    public abstract class Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal bool ignoreTimeScale;
        internal bool autoKill = true;
        internal bool killed;
        internal bool complete;
        internal bool playing = true;
        internal TweenCallback onComplete, onUpdate, onStepComplete;

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetLoops(int loops) { this.loops = loops; return this; }
        public Tween SetUpdate(bool isIndependentUpdate) { ignoreTimeScale = isIndependentUpdate; return this; }
        public Tween SetUpdate(UpdateType updateType, bool isIndependentUpdate) { ignoreTimeScale = isIndependentUpdate; return this; }
        public Tween SetAutoKill(bool autoKillOnCompletion) { autoKill = autoKillOnCompletion; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tween OnUpdate(TweenCallback action) { onUpdate = action; return this; }
        public Tween OnStepComplete(TweenCallback action) { onStepComplete = action; return this; }
        public Tween Play() { playing = true; return this; }

        // Moves the tween on by delta seconds; returns the time left over once it completes, or -1.
        internal abstract double Advance(double delta);

        internal double Finish(double left)
        {
            complete = true;
            onComplete?.Invoke();
            return left;
        }
    }

    // One value (or transform) tween: startup reads the start value, apply sets the eased position.
    public sealed class Tweener : Tween
    {
        readonly double duration;
        readonly Action startup;
        readonly Action<float> apply;
        bool started;
        double elapsed;
        int doneLoops;

        internal Tweener(float duration, Action startup, Action<float> apply)
        {
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override double Advance(double delta)
        {
            if (!started)
            {
                started = true;
                startup();
            }
            elapsed += delta;
            while (elapsed >= duration)
            {
                apply(1);
                onUpdate?.Invoke();
                doneLoops++;
                onStepComplete?.Invoke();
                if (killed)
                    return -1;
                if (loops >= 0 && doneLoops >= loops)
                    return Finish(elapsed - duration);
                elapsed -= duration;
            }
            float t = (float)(elapsed / duration);
            apply(ease == Ease.Linear ? t : -t * (t - 2));
            onUpdate?.Invoke();
            return -1;
        }
    }

    // Plays its appended tweens one after another.
    public sealed class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();
        int current;

        public Sequence Append(Tween t)
        {
            DOTween.running.Remove(t);
            tweens.Add(t);
            return this;
        }

        internal override double Advance(double delta)
        {
            while (current < tweens.Count)
            {
                delta = tweens[current].Advance(delta);
                if (delta < 0 || killed)
                {
                    onUpdate?.Invoke();
                    return -1;
                }
                current++;
            }
            onUpdate?.Invoke();
            return Finish(delta);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        static bool hooked;

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return Add(new Tweener(duration, () => from = getter(), p => setter((int)Math.Round(from + (endValue - from) * p))));
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Add(new Tweener(duration, () => from = getter(), p => setter(from + (endValue - from) * p)));
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(new Tweener(duration, () => { }, p => setter(startValue + (endValue - startValue) * p)));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (!hooked)
            {
                hooked = true;
                EngineHost.Frame += Update;
            }
            running.Add(tween);
            return tween;
        }

        static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in running.ToArray())
            {
                float delta = t.ignoreTimeScale ? unscaledDeltaTime : deltaTime;
                if (t.killed || t.complete || !t.playing || delta <= 0)
                    continue;
                try
                {
                    t.Advance(delta);
                }
                catch (Exception e)
                {
                    // A throwing callback is logged; the other tweens run on.
                    Debug.LogException(e);
                }
            }
            // autoKill is never read, so every completed tween leaves this list, whereas DOTween
            // keeps a tween set with SetAutoKill(false) alive after it completes so it can be
            // restarted or rewound.
            running.RemoveAll(t => t.killed || t.complete);
        }
    }

    public static class TweenExtensions
    {
        // Both tolerate a tween that was never made.
        public static void Kill(this Tween t)
        {
            // DOTween's Kill also takes an optional complete flag that first jumps the tween to
            // its end; this stub only marks the tween, which leaves the run list at the end of the
            // next frame update.
            if (t != null)
                t.killed = true;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.playing && !t.killed && !t.complete;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 from = Vector3.zero;
            // With WorldAxisAdd this stub adds endValue to the Euler angles, here and in
            // DOLocalRotate, while DOTween turns the transform by endValue about the world axes,
            // as Transform.Rotate does in world space; the two can differ when more than one axis
            // turns.
            return DOTween.Add(new Tweener(duration, () => from = target.eulerAngles,
                p => target.eulerAngles = from + (mode == RotateMode.WorldAxisAdd ? endValue : endValue - from) * p));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(new Tweener(duration, () => from = target.localEulerAngles,
                p => target.localEulerAngles = from + (mode == RotateMode.WorldAxisAdd ? endValue : endValue - from) * p));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(new Tweener(duration, () => from = target.localPosition,
                p => target.localPosition = from + (endValue - from) * p));
        }
    }
}
