/*
 * A trail mark left by one player at a pixel position inside a map cell. A rival who touches it
 * costs the trail's owner a life, unless that owner stands on its own cell.
 */
using UnityEngine;

//足迹
public sealed class Footprint : CellObject
{
    public long OwnerId;
    public Vector2 Pos;
    public float Size = 15;
    private MapCell mCell;
    public MapCell Cell
    {
        get
        {
            return mCell;
        }
    }

    public Footprint()
    {
    }

    public void Set(long ownerId, Vector2 pos)
    {
        OwnerId = ownerId;
        Pos = pos;
    }

    public void OnAddToCell(MapCell cell)
    {
        mCell = cell;
    }

    public void OnRemoveFromCell(MapCell cell)
    {
    }

    public void OnCellShow(MapCell cell)
    {
    }

    public void OnCellHide(MapCell cell)
    {
    }

    public void OnCellOwnerChanged(MapCell cell, long oldOwnerId, long newOwnerId)
    {
    }

    public bool CheckThenHandleCollision(MapCell cell, Player player)
    {
        if (player.Dead)
        {
            return false;
        }
        var playerId = player.Id;
        // 本队玩家不触发
        if (player.IsTeamMember(OwnerId))
        {
            return false;
        }
        var pos = player.GetPos();
        var radius = player.Radius;
        // Circle overlap with Size as the mark's diameter: a player of radius 10 hits within 10 +
        // 7.5 = 17.5 pixels, compared squared as 306.25.
        if ((pos - Pos).sqrMagnitude <= (radius + Size * 0.5f) * (radius + Size * 0.5f))
        {
            // 足迹的主人在自己的cell上则不扣命
            Player owner = Battle.Ins.GetAlivePlayer(OwnerId);
            // Any overlap returns true, even when the owner is gone or no life is taken.
            if (owner == null || owner.Dead)
            {
                return true;
            }

            bool isOnSelfCell = owner.IsOnSelfCell();

            // When ReduceLifeNum reports success and leaves the owner dead, the touching player
            // gets the kill if still alive.
            if (!isOnSelfCell && owner.ReduceLifeNum(playerId, false))
            {
                if (owner.Dead)
                {
                    Player other = Battle.Ins.GetAlivePlayer(playerId);
                    if (other != null)
                    {
                        other.AddKillNum();
                    }
                }
            }
            return true;
        }

        return false;
    }

    public void Reset()
    {
        Destroy();
    }

    /// <summary>
    /// After the first call mCell is null, so a repeated call does nothing.
    /// </summary>
    public void Destroy()
    {
        if (mCell != null)
        {
            mCell.RemoveCellObject(this);
            mCell = null;
        }
    }
}
