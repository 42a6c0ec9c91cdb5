/*
 * Holds one map grid cell: its row and column, owning player, visibility and the list of objects
 * placed on it. Owner changes, show, hide, collision checks and reset are passed on to every
 * non-null object in that list through its callbacks. SetOwner also updates both players'
 * territory counts, can kill the old owner and credit a kill, grows the new owner's home rectangle
 * and recolours the cell's minimap entry.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class MapCell
{
    /// <summary>
    /// Created on the first AddCellObject. Removed objects leave null slots that later additions
    /// refill, so every loop over it skips nulls.
    /// </summary>
    public List<CellObject> CellObjects;
    public int SerialNum;
    public bool HaveStar = false;

    public int PhotoIndex = -1;

    /// <summary>
    /// A new cell starts hidden and unowned, with -1 meaning no owner.
    /// </summary>
    public MapCell(int row, int col)
    {
        Row = (short)row;
        Col = (short)col;
        IsShow = false;
        OwnerId = -1;
    }

    public short Row { get; private set; }
    public short Col { get; private set; }
    public long OwnerId { get; private set; }
    public CellOwnerMark OwnerMark { get; private set; } // 地块裂痕标记

    public bool IsShow { get; private set; }
    /// <summary>
    /// Same value as GetCenterPos: row 2, col 3 gives ((3+0.5)*46, (2+0.5)*46) = (161, 115).
    /// </summary>
    public Vector2 Pos { get { return new Vector2((Col + 0.5f) * 46f, (Row + 0.5f) * 46f); } }

    public void SetOwner(long newOwnerId)
    {
        // Returning early on an unchanged owner keeps the territory counts below from being
        // applied twice.
        if (newOwnerId == OwnerId)
            return;

        long oldOwnerId = OwnerId;

        OwnerId = newOwnerId;

        // Creating the crack mark first lets it receive the owner change with the other objects,
        // and guarantees CellObjects is non-null for the loop.
        if (OwnerMark == null)
        {
            OwnerMark = new CellOwnerMark();
            AddCellObject(OwnerMark);
        }

        for (int i = 0, icnt = CellObjects.Count; i < icnt; ++i)
        {
            CellObject co = CellObjects[i];
            if (co == null)
                continue;
            co.OnCellOwnerChanged(this, oldOwnerId, OwnerId);
        }

        // Objects are notified before player counts change. If this was the old owner's last cell
        // (count goes from positive to zero), that player dies with the new owner as killer, and a
        // new owner other than -1 gets a kill.
        if (oldOwnerId != -1L)
        {
            // 地图被吃后，如果人正好在地图上，会导致人的领地领土为0，需要立即死亡。
            Player owner = Battle.Ins.GetAlivePlayer(oldOwnerId);
            if (owner != null && !owner.Dead)
            {
                int originHomeNum = owner.HomeCellNum;
                owner.ChangeHomeCellNum(-1);
                if (originHomeNum > 0 && owner.HomeCellNum == 0)
                {
                    owner.Die(newOwnerId, false);
                    if (OwnerId != -1L)
                    {
                        Player self2 = Battle.Ins.GetAlivePlayer(OwnerId);
                        self2.AddKillNum();
                    }
                }
            }
        }

        if (OwnerId != -1L)
        {
            // 领地数量
            Player newOwner = Battle.Ins.GetAlivePlayer(OwnerId);
            newOwner.ChangeHomeCellNum(1);

            // 记录玩家领地矩形坐标
            newOwner.HomeRect.EnlargeToInclude(Row, Col);
        }


        // 小地图颜色
        int idx = Row * 60 + Col;

        if (OwnerId == Battle.Ins.SelfPlayerId)
        {
            Battle.Ins.Map.MiniMapcolor32Array[idx] = BattleMap.green;
        }
        else if (OwnerId == -1L)
        {
            Battle.Ins.Map.MiniMapcolor32Array[idx] = BattleMap.black;
        }
        else
        {
            Battle.Ins.Map.MiniMapcolor32Array[idx] = BattleMap.red;
        }
    }

    /// <summary>
    /// Returns false without calling OnAddToCell if this instance is already present; otherwise
    /// fills the first null slot or appends, then notifies the object.
    /// </summary>
    public bool AddCellObject(CellObject co)
    {
        if (CellObjects == null)
        {
            CellObjects = new List<CellObject>();
        }
        else
        {
            for (int i = 0, cnt = CellObjects.Count; i < cnt; ++i)
            {
                if (CellObjects[i] == co)
                    return false;
            }
        }

        bool inserted = false;
        for (int i = 0, cnt = CellObjects.Count; i < cnt; ++i)
        {
            if (CellObjects[i] == null)
            {
                CellObjects[i] = co;
                inserted = true;
                break;
            }
        }

        if (inserted == false)
            CellObjects.Add(co);

        co.OnAddToCell(this);
        return true;
    }

    public bool RemoveCellObject(CellObject co)
    {
        if (CellObjects == null)
            return false;

        for (int i = 0; i < CellObjects.Count; ++i)
        {
            // The slot is nulled instead of removed, so the list never shrinks and other objects
            // keep their indices. A callback can therefore remove an object while a loop with a
            // cached count is running, as MovableObject.Reset does inside Reset below.
            if (CellObjects[i] == co)
            {
                CellObjects[i] = null;
                co.OnRemoveFromCell(this);
                return true;
            }
        }
        return false;
    }

    public void Show()
    {
        // A second Show does nothing. The crack mark is created here too, before objects are told
        // the cell is visible.
        if (IsShow)
            return;

        IsShow = true;

        if (OwnerMark == null)
        {
            OwnerMark = new CellOwnerMark();
            AddCellObject(OwnerMark);
        }

        if (CellObjects != null)
        {
            for (int i = 0; i < CellObjects.Count; ++i)
            {
                CellObject co = CellObjects[i];
                if (co == null)
                    continue;
                co.OnCellShow(this);
            }
        }
    }

    public void Hide()
    {
        if (!IsShow)
            return;

        IsShow = false;

        if (CellObjects != null)
        {
            for (int i = 0; i < CellObjects.Count; ++i)
            {
                CellObject co = CellObjects[i];
                if (co == null)
                    continue;
                co.OnCellHide(this);
            }
        }
    }

    public void CheckThenHandleCollision(Player player)
    {
        if (CellObjects != null)
        {
            for (int i = 0, icnt = CellObjects.Count; i < icnt; ++i)
            {
                CellObject co = CellObjects[i];
                if (co == null)
                    continue;
                co.CheckThenHandleCollision(this, player);
            }
        }
    }

    public Vector2 GetCenterPos()
    {
        return new Vector2(
            (Col + 0.5f) * 46f,
            (Row + 0.5f) * 46f);
    }

    public void Reset()
    {
        // Owner and visibility are cleared directly rather than through SetOwner, so no player
        // counts, callbacks or minimap colours change.
        SerialNum = 0;
        OwnerId = -1;
        IsShow = false;

        if (CellObjects != null)
        {
            for (int i = 0, icnt = CellObjects.Count; i < icnt; ++i)
            {
                CellObject co = CellObjects[i];
                if (co == null)
                    continue;
                co.Reset();
            }
        }
    }
}
