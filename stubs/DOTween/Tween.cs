// Stand-in for DOTween (DG.Tweening): tweens, tweeners and sequences that run on the simulated clock,
// with delay, ease, loops, callbacks and kill as DOTween plays them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// OutQuad is DOTween's default ease for tweeners; sequences default to Linear.
    /// </summary>
    public enum Ease
    {
        Linear,
        InOutSine,
        InElastic,
        InOutQuad,
        OutQuad,
        OutFlash,
        InOutFlash
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum RotateMode
    {
        FastBeyond360
    }

    /// <summary>
    /// Waits its delay, then plays its loops, each lasting duration. A tween appended to a sequence is
    /// nested: the sequence moves it and it is never killed on its own.
    /// </summary>
    public abstract class Tween
    {
        internal Component target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onStepComplete;
        internal bool active = true;
        internal bool nested;
        internal bool started;
        private float elapsed;
        private int completedLoops;

        internal Tween(Component target, float duration, Ease ease)
        {
            this.target = target;
            this.duration = duration;
            this.ease = ease;
            DOTween.Add(this);
        }

        public bool IsActive() => active;

        /// <summary>
        /// With complete, the tween first jumps to its end (the end of the current loop when it loops
        /// forever) and calls OnComplete.
        /// </summary>
        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete)
            {
                Begin();
                if (loops < 0) loops = completedLoops + 1;
                Goto(duration * loops);
            }
            active = false;
        }

        /// <summary>
        /// A step of a tween that is not nested. A tween whose target was destroyed dies silently (safe mode).
        /// </summary>
        internal void Step(float deltaTime)
        {
            if (target is object && target == null)
            {
                active = false;
                return;
            }
            elapsed += deltaTime;
            if (elapsed < delay) return;
            Begin();
            Goto(elapsed - delay);
        }

        internal void Begin()
        {
            if (started) return;
            started = true;
            Startup();
        }

        /// <summary>
        /// Moves to a time after the delay, calling OnStepComplete for each loop passed and OnComplete at
        /// the end; a tween that is not nested is killed after its OnComplete.
        /// </summary>
        internal void Goto(float time)
        {
            while (active && (loops < 0 || completedLoops < loops))
            {
                if (time < (completedLoops + 1) * duration)
                {
                    Apply(completedLoops, time - completedLoops * duration);
                    return;
                }
                Apply(completedLoops, duration);
                completedLoops++;
                Call(onStepComplete, "OnStepComplete");
                if (!active) return;
                if (loops >= 0 && completedLoops >= loops)
                {
                    Call(onComplete, "OnComplete");
                    if (!nested) active = false;
                    return;
                }
                LoopEnded();
            }
        }

        /// <summary>
        /// Back to the start without callbacks, so that the sequence holding it can play it again.
        /// </summary>
        internal virtual void Rewind()
        {
            completedLoops = 0;
        }

        /// <summary>
        /// The eased fraction of a loop at a time within it.
        /// </summary>
        protected float Eased(float time) => duration > 0 ? DOTween.Evaluate(ease, time / duration) : 1f;

        protected abstract void Startup();

        protected abstract void Apply(int loop, float time);

        protected virtual void LoopEnded()
        {
        }

        private static void Call(TweenCallback callback, string name)
        {
            if (callback != null) EngineHost.Guard("tween " + name, () => callback());
        }
    }

    /// <summary>
    /// Tweens one value: at startup it reads where the value begins and gets back how to set it at a
    /// fraction of the way (beyond 1 for Incremental loops).
    /// </summary>
    public sealed class Tweener : Tween
    {
        private readonly Func<Action<float>> startup;
        private Action<float> set;

        internal Tweener(Component target, float duration, Func<Action<float>> startup, Ease ease = Ease.OutQuad)
            : base(target, duration, ease)
        {
            this.startup = startup;
        }

        protected override void Startup()
        {
            set = startup();
        }

        protected override void Apply(int loop, float time)
        {
            if (target is object && target == null) return;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) time = duration - time;
            float fraction = Eased(time);
            set(loopType == LoopType.Incremental ? loop + fraction : fraction);
        }

        internal override void Rewind()
        {
            base.Rewind();
            if (started) Apply(0, 0);
        }
    }

    /// <summary>
    /// Plays its appended tweens one after another, and loops as a whole.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> children = new List<Tween>();
        private readonly List<float> starts = new List<float>();

        internal Sequence() : base(null, 0, Ease.Linear)
        {
        }

        public Sequence Append(Tween tween)
        {
            DOTween.tweens.Remove(tween);
            tween.nested = true;
            children.Add(tween);
            starts.Add(duration);
            duration += tween.delay + tween.duration * tween.loops;
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        protected override void Startup()
        {
        }

        protected override void Apply(int loop, float time)
        {
            bool end = time >= duration;
            time = Eased(time) * duration;
            for (int i = 0; i < children.Count; i++)
            {
                Tween child = children[i];
                float local = end ? float.PositiveInfinity : time - starts[i] - child.delay;
                if (local < 0) break;
                child.Begin();
                child.Goto(local);
            }
        }

        protected override void LoopEnded()
        {
            for (int i = children.Count - 1; i >= 0; i--) children[i].Rewind();
        }

        internal override void Rewind()
        {
            base.Rewind();
            LoopEnded();
        }
    }
}
