// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence, the timeline that every tween runs on.
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public object target;

        internal Ease easeType = Ease.OutQuad;
        internal float delay, duration;
        internal int loops = 1;
        internal TweenCallback onComplete, onUpdate, onKill, onRewind;

        internal bool active = true, isPlaying = true, isBackwards, isComplete, startupDone;
        internal double elapsedDelay;
        // completedLoops is the index of the current loop; position is the time within it (0..duration).
        internal int completedLoops;
        internal double position;
        internal Sequence sequenceParent;
        internal double sequencedStart;

        internal double fullDuration { get { return loops < 0 ? double.PositiveInfinity : duration * (double)loops; } }
        internal double fullPosition { get { return completedLoops * (double)duration + position; } }
        /// <summary>Length on a parent sequence's timeline.</summary>
        internal double span { get { return delay + duration * (double)Math.Max(1, loops); } }

        /// <summary>Reads the start values, the first time the tween moves.</summary>
        internal abstract void Startup();
        /// <summary>Sets the target for the current loop and position; prevLoop/prevPosition are where it was.</summary>
        internal abstract void ApplyAt(int prevLoop, double prevPosition);

        /// <summary>One frame of a playing tween: the delay first, then the timeline.</summary>
        internal void Advance(double dt)
        {
            if (target is UnityEngine.Object o && o == null) { Despawn(); return; }
            if (!isComplete || isBackwards)
            {
                if (!isBackwards && elapsedDelay < delay)
                {
                    elapsedDelay += dt;
                    if (elapsedDelay < delay) return;
                    dt = elapsedDelay - delay;
                    elapsedDelay = delay;
                }
                GotoFull(isBackwards ? fullPosition - dt : fullPosition + dt);
            }
            if (active && isComplete && !isBackwards) Despawn();
        }

        /// <summary>Moves to a time on the whole timeline (all loops) and fires the callbacks that this passes.</summary>
        internal void GotoFull(double to)
        {
            if (!startupDone)
            {
                startupDone = true;
                // Safe mode, as DOTween's: a tween whose start can't be read is killed, with a warning.
                try { Startup(); }
                catch (Exception e) { UnityEngine.Debug.LogWarning("Tween startup failed, the tween is killed: " + e.Message); Despawn(); return; }
            }
            double prevFull = fullPosition;
            int prevLoop = completedLoops;
            double prevPosition = position;
            bool wasComplete = isComplete;
            if (to < 0) to = 0;
            if (loops >= 0 && to >= fullDuration)
            {
                completedLoops = loops - 1;
                position = duration;
                isComplete = true;
            }
            else
            {
                completedLoops = duration > 0 ? (int)Math.Floor(to / duration) : 0;
                position = duration > 0 ? to - completedLoops * (double)duration : 0;
                isComplete = false;
            }
            ApplyAt(prevLoop, prevPosition);
            if (!active) return;
            Call(onUpdate);
            if (isComplete && !wasComplete) Call(onComplete);
            if (to <= 0 && prevFull > 0 && active)
            {
                if (sequenceParent == null && isBackwards) isPlaying = false;
                Call(onRewind);
            }
        }

        /// <summary>Eased 0..1 progress of the current loop.</summary>
        internal float EasedProgress()
        {
            if (duration <= 0) return 1;
            return EaseManager.Evaluate(easeType, (float)position, duration);
        }

        /// <summary>A nested tween follows its sequence: local is the time since its place on the sequence.</summary>
        internal void SetFromParent(double local)
        {
            double p = local - delay;
            if (p < 0) { if (!startupDone) return; p = 0; }
            elapsedDelay = delay;
            if (startupDone && p == fullPosition) return;
            GotoFull(p);
        }

        internal void DoComplete()
        {
            if (!active || isComplete || loops < 0 || sequenceParent != null) return;
            isBackwards = false;
            elapsedDelay = delay;
            GotoFull(fullDuration);
            if (!active) return;
            Despawn();
        }

        internal void DoKill(bool complete)
        {
            if (!active || sequenceParent != null) return;
            if (complete) DoComplete();
            if (active) Despawn();
        }

        internal virtual void Despawn()
        {
            if (!active) return;
            active = false;
            isPlaying = false;
            DOTween.Remove(this);
            Call(onKill);
        }

        /// <summary>Safe mode, as DOTween's: an error inside a tween callback is taken care of, with a warning.</summary>
        static void Call(TweenCallback callback)
        {
            try { callback?.Invoke(); }
            catch (Exception e) { UnityEngine.Debug.LogWarning("An error inside a tween callback was taken care of: " + e.Message); }
        }
    }

    public abstract class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> children = new List<Tween>();

        public Sequence() { easeType = Ease.Linear; }

        /// <summary>Puts the tween at the end of the sequence; the sequence drives it from then on.</summary>
        public Sequence Append(Tween t)
        {
            DOTween.Remove(t);
            t.sequenceParent = this;
            if (t.loops < 0) t.loops = 1;
            t.sequencedStart = duration;
            duration += (float)t.span;
            children.Add(t);
            return this;
        }

        internal override void Startup() { }

        internal override void ApplyAt(int prevLoop, double prevPosition)
        {
            if (prevLoop == completedLoops) { Move(prevPosition, position); return; }
            bool forward = completedLoops > prevLoop;
            Move(prevPosition, forward ? duration : 0);
            Move(forward ? duration : 0, forward ? 0 : duration);
            Move(forward ? 0 : duration, position);
        }

        /// <summary>Carries the nested tweens from one time of this sequence to another, in the order they pass.</summary>
        void Move(double from, double to)
        {
            if (to >= from)
            {
                foreach (var t in children)
                    if (t.active && t.sequencedStart <= to) t.SetFromParent(Math.Min(to - t.sequencedStart, t.span));
            }
            else
            {
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    var t = children[i];
                    if (t.active && t.sequencedStart < from) t.SetFromParent(Math.Max(to - t.sequencedStart, 0));
                }
            }
        }

        internal override void Despawn()
        {
            if (!active) return;
            base.Despawn();
            foreach (var t in children) { t.sequenceParent = null; t.Despawn(); }
        }
    }
}
