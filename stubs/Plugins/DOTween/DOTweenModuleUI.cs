// Stand-in for DOTween's UI module (DG.Tweening.DOTweenModuleUI; plug-in stand-in; see README).
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Tw.Float(target, () => target.alpha, v => target.alpha = v, endValue, duration, false);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Tw.Float(target, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration, false);
        }

        public static Tweener DOFade(this Outline target, float endValue, float duration)
        {
            return Tw.Float(target, () => target.effectColor.a, v => { var c = target.effectColor; c.a = v; target.effectColor = c; }, endValue, duration, false);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Tw.Color(target, () => target.color, v => target.color = v, endValue, duration);
        }

        public static Tweener DOColor(this Outline target, Color endValue, float duration)
        {
            return Tw.Color(target, () => target.effectColor, v => target.effectColor = v, endValue, duration);
        }

        // Adds the change (endValue less the colour at the call) to the current colour, so several
        // blendable tweens can run together.
        public static Tweener DOBlendableColor(this Graphic target, Color endValue, float duration)
        {
            Color c0 = target.color, applied = default(Color);
            Color delta = new Color(endValue.r - c0.r, endValue.g - c0.g, endValue.b - c0.b, endValue.a - c0.a);
            return DOTweenDriver.Add(new Tweener(target, duration, null,
                e =>
                {
                    Color now = new Color(delta.r * e, delta.g * e, delta.b * e, delta.a * e);
                    Color c = target.color;
                    target.color = new Color(c.r + now.r - applied.r, c.g + now.g - applied.g, c.b + now.b - applied.b, c.a + now.a - applied.a);
                    applied = now;
                }));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Tw.Float(target, () => target.fillAmount, v => target.fillAmount = v, Mathf.Clamp01(endValue), duration, false);
        }

        public static Sequence DOGradientColor(this Image target, Gradient gradient, float duration)
        {
            var s = new Sequence(target);
            // This stub runs one linear tween that sets the colour to gradient.Evaluate at each
            // point, so the gradient's alpha keys take part, unlike DOTween, which chains one
            // linear DOColor tween per colour key, timed by the keys' positions, so only the
            // colour keys are used.
            s.Insert(0f, new Tweener(target, duration, null, e => target.color = gradient.Evaluate(e)) { ease = Ease.Linear });
            return DOTweenDriver.Add(s);
        }

        public static Tweener DOFlexibleSize(this LayoutElement target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tw.V2(target, () => new Vector2(target.flexibleWidth, target.flexibleHeight),
                v => { target.flexibleWidth = v.x; target.flexibleHeight = v.y; }, endValue, duration, snapping);
        }

        public static Tweener DOMinSize(this LayoutElement target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tw.V2(target, () => new Vector2(target.minWidth, target.minHeight),
                v => { target.minWidth = v.x; target.minHeight = v.y; }, endValue, duration, snapping);
        }

        public static Tweener DOPreferredSize(this LayoutElement target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tw.V2(target, () => new Vector2(target.preferredWidth, target.preferredHeight),
                v => { target.preferredWidth = v.x; target.preferredHeight = v.y; }, endValue, duration, snapping);
        }

        public static Tweener DOScale(this Outline target, Vector2 endValue, float duration)
        {
            return Tw.V2(target, () => target.effectDistance, v => target.effectDistance = v, endValue, duration, false);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tw.V2(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Tw.Float(target, () => target.anchoredPosition.x, v => { var p = target.anchoredPosition; p.x = v; target.anchoredPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Tw.Float(target, () => target.anchoredPosition.y, v => { var p = target.anchoredPosition; p.y = v; target.anchoredPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tw.V3(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPos3DX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Tw.Float(target, () => target.anchoredPosition3D.x, v => { var p = target.anchoredPosition3D; p.x = v; target.anchoredPosition3D = p; }, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPos3DY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Tw.Float(target, () => target.anchoredPosition3D.y, v => { var p = target.anchoredPosition3D; p.y = v; target.anchoredPosition3D = p; }, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPos3DZ(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Tw.Float(target, () => target.anchoredPosition3D.z, v => { var p = target.anchoredPosition3D; p.z = v; target.anchoredPosition3D = p; }, endValue, duration, snapping);
        }

        public static Tweener DOAnchorMax(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tw.V2(target, () => target.anchorMax, v => target.anchorMax = v, endValue, duration, snapping);
        }

        public static Tweener DOAnchorMin(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tw.V2(target, () => target.anchorMin, v => target.anchorMin = v, endValue, duration, snapping);
        }

        public static Tweener DOPivot(this RectTransform target, Vector2 endValue, float duration)
        {
            return Tw.V2(target, () => target.pivot, v => target.pivot = v, endValue, duration, false);
        }

        public static Tweener DOPivotX(this RectTransform target, float endValue, float duration)
        {
            return Tw.Float(target, () => target.pivot.x, v => { var p = target.pivot; p.x = v; target.pivot = p; }, endValue, duration, false);
        }

        public static Tweener DOPivotY(this RectTransform target, float endValue, float duration)
        {
            return Tw.Float(target, () => target.pivot.y, v => { var p = target.pivot; p.y = v; target.pivot = p; }, endValue, duration, false);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tw.V2(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, snapping);
        }

        // Swings out along punch and back, each swing smaller; elasticity scales the backward swings.
        public static Tweener DOPunchAnchorPos(this RectTransform target, Vector2 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            int n = Mathf.Max(2, vibrato + 1);
            var offsets = new Vector2[n + 1];
            for (int i = 1; i < n; i++)
            {
                float decay = 1f - (float)(i - 1) / n;
                offsets[i] = i % 2 == 1 ? punch * decay : punch * (-decay * Mathf.Clamp01(elasticity));
            }
            return Tw.Path(target, () => target.anchoredPosition, v => target.anchoredPosition = v, offsets, duration, snapping);
        }

        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return DOShakeAnchorPos(target, duration, new Vector2(strength, strength), vibrato, randomness, snapping, fadeOut);
        }

        // Jumps to random points around the start (vibrato per second), turning by up to 'randomness' degrees each time.
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, Vector2 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            int n = Mathf.Max(2, (int)(vibrato * duration));
            var offsets = new Vector2[n + 1];
            float angle = Random.Range(0f, 360f);
            for (int i = 1; i < n; i++)
            {
                float k = fadeOut ? 1f - (float)(i - 1) / n : 1f;
                angle += 180f + Random.Range(-randomness, randomness);
                float rad = angle * Mathf.Deg2Rad;
                offsets[i] = new Vector2(Mathf.Cos(rad) * strength.x * k, Mathf.Sin(rad) * strength.y * k);
            }
            return Tw.Path(target, () => target.anchoredPosition, v => target.anchoredPosition = v, offsets, duration, snapping);
        }

        public static Sequence DOJumpAnchorPos(this RectTransform target, Vector2 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector2 from = Vector2.zero;
            int jumps = Mathf.Max(1, numJumps);
            var jump = new Tweener(target, duration, () => from = target.anchoredPosition,
                e =>
                {
                    float f = e * jumps;
                    f -= Mathf.Floor(f);
                    if (e >= 1f) f = 0f;
                    Vector2 v = from + (endValue - from) * e;
                    v.y += jumpPower * 4f * f * (1f - f);
                    target.anchoredPosition = snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v;
                }) { ease = Ease.Linear };
            var s = new Sequence(target);
            s.Insert(0f, jump);
            return DOTweenDriver.Add(s);
        }

        public static Tweener DONormalizedPos(this ScrollRect target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tw.V2(target, () => target.normalizedPosition, v => target.normalizedPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
        {
            return Tw.Float(target, () => target.horizontalNormalizedPosition, v => target.horizontalNormalizedPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
        {
            return Tw.Float(target, () => target.verticalNormalizedPosition, v => target.verticalNormalizedPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return Tw.Float(target, () => target.value, v => target.value = v, endValue, duration, snapping);
        }

        // Writes endValue over the old text from the left (the old text's tail goes too); with a scramble mode the
        // part of endValue not yet written shows random characters instead.
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            string from = "";
            endValue = endValue ?? "";
            return DOTweenDriver.Add(new Tweener(target, duration, () => from = target.text ?? "",
                e =>
                {
                    int total = Mathf.Max(endValue.Length, from.Length);
                    int written = Mathf.Clamp(Mathf.RoundToInt(total * e), 0, total);
                    int n = Mathf.Min(written, endValue.Length);
                    if (richTextEnabled && n > 0)
                    {
                        // A tag is written whole.
                        int open = endValue.LastIndexOf('<', n - 1);
                        int close = open >= 0 ? endValue.IndexOf('>', open) : -1;
                        if (close >= n)
                        {
                            n = close + 1;
                            written = Mathf.Max(written, n);
                        }
                    }
                    var sb = new StringBuilder(endValue, 0, n, endValue.Length);
                    if (scrambleMode == ScrambleMode.None)
                    {
                        if (from.Length > written) sb.Append(from, written, from.Length - written);
                    }
                    else
                    {
                        string chars = ScrambleSet(scrambleMode, scrambleChars);
                        for (int i = n; i < endValue.Length; i++) sb.Append(chars[Random.Range(0, chars.Length)]);
                    }
                    target.text = sb.ToString();
                }));
        }

        private static string ScrambleSet(ScrambleMode mode, string custom)
        {
            switch (mode)
            {
                case ScrambleMode.Uppercase: return "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                case ScrambleMode.Lowercase: return "abcdefghijklmnopqrstuvwxyz";
                case ScrambleMode.Numerals: return "0123456789";
                case ScrambleMode.Custom:
                    if (!string.IsNullOrEmpty(custom)) return custom;
                    break;
            }
            return "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        }
    }
}
