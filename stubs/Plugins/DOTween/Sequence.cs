// Stand-in for DOTween (DG.Tweening): a sequence runs its appended tweens, pauses and callbacks one after another.
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>Loops and ease set on a sequence itself are not applied.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<object> _items = new List<object>();   // Tween or TweenCallback
        int _index;

        internal void Add(object item)
        {
            if (!active)
                return;
            if (item is Tween t)
                t.nested = true;
            _items.Add(item);
        }

        internal override void ApplyProgress(float p) { }

        /// <summary>The sum of its tweens; the time run counts the tweens before the current one whole.</summary>
        internal override float TotalDuration
        {
            get { float d = 0f; foreach (object item in _items) if (item is Tween t) d += t.TotalDuration; return d; }
        }

        internal override float TotalElapsed
        {
            get
            {
                float e = 0f;
                for (int i = 0; i < _items.Count && i <= _index; i++)
                    if (_items[i] is Tween t) e += i < _index ? t.TotalDuration : t.TotalElapsed;
                return e;
            }
        }

        internal override float Step(float dt)
        {
            while (_index < _items.Count)
            {
                object item = _items[_index];
                TweenCallback cb = item as TweenCallback;
                if (cb != null)
                {
                    _index++;
                    cb();
                    if (!active)
                        return -1f;
                    continue;
                }
                Tween t = (Tween)item;
                if (t.active && !t.TargetGone)
                {
                    dt = t.Step(dt);
                    if (dt < 0f)
                        return -1f;
                }
                _index++;
            }
            Finish();
            return dt;
        }

        internal override void GotoEnd()
        {
            for (; _index < _items.Count; _index++)
            {
                TweenCallback cb = _items[_index] as TweenCallback;
                if (cb != null)
                    cb();
                else
                    ((Tween)_items[_index]).DoKill(true);
            }
        }
    }
}
