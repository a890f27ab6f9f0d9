// Stand-in for DOTween's Transform shortcuts (DG.Tweening.ShortcutExtensions; plug-in stand-in; see README).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tw.V3(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tw.Float(target, () => target.position.x, v => { var p = target.position; p.x = v; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tw.Float(target, () => target.position.y, v => { var p = target.position; p.y = v; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tw.Float(target, () => target.position.z, v => { var p = target.position; p.z = v; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tw.V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tw.Float(target, () => target.localPosition.x, v => { var p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tw.Float(target, () => target.localPosition.y, v => { var p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tw.Float(target, () => target.localPosition.z, v => { var p = target.localPosition; p.z = v; target.localPosition = p; }, endValue, duration, snapping);
        }

        // Fast mode: each Euler axis turns the short way round.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // The mode argument is ignored, so every call rotates as Fast does.
            return Tw.Euler(target, () => target.rotation, q => target.rotation = q, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Tw.Euler(target, () => target.localRotation, q => target.localRotation = q, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tw.V3(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTweenDriver.Kill(target, complete);
        }
    }

    // Builds tweeners that go from the value read at startup to an end value (reached exactly).
    internal static class Tw
    {
        internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration, bool snap)
        {
            float from = 0f;
            return DOTweenDriver.Add(new Tweener(target, duration, () => from = get(),
                e => { float v = from * (1f - e) + end * e; set(snap ? Mathf.Round(v) : v); }));
        }

        internal static Tweener V2(object target, Func<Vector2> get, Action<Vector2> set, Vector2 end, float duration, bool snap)
        {
            Vector2 from = Vector2.zero;
            return DOTweenDriver.Add(new Tweener(target, duration, () => from = get(),
                e =>
                {
                    Vector2 v = from * (1f - e) + end * e;
                    set(snap ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v);
                }));
        }

        internal static Tweener V3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snap)
        {
            Vector3 from = Vector3.zero;
            return DOTweenDriver.Add(new Tweener(target, duration, () => from = get(),
                e =>
                {
                    Vector3 v = from * (1f - e) + end * e;
                    set(snap ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v);
                }));
        }

        internal static Tweener Euler(object target, Func<Quaternion> get, Action<Quaternion> set, Vector3 end, float duration)
        {
            Vector3 from = Vector3.zero, delta = Vector3.zero;
            return DOTweenDriver.Add(new Tweener(target, duration,
                () =>
                {
                    from = get().eulerAngles;
                    delta = new Vector3(Mathf.DeltaAngle(from.x, end.x), Mathf.DeltaAngle(from.y, end.y), Mathf.DeltaAngle(from.z, end.z));
                },
                e => set(Quaternion.Euler(from + delta * e))));
        }

        internal static Tweener Color(object target, Func<Color> get, Action<Color> set, Color end, float duration)
        {
            Color from = default(Color);
            return DOTweenDriver.Add(new Tweener(target, duration, () => from = get(),
                e => set(new Color(from.r * (1f - e) + end.r * e, from.g * (1f - e) + end.g * e,
                    from.b * (1f - e) + end.b * e, from.a * (1f - e) + end.a * e))));
        }

        // Moves through start + offsets[i] at even steps (punch and shake), back to the start at the end.
        internal static Tweener Path(object target, Func<Vector2> get, Action<Vector2> set, Vector2[] offsets, float duration, bool snap)
        {
            Vector2 from = Vector2.zero;
            var tw = new Tweener(target, duration, () => from = get(),
                e =>
                {
                    float f = Mathf.Clamp01(e) * (offsets.Length - 1);
                    int i = Mathf.Min((int)f, offsets.Length - 2);
                    Vector2 o = offsets[i] + (offsets[i + 1] - offsets[i]) * (f - i);
                    Vector2 v = from + o;
                    set(snap ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v);
                });
            tw.ease = Ease.Linear;
            return DOTweenDriver.Add(tw);
        }
    }
}
