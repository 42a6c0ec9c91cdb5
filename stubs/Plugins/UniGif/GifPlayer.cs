// Stand-in for UniGif's decoder: the frames are decoded by the NuGet package SixLabors.ImageSharp.
using System;
using System.Collections.Generic;
using UnityEngine;
using SixLabors.ImageSharp;
using Rgba32 = SixLabors.ImageSharp.PixelFormats.Rgba32;

namespace UniGif
{
    public static class GifPlayer
    {
        /// <summary>
        /// Decodes every frame (composed as shown, after each frame's disposal) into a Texture2D and calls
        /// onLoaded(frames, loopCount, width, height) at once; loopCount 0 means for ever. A file that does not
        /// decode gives (null, -1, 0, 0).
        /// </summary>
        public static void LoadGifFromBytes(string path, byte[] bytes, Action<List<GifTexture>, int, int, int> onLoaded)
        {
            List<GifTexture> frames = new List<GifTexture>();
            int loopCount, width, height;
            try
            {
                using (var image = SixLabors.ImageSharp.Image.Load<Rgba32>(bytes))
                {
                    width = image.Width;
                    height = image.Height;
                    loopCount = image.Metadata.GetGifMetadata().RepeatCount;
                    Rgba32[] rgba = new Rgba32[width * height];
                    Color32[] pixels = new Color32[width * height];
                    for (int i = 0; i < image.Frames.Count; i++)
                    {
                        var frame = image.Frames[i];
                        frame.CopyPixelDataTo(rgba);
                        // Unity's rows run from the bottom up.
                        for (int y = 0; y < height; y++)
                        {
                            for (int x = 0; x < width; x++)
                            {
                                Rgba32 p = rgba[y * width + x];
                                pixels[(height - 1 - y) * width + x] = new Color32(p.R, p.G, p.B, p.A);
                            }
                        }
                        Texture2D tex = new Texture2D(width, height, TextureFormat.RGBA32, false);
                        tex.SetPixels32(pixels, 0);
                        tex.Apply();
                        int delay = frame.Metadata.GetGifMetadata().FrameDelay;
                        frames.Add(new GifTexture(tex, delay > 0 ? delay / 100f : 0.1f));
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("[UniGif] cannot decode " + path + ": " + e.Message);
                onLoaded(null, -1, 0, 0);
                return;
            }
            onLoaded(frames, loopCount, width, height);
        }
    }
}
