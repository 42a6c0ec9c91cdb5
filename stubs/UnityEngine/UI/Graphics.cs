// Stand-in for the Unity engine: the UI graphics Text, Image and RawImage as data.
using System;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;

        public virtual string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (m_Text == value) return;
                m_Text = value;
                SetVerticesDirty();
            }
        }

        public int fontSize { get => m_FontSize; set { m_FontSize = value; SetVerticesDirty(); } }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth => 0;
        /// <summary>Width of the longest line with no font at hand: a wide (CJK) character counts fontSize, others half.</summary>
        public virtual float preferredWidth
        {
            get
            {
                float best = 0;
                foreach (var line in m_Text.Split('\n'))
                {
                    float w = 0;
                    foreach (char c in line) w += c >= 0x2E80 ? m_FontSize : m_FontSize / 2f;
                    best = Math.Max(best, w);
                }
                return best;
            }
        }
        public virtual float flexibleWidth => -1;
        public virtual float minHeight => 0;
        /// <summary>
        /// Line count times fontSize times 1.2, so two lines at size 14 give 33.6. Unity measures
        /// the laid-out text with its font, so wrapping is not reflected in this stub.
        /// </summary>
        public virtual float preferredHeight => m_Text.Split('\n').Length * m_FontSize * 1.2f;
        public virtual float flexibleHeight => -1;
        public virtual int layoutPriority => 0;
    }

    public class Image : MaskableGraphic, ILayoutElement
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] Type m_Type = Type.Simple;
        [SerializeField] float m_FillAmount = 1;

        public Sprite sprite { get => m_Sprite; set { if (m_Sprite == value) return; m_Sprite = value; SetAllDirty(); } }
        public Type type { get => m_Type; set { m_Type = value; SetVerticesDirty(); } }
        public float fillAmount { get => m_FillAmount; set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
        public override Texture mainTexture => m_Sprite != null && m_Sprite.texture != null ? (Texture)m_Sprite.texture : s_WhiteTexture;

        /// <summary>Sizes the rect to the sprite's own size.</summary>
        public void SetNativeSize()
        {
            if (m_Sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth => 0;
        /// <summary>
        /// Uses the sprite rect width as it stands for every type. Unity divides by pixels per unit
        /// and, for sliced or tiled images, takes the border size instead.
        /// </summary>
        public virtual float preferredWidth => m_Sprite != null ? m_Sprite.rect.width : 0;
        public virtual float flexibleWidth => -1;
        public virtual float minHeight => 0;
        public virtual float preferredHeight => m_Sprite != null ? m_Sprite.rect.height : 0;
        public virtual float flexibleHeight => -1;
        public virtual int layoutPriority => 0;
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get => m_Texture; set { if (m_Texture == value) return; m_Texture = value; SetMaterialDirty(); } }
        public override Texture mainTexture => m_Texture != null ? m_Texture : s_WhiteTexture;
    }
}
