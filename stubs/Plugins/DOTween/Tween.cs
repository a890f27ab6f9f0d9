// Stand-in for DOTween's core (DG.Tweening: Tween, Tweener, Sequence, TweenCallback, RotateMode, ScrambleMode, TweenSettingsExtensions; plug-in stand-in; see README).
// Tweens run on the engine's player loop: a hidden driver object advances them by Time.deltaTime each Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public abstract class ABSSequentiable
    {
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Fast exists in this stub. DOTween's RotateMode also has FastBeyond360, WorldAxisAdd and
    /// LocalAxisAdd.
    /// </summary>
    public enum RotateMode
    {
        Fast
    }

    public enum ScrambleMode
    {
        None,
        All,
        Uppercase,
        Lowercase,
        Numerals,
        Custom
    }

    /// <summary>
    /// Unlike DOTween's Tween, this one has no loops, delay, pausing or update-type settings. It
    /// only runs forward once on Update, scaled by Time.deltaTime.
    /// </summary>
    public abstract class Tween : DG.Tweening.Core.ABSSequentiable
    {
        public TweenCallback onComplete;
        internal object target;
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool started;
        internal bool killed;

        internal abstract void Startup();

        // t is the raw (uneased) position 0..1.
        internal abstract void Apply(float t);

        // Moves the tween to local time 'time'; returns true once it has reached its end.
        internal bool GoTo(float time)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            elapsed = time;
            float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
            Apply(t);
            if (t < 1f)
            {
                return false;
            }
            // Reaching the end always kills the tween here. DOTween kills a completed tween only
            // while autoKill is on, which is its default.
            killed = true;
            if (onComplete != null)
            {
                onComplete();
            }
            return true;
        }

        internal bool TargetGone
        {
            get { return target is UnityEngine.Object o && o == null; }
        }
    }

    public class Tweener : Tween
    {
        private readonly Action startup;
        private readonly Action<float> apply;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override void Startup()
        {
            if (startup != null)
            {
                startup();
            }
        }

        internal override void Apply(float t)
        {
            apply(EaseCurve.Evaluate(ease, t));
        }
    }

    public class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> children = new List<KeyValuePair<float, Tween>>();

        internal Sequence(object target)
        {
            this.target = target;
            ease = Ease.Linear;
        }

        internal void Insert(float at, Tween child)
        {
            children.Add(new KeyValuePair<float, Tween>(at, child));
            duration = Mathf.Max(duration, at + child.duration);
        }

        internal override void Startup()
        {
        }

        internal override void Apply(float t)
        {
            float time = EaseCurve.Evaluate(ease, t) * duration;
            foreach (var c in children)
            {
                if (!c.Value.killed && time >= c.Key)
                {
                    c.Value.GoTo(Mathf.Min(time - c.Key, c.Value.duration));
                }
            }
        }
    }

    // Hidden object whose Update advances every running tween.
    internal class DOTweenDriver : MonoBehaviour
    {
        private static DOTweenDriver driver;
        private static readonly List<Tween> running = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            if (driver == null)
            {
                running.Clear();
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenDriver>();
            }
            running.Add(tween);
            return tween;
        }

        internal static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (var tw in running.ToArray())
            {
                if (!tw.killed && tw.target == target)
                {
                    if (complete)
                    {
                        tw.GoTo(tw.duration);
                    }
                    tw.killed = true;
                    n++;
                }
            }
            running.RemoveAll(tw => tw.killed);
            return n;
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            foreach (var tw in running.ToArray())
            {
                if (tw.killed)
                {
                    continue;
                }
                if (tw.TargetGone)
                {
                    tw.killed = true;
                    continue;
                }
                tw.GoTo(tw.started ? tw.elapsed + dt : dt);
            }
            running.RemoveAll(tw => tw.killed);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
