// Stand-in for DOTween (DG.Tweening): the tween manager, stepped every frame by DOTweenComponent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> _tweens = new List<Tween>();
        static DOTweenComponent _runner;

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Add(s);
            return s;
        }

        /// <summary>Every live tween is playing (nothing pauses here), so alsoCheckIfIsPlaying changes nothing.</summary>
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (Tween t in _tweens)
            {
                if (t.active && !t.nested && ReferenceEquals(t.target, targetOrId))
                    return true;
            }
            return false;
        }

        internal static T To<T>(T t, object target, float duration, Func<Action<float>> setup) where T : Tweener
        {
            t.target = target;
            t.duration = duration;
            t.setup = setup;
            Add(t);
            return t;
        }

        static void Add(Tween t)
        {
            if (_runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<DOTweenComponent>();
            }
            _tweens.Add(t);
        }

        /// <summary>Steps every top-level tween; a tween whose target was destroyed is killed.</summary>
        internal static void Update(float dt)
        {
            foreach (Tween t in _tweens.ToArray())
            {
                if (!t.active || t.nested)
                    continue;
                if (t.TargetGone)
                    t.DoKill(false);
                else
                    t.Step(dt);
            }
            _tweens.RemoveAll(t => !t.active || t.nested);
        }
    }

    /// <summary>The hidden object's behaviour; the engine runs its Update every frame.</summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
