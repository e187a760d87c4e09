// Stands in for DOTween's extension methods: the settings and callbacks (TweenSettingsExtensions), Kill
// (TweenExtensions), the Transform shortcuts (ShortcutExtensions) and the UI module (DOTweenModuleUI).
// Each DO* shortcut makes a real tween of the target's property; the target is what DOKill/DOTween.Kill find.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Builds every shortcut as a tween from DOTween.Make that records the target, so DOKill and
    /// DOTween.Kill can find it. The settings methods change a tween only while it is active. The
    /// ones that reshape its timing (delay, loops, auto-kill) also stop once it has started or been
    /// nested.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null && t.active) t.easeType = ease; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.active && !t.locked) t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween => SetLoops(t, loops, t?.loopType ?? LoopType.Restart);

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || !t.active || t.locked) return t;
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t != null && t.active && !t.locked) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onPlay = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.active) t.onComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) => s?.Insert(s.duration, t);
        public static Sequence Join(this Sequence s, Tween t) => s?.Join(t);
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s?.Insert(atPosition, t);
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s?.InsertCallback(s.duration, callback);
        public static Sequence AppendInterval(this Sequence s, float interval) => s?.AppendInterval(interval);
    }

    public static class TweenExtensions
    {
        /// <summary>Kills the tween (after sending it to its end if <paramref name="complete"/>); nested tweens are left to their Sequence.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null && t.parent == null) t.Kill(complete);
        }

        /// <summary>Tweens play on their own once made (DOTween's autoPlay); there is no Pause to resume from.</summary>
        public static T Play<T>(this T t) where T : Tween => t;
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float k) => a + (b - a) * k;
        static Vector3 Lerp(Vector3 a, Vector3 b, float k) => a + (b - a) * k;
        static float Snap(float v, bool snapping) => snapping ? MathF.Round(v) : v;
        static Vector3 Snap(Vector3 v, bool snapping) => snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;

        internal static Tweener Float(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping = false) =>
            DOTween.Make(getter, v => setter(Snap(v, snapping)), endValue, duration, target, Lerp);

        internal static Tweener Vector(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.Make(getter, v => setter(Snap(v, snapping)), endValue, duration, target, Lerp);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(target, () => target.position, v => target.position = v, endValue, duration, snapping);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Float(target, () => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration, snapping);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Float(target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration, snapping);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Float(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Float(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, snapping);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, mode);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, mode);

        // Euler angles: Fast turns each axis the short way (within 180°), FastBeyond360 turns by end - start as given.
        static Tweener Rotate(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            var t = DOTween.Make(getter, setter, endValue, duration, target, Lerp);
            if (mode == RotateMode.Fast)
                t.startup = c =>
                {
                    c.startValue = c.getter();
                    var d = endValue - c.startValue;
                    c.endValue = c.startValue + new Vector3(Short(d.x), Short(d.y), Short(d.z));
                };
            return t;
        }

        static float Short(float angle) => angle - 360f * MathF.Round(angle / 360f);

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            DOShakePosition(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            Shake(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), duration, strength, vibrato, fadeOut);

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            DOShakeRotation(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            Shake(target, () => target.localEulerAngles, v => target.localEulerAngles = v, duration, strength, vibrato, fadeOut);

        // A shake swings around the start value, about vibrato times a second (fading out if asked), and ends on it.
        internal static Tweener Shake(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength, int vibrato, bool fadeOut)
        {
            // The randomness argument is never used, and the swing follows fixed sine waves on
            // each axis. DOTween's shakes instead move in random directions, scattered by
            // randomness.
            var t = DOTween.Make(getter, setter, default, duration, target, Lerp);
            t.easeType = Ease.Linear;
            float turns = 2 * MathF.PI * Math.Max(1f, vibrato * duration);
            t.evaluate = (c, k) =>
            {
                if (k >= 1) return c.startValue;
                float f = fadeOut ? 1 - k : 1, w = turns * k;
                return c.startValue + new Vector3(strength.x * f * MathF.Sin(w), strength.y * f * MathF.Sin(w * 1.3f + 1), strength.z * f * MathF.Sin(w * 0.7f + 2));
            };
            return t;
        }

        /// <summary>Moves to <paramref name="endValue"/> in <paramref name="numJumps"/> arcs <paramref name="jumpPower"/> high.</summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            var move = DOTween.Make(() => target.position, v => target.position = Snap(v, snapping), endValue, duration, target, Lerp);
            move.easeType = Ease.Linear;
            int jumps = Math.Max(1, numJumps);
            move.evaluate = (c, k) => Lerp(c.startValue, c.endValue, k) + new Vector3(0, jumpPower * MathF.Abs(MathF.Sin(k * jumps * MathF.PI)), 0);
            var s = DOTween.Sequence().Append(move);
            s.target = target;
            return s;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            ShortcutExtensions.Float(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            DOTween.Make(() => target.color, c => target.color = c, endValue, duration, target,
                (a, b, k) => new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k));

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) =>
            ShortcutExtensions.Float(target, () => target.anchoredPosition.x, x => { var p = target.anchoredPosition; p.x = x; target.anchoredPosition = p; }, endValue, duration, snapping);

        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, Vector2 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            ShortcutExtensions.Shake(target, () => target.anchoredPosition, v => target.anchoredPosition = new Vector2(Snap(v.x, snapping), Snap(v.y, snapping)), duration, strength, vibrato, fadeOut);

        static float Snap(float v, bool snapping) => snapping ? MathF.Round(v) : v;
    }
}
