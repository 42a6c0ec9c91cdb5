// Stand-in for the Unity engine: textures with pixel storage (PNG/JPG through ImageSharp), render and camera textures, sprites.
using System;
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.PixelFormats;

namespace UnityEngine
{
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public int anisoLevel { get; set; } = 1;
    }

    /// <summary>Pixels are stored row by row from the bottom row up, as Unity counts them.</summary>
    public sealed class Texture2D : Texture
    {
        Color32[] m_Pixels;
        TextureFormat m_Format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height, format, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear)
        {
            m_Format = format;
            Resize(width, height);
        }

        void Resize(int w, int h)
        {
            this.width = w;
            this.height = h;
            m_Pixels = new Color32[w * h];
        }

        public TextureFormat format => m_Format;

        public Color GetPixel(int x, int y) => m_Pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];

        /// <summary>Bilinear sample at normalised coordinates (clamped at the edges).</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * width - 0.5f, fy = v * height - 0.5f;
            int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
            float tx = fx - x0, ty = fy - y0;
            var bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            var top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.Lerp(bottom, top, ty);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color;
        }

        public Color32[] GetPixels32() => (Color32[])m_Pixels.Clone();
        public void SetPixels32(Color32[] colors) => SetPixels32(colors, 0);

        public void SetPixels32(Color32[] colors, int miniLevel)
        {
            if (colors == null || colors.Length != m_Pixels.Length) throw new ArgumentException("SetPixels32 called with invalid number of pixels in the array");
            Array.Copy(colors, m_Pixels, colors.Length);
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        /// <summary>Reads from RenderTexture.active (what a camera rendered into it); the screen itself holds nothing, so without one the rect comes back blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, rt == null ? new Color32(0, 0, 0, 0) : rt.Pixel((int)source.x + x, (int)source.y + y));
        }

        public byte[] EncodeToPNG() => Encode(new PngEncoder());
        public byte[] EncodeToJPG() => Encode(new JpegEncoder { Quality = 75 });

        byte[] Encode(IImageEncoder encoder)
        {
            using var img = new Image<Rgba32>(width, height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var c = m_Pixels[(height - 1 - y) * width + x];
                    img[x, y] = new Rgba32(c.r, c.g, c.b, c.a);
                }
            using var ms = new MemoryStream();
            img.Save(ms, encoder);
            return ms.ToArray();
        }

        /// <summary>Decodes PNG/JPG (or any format ImageSharp reads); the texture takes the image's size.</summary>
        public bool LoadImage(byte[] data)
        {
            Image<Rgba32> img;
            try { img = Image.Load<Rgba32>(data); }
            catch (Exception) { return false; }
            using (img)
            {
                Resize(img.Width, img.Height);
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        var p = img[x, y];
                        m_Pixels[(height - 1 - y) * width + x] = new Color32(p.R, p.G, p.B, p.A);
                    }
            }
            return true;
        }

        internal override Object CloneAsset()
        {
            var copy = (Texture2D)base.CloneAsset();
            copy.m_Pixels = (Color32[])m_Pixels.Clone();
            return copy;
        }
    }

    public sealed class RenderTexture : Texture
    {
        internal readonly Color32[] m_Pixels;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; m_Pixels = new Color32[width * height]; }
        internal Color32 Pixel(int x, int y) => x >= 0 && y >= 0 && x < width && y < height ? m_Pixels[y * width + x] : new Color32(0, 0, 0, 0);
        public RenderTextureFormat format { get; set; }
        public static RenderTexture active { get; set; }
    }

    /// <summary>A camera that sees the picture held up to it (SetPicture): its frame is that picture, new in the
    /// frame after Play or after a new picture; with none it sees blank frames of the requested size.</summary>
    public sealed class WebCamTexture : Texture
    {
        static Texture2D s_Picture;
        static int s_PictureFrame = -1;
        int m_PlayFrame = -1;

        public WebCamTexture(int requestedWidth, int requestedHeight) { width = requestedWidth; height = requestedHeight; }
        public override int width { get => s_Picture != null ? s_Picture.width : base.width; set => base.width = value; }
        public override int height { get => s_Picture != null ? s_Picture.height : base.height; set => base.height = value; }
        public bool isPlaying { get; private set; }
        public bool didUpdateThisFrame => isPlaying && s_Picture != null && Math.Max(s_PictureFrame, m_PlayFrame) == Time.frameCount - 1;
        public void Play() { if (!isPlaying) m_PlayFrame = Time.frameCount; isPlaying = true; }
        public void Stop() => isPlaying = false;
        public Color32[] GetPixels32() => s_Picture != null ? s_Picture.GetPixels32() : new Color32[width * height];

        // The stand-in's device state (not in Unity): the picture in front of the camera, for the host and tests.
        public static void SetPicture(Texture2D picture)
        {
            s_Picture = picture;
            s_PictureFrame = Time.frameCount;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name };

        /// <summary>The blank placeholder for art that no file holds.</summary>
        internal static Sprite Blank(string name)
        {
            var s = Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }
}

namespace UnityEngine.Sprites
{
    public sealed class DataUtility
    {
        /// <summary>The sprite's rect in its texture as UV (xMin, yMin, xMax, yMax).</summary>
        public static Vector4 GetOuterUV(Sprite sprite)
        {
            var t = sprite.texture;
            if (t == null || t.width == 0 || t.height == 0) return Vector4.zero;
            var r = sprite.rect;
            return new Vector4(r.xMin / t.width, r.yMin / t.height, r.xMax / t.width, r.yMax / t.height);
        }
    }
}
