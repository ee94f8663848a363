// Stand-in for the DOTween tween library (DG.Tweening): a small working replacement with To for
// float and int, DOScale, Linear and OutQuad ease, relative, Yoyo loops, auto-kill, pause, restart,
// kill and OnComplete. Tweens advance in the stand-in's frame step. Not the real library.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Unset, Linear, OutQuad }
    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, autoKill = true, playing = true, killed, started;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;

        internal abstract void Begin();
        internal abstract void Apply(float t);

        internal void Step(float dt)
        {
            if (killed || !playing) return;
            if (!started) { started = true; Begin(); }
            elapsed += dt;
            int loop = duration <= 0 ? loops : (int)(elapsed / duration);
            bool done = loops >= 0 && loop >= loops;
            float t = done ? 1f : (elapsed - loop * duration) / duration;
            bool backward = loopType == LoopType.Yoyo && (done ? loops - 1 : loop) % 2 == 1;
            if (backward) t = 1 - t;
            Apply(ease == Ease.Linear ? t : 1 - (1 - t) * (1 - t));
            if (!done) return;
            playing = false;
            if (autoKill) killed = true;
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        private readonly Action _Begin;
        private readonly Action<float> _Apply;
        internal Tweener(Func<Tweener, Action> begin, Func<Tweener, Action<float>> apply) { _Begin = begin(this); _Apply = apply(this); }
        internal override void Begin() => _Begin();
        internal override void Apply(float t) => _Apply(t);
    }

    public static class DOTween
    {
        private static readonly List<Tween> _Tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0, change = 0;
            return Add(new Tweener(tw => () => { from = getter(); change = tw.relative ? endValue : endValue - from; },
                                   tw => t => setter(from + change * t)), duration);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0, change = 0;
            return Add(new Tweener(tw => () => { from = getter(); change = tw.relative ? endValue : endValue - from; },
                                   tw => t => setter((int)Math.Round(from + change * t))), duration);
        }

        internal static Tweener Add(Tweener tween, float duration)
        {
            tween.duration = duration;
            _Tweens.Add(tween);
            return tween;
        }

        internal static void Step(float dt)
        {
            foreach (var tween in _Tweens.ToArray()) tween.Step(dt);
            _Tweens.RemoveAll(t => t.killed);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default, change = default;
            return DOTween.Add(new Tweener(tw => () => { from = target.localScale; change = tw.relative ? endValue : endValue - from; },
                                           tw => t => { if (target) target.localScale = from + change * t; }), duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        /// <summary>
        /// DOTween's SetLoops turns a loops value of 0 into 1, but here 0 is kept, so the tween
        /// jumps to its end value on its first step.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }

        /// <summary>Back to the start values captured when it first ran, and plays again.</summary>
        public static void Restart(this Tween t)
        {
            if (t.killed) return;
            if (t.started) t.Apply(0);
            t.elapsed = 0;
            t.playing = true;
        }

        /// <summary>
        /// Unlike DOTween, where completing a tween that already finished or loops forever does
        /// nothing more, Kill(true) here always applies the end value and calls OnComplete, so it
        /// fires again for a finished tween kept by SetAutoKill(false).
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t.killed) return;
            if (complete)
            {
                if (!t.started) { t.started = true; t.Begin(); }
                t.Apply(1);
                t.onComplete?.Invoke();
            }
            t.killed = true;
        }
    }
}
