// Stand-in for DOTween's Ease enum and ease curves (plug-in stand-in; see README).
// The enum keeps DOTween's order, since Lua passes eases as numbers.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        /// <summary>
        /// DOTween's Ease enum continues past this member with Flash, InFlash, OutFlash and
        /// InOutFlash and two internal members, which this stub lacks. A number beyond InOutBounce
        /// cast to Ease falls to the default branch of Evaluate and eases as OutQuad.
        /// </summary>
        InOutBounce
    }

    internal static class EaseCurve
    {
        /// <summary>
        /// Overshoot and Period are fixed constants in this stub. DOTween lets SetEase take an
        /// overshoot, or an amplitude and period, for each tween.
        /// </summary>
        private const float Overshoot = 1.70158f;
        private const float Period = 0.3f;

        // Maps linear progress t (0..1) to eased progress.
        internal static float Evaluate(Ease ease, float t)
        {
            double x = t;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return (float)(1 - Math.Cos(x * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * x) - 1) / 2);
                case Ease.InQuad: return (float)In(x, 2);
                case Ease.OutQuad: return (float)Out(x, 2);
                case Ease.InOutQuad: return (float)InOut(x, 2);
                case Ease.InCubic: return (float)In(x, 3);
                case Ease.OutCubic: return (float)Out(x, 3);
                case Ease.InOutCubic: return (float)InOut(x, 3);
                case Ease.InQuart: return (float)In(x, 4);
                case Ease.OutQuart: return (float)Out(x, 4);
                case Ease.InOutQuart: return (float)InOut(x, 4);
                case Ease.InQuint: return (float)In(x, 5);
                case Ease.OutQuint: return (float)Out(x, 5);
                case Ease.InOutQuint: return (float)InOut(x, 5);
                case Ease.InExpo: return x <= 0 ? 0f : (float)Math.Pow(2, 10 * (x - 1));
                case Ease.OutExpo: return x >= 1 ? 1f : (float)(1 - Math.Pow(2, -10 * x));
                case Ease.InOutExpo:
                    if (x <= 0 || x >= 1) return t;
                    return (float)(x < 0.5 ? Math.Pow(2, 20 * x - 10) / 2 : (2 - Math.Pow(2, -20 * x + 10)) / 2);
                case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - x * x));
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (x - 1) * (x - 1));
                case Ease.InOutCirc:
                    return (float)(x < 0.5 ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * x + 2, 2)) + 1) / 2);
                case Ease.InElastic: return 1f - OutElastic(1 - x);
                case Ease.OutElastic: return OutElastic(x);
                case Ease.InOutElastic:
                    return x < 0.5 ? (1f - OutElastic(1 - 2 * x)) / 2f : (1f + OutElastic(2 * x - 1)) / 2f;
                case Ease.InBack: return (float)(x * x * ((Overshoot + 1) * x - Overshoot));
                case Ease.OutBack:
                    x -= 1;
                    return (float)(x * x * ((Overshoot + 1) * x + Overshoot) + 1);
                case Ease.InOutBack:
                    {
                        double s = Overshoot * 1.525;
                        return (float)(x < 0.5
                            ? (4 * x * x * ((s + 1) * 2 * x - s)) / 2
                            : ((2 * x - 2) * (2 * x - 2) * ((s + 1) * (2 * x - 2) + s) + 2) / 2);
                    }
                case Ease.InBounce: return 1f - OutBounce(1 - x);
                case Ease.OutBounce: return OutBounce(x);
                case Ease.InOutBounce:
                    return x < 0.5 ? (1f - OutBounce(1 - 2 * x)) / 2f : (1f + OutBounce(2 * x - 1)) / 2f;
                default: return (float)Out(x, 2);
            }
        }

        private static double In(double x, int p)
        {
            return Math.Pow(x, p);
        }

        private static double Out(double x, int p)
        {
            return 1 - Math.Pow(1 - x, p);
        }

        private static double InOut(double x, int p)
        {
            return x < 0.5 ? Math.Pow(2 * x, p) / 2 : 1 - Math.Pow(2 - 2 * x, p) / 2;
        }

        private static float OutElastic(double x)
        {
            if (x <= 0 || x >= 1) return (float)x;
            return (float)(Math.Pow(2, -10 * x) * Math.Sin((x - Period / 4) * (2 * Math.PI) / Period) + 1);
        }

        private static float OutBounce(double x)
        {
            const double n = 7.5625, d = 2.75;
            if (x < 1 / d) return (float)(n * x * x);
            if (x < 2 / d) { x -= 1.5 / d; return (float)(n * x * x + 0.75); }
            if (x < 2.5 / d) { x -= 2.25 / d; return (float)(n * x * x + 0.9375); }
            x -= 2.625 / d;
            return (float)(n * x * x + 0.984375);
        }
    }
}
