/*
 * Lets a UI Text show emoji by having quad placeholders reserve space and then handing their
 * positions to a child image graphic. After the text changes, SetVerticesDirty passes the shared
 * SpriteInfo list to the child RichTextSprite. OnPopulateMesh then writes each tag's size and
 * corner positions into those same objects, and the child draws from them. SpriteInfo carries a
 * tag's sprite index, its character position and the resulting quad geometry.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text.RegularExpressions;
/// <summary>
/// 富文本
/// </summary>
public class SpriteInfo
{
    public string SpriteIndex;
    public int index;
    public Vector2 size;
    public Vector3 textpos;//对应Tag的位置
    public Vector3[] vertices = new Vector3[4];//控制Sprite顶点集合
}
public class RichTextLable : Text
{
    public RichTextSprite _richTextSprite;
    public List<SpriteInfo> listTagInfor = new List<SpriteInfo>();
    /// <summary>
    /// Extra vertex offset added for each preceding tag: 198 = 33 × 6, six vertices for each
    /// character that the inserted quad string has beyond one.
    /// </summary>
    private int RegexNum = 198;//Mesh顶点标记位数，只有重发多个Tag才会显示。

    private static readonly Regex m_spriteTagRegex = new Regex((@"<quad name=(.+?) size=(\d*\.?\d+%?) width=(\d*\.?\d+%?) />"),
        RegexOptions.Singleline);

    private string _richtext = string.Empty;
    protected override void OnEnable()
    {
        base.OnEnable();
        if (_richTextSprite == null)
        {
            _richTextSprite = this.GetComponentInChildren<RichTextSprite>();
        }
    }
    public string Richtext
    {
        get
        {
            return _richtext;
        }
        set
        {
            _richtext = value;
            this.text = value;
        }
    }
    public override void SetVerticesDirty()
    {
        base.SetVerticesDirty();
        if (_richTextSprite == null)
        {
            _richTextSprite = this.GetComponentInChildren<RichTextSprite>();
        }
        // The child is hidden when the message has no tags; it receives the same list object, so
        // the geometry written in OnPopulateMesh reaches it.
        _richTextSprite.gameObject.SetActive(listTagInfor.Count > 0);
        _richTextSprite.listTagInfor = listTagInfor;
    }
    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        base.OnPopulateMesh(toFill);

        List<UIVertex> listUIVertex = new List<UIVertex>();
        toFill.GetUIVertexStream(listUIVertex);
        for (int i = 0; i < listTagInfor.Count; i++)
        {
            if (listTagInfor[i].index * 6 + i * RegexNum + 6 > listUIVertex.Count)
            {
                listTagInfor[i].vertices = new Vector3[4];
                continue;
            }
            Vector2 size = Vector2.zero;

            Vector3 lastpoint = Vector3.zero;
            // Each character takes six vertices, so the tag's glyph starts at index × 6 plus the
            // offset for earlier tags.
            for (int j = listTagInfor[i].index * 6 + i * RegexNum; j < listTagInfor[i].index * 6 + i * RegexNum + 6; j++)
            {

                UIVertex uiv = listUIVertex[j];
                uiv.uv0 = Vector2.zero;
                listUIVertex[j] = uiv;
                // The first vertex only sets a non-zero marker; later vertices give the height
                // when x repeats and the width when x changes.
                if (size == Vector2.zero)
                {
                    size.x = 1;
                }
                else if (uiv.position.x == lastpoint.x)
                {
                    size.y = Mathf.Abs(uiv.position.y - lastpoint.y);
                }
                else
                {
                    size.x = Mathf.Abs(uiv.position.x - lastpoint.x);
                }
                lastpoint = uiv.position;
            }
            listTagInfor[i].size = size;//获取图片的宽高
            // Corners are anchored at the glyph's first vertex, shifted down by the sprite height
            // plus 4 units.
            listTagInfor[i].textpos = listUIVertex[listTagInfor[i].index * 6 + i * RegexNum].position - new Vector3(0, listTagInfor[i].size.y + 4, 0);//获取Text坐标

            listTagInfor[i].vertices = new Vector3[4];//Sprite的顶点坐标设置与Text解耦
            listTagInfor[i].vertices[0] = new Vector3(0, 0, 0) + listTagInfor[i].textpos;
            listTagInfor[i].vertices[1] = new Vector3(0, listTagInfor[i].size.y, 0) + listTagInfor[i].textpos;
            listTagInfor[i].vertices[2] = new Vector3(listTagInfor[i].size.x, listTagInfor[i].size.y, 0) + listTagInfor[i].textpos;
            listTagInfor[i].vertices[3] = new Vector3(listTagInfor[i].size.x, 0, 0) + listTagInfor[i].textpos;
        }

        toFill.Clear();
        toFill.AddUIVertexTriangleStream(listUIVertex);

    }

}
