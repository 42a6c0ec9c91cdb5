// Stand-in for VoxelBusters Native Plugins: the phone's photo album, holding the one picture named by env GAME_ALBUM_IMAGE.
using System;
using System.IO;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class MediaLibrary
    {
        public delegate void PickImageCompletion(ePickImageFinishReason reason, Texture2D image);

        /// <summary>SELECTED with the picture (PNG or JPG) loaded into a texture; CANCELLED when the album holds none,
        /// FAILED when the file does not load. scaleFactor is not applied.</summary>
        public void PickImage(eImageSource source, float scaleFactor, PickImageCompletion onCompletion)
        {
            string file = Environment.GetEnvironmentVariable("GAME_ALBUM_IMAGE");
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                NPBinding.Answer(() => onCompletion(ePickImageFinishReason.CANCELLED, null));
                return;
            }
            Texture2D tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
            bool loaded = tex.LoadImage(File.ReadAllBytes(file));
            NPBinding.Answer(() => onCompletion(loaded ? ePickImageFinishReason.SELECTED : ePickImageFinishReason.FAILED, loaded ? tex : null));
        }
    }
}
