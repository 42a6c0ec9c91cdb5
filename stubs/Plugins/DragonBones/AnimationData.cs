// Stand-in for the DragonBones runtime: one named animation of an armature and the state of its playing.
namespace DragonBones
{
    public class AnimationData : BaseObject
    {
        public string name;
        /// <summary>Seconds of one play.</summary>
        public float duration;

        protected override void _onClear()
        {
            name = null;
            duration = 0f;
        }
    }

    public class AnimationState : BaseObject
    {
        public string name;
        /// <summary>0 = plays for ever.</summary>
        public int playTimes;
        public float currentTime;
        internal AnimationData data;

        public bool isCompleted
        {
            get { return playTimes > 0 && currentTime >= data.duration * playTimes; }
        }

        protected override void _onClear()
        {
            name = null;
            playTimes = 0;
            currentTime = 0f;
            data = null;
        }
    }
}
