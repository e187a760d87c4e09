// Stands in for DOTween's inner namespaces that the code names: the ease functions (EaseManager, with the
// real DOTween formulas for the eases the game asks for), UpdateNotice, NoOptions and the plugin base class
// ABSTweenPlugin with exactly the abstract members the project's own plugin overrides.
using System;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;

namespace DG.Tweening.Core.Enums
{
    public enum UpdateNotice { None, RewindStep }
}

namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions { }
}

namespace DG.Tweening.Plugins.Core
{
    public abstract class ABSTweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct
    {
        public abstract void Reset(TweenerCore<T1, T2, TPlugOptions> t);
        public abstract void SetFrom(TweenerCore<T1, T2, TPlugOptions> t, bool isRelative);
        public abstract T2 ConvertToStartValue(TweenerCore<T1, T2, TPlugOptions> t, T1 value);
        public abstract void SetRelativeEndValue(TweenerCore<T1, T2, TPlugOptions> t);
        public abstract void SetChangeValue(TweenerCore<T1, T2, TPlugOptions> t);
        public abstract float GetSpeedBasedDuration(TPlugOptions options, float unitsXSecond, T2 changeValue);
        public abstract void EvaluateAndApply(TPlugOptions options, Tween t, bool isRelative, DOGetter<T1> getter, DOSetter<T1> setter,
            float elapsed, T2 startValue, T2 changeValue, float duration, bool usingInversePosition, UpdateNotice updateNotice);
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>Marker: the code imports this namespace and uses nothing of it.</summary>
    public static class PathCoreMarker { }
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        /// <summary>The eased position (0 at the start, 1 at the end) of <paramref name="time"/> within <paramref name="duration"/>.</summary>
        public static float Evaluate(Tween t, float time, float duration, float overshootOrAmplitude, float period) =>
            Evaluate(t.easeType, time, duration, overshootOrAmplitude, period);

        internal static float Evaluate(Ease ease, float time, float duration, float s, float period)
        {
            if (duration <= 0) return 1;
            float x = time / duration;
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InSine: return 1 - MathF.Cos(x * MathF.PI / 2);
                case Ease.OutSine: return MathF.Sin(x * MathF.PI / 2);
                case Ease.InOutSine: return -0.5f * (MathF.Cos(MathF.PI * x) - 1);
                case Ease.InQuad: return x * x;
                case Ease.OutQuad: return -x * (x - 2);
                case Ease.InOutQuad: x *= 2; return x < 1 ? 0.5f * x * x : -0.5f * ((x - 1) * (x - 3) - 1);
                case Ease.InCubic: return x * x * x;
                case Ease.OutCubic: x -= 1; return x * x * x + 1;
                case Ease.InOutCubic: x *= 2; if (x < 1) return 0.5f * x * x * x; x -= 2; return 0.5f * (x * x * x + 2);
                case Ease.OutBack: x -= 1; return x * x * ((s + 1) * x + s) + 1;
                case Ease.InOutBack:
                    s *= 1.525f; x *= 2;
                    if (x < 1) return 0.5f * (x * x * ((s + 1) * x - s));
                    x -= 2; return 0.5f * (x * x * ((s + 1) * x + s) + 2);
                case Ease.OutElastic:
                    if (x <= 0) return 0;
                    if (x >= 1) return 1;
                    if (period == 0) period = duration * 0.3f;
                    float offset;
                    if (s < 1) { s = 1; offset = period / 4; }
                    else offset = period / (2 * MathF.PI) * MathF.Asin(1 / s);
                    return s * MathF.Pow(2, -10 * x) * MathF.Sin((x * duration - offset) * (2 * MathF.PI) / period) + 1;
                case Ease.InOutBounce:
                    return x < 0.5f ? (1 - OutBounce(1 - x * 2)) * 0.5f : OutBounce(x * 2 - 1) * 0.5f + 0.5f;
                // In this stub, any ease not listed above, such as InQuart or OutExpo, plays
                // linearly. DOTween itself applies each ease's own curve.
                default: return x;
            }
        }

        static float OutBounce(float x)
        {
            if (x < 1 / 2.75f) return 7.5625f * x * x;
            if (x < 2 / 2.75f) { x -= 1.5f / 2.75f; return 7.5625f * x * x + 0.75f; }
            if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; return 7.5625f * x * x + 0.9375f; }
            x -= 2.625f / 2.75f; return 7.5625f * x * x + 0.984375f;
        }
    }
}
