// Stand-in for DOTween (DG.Tweening): the tween base with its duration, loops, ease and completion.
using System;

namespace DG.Tweening
{
    public abstract class ABSSequentiable { }

    public abstract class Tween : ABSSequentiable
    {
        internal object target;
        internal float duration;
        internal int loops = 1;            // -1 = infinite
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.Linear;
        internal TweenCallback onComplete;
        internal bool active = true;       // false once completed or killed
        internal bool nested;              // owned by a Sequence, which steps it
        float _elapsed;

        /// <summary>The length of all loops, and the time run of it so far.</summary>
        internal virtual float TotalDuration => duration * Math.Max(loops, 1);
        internal virtual float TotalElapsed => Math.Min(_elapsed, TotalDuration);

        /// <summary>Sets the values for p (0..1) of one loop; the ease is applied by the caller.</summary>
        internal abstract void ApplyProgress(float p);

        /// <summary>The target is a Unity object that has been destroyed.</summary>
        internal bool TargetGone
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        /// <summary>Moves the tween on by dt; returns the time left over once it completed, or -1 while it runs.</summary>
        internal virtual float Step(float dt)
        {
            _elapsed += dt;
            int count = Math.Max(loops, 1);
            if (duration <= 0f || (loops >= 0 && _elapsed >= duration * count))
            {
                GotoEnd();
                float left = duration <= 0f ? _elapsed : _elapsed - duration * count;
                Finish();
                return left;
            }
            int loop = (int)(_elapsed / duration);
            float p = (_elapsed - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                p = 1f - p;
            ApplyProgress(Evaluate(p));
            return -1f;
        }

        /// <summary>Sets the values the tween has when its last loop ends.</summary>
        internal virtual void GotoEnd()
        {
            bool back = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0;
            ApplyProgress(Evaluate(back ? 0f : 1f));
        }

        internal void Finish()
        {
            active = false;
            if (onComplete != null)
                onComplete();
        }

        internal void DoKill(bool complete)
        {
            if (!active)
                return;
            if (!complete || TargetGone)
            {
                active = false;
                return;
            }
            GotoEnd();
            Finish();
        }

        float Evaluate(float p)
        {
            switch (easeType)
            {
                case Ease.InSine: return 1f - (float)Math.Cos(p * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(p * Math.PI / 2);
                default: return p;
            }
        }
    }

    /// <summary>A tween that moves a value: setup reads the start value when the tween first runs and gives the setter.</summary>
    public abstract class Tweener : Tween
    {
        internal Func<Action<float>> setup;
        Action<float> _apply;

        internal override void ApplyProgress(float p)
        {
            if (_apply == null)
                _apply = setup();
            _apply(p);
        }
    }

    /// <summary>The pause that Sequence.AppendInterval inserts.</summary>
    internal sealed class Interval : Tween
    {
        internal override void ApplyProgress(float p) { }
    }
}
