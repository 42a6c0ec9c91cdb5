/*
 * Records the cells and footprints a player leaves while outside its own area, and can also draw
 * the stepped cells on a CellImage under the shared step root. Footprints come from the battle's
 * pool and are registered on the map cell under their position, and Clear hands them back to the
 * pool. When the trail closes, OccupyAndClearPath gives every stepped cell to the player and then
 * empties the trail.
 */
using UnityEngine;
using System.Collections.Generic;
public class PlayerPath {
	public  Player mPlayer;
	
	private readonly List<MapCell> mStepCells = new List<MapCell>();
	private readonly List<Footprint> mFootprints = new List<Footprint>();
	
	public CellImage mStepDraw;
	
	/// <summary>
	/// The drawing object is made only when drawStep is true; otherwise mStepDraw stays null and
	/// every drawing call below is skipped.
	/// </summary>
	public PlayerPath(Player player, bool drawStep = false) {
            mPlayer = player;
            if (drawStep)
            {
                GameObject go = new GameObject("step_" + mPlayer.Id);
                RectTransform rect = go.AddComponent<RectTransform>();
                rect.SetParent(WorldData.Ins.StepRoot, false);
                rect.pivot = Vector2.zero;
                rect.anchorMax = rect.anchorMin = Vector2.zero;
                rect.anchoredPosition = Vector2.zero;
                rect.localScale = Vector3.one;

                mStepDraw = go.AddComponent<CellImage>();
                mStepDraw.color = SkinConsts.SelfStepColor;
            }
            
	}
	
	public List<Footprint> FootPrints {
            get { return mFootprints; }
	}
	
	public void AddStepCell(MapCell cell) {
            mStepCells.Add(cell);
            if (mStepDraw != null)
            {
                // The single cellCood instance is refilled on each call instead of allocating a
                // new vector.
                cellCood.Set(cell.Row, cell.Col);
                mStepDraw.AddCell(cellCood);
            }
	}
	
	public void AddFootprint(Vector2 pos) {
            Footprint footprint = Singleton<Battle>.Ins.FootprintPool.Get();
            footprint.Set(mPlayer.Id, pos);
            mFootprints.Add(footprint);

            MapCell cell = Singleton<Battle>.Ins.Map.GetCellByPos(pos);
            cell.AddCellObject(footprint);
	}
	
	public void OccupyAndClearPath() {
            // Occupying must come before Clear, because Clear empties mStepCells and nothing would
            // be claimed.
            OccupyStepCells();
            Clear();
	}
	
	public bool IsEmpty {
            get { return mStepCells.Count == 0; }
	}
	
	public void Clear() {
            for (int i = 0, count = mFootprints.Count; i < count; i++) {
                Footprint footprint = mFootprints[i];
                footprint.Destroy();
                Singleton<Battle>.Ins.FootprintPool.Recycle(footprint);
            }
            mFootprints.Clear();
            mStepCells.Clear();
            if (mStepDraw != null)
                mStepDraw.Clear();
	}
	
	public void Reset() {
            Clear();
	}

        IntVector2 cellCood = new IntVector2();
	
	private void OccupyStepCells() {
            for (int i = 0, count = mStepCells.Count; i < count; i++) {
                MapCell cell = mStepCells[i];
                cell.SetOwner(mPlayer.Id);
            }
	}
}
