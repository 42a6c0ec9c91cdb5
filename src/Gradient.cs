/*
 * Mesh effect that recolours a UI graphic's vertices by height. It first finds the lowest and
 * highest vertex y, then rebuilds the mesh with each vertex's colour blended between bottomColor
 * and topColor by its relative height.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI渐变色：按顶点的高度在bottomColor和topColor之间插值，给文字或图片上色
/// </summary>
public class Gradient : BaseMeshEffect
{
    public Color32 topColor = new Color32(255, 255, 255, 255);
    public Color32 bottomColor = new Color32(255, 210, 0, 255);

    private readonly List<UIVertex> mVerts = new List<UIVertex>();

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!enabled)
            return;

        mVerts.Clear();
        vh.GetUIVertexStream(mVerts);
        if (mVerts.Count == 0)
            return;

        // Bounds start at the first vertex and are widened over all vertices.
        float bottom = mVerts[0].position.y;
        float top = bottom;
        foreach (UIVertex v in mVerts)
        {
            if (v.position.y < bottom)
                bottom = v.position.y;
            if (v.position.y > top)
                top = v.position.y;
        }
        float height = top - bottom;

        // 顶点流是三角形列表，每三个顶点一个三角形
        vh.Clear();
        for (int i = 0; i < mVerts.Count; i++)
        {
            UIVertex v = mVerts[i];
            // A flat mesh (height 0) takes topColor everywhere instead of dividing by zero.
            // Halfway up, green blends 210 and 255 to 232.
            float t = height > 0f ? (v.position.y - bottom) / height : 1f;
            vh.AddVert(v.position, Lerp(bottomColor, topColor, t), v.uv0);
            // Re-adding vertices in stream order means every third index closes the triangle made
            // by the previous two.
            if (i % 3 == 2)
                vh.AddTriangle(i - 2, i - 1, i);
        }
    }

    private static Color32 Lerp(Color32 a, Color32 b, float t)
    {
        return new Color32((byte)(a.r + (b.r - a.r) * t), (byte)(a.g + (b.g - a.g) * t),
            (byte)(a.b + (b.b - a.b) * t), (byte)(a.a + (b.a - a.a) * t));
    }
}
