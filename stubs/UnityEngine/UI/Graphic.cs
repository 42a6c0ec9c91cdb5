// Stand-in for the Unity engine: Graphic, the base of UI drawables, and VertexHelper; geometry is built as data, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4 }
    public interface ICanvasElement { void Rebuild(CanvasUpdate executing); Transform transform { get; } void LayoutComplete(); void GraphicUpdateComplete(); bool IsDestroyed(); }
    public interface IMaterialModifier { Material GetModifiedMaterial(Material baseMaterial); }
    public interface IMeshModifier { void ModifyMesh(VertexHelper verts); }
    public interface IClippable { }
    public interface IMaskable { void RecalculateMasking(); }
    public interface ILayoutElement { void CalculateLayoutInputHorizontal(); void CalculateLayoutInputVertical(); float minWidth { get; } float preferredWidth { get; } float flexibleWidth { get; } float minHeight { get; } float preferredHeight { get; } float flexibleHeight { get; } int layoutPriority { get; } }

    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public VertexHelper() { }
        public int currentVertCount => m_Verts.Count;
        public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) => m_Verts.Add(new UIVertex { position = position, color = color, uv0 = uv0 });
        public void AddTriangle(int idx0, int idx1, int idx2) { m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2); }

        /// <summary>Adds a list of triangles given as three vertices each.</summary>
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            int start = m_Verts.Count;
            m_Verts.AddRange(verts);
            for (int i = 0; i < verts.Count; i++) m_Indices.Add(start + i);
        }

        /// <summary>The triangles as three vertices each.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (var i in m_Indices) stream.Add(m_Verts[i]);
        }

        public void FillMesh(Mesh mesh)
        {
            mesh.Clear();
            var pos = new List<Vector3>(); var col = new List<Color32>(); var uv = new List<Vector2>();
            foreach (var v in m_Verts) { pos.Add(v.position); col.Add(v.color); uv.Add(v.uv0); }
            mesh.SetVertices(pos); mesh.SetColors(col); mesh.SetUVs(0, uv); mesh.SetTriangles(m_Indices, 0);
        }

        /// <summary>
        /// Disposing does nothing in this stub, while Unity's VertexHelper releases its pooled
        /// lists.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>Colour, material and texture as data. The Set*Dirty calls only mark it; UpdateGeometry builds the
    /// mesh through OnPopulateMesh and the mesh effects when called (nothing on screen needs it here).</summary>
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        static Material s_DefaultMaterial;
        static Mesh s_Mesh;
        static VertexHelper s_VertexHelper;
        protected static Texture2D s_WhiteTexture = WhiteTexture();

        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        bool m_VertsDirty;

        static Texture2D WhiteTexture()
        {
            var t = new Texture2D(4, 4) { name = "UnityWhite" };
            var px = new Color32[16];
            for (int i = 0; i < px.Length; i++) px[i] = new Color32(255, 255, 255, 255);
            t.SetPixels32(px);
            return t;
        }

        public static Material defaultGraphicMaterial => s_DefaultMaterial ??= new Material(Shader.Find("UI/Default"));
        protected static Mesh workerMesh => s_Mesh ??= new Mesh { name = "Shared UI Mesh" };

        public virtual Color color { get => m_Color; set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => transform as RectTransform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        public virtual Material material { get => m_Material != null ? m_Material : defaultGraphicMaterial; set { m_Material = value; SetMaterialDirty(); } }
        public virtual Texture mainTexture => s_WhiteTexture;

        public virtual void SetAllDirty() { SetVerticesDirty(); SetMaterialDirty(); }
        public virtual void SetVerticesDirty() => m_VertsDirty = true;
        /// <summary>
        /// Marks nothing in this stub, unlike Unity, which queues the graphic for a material
        /// rebuild. A new material or texture here leaves no pending work behind.
        /// </summary>
        public virtual void SetMaterialDirty() { }

        protected virtual void UpdateGeometry()
        {
            var vh = s_VertexHelper ??= new VertexHelper();
            OnPopulateMesh(vh);
            foreach (var m in GetComponents<IMeshModifier>()) m.ModifyMesh(vh);
            vh.FillMesh(workerMesh);
            canvasRenderer.SetMesh(workerMesh);
        }

        /// <summary>A quad over the rect in the graphic's colour.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = rectTransform != null ? rectTransform.rect : new Rect(0, 0, 0, 0);
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color, new Vector2(0, 0));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color, new Vector2(0, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color, new Vector2(1, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color, new Vector2(1, 0));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        public virtual void Rebuild(CanvasUpdate update)
        {
            // In this stub only the vertex pass does anything at PreRender. Unity also rebuilds a
            // dirty material at this step, and that never happens here because no material change
            // is recorded.
            if (update != CanvasUpdate.PreRender) return;
            if (m_VertsDirty) { UpdateGeometry(); m_VertsDirty = false; }
        }

        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }
    }

    public abstract class MaskableGraphic : Graphic, IClippable, IMaskable, IMaterialModifier
    {
        public virtual Material GetModifiedMaterial(Material baseMaterial) => baseMaterial;
        public virtual void RecalculateMasking() { }
    }
}
