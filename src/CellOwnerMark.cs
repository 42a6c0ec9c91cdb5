/*
 * Per-cell marker that mirrors a cell's ownership into its visuals. While the cell is shown, an
 * owned cell is registered with the owning Player through AddHomeCell and fades in, and an unowned
 * one is drawn in the background CellImage instead. Hiding or removing the cell undoes both. A new
 * owner restarts the fade at 0.1 and subscribes TickAlpha to Battle.Ins.OnGameTick until alpha
 * reaches 1; mTickAdded prevents a second subscription.
 */
using UnityEngine;

//占领
public sealed class CellOwnerMark : CellObject
{
    private IntVector2 mCellCood;
    private Player mOwner;
    private float mChangeTime;

    private bool mTickAdded = false;
    private float mAlpha = 1;

    public CellOwnerMark()
    {
    }

    public void OnAddToCell(MapCell cell)
    {
        mCellCood = new IntVector2(cell.Row, cell.Col);
        // cell里的owner指cell被谁注册了
        if (cell.OwnerId != -1)
        {
            mOwner = Battle.Ins.GetPlayer(cell.OwnerId);
            // An owned but hidden cell only keeps mOwner here; OnCellShow draws it later with the
            // stored alpha.
            if (cell.IsShow)
            {
                BeginChange();
                mOwner.AddHomeCell(cell, mAlpha);
                AddTick();
            }
        }
        else
        {
            if (cell.IsShow)
            {
                Battle.Ins.Map.BackGroundCellImage.AddCell(mCellCood);
            }
            else
            {
                Battle.Ins.Map.BackGroundCellImage.RemoveCell(mCellCood);
            }
            mOwner = null;
        }
    }

    public void OnRemoveFromCell(MapCell cell)
    {
        if (mOwner != null)
        {
            mOwner.RemoveHomeCell(cell);
            mOwner = null;
        }

        Battle.Ins.Map.BackGroundCellImage.RemoveCell(new IntVector2(cell.Row, cell.Col));
        RemoveTick();
    }

    public void OnCellShow(MapCell cell)
    {
        if (mOwner != null)
        {
            mOwner.AddHomeCell(cell, mAlpha);
            AddTick();
        }
        if (cell.OwnerId != -1)
        {
            Battle.Ins.Map.BackGroundCellImage.RemoveCell(new IntVector2(cell.Row, cell.Col));
        }
        else
        {
            Battle.Ins.Map.BackGroundCellImage.AddCell(new IntVector2(cell.Row, cell.Col));
        }
    }

    public void OnCellHide(MapCell cell)
    {
        if (mOwner != null)
        {
            mOwner.RemoveHomeCell(cell);
            RemoveTick();
        }
        Battle.Ins.Map.BackGroundCellImage.RemoveCell(new IntVector2(cell.Row, cell.Col));
    }

    /// <summary>
    /// The tick is removed before the visibility check, so a hidden cell stops fading. BeginChange
    /// has still run, and TickAlpha works from mChangeTime, so a cell shown more than 0.55 s later
    /// reaches full alpha on its first tick.
    /// </summary>
    public void OnCellOwnerChanged(MapCell cell, long oldOwnerId, long newOwnerId)
    {
        mCellCood = new IntVector2(cell.Row, cell.Col);
        var oldOwner = mOwner;
        if (newOwnerId != -1)
        {
            mOwner = Battle.Ins.GetPlayer(newOwnerId);
            BeginChange();
        }
        else
        {
            mOwner = null;
        }
        RemoveTick();
        if (false == cell.IsShow)
        {
            return;
        }

        if (oldOwner != null)
        {
            oldOwner.RemoveHomeCell(cell);
        }
        if (mOwner != null)
        {
            mOwner.AddHomeCell(cell, mAlpha);
            AddTick();
        }
        if (cell.OwnerId != -1)
        {
            Battle.Ins.Map.BackGroundCellImage.RemoveCell(mCellCood);
        }
        else
        {
            Battle.Ins.Map.BackGroundCellImage.AddCell(mCellCood);
        }
        if (false == cell.IsShow)
        {
            Battle.Ins.Map.BackGroundCellImage.RemoveCell(mCellCood);
        }
    }

    public bool CheckThenHandleCollision(MapCell cell, Player player)
    {
        return false;
    }

    public void Reset()
    {
        mAlpha = 1;
        mOwner = null;
        RemoveTick();
    }

    private void AddTick()
    {
        // Nothing to animate once alpha has reached 1, so a fully visible cell never subscribes.
        if (mTickAdded || mAlpha >= 1)
        {
            return;
        }
        Battle.Ins.OnGameTick += TickAlpha;
        mTickAdded = true;
    }

    private void RemoveTick()
    {
        if (false == mTickAdded)
        {
            return;
        }
        Battle.Ins.OnGameTick -= TickAlpha;
        mTickAdded = false;
    }

    private void BeginChange()
    {
        mAlpha = 0.1f;
        mChangeTime = Time.time + 0.05f;
    }

    private void TickAlpha(float time, bool isRebuild)
    {
        // Alpha rises at 2 per second from mChangeTime: 0.3 s after BeginChange gives (0.3 - 0.05)
        // * 2 = 0.5. Earlier ticks give negative values, clamped to 0 for display.
        mAlpha = (Time.time - mChangeTime) * 2;
        mOwner.SetHomeCellAlpha(mCellCood, Mathf.Clamp01(mAlpha));

        if (mAlpha >= 1)
        {
            RemoveTick();
        }
    }
}
