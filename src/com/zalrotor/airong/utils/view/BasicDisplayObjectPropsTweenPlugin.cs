/*
 * A DOTween plugin that tweens BasicDisplayObjectProps, moving position, scale, rotation and alpha
 * together with one ease value. Start, end and change values are related through the struct's +
 * and - operators. This plugin keeps no per-tween state, so Reset has nothing to clear.
 */
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Core.Easing;
using DG.Tweening;
using UnityEngine;

namespace com.zalrotor.airong.utils.view
{
    public class BasicDisplayObjectPropsTweenPlugin : ABSTweenPlugin<BasicDisplayObjectProps, BasicDisplayObjectProps, NoOptions>
    {
        public override void Reset(TweenerCore<BasicDisplayObjectProps, BasicDisplayObjectProps, NoOptions> t)
        {
        }

        public override void SetFrom(TweenerCore<BasicDisplayObjectProps, BasicDisplayObjectProps, NoOptions> t, bool isRelative)
        {
            BasicDisplayObjectProps prevEndVal = t.endValue;
            t.endValue = t.getter();
            // For a from-tween, the current value becomes the end. The start is either the given
            // value or, when relative, the current value plus the given offset, and it is applied
            // at once.
            t.startValue = !isRelative ? prevEndVal : t.endValue + prevEndVal;
            t.setter(t.startValue);
        }

        public override BasicDisplayObjectProps ConvertToStartValue(TweenerCore<BasicDisplayObjectProps, BasicDisplayObjectProps, NoOptions> t, BasicDisplayObjectProps value)
        {
            return value;
        }

        public override void SetRelativeEndValue(TweenerCore<BasicDisplayObjectProps, BasicDisplayObjectProps, NoOptions> t)
        {
            t.endValue = t.startValue + t.changeValue;
        }

        public override void SetChangeValue(TweenerCore<BasicDisplayObjectProps, BasicDisplayObjectProps, NoOptions> t)
        {
            t.changeValue = t.endValue - t.startValue;
        }

        public override float GetSpeedBasedDuration(NoOptions options, float unitsXSecond, BasicDisplayObjectProps changeValue)
        {
            // Returns the given speed value itself as the duration and does not use changeValue.
            return unitsXSecond;
        }

        public override void EvaluateAndApply(NoOptions options, Tween t, bool isRelative, DOGetter<BasicDisplayObjectProps> getter, DOSetter<BasicDisplayObjectProps> setter, float elapsed, BasicDisplayObjectProps startValue, BasicDisplayObjectProps changeValue, float duration, bool usingInversePosition, UpdateNotice updateNotice)
        {
            float easeVal = EaseManager.Evaluate(t, elapsed, duration, t.easeOvershootOrAmplitude, t.easePeriod);
            // startValue is a local copy, so the interpolated value is built on it and then handed
            // to the setter. Example: start alpha 0, change 1 and ease 0.25 give alpha 0.25; start
            // position (0,0,0) and change (100,0,0) at ease 0.5 give (50,0,0).
            startValue.position += changeValue.position * easeVal;
            startValue.scale += changeValue.scale * easeVal;
            startValue.rotation += changeValue.rotation * easeVal;
            startValue.alpha += changeValue.alpha * easeVal;

            setter(startValue);
        }
    }
}
