/*
 * Draws outlined squares over chosen cells of a grid map as a single UI mesh. Init must run before
 * any instance draws. It builds one shared static vertex buffer with a quad for every cell in
 * row-major order, each quad grown by the border on all sides. Each instance keeps only a triangle
 * index list, which AddCell and RemoveCell edit in blocks of six before marking the mesh dirty.
 * UpdateGeometry then sends the shared vertices plus this instance's indices to the canvas
 * renderer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BorderImage : Graphic
{
	public delegate void CellCallBack(MapCell cell);

    private static int sMapWidth;
    private static int sMapHeight;
    private static float sCellSize;

    /// <summary>
    /// Triangle indices into the shared vertex buffer, six per added cell. Each cell's stored index
    /// is the offset of its block, always a multiple of six.
    /// </summary>
    private readonly List<int> m_Indicies = new List<int>();
    /// <summary>
    /// This map and m_Index2Cell form a two-way link between a cell and its block offset. They are
    /// kept in step so RemoveCell can find which cell owns the last block.
    /// </summary>
    private readonly Dictionary<MapCell, int> m_Cell2Index = new Dictionary<MapCell, int>();
    private readonly Dictionary<int, MapCell> m_Index2Cell = new Dictionary<int, MapCell>();
    
    private static List<Vector3> s_Vertices = null;
    private static List<Color32> s_Colors = null;
    private static List<Vector2> s_Uvs = null;
    /// <summary>
    /// Scratch buffer that AddCell reuses to hold one quad's four vertex numbers.
    /// </summary>
    private static readonly int[] sQuadVertices = new int[4];

    public static void Init(int mapWidthCellNum, int mapHeightCellNum, float cellSize, float border, Vector2 offset)
    {
        sMapWidth = mapWidthCellNum;
        sMapHeight = mapHeightCellNum;
        sCellSize = cellSize;

        s_Vertices = new List<Vector3>();
        s_Colors = new List<Color32>();
        s_Uvs = new List<Vector2>();

        Color32 color = Color.white;
        for (int y = 0; y < sMapHeight; ++y)
        {
            for (int x = 0; x < sMapWidth; ++x)
            {
                //1--2
                //|  |
                //0--3
                float x0 = x * sCellSize + offset.x - border;
                // Example: with cellSize 10, border 1 and zero offset, cell (0,0) spans -1 to 11
                // on both axes, so neighbouring outlines overlap by 2.
                float y0 = y * sCellSize + offset.y - border;
                s_Vertices.Add(new Vector3(x0, y0));
                s_Uvs.Add(new Vector2(0, 0));
                s_Vertices.Add(new Vector3(x0, y0 + cellSize + 2 * border));
                s_Uvs.Add(new Vector2(0, 1));
                s_Vertices.Add(new Vector3(x0 + cellSize + 2 * border, y0 + cellSize + 2 * border));
                s_Uvs.Add(new Vector2(1, 1));
                s_Vertices.Add(new Vector3(x0 + cellSize + 2 * border, y0));
                s_Uvs.Add(new Vector2(1, 0));

                s_Colors.Add(color);
                s_Colors.Add(color);
                s_Colors.Add(color);
                s_Colors.Add(color);
            }
        }
    }

    /// <summary>
    /// The callback must not add or remove cells, because changing the dictionary during a foreach
    /// throws InvalidOperationException.
    /// </summary>
    public void ForEachCell(CellCallBack callBack)
    {
        foreach (KeyValuePair<MapCell, int> kv in m_Cell2Index)
        {
            callBack(kv.Key);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Each instance gets its own copy of the default material, so setting _Color in
        // UpdateGeometry tints only this graphic. OnDestroy frees the copy.
        m_Material = GameObject.Instantiate(Graphic.defaultGraphicMaterial);
        m_InstancedMaterial = m_Material;
    }

    private Material m_InstancedMaterial;

    protected override void OnDestroy()
    {
        if (m_InstancedMaterial != null)
        {
            Destroy(m_InstancedMaterial);
            m_InstancedMaterial = null;
        }
        base.OnDestroy();
    }

    public bool AddCell(MapCell cell)
    {
        int idx;
        // A cell that is already drawn returns false, so each cell has at most one block.
        if(m_Cell2Index.TryGetValue(cell, out idx))
        {
            return false;
        }

        idx = m_Indicies.Count;
        m_Cell2Index.Add(cell, idx);
        m_Index2Cell.Add(idx, cell);

        // Row and Col select the quad that Init wrote: on a map 10 cells wide, Row 2 Col 3 starts
        // at vertex (2*10+3)*4 = 92.
        int startIdx = (cell.Row * sMapWidth + cell.Col) * 4; //每个格子4个顶点
        //顶点顺序:
        //1--2
        //|  |
        //0--3
        sQuadVertices[0] = startIdx;
        sQuadVertices[1] = startIdx + 1;
        sQuadVertices[2] = startIdx + 2;
        sQuadVertices[3] = startIdx + 3;
        
        // Two triangles, 0-1-2 and 2-3-0, cover the quad.
        m_Indicies.Add(sQuadVertices[0]);
        m_Indicies.Add(sQuadVertices[1]);
        m_Indicies.Add(sQuadVertices[2]);
        m_Indicies.Add(sQuadVertices[2]);
        m_Indicies.Add(sQuadVertices[3]);
        m_Indicies.Add(sQuadVertices[0]);

        SetVerticesDirty();

        return true;
    }

    public bool RemoveCell(MapCell cell)
    {
        int idx;
        if(!m_Cell2Index.TryGetValue(cell, out idx))
        {
            return false;
        }

        m_Cell2Index.Remove(cell);

        int lastIdx = m_Indicies.Count;
        // Swap-remove: the removed block trades places with the last block, so only the tail is
        // cut and no other offsets shift. With cells A, B and C at offsets 0, 6 and 12, removing A
        // moves C's indices to 0 and records C at 0. When the removed block is already last, only
        // its map entry is dropped.
        if(idx + 6 < lastIdx)
        {
            for(int i = 0; i < 6; ++i)
            {
                int idx0 = i + idx;
                int idx1 = lastIdx - 6 + i;

                int t = m_Indicies[idx0];
                m_Indicies[idx0] = m_Indicies[idx1];
                m_Indicies[idx1] = t;
            }

            MapCell lastCell = m_Index2Cell[lastIdx - 6];
            m_Index2Cell.Remove(lastIdx - 6);
            m_Cell2Index[lastCell] = idx;
            m_Index2Cell[idx] = lastCell;
        }
        else
        {
            m_Index2Cell.Remove(idx);
        }
        m_Indicies.RemoveRange(lastIdx - 6, 6);

        SetVerticesDirty();

        return true;
    }

    public void Clear()
    {
        m_Indicies.Clear();

        m_Cell2Index.Clear();
        m_Index2Cell.Clear();

        SetVerticesDirty();
    }

    protected override void UpdateGeometry()
    {
        var mesh = Graphic.workerMesh;
        mesh.Clear();

        // With no cells the mesh stays empty, but bounds and SetMesh still run, so the old outline
        // is cleared.
        if (m_Indicies.Count > 0)
        {
            mesh.SetVertices(s_Vertices);
            mesh.SetColors(s_Colors);
            mesh.SetUVs(0, s_Uvs);

            mesh.SetTriangles(m_Indicies, 0);
        }

        mesh.RecalculateBounds();
        canvasRenderer.SetMesh(mesh);

        material.SetColor("_Color", color);
    }
}
