// Stand-in for DOTween's Tween and Tweener: a value that runs over the engine's frames from its start to its end
// with its ease, delay and loops, and calls its callbacks (OnStart, OnUpdate, OnStepComplete, OnComplete, OnKill).
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        private const float Epsilon = 1e-5f;

        public float timeScale = 1f;
        public object target;
        public TweenCallback onPlay;
        public TweenCallback onStart;
        public TweenCallback onUpdate;
        public TweenCallback onStepComplete;
        public TweenCallback onComplete;
        public TweenCallback onKill;

        public bool active { get; internal set; } = true;

        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.Unset;
        internal float easeOvershootOrAmplitude = 1.70158f;
        internal float easePeriod;
        internal bool isRelative;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;
        internal bool isPlaying = true;
        internal bool startupDone;
        internal bool isComplete;
        internal bool delayComplete;
        internal float elapsedDelay;
        internal float position;
        internal int completedLoops;
        internal Sequence sequenceParent;
        internal float sequencedPosition;

        // Time from the start (delay excluded) to where the tween stands, loops included.
        internal float Elapsed => isComplete ? FullDuration : completedLoops * duration + position;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        // The tween's length inside a sequence: its delay, then its loops (infinite loops count as one).
        internal float SlotDuration => delay + duration * Math.Max(1, loops);

        // Captures the start value the first time the tween plays, after its delay.
        protected abstract void Startup();

        // Sets the value for the eased fraction of one loop (increment: loops done, for LoopType.Incremental).
        protected abstract void ApplyValue(float eased, int increment);

        internal virtual void LoopRestarted() { }

        internal virtual void Killed() { }

        internal virtual void Rewound() { }

        // Advances a tween that is not inside a sequence by the frame's time.
        internal void Update(float dt)
        {
            if (!active || !isPlaying || isComplete)
                return;
            if (TargetGone())
            {
                Kill(false);
                return;
            }
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                    return;
                dt = elapsedDelay - delay;
                delayComplete = true;
            }
            GotoElapsed(Elapsed + dt);
        }

        // Moves forward to the given elapsed time, through loop ends, with callbacks; backwards it jumps without.
        internal void GotoElapsed(float total)
        {
            if (!active || !StartupIfNeeded())
                return;
            if (total < Elapsed - Epsilon)
            {
                JumpTo(total);
                return;
            }
            if (isComplete)
                return;
            while (active)
            {
                var loopEnd = (completedLoops + 1) * duration;
                if (duration > 0f && total < loopEnd - Epsilon)
                {
                    position = Math.Max(0f, total - completedLoops * duration);
                    Apply();
                    if (active)
                        Call(onUpdate);
                    return;
                }
                position = duration;
                Apply();
                if (!active)
                    return;
                var finished = loops >= 0 && completedLoops + 1 >= loops;
                if (finished)
                {
                    isComplete = true;
                    Call(onUpdate);
                    if (!active)
                        return;
                    Call(onStepComplete);
                    if (!active)
                        return;
                    Call(onComplete);
                    if (active && autoKill && sequenceParent == null)
                        Kill(false);
                    return;
                }
                Call(onStepComplete);
                if (!active)
                    return;
                completedLoops++;
                position = 0f;
                LoopRestarted();
                if (duration <= 0f && loops < 0)
                    return;
            }
        }

        // Sets the tween at the given elapsed time without callbacks.
        internal void JumpTo(float total)
        {
            if (!StartupIfNeeded())
                return;
            total = Math.Max(0f, total);
            isComplete = false;
            if (duration <= 0f)
            {
                completedLoops = 0;
                position = 0f;
            }
            else
            {
                completedLoops = (int)(total / duration);
                position = total - completedLoops * duration;
                if (loops >= 0 && completedLoops >= loops)
                {
                    completedLoops = loops - 1;
                    position = duration;
                }
            }
            Apply();
        }

        // Drives a tween inside a sequence: t is the time since the start of its slot in the sequence.
        internal void SequenceGoto(float t)
        {
            if (t < delay)
            {
                if (startupDone && Elapsed > 0f)
                    JumpTo(0f);
                return;
            }
            var total = Math.Min(t - delay, duration * Math.Max(1, loops));
            if (total < Elapsed - Epsilon)
                JumpTo(total);
            else
                GotoElapsed(total);
        }

        private bool StartupIfNeeded()
        {
            if (startupDone)
                return active;
            startupDone = true;
            try
            {
                Startup();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: a tween's start value could not be read and it was killed: " + e.Message);
                KillNow();
                return false;
            }
            Call(onStart);
            if (active)
                Call(onPlay);
            return active;
        }

        private void Apply()
        {
            if (TargetGone())
            {
                if (sequenceParent == null)
                    KillNow();
                return;
            }
            var fraction = duration > 0f ? position / duration : 1f;
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1)
                fraction = 1f - fraction;
            var eased = EaseCurves.Evaluate(ease, fraction, easeOvershootOrAmplitude, easePeriod, duration);
            try
            {
                ApplyValue(eased, loopType == LoopType.Incremental ? completedLoops : 0);
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: a tween's target could not be set and it was killed: " + e.Message);
                if (sequenceParent == null)
                    KillNow();
            }
        }

        internal bool TargetGone() => target is UnityEngine.Object o && o == null;

        internal static void Call(TweenCallback callback)
        {
            if (callback == null)
                return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal void Kill(bool complete)
        {
            if (!active || sequenceParent != null)
                return;
            if (complete)
            {
                Complete();
                if (!active)
                    return;
            }
            KillNow();
        }

        private void KillNow()
        {
            if (!active)
                return;
            active = false;
            TweenManager.Remove(this);
            Killed();
            Call(onKill);
        }

        internal void Complete()
        {
            if (!active || isComplete || loops < 0 || sequenceParent != null)
                return;
            delayComplete = true;
            GotoElapsed(FullDuration);
        }
    }

    /// <summary>
    /// Has no ChangeStartValue, ChangeEndValue or ChangeValues, unlike DOTween's Tweener.
    /// </summary>
    public abstract class Tweener : Tween
    {
    }

    // A tweener over a value read by a getter and written by a setter, interpolated by lerp (unclamped, for
    // overshooting eases); add gives the end of a relative tween, resolveEnd adjusts the end to the start.
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, T> add;
        private readonly T endSetting;
        internal Func<T, T, T> resolveEnd;
        private T startValue;
        private T endValue;

        public ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            endSetting = endValue;
            this.duration = Math.Max(0f, duration);
            this.lerp = lerp;
            this.add = add;
        }

        protected override void Startup()
        {
            startValue = getter();
            endValue = isRelative && add != null ? add(startValue, endSetting) : endSetting;
            if (resolveEnd != null)
                endValue = resolveEnd(startValue, endValue);
        }

        protected override void ApplyValue(float eased, int increment)
        {
            setter(lerp(startValue, endValue, eased + increment));
        }
    }
}
