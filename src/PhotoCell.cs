/// <summary>
/// Links one map cell to a photo that covers many cells, and mirrors the cell's owner and
/// visibility into the photo's two images. Positions are stored relative to _photoCellPos: with
/// that origin at (10, 20), the cell at row 12, column 25 maps to (2, 5). Only cells that are shown
/// and owned appear in an image, the local player's in SelfPhotoImage and anyone else's in
/// OtherPhotoImage.
/// </summary>
public sealed class PhotoCell : CellObject
{
    private PhotoInfo _photoInfo;
    private IntVector2 _photoCellPos;
    public MapCell Cell;
    public PhotoCell(IntVector2 photoCellPos, PhotoInfo photoInfo)
    {
        _photoInfo = photoInfo;
        _photoCellPos = photoCellPos;
    }

    public void OnAddToCell(MapCell cell)
    {
        Cell = cell;
    }

    public void OnRemoveFromCell(MapCell cell)
    {
        Cell = null;
    }

    public void OnCellShow(MapCell cell)
    {
        // Unowned cells are drawn in neither image.
        if(cell.OwnerId == -1L)
        {
            return;
        }
        if (cell.OwnerId == Battle.Ins.SelfPlayerId)
        {
            _photoInfo.SelfPhotoImage.AddCell(new IntVector2(cell.Row - _photoCellPos.x, cell.Col - _photoCellPos.y));
        }
        else
        {
            _photoInfo.OtherPhotoImage.AddCell(new IntVector2(cell.Row - _photoCellPos.x, cell.Col - _photoCellPos.y));
        }
    }
    public void OnCellHide(MapCell cell)
    {
        // Removing from both images clears whichever one holds the cell without checking the
        // current owner.
        _photoInfo.OtherPhotoImage.RemoveCell(new IntVector2(cell.Row - _photoCellPos.x, cell.Col - _photoCellPos.y));
        _photoInfo.SelfPhotoImage.RemoveCell(new IntVector2(cell.Row - _photoCellPos.x, cell.Col - _photoCellPos.y));
    }
    public void OnCellOwnerChanged(MapCell cell, long oldOwnerId, long newOwnerId)
    {
        if(oldOwnerId != -1L)
        {
            // Images change only while the cell is shown, matching OnCellShow and OnCellHide. The
            // local player's occupied count changes whether or not the cell is visible.
            if (oldOwnerId == Battle.Ins.SelfPlayerId)
            {
                if (cell.IsShow)
                    _photoInfo.SelfPhotoImage.RemoveCell(new IntVector2(cell.Row - _photoCellPos.x, cell.Col - _photoCellPos.y));
                _photoInfo.ChangeSelfOccupiedCount(-1);
            }
            else
            {
                if (cell.IsShow)
                    _photoInfo.OtherPhotoImage.RemoveCell(new IntVector2(cell.Row - _photoCellPos.x, cell.Col - _photoCellPos.y));
            }
        }
        if(newOwnerId != -1L)
        {
            if (newOwnerId == Battle.Ins.SelfPlayerId)
            {
                if (cell.IsShow)
                    _photoInfo.SelfPhotoImage.AddCell(new IntVector2(cell.Row - _photoCellPos.x, cell.Col - _photoCellPos.y));
                _photoInfo.ChangeSelfOccupiedCount(1);
            }
            else
            {
                if (cell.IsShow)
                    _photoInfo.OtherPhotoImage.AddCell(new IntVector2(cell.Row - _photoCellPos.x, cell.Col - _photoCellPos.y));
            }
        }
    }

    public bool CheckThenHandleCollision(MapCell cell, Player player)
    {
        return false;
    }

    public void Reset()
    {
        // This resets the whole PhotoInfo, not only this cell's entry.
        _photoInfo.Reset();
    }
}
