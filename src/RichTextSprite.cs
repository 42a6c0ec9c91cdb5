/*
 * Draws every emoji of its parent label as one mesh of textured quads, using the corner positions
 * the label computed. Assigning listTagInfor marks the mesh dirty, and OnPopulateMesh falls back
 * to the default rectangle when there are no tags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Sprites;
using System.Collections.Generic;

/// <summary>
/// 富文本中的图片组
/// </summary>
public class RichTextSprite : MaskableGraphic
{
    int count = 0;
    public VertexHelper tofill = new VertexHelper();
    public List<SpriteInfo> _listTagInfor = new List<SpriteInfo>();
    public List<SpriteInfo> listTagInfor
    {
        get
        {
            return _listTagInfor;
        }
        set
        {
            _listTagInfor = value;
            SetVerticesDirty();
        }
    }

    public override Texture mainTexture
    {
        get
        {
            // The whole mesh uses the texture of the first tag's sprite, so all emoji must come
            // from one sheet; without a sprite it renders white.
            if (listTagInfor.Count > 0)
            {
                Sprite sprite = RichLable.SetFaceSpriteInAB(int.Parse(listTagInfor[0].SpriteIndex));//正式服就这样显示
                if (sprite != null)
                {
                    return sprite.texture;
                }
            }
            return s_WhiteTexture;
        }
    }

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        tofill = toFill;
        if (listTagInfor.Count <= 0)
        {
            base.OnPopulateMesh(tofill);
            return;
        }
        this.GenerateSimpleSprite(tofill, false);
    }

    /// <summary>
    /// 生成Sprite四顶点属性（坐标 颜色 UV）
    /// </summary>
    public void GenerateSimpleSprite(VertexHelper vh, bool lPreserveAspect)
    {
        Vector4 v = Vector4.zero;

        var color32 = color;
        vh.Clear();
        for (int i = 0; i < listTagInfor.Count; i++)
        {

            var sprite = RichLable.SetFaceSpriteInAB(int.Parse(listTagInfor[i].SpriteIndex));//正式服就这样显示
            // A missing sprite gets all-zero UVs, so its quad samples a single texture corner.
            v = sprite != null ? DataUtility.GetOuterUV(sprite) : Vector4.zero;
            //Sprite的四顶点
            vh.AddVert(listTagInfor[i].vertices[0], color32, new Vector2(v.x, v.y));
            vh.AddVert(listTagInfor[i].vertices[1], color32, new Vector2(v.x, v.w));
            vh.AddVert(listTagInfor[i].vertices[2], color32, new Vector2(v.z, v.w));
            vh.AddVert(listTagInfor[i].vertices[3], color32, new Vector2(v.z, v.y));


            // Vertices are appended four per tag, so tag i's corners start at 4 × i; the two
            // triangles cover corners 0-1-2 and 2-3-0.
            vh.AddTriangle(4 * i, 4 * i + 1, 4 * i + 2);
            vh.AddTriangle(4 * i + 2, 4 * i + 3, 4 * i);

        }
    }
}
