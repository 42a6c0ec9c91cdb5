// Stand-in for the Unity engine: shaders, materials, meshes, renderers, cameras and canvases as data; a camera renders only the RawImages' textures into a RenderTexture.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        /// <summary>Every shader name is known (there is nothing to compile); one object per name.</summary>
        public static Shader Find(string name)
        {
            // An unknown name still gives a shader here, unlike Unity, which returns null.
            lock (s_Shaders)
            {
                if (!s_Shaders.TryGetValue(name, out var s)) s_Shaders[name] = s = new Shader { name = name };
                return s;
            }
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source) : this(source.shader)
        {
            name = source.name; mainTexture = source.mainTexture;
            m_Colors = new Dictionary<string, Color>(source.m_Colors); m_Floats = new Dictionary<string, float>(source.m_Floats);
        }
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public void SetColor(string name, Color value) => m_Colors[name] = value;
        public Color GetColor(string name) => m_Colors.TryGetValue(name, out var c) ? c : default;
        public void SetFloat(string name, float value) => m_Floats[name] = value;
        public float GetFloat(string name) => m_Floats.TryGetValue(name, out var f) ? f : 0;

        internal override Object CloneAsset()
        {
            var copy = (Material)base.CloneAsset();
            copy.m_Colors = new Dictionary<string, Color>(m_Colors);
            copy.m_Floats = new Dictionary<string, float>(m_Floats);
            return copy;
        }
    }

    public class Mesh : Object
    {
        internal readonly List<Vector3> vertices = new List<Vector3>();
        internal readonly List<Color32> colors = new List<Color32>();
        internal readonly List<Vector2> uv = new List<Vector2>();
        internal readonly List<int> triangles = new List<int>();

        public void Clear() { vertices.Clear(); colors.Clear(); uv.Clear(); triangles.Clear(); }
        public void SetVertices(List<Vector3> inVertices) { vertices.Clear(); vertices.AddRange(inVertices); }
        public void SetColors(List<Color32> inColors) { colors.Clear(); colors.AddRange(inColors); }
        /// <summary>
        /// Only channel 0 is kept; other channels are ignored, where Unity stores them.
        /// </summary>
        public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) { uv.Clear(); uv.AddRange(uvs); } }
        /// <summary>
        /// The submesh argument is ignored, so every call replaces the one triangle list.
        /// </summary>
        public void SetTriangles(List<int> triangles, int submesh) { this.triangles.Clear(); this.triangles.AddRange(triangles); }
        public void RecalculateBounds() { }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        /// <summary>
        /// The getter returns the array itself with the shared materials. Unity's materials instead
        /// hands out per-renderer copies of the materials.
        /// </summary>
        public Material[] materials { get => m_Materials; set => m_Materials = value ?? new Material[0]; }
        public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set => materials = value; }
    }

    public sealed class TrailRenderer : Renderer { public void Clear() { } }

    public sealed class Camera : Behaviour
    {
        [SerializeField] RenderTexture m_TargetTexture;
        public RenderTexture targetTexture { get => m_TargetTexture; set => m_TargetTexture = value; }
        /// <summary>Draws into targetTexture (world (0,0) at its middle) the textures of the active RawImages, in
        /// scene order, each scaled into its rect; the rest of the scene's art is blank and is not drawn.</summary>
        public void Render()
        {
            var rt = m_TargetTexture;
            if (rt == null) return;
            System.Array.Clear(rt.m_Pixels, 0, rt.m_Pixels.Length);
            foreach (var root in PlayerLoop.s_Roots.ToArray())
                foreach (var image in root.GetComponentsInChildren<UI.RawImage>())
                {
                    if (!image.enabled || !(image.texture is Texture2D tex) || !(image.transform is RectTransform t)) continue;
                    Rect r = t.rect;
                    Vector3 p = t.position, s = t.lossyScale;
                    float x0 = p.x + r.x * s.x + rt.width / 2f, y0 = p.y + r.y * s.y + rt.height / 2f, w = r.width * s.x, h = r.height * s.y;
                    for (int y = System.Math.Max(0, (int)y0); y < System.Math.Min(rt.height, (int)(y0 + h)); y++)
                        for (int x = System.Math.Max(0, (int)x0); x < System.Math.Min(rt.width, (int)(x0 + w)); x++)
                            rt.m_Pixels[y * rt.width + x] = tex.GetPixel((int)((x - x0) * tex.width / w), (int)((y - y0) * tex.height / h));
                }
        }
        /// <summary>The canvas is the screen, centred: world (0,0) is the middle of the 1280x720 screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3(position.x + Screen.width / 2f, position.y + Screen.height / 2f, position.z);
    }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] int m_SortingOrder;
        [SerializeField] bool m_OverrideSorting;
        [SerializeField] bool m_PixelPerfect;
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
        public bool overrideSorting { get => m_OverrideSorting; set => m_OverrideSorting = value; }
        public bool pixelPerfect { get => m_PixelPerfect; set => m_PixelPerfect = value; }
    }

    public sealed class CanvasRenderer : Component
    {
        public Mesh mesh { get; private set; }
        public void SetMesh(Mesh mesh) => this.mesh = mesh;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
    }

    public struct LayerMask
    {
        static readonly string[] s_Builtin = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        /// <summary>
        /// Only the built-in names are known, so a layer defined in the project gives -1 here.
        /// </summary>
        public static int NameToLayer(string layerName) => System.Array.IndexOf(s_Builtin, layerName);
    }

    /// <summary>Type named by the game; nothing pings here.</summary>
    public sealed class Ping { }
}
