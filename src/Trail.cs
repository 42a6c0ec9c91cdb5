/*
 * UI graphic that builds a ribbon 16 units wide along a stream of points. Append smooths the path
 * by inserting an interpolated midpoint before each new point. _Append extends the ribbon by a
 * pair of edge vertices per step, merging straight runs and splitting segments where the texture
 * repeats. The vertex, UV, color and index lists grow until Clear, and UpdateGeometry copies them
 * into the canvas mesh. A negative mTotalLength marks that no start point has been set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Trail : Graphic
{
	public Texture  TrailTexture;

	public const float  width = 16;

	public void SetTrailTexture(Texture tx)
	{
		TrailTexture = tx;
		if(TrailTexture != null)
		{
			// The tile length keeps the texture's aspect ratio on the ribbon: a 64x256 texture
			// repeats every 256*16/64 = 64 units. With no texture, one tile is 1024 units.
			mTileLength = TrailTexture.height * width / TrailTexture.width;
		}
		else
		{
			mTileLength = 1024;
		}
	}

	protected override void Awake(){
		base.Awake();
		SetTrailTexture(TrailTexture);
	}

    public override Texture mainTexture
    {
        get
        {
            if (TrailTexture == null)
            {
                if (material != null && material.mainTexture != null)
                {
                    return material.mainTexture;
                }
                return s_WhiteTexture;
            }

            return TrailTexture;
        }
    }

	Vector2 mLastPos = Vector2.zero;
	Vector2 mLastDirection = Vector2.zero;
	Vector2 mLastSecondPos = Vector2.zero;
	readonly List<Vector3> mVertices = new List<Vector3>();
	readonly List<Vector2> mUVs = new List<Vector2>();
	readonly List<Color32> mColors = new List<Color32>();
	readonly List<int> mIndicies = new List<int>();
	float mTotalLength = -1;
	float mTileLength = 1024;
	float mTiledY = 0;
	
	public void Append(Vector2 position)
	{
		// The first point after Clear only seeds the positions and draws nothing.
		if(mTotalLength < 0)
		{
			mLastPos = position;
			mLastSecondPos = position;
			mLastDirection = Vector2.zero;
			mTotalLength = 0;
			mTiledY = 0;
			return;
		}
		if(position == mLastPos){
			return;
		}
			
		// This is the midpoint between the last point and the new one, weighted 9/16 on each of
		// those two and -1/16 on the point before and on a point extrapolated past the new one.
		// For example, previous (0,0), last (0,10) and new (10,10) give (4.375,10.625) rather than
		// (5,10).
		Vector2 newPos = -0.0625f * mLastSecondPos +  0.5625f * (mLastPos+position) -  0.0625f * (2 * position - mLastPos);
		mLastSecondPos = mLastPos;
		_Append(newPos);
		_Append(position);
	}
	
	private void _Append(Vector2 position){
		Vector2 direction = position - mLastPos;
		float mag = direction.magnitude;
		direction.Set(direction.x / mag, direction.y / mag);
		
		// Half-width offset perpendicular to travel; the UV u is 1 on this side and 0 on the
		// other.
		Vector2 right = new Vector2(-direction.y,direction.x) * width * 0.5f;
		// Only the very first segment also needs its starting edge pair, placed at v 0.
		if (mVertices.Count == 0)
		{
			mVertices.Add(mLastPos + right);
			mVertices.Add(mLastPos - right);
			mColors.Add(color);
			mColors.Add(color);
			mUVs.Add(new Vector2(1,0));
			mUVs.Add(new Vector2(0,0));
		}
		
		// Continuing in the same direction drops the previous end pair and its two triangles, so
		// the new pair stretches the last quad instead of adding another.
		if (mLastDirection != Vector2.zero && MathUtils.IsParallel(direction, mLastDirection))
		{
			mVertices.RemoveRange(mVertices.Count - 2, 2);
			mUVs.RemoveRange(mUVs.Count - 2, 2);
			mColors.RemoveRange(mColors.Count - 2, 2);
			mIndicies.RemoveRange(mIndicies.Count - 6, 6);
		}
		
		// Each time the segment crosses a tile boundary, a pair with v 1 closes the tile and a
		// second pair at the same spot with v 0 opens the next. For example, with tile 64, mTiledY
		// 50 and mag 30, the boundary falls 14 units in, 16 units remain, and the end gets v 0.25.
		while(mTiledY < mTileLength && mTiledY + mag > mTileLength)
		{
			float half = mTileLength - mTiledY;
			Vector2 newPos = new Vector2(mLastPos.x + direction.x * half, mLastPos.y + direction.y * half);
			
			mVertices.Add(newPos + right);
			mVertices.Add(newPos - right);
			mColors.Add(color);
			mColors.Add(color);
			mUVs.Add(new Vector2(1,1));
			mUVs.Add(new Vector2(0,1));
			
			int count1 = mVertices.Count - 4;
			mIndicies.Add(count1);
			mIndicies.Add(count1 + 2);
			mIndicies.Add(count1 + 1);
			mIndicies.Add(count1 + 1);
			mIndicies.Add(count1 + 2);
			mIndicies.Add(count1 + 3);
			
			mVertices.Add(newPos + right);
			mVertices.Add(newPos - right);
			mColors.Add(color);
			mColors.Add(color);
			mUVs.Add(new Vector2(1,0));
			mUVs.Add(new Vector2(0,0));

			mLastPos = newPos;
			mTotalLength += half;
			mag -= half;
			mTiledY = 0;
		}

		mTiledY += mag;
		mLastPos = position;
		mTotalLength += mag;
		mLastDirection = direction;
		mVertices.Add(position + right);
		mVertices.Add(position - right);
		// Vertex colors take color as it is at append time, so later color changes do not recolor
		// existing vertices.
		mColors.Add(color);
		mColors.Add(color);
		mUVs.Add(new Vector2(1,mTiledY/mTileLength));
		mUVs.Add(new Vector2(0,mTiledY/mTileLength));
		
		// Quad between the previous pair (count, count+1) and the new pair (count+2, count+3).
		int count = mVertices.Count - 4;
		mIndicies.Add(count);
		mIndicies.Add(count + 2);
		mIndicies.Add(count + 1);
		mIndicies.Add(count + 1);
		mIndicies.Add(count + 2);
		mIndicies.Add(count + 3);
		
		SetVerticesDirty();
	}

	public bool IsEmpty
	{
		// Also true after the first Append, which only seeds the start point.
		get { return mVertices.Count == 0;}
	}

	public void Clear()
	{
		mVertices.Clear();
		mUVs.Clear();
		mColors.Clear();
		mIndicies.Clear();
		// Resetting to -1 makes the next Append start a fresh trail.
		mTotalLength = -1;
		mTiledY = 0;
        SetVerticesDirty();
    }

	protected override void UpdateGeometry()
	{
		var mesh = workerMesh;
		mesh.Clear();
		if (mVertices.Count > 0)
		{
			mesh.SetVertices(mVertices);
            mesh.SetColors(mColors);
            mesh.SetUVs(0, mUVs);
            mesh.SetTriangles(mIndicies, 0);
        }
        mesh.RecalculateBounds();
        canvasRenderer.SetMesh(mesh);
    }
}
