// Stand-in for the Unity engine: AudioSource and AudioClip as data (nothing is heard).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        [SerializeField] float m_Volume = 1;
        [SerializeField] bool m_Mute;
        bool m_Playing;
        float m_StartTime;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        /// <summary>From Play until Stop, or until the clip's length has passed unless it loops.</summary>
        public bool isPlaying => m_Playing && m_Clip != null && enabled && (m_Loop || Time.time - m_StartTime < m_Clip.length);
        public void Play() { m_Playing = true; m_StartTime = Time.time; }
        public void Stop() => m_Playing = false;
        public void Pause() => m_Playing = false;
    }
}
