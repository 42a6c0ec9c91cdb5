// Stand-in for the Unity engine: ScrollRect, Mask, CanvasScaler and the mesh effects Shadow/Outline as data.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Dragging moves the content by the drag's delta on the axes that scroll (no inertia, no clamping).</summary>
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) => Move(eventData.delta);
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnScroll(PointerEventData data) => Move(data.delta);

        void Move(Vector2 delta)
        {
            if (m_Content == null || !IsActive()) return;
            var p = m_Content.anchoredPosition;
            if (m_Horizontal) p.x += delta.x;
            if (m_Vertical) p.y += delta.y;
            m_Content.anchoredPosition = p;
        }
    }

    public class Mask : UIBehaviour { }

    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] float m_MatchWidthOrHeight;
        public float matchWidthOrHeight { get => m_MatchWidthOrHeight; set => m_MatchWidthOrHeight = value; }
    }

    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    /// <summary>Its colour and distance are kept; no shadow geometry is made, as nothing is drawn.</summary>
    public class Shadow : BaseMeshEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0, 0, 0, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1, -1);
        public Color effectColor { get => m_EffectColor; set => m_EffectColor = value; }
        public Vector2 effectDistance { get => m_EffectDistance; set => m_EffectDistance = value; }
        public override void ModifyMesh(VertexHelper vh) { }
    }

    public class Outline : Shadow { }
}
