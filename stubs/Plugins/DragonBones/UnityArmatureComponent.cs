// Stand-in for the DragonBones runtime: the armature component that a box or lobby prefab carries.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public class DragonBoneEventDispatcher : MonoBehaviour { }

    /// <summary>
    /// The armature's animations are set in the prefab: animationNameList[i] lasts animationDurationList[i]
    /// seconds (a missing duration counts as one second).
    /// </summary>
    public class UnityArmatureComponent : DragonBoneEventDispatcher
    {
        public List<string> animationNameList = new List<string>();
        public List<float> animationDurationList = new List<float>();
        Animation _animation;

        public Animation animation
        {
            get
            {
                if (_animation == null)
                {
                    _animation = BaseObject.BorrowObject<Animation>();
                    for (int i = 0; i < animationNameList.Count; i++)
                        _animation.AddAnimation(animationNameList[i], i < animationDurationList.Count ? animationDurationList[i] : 1f);
                }
                return _animation;
            }
        }

        void Update()
        {
            if (_animation != null)
                _animation.AdvanceTime(Time.deltaTime);
        }

        void OnDestroy()
        {
            if (_animation != null)
                _animation.ReturnToPool();
            _animation = null;
        }
    }
}
