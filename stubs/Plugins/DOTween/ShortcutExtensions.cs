// Stand-in for DOTween (DG.Tweening): the Transform shortcuts that create tweens.
using System;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins.Core.PathCore;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored here and in DOLocalMoveX and DOLocalMoveY, unlike DOTween, where a
        /// true snapping rounds the tweened values to whole numbers.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration, () =>
            {
                Vector3 a = target.localPosition;
                return p => target.localPosition = a + (endValue - a) * p;
            });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration, () =>
            {
                float a = target.localPosition.x;
                return p => { Vector3 v = target.localPosition; v.x = a + (endValue - a) * p; target.localPosition = v; };
            });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration, () =>
            {
                float a = target.localPosition.y;
                return p => { Vector3 v = target.localPosition; v.y = a + (endValue - a) * p; target.localPosition = v; };
            });
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.To(new TweenerCore<Quaternion, Vector3, QuaternionOptions>(), target, duration,
                Rotation(() => target.eulerAngles, v => target.eulerAngles = v, endValue, mode));
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.To(new TweenerCore<Quaternion, Vector3, QuaternionOptions>(), target, duration,
                Rotation(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, mode));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration, () =>
            {
                Vector3 a = target.localScale;
                return p => target.localScale = a + (endValue - a) * p;
            });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Jumps the scale by random offsets up to strength, vibrato times over the duration (smaller towards the end
        /// when fadeOut), and ends at the start scale. randomness is not used.</summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return DOTween.To(new TweenerCore<Vector3, Vector3, VectorOptions>(), target, duration, () =>
            {
                Vector3 a = target.localScale;
                System.Random rnd = new System.Random();
                Vector3 offset = Vector3.zero;
                int step = -1;
                return p =>
                {
                    if (p >= 1f)
                    {
                        target.localScale = a;
                        return;
                    }
                    int s = (int)(p * vibrato);
                    if (s != step)
                    {
                        step = s;
                        float k = strength * (fadeOut ? 1f - p : 1f);
                        offset = new Vector3(Rand(rnd) * k, Rand(rnd) * k, Rand(rnd) * k);
                    }
                    target.localScale = a + offset;
                };
            });
        }

        /// <summary>Moves along straight segments from the current local position through the points, at an even speed.</summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return DOTween.To(new TweenerCore<Vector3, Path, PathOptions>(), target, duration, () =>
            {
                Vector3[] pts = new Vector3[path.Length + 1];
                pts[0] = target.localPosition;
                path.CopyTo(pts, 1);
                float[] upTo = new float[pts.Length];
                for (int i = 1; i < pts.Length; i++)
                    upTo[i] = upTo[i - 1] + (float)Math.Sqrt(Vector3.SqrMagnitude(pts[i] - pts[i - 1]));
                return p =>
                {
                    float d = p * upTo[pts.Length - 1];
                    int i = 1;
                    while (i < pts.Length - 1 && upTo[i] < d)
                        i++;
                    float seg = upTo[i] - upTo[i - 1];
                    float t = seg > 0f ? (d - upTo[i - 1]) / seg : 1f;
                    target.localPosition = pts[i - 1] + (pts[i] - pts[i - 1]) * Math.Min(t, 1f);
                };
            });
        }

        /// <summary>Fast turns the shorter way (each axis within 180 degrees); FastBeyond360 goes to the end angles as given.</summary>
        static Func<Action<float>> Rotation(Func<Vector3> get, Action<Vector3> set, Vector3 endValue, RotateMode mode)
        {
            return () =>
            {
                Vector3 a = get();
                Vector3 d = endValue - a;
                if (mode == RotateMode.Fast)
                    d = new Vector3(Wrap(d.x), Wrap(d.y), Wrap(d.z));
                return p => set(a + d * p);
            };
        }

        static float Wrap(float angle)
        {
            angle %= 360f;
            if (angle > 180f)
                angle -= 360f;
            else if (angle < -180f)
                angle += 360f;
            return angle;
        }

        static float Rand(System.Random rnd)
        {
            return (float)(rnd.NextDouble() * 2 - 1);
        }
    }
}
