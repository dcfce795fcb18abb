// Stand-in for DOTween (DG.Tweening): the tween manager with its hidden runner object, the ease curves,
// DOVirtual, and the chained settings.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>
        /// The tweens that are not nested in a sequence.
        /// </summary>
        internal static readonly List<Tween> tweens = new List<Tween>();

        private static GameObject runner;

        public static Sequence Sequence() => new Sequence();

        internal static void Add(Tween tween)
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]");
                runner.AddComponent<DOTweenComponent>();
                GameObject.DontDestroyOnLoad(runner);
            }
            tweens.Add(tween);
        }

        /// <summary>
        /// Tweens made during a step start on the next one. A tween whose setter throws is killed, as in
        /// DOTween's safe mode.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active || tween.nested) continue;
                try
                {
                    tween.Step(deltaTime);
                }
                catch (Exception e)
                {
                    EngineHost.Report("a tween", e);
                    tween.active = false;
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static void Kill(Component target, bool complete)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (ReferenceEquals(tween.target, target)) tween.Kill(complete);
            }
        }

        /// <summary>
        /// The ease curves, from 0 at t = 0 to 1 at t = 1. A flash ease set without a count of flashes
        /// flashes once, so it is the quad curve of its kind.
        /// </summary>
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InOutSine:
                    return (float) (-0.5 * (Math.Cos(Math.PI * t) - 1));
                case Ease.InElastic:
                    if (t <= 0 || t >= 1) return t;
                    const double amplitude = 1.70158, period = 0.3;
                    double shift = period / (2 * Math.PI) * Math.Asin(1 / amplitude);
                    return (float) -(amplitude * Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1 - shift) * 2 * Math.PI / period));
                case Ease.InOutQuad:
                case Ease.InOutFlash:
                    return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                case Ease.OutQuad:
                case Ease.OutFlash:
                    return -t * (t - 2);
                default:
                    return t;
            }
        }
    }

    /// <summary>
    /// The hidden object whose Update steps every tween by the frame's time.
    /// </summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Step(Time.deltaTime);
        }

        /// <summary>
        /// The world is gone (EngineHost.Reset): so are its tweens.
        /// </summary>
        private void OnDestroy()
        {
            DOTween.tweens.Clear();
        }
    }

    public static class DOVirtual
    {
        /// <summary>
        /// As in DOTween: a sequence holding only an interval, whose callback is its OnStepComplete.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Sequence().AppendInterval(delay).OnStepComplete(callback).SetUpdate(ignoreTimeScale);
        }

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return new Tweener(null, duration, () => f => onVirtualUpdate(from + (to - from) * f));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        /// <summary>
        /// -1 loops forever; 0 counts as 1, as in DOTween.
        /// </summary>
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            tween.loops = loops == 0 ? 1 : loops;
            tween.loopType = loopType;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.delay = delay;
            return tween;
        }

        /// <summary>
        /// Only kept: the simulated clock has no time scale to ignore.
        /// </summary>
        public static T SetUpdate<T>(this T tween, bool isIndependentUpdate) where T : Tween
        {
            tween.isIndependentUpdate = isIndependentUpdate;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        public static T OnStepComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onStepComplete = action;
            return tween;
        }
    }
}
