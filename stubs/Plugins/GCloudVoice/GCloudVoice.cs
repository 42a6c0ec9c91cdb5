// Stand-in for the GCloudVoice SDK (namespace gcloud_voice): the entry point that hands out the engine.
namespace gcloud_voice
{
    public class GCloudVoice
    {
        static IGCloudVoice _engine;

        public static IGCloudVoice GetEngine()
        {
            if (_engine == null)
                _engine = new VoiceEngine();
            return _engine;
        }
    }
}
