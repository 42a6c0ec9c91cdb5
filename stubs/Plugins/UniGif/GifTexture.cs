// Stand-in for UniGif: one decoded GIF frame.
using UnityEngine;

namespace UniGif
{
    public class GifTexture
    {
        public Texture2D texture2d;
        /// <summary>Seconds the frame stays on screen.</summary>
        public float delaySec;

        public GifTexture(Texture2D texture2d, float delaySec)
        {
            this.texture2d = texture2d;
            this.delaySec = delaySec;
        }
    }
}
