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
    }
}
