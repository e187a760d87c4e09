// Stands in for DOTween (Demigiant): the tween types. A tween holds its settings, callbacks and values, and
// plays for real: DOTween.Update moves each live tween along its delay, loops and eased duration, sets the
// value and fires OnStart/OnPlay/OnUpdate/OnStepComplete/OnComplete at the moment DOTween fires them.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    /// <summary>
    /// A tween plays through Goto. The first call runs Startup and locks the tween. The target time
    /// is clamped to the full looped run, Render shows the value, and only then do the callbacks
    /// fire. A Sequence renders its items by moving its own cursor forward or back across their
    /// start times, so each item is played, rewound or fired in order.
    /// </summary>
    public delegate void TweenCallback();
    /// <summary>
    /// Holds only some of DOTween's eases and has no Unset member, so the numeric values differ
    /// from DOTween's, where Unset comes first and Linear is 1.
    /// </summary>
    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, OutBack, InOutBack, OutElastic, InOutBounce }
    /// <summary>
    /// Lacks DOTween's Incremental loop type.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// Lacks DOTween's WorldAxisAdd and LocalAxisAdd modes.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }
    public enum PathType { Linear, CatmullRom }

    public abstract class Tween
    {
        public float easeOvershootOrAmplitude = 1.70158f;
        public float easePeriod;
        internal Ease easeType = Ease.OutQuad;
        internal object target;
        internal float duration, delay, elapsedDelay, position;
        internal int loops = 1, completedLoops, loopIndex;
        internal LoopType loopType;
        // locked: started or nested, so delay/loops/contents can no longer change (DOTween's creationLocked)
        internal bool active = true, autoKill = true, locked, startupDone, playedOnce, complete;
        internal Sequence parent;
        internal TweenCallback onStart, onPlay, onUpdate, onStepComplete, onComplete;

        internal float FullDuration => duration <= 0 ? 0 : loops < 0 ? float.PositiveInfinity : duration * loops;

        internal virtual void Startup() { }

        /// <summary>Shows the tween at <paramref name="local"/> seconds into loop <paramref name="loop"/>.</summary>
        internal abstract void Render(int prevLoop, int loop, float local);

        internal float Eased(int loop, float local)
        {
            if (duration <= 0) return 1;
            float p = loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - local : local;
            return EaseManager.Evaluate(easeType, p, duration, easeOvershootOrAmplitude, easePeriod);
        }

        /// <summary>Top-level tweens: spends the delay, then plays on by <paramref name="dt"/> seconds.</summary>
        internal void Advance(float dt)
        {
            if (!active) return;
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
            }
            Goto(position + dt, true);
        }

        /// <summary>Moves to <paramref name="to"/> seconds of the whole run (all loops), firing callbacks if asked.</summary>
        internal void Goto(float to, bool callbacks)
        {
            if (!startupDone) { startupDone = locked = true; Startup(); }
            if (callbacks && !playedOnce)
            {
                playedOnce = true;
                Call(onStart);
                if (active) Call(onPlay);
                if (!active) return;
            }
            float full = FullDuration;
            to = Math.Clamp(to, 0, full);
            int prevCompleted = completedLoops, prevLoop = loopIndex;
            float local;
            if (to >= full)
            {
                loopIndex = Math.Max(loops, 1) - 1; local = duration; completedLoops = Math.Max(loops, 1);
            }
            else
            {
                completedLoops = loopIndex = (int)(to / duration); local = to - loopIndex * duration;
            }
            position = to;
            Render(prevLoop, loopIndex, local);
            bool wasComplete = complete;
            complete = to >= full;
            if (!callbacks || !active) return;
            Call(onUpdate);
            for (int i = prevCompleted; i < completedLoops && active; i++) Call(onStepComplete);
            if (complete && !wasComplete && active)
            {
                Call(onComplete);
                if (autoKill && parent == null) Kill(false);
            }
        }

        internal void Kill(bool completeFirst)
        {
            if (!active) return;
            if (completeFirst && !complete && !float.IsInfinity(FullDuration)) Goto(FullDuration, true);
            if (!active) return;
            active = false;
            DOTween.Remove(this);
            if (this is Sequence s) s.KillNested();
        }

        /// <summary>Runs a callback as DOTween's safe mode does: an exception is logged, the tweens go on.</summary>
        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { UnityEngine.Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e); }
        }
    }

    public abstract class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        sealed class Item { public float start, end; public Tween tween; public TweenCallback callback; public bool fired; }

        readonly List<Item> items = new List<Item>();
        float lastInsert, rendered;

        internal Sequence() { easeType = Ease.Linear; }

        internal Sequence Insert(float at, Tween t)
        {
            if (locked || t == null || !t.active || t.parent != null || t == this) return this;
            DOTween.Remove(t);
            at += t.delay;
            lastInsert = at;
            t.delay = t.elapsedDelay = 0;
            t.parent = this; t.locked = true; t.autoKill = false;
            if (t.loops < 0) t.loops = 1; // infinite loops are not allowed inside a Sequence
            items.Add(new Item { start = at, end = at + t.FullDuration, tween = t });
            duration = Math.Max(duration, at + t.FullDuration);
            return this;
        }

        internal Sequence Join(Tween t) => Insert(lastInsert, t);

        internal Sequence InsertCallback(float at, TweenCallback callback)
        {
            if (!locked && callback != null) items.Add(new Item { start = at, end = at, callback = callback });
            return this;
        }

        internal Sequence AppendInterval(float interval)
        {
            if (!locked) duration += interval;
            return this;
        }

        internal void KillNested()
        {
            foreach (var item in items) if (item.tween != null) { if (item.tween is Sequence s) s.KillNested(); item.tween.active = false; }
        }

        internal override void Render(int prevLoop, int loop, float local)
        {
            for (int l = prevLoop; l < loop && active; l++)
            {
                RenderTo(loopType == LoopType.Yoyo && l % 2 == 1 ? 0 : duration, false);
                if (loopType == LoopType.Restart) RenderTo(0, true);
            }
            if (active) RenderTo(Eased(loop, local) * duration, false);
        }

        void RenderTo(float to, bool silent)
        {
            float from = rendered;
            rendered = to;
            if (to >= from)
            {
                for (int i = 0; i < items.Count && active; i++)
                {
                    var item = items[i];
                    if (to < item.start) continue;
                    if (item.callback != null)
                    {
                        if (item.fired) continue;
                        item.fired = true;
                        if (!silent) Call(item.callback);
                        continue;
                    }
                    var t = item.tween;
                    float lt = Math.Min(to - item.start, t.FullDuration);
                    if (t.active && !(t.complete && lt >= t.FullDuration)) t.Goto(lt, !silent);
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0 && active; i--)
                {
                    var item = items[i];
                    if (item.callback != null)
                    {
                        if (!item.fired || to >= item.start) continue;
                        item.fired = false;
                        if (!silent) Call(item.callback);
                        continue;
                    }
                    var t = item.tween;
                    if (t.active && t.startupDone && to < item.end) t.Goto(Math.Max(0, to - item.start), !silent);
                }
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 startValue, endValue, changeValue;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        internal Action<TweenerCore<T1, T2, TPlugOptions>> startup;           // takes the start value when the tween starts
        internal Func<TweenerCore<T1, T2, TPlugOptions>, float, T1> evaluate; // the value at an eased position (0 → 1)

        internal override void Startup() => startup?.Invoke(this);

        internal override void Render(int prevLoop, int loop, float local) => setter(evaluate(this, Eased(loop, local)));
    }
}
