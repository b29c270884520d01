// Stands in for FairyGUI: tweens of UI properties, run on the engine's frame clock (unscaled time).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void GTweenCallback();

    public enum EaseType
    {
        Linear,
        QuadOut,
        BackIn,
        BackOut
    }

    public class GTweener
    {
        private static readonly List<GTweener> running = new List<GTweener>();
        private static bool hooked;

        private readonly float duration;
        private readonly Action<float> apply;
        private float elapsed;
        private EaseType ease = EaseType.QuadOut;
        private GTweenCallback onComplete;
        private bool killed;

        /// <summary>
        /// Starts a tween of duration seconds; apply gets the eased ratio (0 to 1) every frame.
        /// </summary>
        internal GTweener(float duration, Action<float> apply)
        {
            this.duration = duration;
            this.apply = apply;
            if (!hooked)
            {
                hooked = true;
                EngineHost.Frame += Update;
            }
            running.Add(this);
        }

        public GTweener SetEase(EaseType value)
        {
            ease = value;
            return this;
        }

        public GTweener OnComplete(GTweenCallback callback)
        {
            onComplete = callback;
            return this;
        }

        /// <summary>
        /// Kill takes no argument here and never runs onComplete. FairyGUI's Kill(true) jumps to
        /// the end and runs the complete callback.
        /// </summary>
        public void Kill()
        {
            killed = true;
            running.Remove(this);
        }

        // FairyGUI tweens ignore Time.timeScale, so they go on the unscaled delta.
        private static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (GTweener tweener in running.ToArray())
            {
                if (tweener.killed)
                {
                    continue;
                }
                tweener.elapsed += unscaledDeltaTime;
                bool done = tweener.elapsed >= tweener.duration - 0.0001f;
                if (tweener.apply != null)
                {
                    tweener.apply(done ? 1 : Ease(tweener.ease, tweener.elapsed / tweener.duration));
                }
                if (done)
                {
                    tweener.Kill();
                    if (tweener.onComplete != null)
                    {
                        tweener.onComplete();
                    }
                }
            }
        }

        private static float Ease(EaseType type, float t)
        {
            const float s = 1.70158f;
            switch (type)
            {
                case EaseType.Linear:
                    return t;
                case EaseType.BackIn:
                    return t * t * ((s + 1) * t - s);
                case EaseType.BackOut:
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                default:
                    return -t * (t - 2);
            }
        }
    }
}
