/*
 * A collectible star placed on a map cell. It flags the cell, keeps the map's drop image in step
 * with the cell's visibility and ownership, and is eaten when a live player's circle touches it.
 * Adding the star draws it only if the cell is shown, and showing or hiding the cell adds or
 * removes the drawing. The drawing is also removed when the cell takes any owner other than -1.
 */
using UnityEngine;
public class StarCell : CellObject {
    public MapCell Cell;
    public float Size = 34.5f;

    public StarCell() {
    }

    public void OnAddToCell(MapCell cell) {
        Cell = cell;
        cell.HaveStar = true;
        if(cell.IsShow) {
            Singleton<Battle>.Ins.Map.DropCellImage.AddCell(new IntVector2(cell.Row, cell.Col));
        }
    }

    public void OnRemoveFromCell(MapCell cell) {
        cell.HaveStar = false;
        Singleton<Battle>.Ins.Map.DropCellImage.RemoveCell(new IntVector2(cell.Row, cell.Col));
        Cell = null;
    }

    public void OnCellShow(MapCell cell) {
        Singleton<Battle>.Ins.Map.DropCellImage.AddCell(new IntVector2(cell.Row, cell.Col));
    }

    public void OnCellHide(MapCell cell) {
        Singleton<Battle>.Ins.Map.DropCellImage.RemoveCell(new IntVector2(cell.Row, cell.Col));
    }

    public void OnCellOwnerChanged(MapCell cell, long oldOwnerId, long newOwnerId) {
        if(newOwnerId != -1) {
            Singleton<Battle>.Ins.Map.DropCellImage.RemoveCell(new IntVector2(cell.Row, cell.Col));
        }
    }

    //计算一块随机的区域
    public StarCell RandDropCell(MapCell cell)
    {
        var rand = Singleton<Battle>.Ins.Rand;
        int halfStarCelSize = 3;
        int x1 = cell.Col - halfStarCelSize;
        if (x1 < 1)
            x1 = 1;

        int x2 = cell.Col + halfStarCelSize;
        if (x2 >= 59)
            x2 = 58;

        int z1 = cell.Row - halfStarCelSize;
        if (z1 < 1)
            z1 = 1;

        int z2 = cell.Row + halfStarCelSize;
        if (z2 >= 59)
            z2 = 58;

        return null;
    }

    public bool CheckThenHandleCollision(MapCell cell, Player player) {
        if (player.Dead)
            return false;

        long id = player.Id;
        var pos = player.GetPos();
        float border = player.Radius;

        // Touching means the distance between the player and cell centres is at most the player
        // radius plus Size, compared in squared form; a radius of 20 gives a bound of 54.5² =
        // 2970.25.
        if ((pos - cell.Pos).sqrMagnitude <= (border + Size) * (border + Size)) {
            player.OnEatStar();
            cell.RemoveCellObject(this);
            return true;
        }

        return false;
    }

	public void Reset()
	{
        // Requires Cell to be set, which holds only between OnAddToCell and OnRemoveFromCell.
        Singleton<Battle>.Ins.Map.DropCellImage.RemoveCell(new IntVector2(Cell.Row, Cell.Col));
		Cell.HaveStar = false;
		Cell.RemoveCellObject(this);
	}
}
