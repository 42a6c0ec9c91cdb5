/*
 * Draws a set of grid cells as one UI mesh of textured quads, one quad per cell, keyed by
 * IntVector2. AddCell appends four vertices, UVs and colors plus six indices per quad. RemoveCell
 * moves the last quad's data into the freed slot and trims the tail, and two dictionaries keep
 * each cell and its quad slot in step. Each change marks vertices dirty, so UpdateGeometry later
 * copies the lists into the canvas mesh. Awake creates the per-instance material and sets the UV
 * step before any cells are added.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CellImage : MaskableGraphic
{
    [Header("绘制使用的图片")]
    [SerializeField]
    Texture mCellTexture;
    [SerializeField]
    int mCellSize = 46;

    [Header("图片占用行列格子数")]
    [SerializeField]
    int mTileNum = 1;
	/// <summary>
	/// Parallel per-vertex lists: quad slot k owns entries 4k to 4k+3 in each, and its six entries
	/// in mIndicies reference those same four vertices.
	/// </summary>
	readonly List<Vector3> mVertices = new List<Vector3>();
	readonly List<Color32> mColors = new List<Color32>();
	readonly List<Vector2> mUvs = new List<Vector2>();
	readonly List<int> mIndicies = new List<int>();
	/// <summary>
	/// Two-way map between a cell and its quad slot. Both maps must hold the same pairs, because
	/// RemoveCell relies on that when it moves the last quad.
	/// </summary>
	readonly Dictionary<IntVector2, int> mCell2Index = new Dictionary<IntVector2, int>();
	readonly Dictionary<int, IntVector2> mIndex2Cell = new Dictionary<int, IntVector2>();
	
	Material mInstancedMaterial;

	protected override void Awake()
	{
		base.Awake();
		// A copy of the default UI material is made so that the _Color set in UpdateGeometry
		// affects only this graphic. OnDestroy releases the copy.
		mInstancedMaterial = Instantiate(defaultGraphicMaterial);
		m_Material = mInstancedMaterial;
		// UV span of one cell: with mTileNum 2 each cell covers half the texture, so a 2x2 block
		// of cells shows the whole image once.
		mUvLength = 1f / mTileNum;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (mInstancedMaterial != null)
		{
			Destroy(mInstancedMaterial);
			mInstancedMaterial = null;
		}
	}
	
	public Material CellMaterial{
		get { return m_Material; }
		set {
			m_Material = value;
		}
	}
	public int CellSize{
		get { return mCellSize;}
		set { mCellSize = value;}
	}
	public int TileNum{
		get { return mTileNum;}
		set {
			mTileNum = value;
			mUvLength = 1f / mTileNum;
		}
	}

    public Texture CellTexture
    {
        get { return mCellTexture; }
        set
        {
		    // Setting the same texture returns early, so the material is not marked dirty for
		    // nothing.
		    if (mCellTexture == value) {
			    return;
		    }
            mCellTexture = value;
		    SetMaterialDirty();
        }
    }

    public override Texture mainTexture
	{
		get
		{
			// Without a cell texture it falls back to the material's own texture, then to the
			// built-in white texture.
			if (mCellTexture == null)
			{
				if (material != null && material.mainTexture != null)
				{
					return material.mainTexture;
				}
				return s_WhiteTexture;
			}

			return mCellTexture;
		}
	}

	public bool AddCell(IntVector2 cell)
	{
		int index;
		if (mCell2Index.TryGetValue(cell, out index))
		{
			return false;
		}
		// The new slot is the current quad count, derived from the index list.
		int size = mIndicies.Count / 6;
		mCell2Index.Add(cell, size);
		mIndex2Cell.Add(size, cell);

		// cell.x sets the vertical position and cell.y the horizontal one. For example, cell (2,3)
		// with size 46 spans x 138 to 184 and y 92 to 138.
		mVertices.Add(new Vector3(cell.y * mCellSize, cell.x * mCellSize,0));
		mVertices.Add(new Vector3(cell.y * mCellSize, (cell.x + 1) * mCellSize, 0));
		mVertices.Add(new Vector3((cell.y + 1) * mCellSize, (cell.x + 1) * mCellSize,0));
		mVertices.Add(new Vector3((cell.y + 1) * mCellSize, cell.x * mCellSize,0));

		// Each cell samples the tile picked by its row and column modulo mTileNum. With mTileNum
		// 2, cell (2,3) gets left 0.5 and bottom 0.
		float left = (cell.y % mTileNum) * mUvLength;
		float bottom = (cell.x % mTileNum) * mUvLength;
		mUvs.Add(new Vector2(left,bottom));
		mUvs.Add(new Vector2(left,bottom + mUvLength));
		mUvs.Add(new Vector2(left + mUvLength,bottom + mUvLength));
		mUvs.Add(new Vector2(left + mUvLength,bottom));

		mColors.Add(Color.white);
		mColors.Add(Color.white);
		mColors.Add(Color.white);
		mColors.Add(Color.white);


		// sQuadVertices is static scratch space shared by every instance; it is filled and read
		// within one call.
		sQuadVertices[0] = mVertices.Count - 4;
		sQuadVertices[1] = mVertices.Count - 3;
		sQuadVertices[2] = mVertices.Count - 2;
		sQuadVertices[3] = mVertices.Count - 1;

		// Two triangles, 0-1-2 and 2-3-0, cover the quad.
		mIndicies.Add(sQuadVertices[0]);
		mIndicies.Add(sQuadVertices[1]);
		mIndicies.Add(sQuadVertices[2]);
		mIndicies.Add(sQuadVertices[2]);
		mIndicies.Add(sQuadVertices[3]);
		mIndicies.Add(sQuadVertices[0]);
		SetVerticesDirty();
		return true;
	}

	static readonly int[] sQuadVertices = new int[4];
	
	public bool RemoveCell(IntVector2 cell)
	{
		int index;
		if (!mCell2Index.TryGetValue(cell, out index))
		{
			return false;
		}
		mCell2Index.Remove(cell);
		int size = mIndicies.Count / 6;
		// A quad that is not last is overwritten by the last quad's data, so the lists stay packed
		// and only the tail needs removing. The index list needs no change, because every slot's
		// six indices follow the same pattern.
		if (index < size - 1)
		{
			// 将移除位置格子数据与最后一个格子数据交换，交换的是完整的数据
			for (int i = 0; i < 4; i++)
			{
				int curVertexIndex = i + index * 4;
				int lastVertexIndex = mVertices.Count - 4 + i;
				sQuadVertices[i] = curVertexIndex;
				var v = mVertices[curVertexIndex];
				mVertices[curVertexIndex] = mVertices[lastVertexIndex];
				mVertices[lastVertexIndex] = v;

				var v2 = mUvs[curVertexIndex];
				mUvs[curVertexIndex] = mUvs[lastVertexIndex];
				mUvs[lastVertexIndex] = v2;

				var v3 = mColors[curVertexIndex];
				mColors[curVertexIndex] = mColors[lastVertexIndex];
				mColors[lastVertexIndex] = v3;
			}
			// The cell that owned the last slot is re-pointed to the freed slot in both maps.
			var displaceCell = mIndex2Cell[size - 1];
			mIndex2Cell.Remove(size - 1);
			mCell2Index[displaceCell] = index;
			mIndex2Cell[index] = displaceCell;
		}
		else
		{
			// 无需交换
			mIndex2Cell.Remove(index);
		}

		// The tail now holds either the removed cell's swapped-out data or the removed cell
		// itself.
		mVertices.RemoveRange(mVertices.Count - 4, 4);
		mUvs.RemoveRange(mUvs.Count - 4, 4);
		mColors.RemoveRange(mColors.Count - 4, 4);
		mIndicies.RemoveRange(mIndicies.Count - 6, 6);
		SetVerticesDirty();
		return true;
	}

	float mUvLength = 1;

    public float GetCellAlpha(IntVector2 cell)
    {
		int index;
		if (!mCell2Index.TryGetValue(cell, out index))
		{
			// Cells that are not present report full opacity.
			return 1;
		}
		// All four vertices of a quad share one alpha, so reading the first is enough.
		index *= 4;
        return mColors[index].a / 255f;
    }

	public bool SetCellAlpha(IntVector2 cell, float alpha)
	{
        alpha = Mathf.Clamp(alpha, 0, 1);
		int index;
		if (!mCell2Index.TryGetValue(cell, out index))
		{
			return false;
		}
		index *= 4;
        // The cast truncates, so alpha 0.5 gives 127.
        byte a = (byte)(alpha * 255);
        var c = mColors[index];
        c.a = a;
        mColors[index] = c;
        mColors[index + 1] = c;
        mColors[index + 2] = c;
        mColors[index + 3] = c;
		SetVerticesDirty();
		return true;
	}

	public void Clear()
	{
		mVertices.Clear();
		mColors.Clear();
		mUvs.Clear();
		mIndicies.Clear();
		mCell2Index.Clear();
        mIndex2Cell.Clear();
		// Clearing also drops the texture, so mainTexture falls back until a new one is set.
		mCellTexture = null;
		SetAllDirty();
	}
	
	protected override void UpdateGeometry()
	{
		var mesh = workerMesh;
		mesh.Clear();
		if (mIndicies.Count > 0)
		{
			mesh.SetVertices(mVertices);
			mesh.SetColors(mColors);
			mesh.SetUVs(0, mUvs);
			mesh.SetTriangles(mIndicies, 0);
		}
		mesh.RecalculateBounds();
		canvasRenderer.SetMesh(mesh);
        // The graphic's color goes to the material's _Color rather than to the vertex colors,
        // which stay white apart from per-cell alpha.
        material.SetColor("_Color", color);
    }
}
