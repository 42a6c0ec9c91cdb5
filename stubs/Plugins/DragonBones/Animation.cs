// Stand-in for the DragonBones runtime: an armature's animation player (the names and durations come from the component).
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public class Animation : BaseObject
    {
        readonly List<string> _names = new List<string>();
        readonly Dictionary<string, AnimationData> _animations = new Dictionary<string, AnimationData>();
        AnimationState _last;

        public List<string> animationNames { get { return _names; } }
        public Dictionary<string, AnimationData> animations { get { return _animations; } }
        public AnimationState lastAnimationState { get { return _last; } }

        internal void AddAnimation(string name, float duration)
        {
            AnimationData data = BorrowObject<AnimationData>();
            data.name = name;
            data.duration = duration;
            _names.Add(name);
            _animations[name] = data;
        }

        /// <summary>Plays the named animation from its start (null: the first one). playTimes: -1 loops as the data's
        /// default (for ever), 0 for ever, n times. An unknown name logs a warning and returns null.</summary>
        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            if (animationName == null && _names.Count > 0)
                animationName = _names[0];
            AnimationData data;
            if (animationName == null || !_animations.TryGetValue(animationName, out data))
            {
                Debug.LogWarning("[DragonBones] no animation named " + animationName);
                return null;
            }
            if (_last != null)
                _last.ReturnToPool();
            _last = BorrowObject<AnimationState>();
            _last.name = animationName;
            _last.playTimes = playTimes < 0 ? 0 : playTimes;
            _last.data = data;
            return _last;
        }

        internal void AdvanceTime(float dt)
        {
            if (_last != null && !_last.isCompleted)
                _last.currentTime += dt;
        }

        protected override void _onClear()
        {
            foreach (AnimationData data in _animations.Values)
                data.ReturnToPool();
            _names.Clear();
            _animations.Clear();
            if (_last != null)
                _last.ReturnToPool();
            _last = null;
        }
    }
}
