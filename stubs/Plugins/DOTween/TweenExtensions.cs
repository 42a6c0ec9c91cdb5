// Stand-in for DOTween (DG.Tweening): control calls on a tween.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>complete: first sets the end values and raises OnComplete. A null or dead tween is ignored.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
                t.DoKill(complete);
        }

        /// <summary>False for a null tween, or once it completed or was killed.</summary>
        public static bool IsActive(this Tween t) => t != null && t.active;

        public static float Duration(this Tween t) => t.TotalDuration;

        public static float Elapsed(this Tween t) => t.TotalElapsed;
    }
}
