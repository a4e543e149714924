// Stand-in for DOTween's DG.Tweening.Ease (not DOTween): easing types and their curves.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// This stub's enum lacks DOTween's Flash, InFlash, OutFlash and InOutFlash eases, so code that
    /// names them does not compile against it.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc,
        InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce,
        INTERNAL_Zero
    }

    internal static class EaseCurves
    {
        const float Back = 1.70158f;

        // Eased progress for t in [0,1].
        internal static float Evaluate(Ease ease, float t)
        {
            double x = t;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return (float)(1 - Math.Cos(x * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * x) - 1) / 2);
                case Ease.InQuad: return (float)(x * x);
                case Ease.Unset:
                case Ease.OutQuad: return (float)(1 - (1 - x) * (1 - x));
                case Ease.InOutQuad: return (float)(x < 0.5 ? 2 * x * x : 1 - Math.Pow(-2 * x + 2, 2) / 2);
                case Ease.InCubic: return (float)(x * x * x);
                case Ease.OutCubic: return (float)(1 - Math.Pow(1 - x, 3));
                case Ease.InOutCubic: return (float)(x < 0.5 ? 4 * x * x * x : 1 - Math.Pow(-2 * x + 2, 3) / 2);
                case Ease.InQuart: return (float)Math.Pow(x, 4);
                case Ease.OutQuart: return (float)(1 - Math.Pow(1 - x, 4));
                case Ease.InOutQuart: return (float)(x < 0.5 ? 8 * Math.Pow(x, 4) : 1 - Math.Pow(-2 * x + 2, 4) / 2);
                case Ease.InQuint: return (float)Math.Pow(x, 5);
                case Ease.OutQuint: return (float)(1 - Math.Pow(1 - x, 5));
                case Ease.InOutQuint: return (float)(x < 0.5 ? 16 * Math.Pow(x, 5) : 1 - Math.Pow(-2 * x + 2, 5) / 2);
                case Ease.InExpo: return x <= 0 ? 0 : (float)Math.Pow(2, 10 * x - 10);
                case Ease.OutExpo: return x >= 1 ? 1 : (float)(1 - Math.Pow(2, -10 * x));
                case Ease.InOutExpo:
                    if (x <= 0) return 0;
                    if (x >= 1) return 1;
                    return (float)(x < 0.5 ? Math.Pow(2, 20 * x - 10) / 2 : (2 - Math.Pow(2, -20 * x + 10)) / 2);
                case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - x * x));
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (x - 1) * (x - 1));
                case Ease.InOutCirc:
                    return (float)(x < 0.5 ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * x + 2, 2)) + 1) / 2);
                case Ease.InElastic:
                    if (x <= 0 || x >= 1) return t;
                    return (float)(-Math.Pow(2, 10 * x - 10) * Math.Sin((x * 10 - 10.75) * (2 * Math.PI / 3)));
                case Ease.OutElastic:
                    if (x <= 0 || x >= 1) return t;
                    return (float)(Math.Pow(2, -10 * x) * Math.Sin((x * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.InOutElastic:
                    if (x <= 0 || x >= 1) return t;
                    double c5 = 2 * Math.PI / 4.5;
                    return (float)(x < 0.5 ? -(Math.Pow(2, 20 * x - 10) * Math.Sin((20 * x - 11.125) * c5)) / 2
                                            : Math.Pow(2, -20 * x + 10) * Math.Sin((20 * x - 11.125) * c5) / 2 + 1);
                // The Back eases always use the fixed overshoot 1.70158, which is DOTween's
                // default. DOTween lets SetEase take an overshoot value that changes it, but this
                // stub's SetEase has no such overload.
                case Ease.InBack: return (float)((Back + 1) * x * x * x - Back * x * x);
                case Ease.OutBack: return (float)(1 + (Back + 1) * Math.Pow(x - 1, 3) + Back * Math.Pow(x - 1, 2));
                case Ease.InOutBack:
                    double c2 = Back * 1.525;
                    return (float)(x < 0.5 ? Math.Pow(2 * x, 2) * ((c2 + 1) * 2 * x - c2) / 2
                                            : (Math.Pow(2 * x - 2, 2) * ((c2 + 1) * (x * 2 - 2) + c2) + 2) / 2);
                case Ease.InBounce: return 1 - Bounce(1 - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
                case Ease.INTERNAL_Zero: return 1;
                default: return t;
            }
        }

        static float Bounce(float x)
        {
            const float n1 = 7.5625f, d1 = 2.75f;
            if (x < 1 / d1) return n1 * x * x;
            if (x < 2 / d1) { x -= 1.5f / d1; return n1 * x * x + 0.75f; }
            if (x < 2.5f / d1) { x -= 2.25f / d1; return n1 * x * x + 0.9375f; }
            x -= 2.625f / d1;
            return n1 * x * x + 0.984375f;
        }
    }
}
