// Stands in for DOTween's static entry (DG.Tweening.DOTween) and its updater: the live tweens are kept in a list;
// Update(deltaTime) plays them on. As in Unity, a "[DOTween]" GameObject with a DOTweenComponent
// (made on first use, kept across scenes) calls Update(Time.deltaTime) each frame of the player loop.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent component;

        /// <summary>The live top-level tweens and sequences (nested ones are played by their Sequence).</summary>
        public static int TotalPlayingTweens() => tweens.Count;

        public static Sequence Sequence() => Add(new Sequence());

        public static TweenerCore<float, float, NoOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(getter, setter, endValue, duration, null, (a, b, k) => a + (b - a) * k);

        public static TweenerCore<Vector3, Vector3, NoOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            Make(getter, setter, endValue, duration, null, (a, b, k) => a + (b - a) * k);

        /// <summary>Kills the tweens whose target is <paramref name="targetOrId"/>; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && t.target != null && t.target.Equals(targetOrId)) { t.Kill(complete); n++; }
            return n;
        }

        /// <summary>Kills every tween without firing any callback.</summary>
        public static void Clear(bool destroy = false)
        {
            foreach (var t in tweens.ToArray()) { t.active = false; if (t is Sequence s) s.KillNested(); }
            tweens.Clear();
        }

        /// <summary>Plays every live tween on by <paramref name="deltaTime"/> seconds (tweens made meanwhile wait for the next call).
        /// As in DOTween's safe mode, a tween whose setter fails or whose target was destroyed is killed and the others go on.</summary>
        public static void Update(float deltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.target is UnityEngine.Object o && !o) { t.Kill(false); continue; }
                try { t.Advance(deltaTime); }
                catch (Exception e) { Debug.LogWarning("DOTween: a tween failed and was killed: " + e); t.Kill(false); }
            }
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (component == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                component = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t) => tweens.Remove(t);

        internal static TweenerCore<T, T, NoOptions> Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, object target, Func<T, T, float, T> lerp)
        {
            var t = new TweenerCore<T, T, NoOptions> { getter = getter, setter = setter, endValue = endValue, duration = duration, target = target };
            t.startup = c => c.startValue = c.getter();
            t.evaluate = (c, k) => lerp(c.startValue, c.endValue, k);
            return Add(t);
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>DOTween's updater component; the player loop calls its Update each frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Update(Time.deltaTime);
    }
}
