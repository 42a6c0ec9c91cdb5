// Stand-in for DOTween (DG.Tweening): the chained settings and the sequence builders.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            // Unlike DOTween, which ignores SetLoops once a tween has started, this stub changes
            // loops even on a running tween; any negative value becomes -1 (infinite) and 0
            // becomes 1.
            t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        /// <summary>The engine stand-in has no time scale, so every tween already runs on unscaled time.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.Add(new Interval { duration = interval });
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(callback);
            return s;
        }
    }
}
