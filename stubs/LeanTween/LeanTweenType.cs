// Stand-in for LeanTween's LeanTweenType (LeanTween tweening library): the ease and loop names, with the standard easing formulas.
using System;
using UnityEngine;

public enum LeanTweenType
{
    notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart,
    easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo,
    easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc, easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack,
    easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, easeSpring, easeShake, punch, once, clamp, pingPong, animationCurve
}

// The easing formulas: each maps the time ratio t (0..1) to the share of the way from the start value to the end value.
internal static class LeanTweenEasing
{
    /// <summary>
    /// The back easings here always overshoot by this fixed amount. LeanTween scales it by the
    /// tween's overshoot setting instead.
    /// </summary>
    const float BackC1 = 1.70158f;
    const float BackC2 = BackC1 * 1.525f;
    const float BackC3 = BackC1 + 1f;
    const float ElasticC4 = 2f * MathF.PI / 3f;
    const float ElasticC5 = 2f * MathF.PI / 4.5f;

    internal static float Evaluate(LeanTweenType type, AnimationCurve curve, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return 1f - (1f - t) * (1f - t);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - MathF.Pow(-2f * t + 2f, 2f) / 2f;
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: return 1f - MathF.Pow(1f - t, 3f);
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - MathF.Pow(-2f * t + 2f, 3f) / 2f;
            case LeanTweenType.easeInQuart: return t * t * t * t;
            case LeanTweenType.easeOutQuart: return 1f - MathF.Pow(1f - t, 4f);
            case LeanTweenType.easeInOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - MathF.Pow(-2f * t + 2f, 4f) / 2f;
            case LeanTweenType.easeInQuint: return t * t * t * t * t;
            case LeanTweenType.easeOutQuint: return 1f - MathF.Pow(1f - t, 5f);
            case LeanTweenType.easeInOutQuint: return t < 0.5f ? 16f * t * t * t * t * t : 1f - MathF.Pow(-2f * t + 2f, 5f) / 2f;
            case LeanTweenType.easeInSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
            case LeanTweenType.easeOutSine: return MathF.Sin(t * MathF.PI / 2f);
            case LeanTweenType.easeInOutSine: return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
            case LeanTweenType.easeInExpo: return t <= 0f ? 0f : MathF.Pow(2f, 10f * t - 10f);
            case LeanTweenType.easeOutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
            case LeanTweenType.easeInOutExpo:
                if (t <= 0f) return 0f;
                if (t >= 1f) return 1f;
                return t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : (2f - MathF.Pow(2f, -20f * t + 10f)) / 2f;
            case LeanTweenType.easeInCirc: return 1f - MathF.Sqrt(MathF.Max(0f, 1f - t * t));
            case LeanTweenType.easeOutCirc: return MathF.Sqrt(MathF.Max(0f, 1f - (t - 1f) * (t - 1f)));
            case LeanTweenType.easeInOutCirc:
                return t < 0.5f
                    ? (1f - MathF.Sqrt(MathF.Max(0f, 1f - 4f * t * t))) / 2f
                    : (MathF.Sqrt(MathF.Max(0f, 1f - MathF.Pow(-2f * t + 2f, 2f))) + 1f) / 2f;
            case LeanTweenType.easeInBounce: return 1f - BounceOut(1f - t);
            case LeanTweenType.easeOutBounce: return BounceOut(t);
            case LeanTweenType.easeInOutBounce: return t < 0.5f ? (1f - BounceOut(1f - 2f * t)) / 2f : (1f + BounceOut(2f * t - 1f)) / 2f;
            case LeanTweenType.easeInBack: return BackC3 * t * t * t - BackC1 * t * t;
            case LeanTweenType.easeOutBack: return 1f + BackC3 * MathF.Pow(t - 1f, 3f) + BackC1 * MathF.Pow(t - 1f, 2f);
            case LeanTweenType.easeInOutBack:
                return t < 0.5f
                    ? MathF.Pow(2f * t, 2f) * ((BackC2 + 1f) * 2f * t - BackC2) / 2f
                    : (MathF.Pow(2f * t - 2f, 2f) * ((BackC2 + 1f) * (t * 2f - 2f) + BackC2) + 2f) / 2f;
            case LeanTweenType.easeInElastic:
                if (t <= 0f) return 0f;
                if (t >= 1f) return 1f;
                return -MathF.Pow(2f, 10f * t - 10f) * MathF.Sin((t * 10f - 10.75f) * ElasticC4);
            case LeanTweenType.easeOutElastic:
                if (t <= 0f) return 0f;
                if (t >= 1f) return 1f;
                return MathF.Pow(2f, -10f * t) * MathF.Sin((t * 10f - 0.75f) * ElasticC4) + 1f;
            case LeanTweenType.easeInOutElastic:
                if (t <= 0f) return 0f;
                if (t >= 1f) return 1f;
                return t < 0.5f
                    ? -(MathF.Pow(2f, 20f * t - 10f) * MathF.Sin((20f * t - 11.125f) * ElasticC5)) / 2f
                    : MathF.Pow(2f, -20f * t + 10f) * MathF.Sin((20f * t - 11.125f) * ElasticC5) / 2f + 1f;
            case LeanTweenType.easeSpring:
                // Overshoots and settles on the end value.
                return (MathF.Sin(t * MathF.PI * (0.2f + 2.5f * t * t * t)) * MathF.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
            // This is a single sine cycle here, unlike LeanTween, which runs easeShake along its
            // built-in shake AnimationCurve.
            case LeanTweenType.easeShake:
                // One swing towards the end value, one past the start the other way, back to the start.
                return MathF.Sin(t * 2f * MathF.PI);
            // This is a damped sine here, unlike LeanTween, which runs punch along its built-in
            // punch AnimationCurve.
            case LeanTweenType.punch:
                // A hit towards the end value that shakes out and comes back to the start.
                return MathF.Sin(t * 5f * MathF.PI) * (1f - t) * (1f - t);
            case LeanTweenType.animationCurve:
                return curve != null ? curve.Evaluate(t) : t;
            default:
                return t;
        }
    }

    static float BounceOut(float t)
    {
        const float n1 = 7.5625f;
        const float d1 = 2.75f;
        if (t < 1f / d1) return n1 * t * t;
        if (t < 2f / d1) { t -= 1.5f / d1; return n1 * t * t + 0.75f; }
        if (t < 2.5f / d1) { t -= 2.25f / d1; return n1 * t * t + 0.9375f; }
        t -= 2.625f / d1;
        return n1 * t * t + 0.984375f;
    }
}
