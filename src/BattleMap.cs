/*
 * Owns the 60x60 grid of MapCell objects (46-pixel cells, 2760 pixels a side) and the ten photo
 * slots laid over it. The constructor builds every cell, sizes the background and shifts the world
 * roots by half the map, then starts InitPhoto. InitPhoto's asset callbacks fill
 * PhotoIndex2PhotoInfo and PhotoIndex2PhotoCells, and ResetPhoto and FindIndexChangePhoto index
 * all ten entries, so they rely on those callbacks having run. Cell lookup, object placement,
 * ownership and visibility all go through mCells. RandBirthCell and RandPhotoCell pick cells by
 * random draws followed by a ring search outward from the last draw. mPhotoUseMark records which
 * photo indices AllocOnePhotoIndex has handed out.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class BattleMap
{
    public const int MapWidthByCell = 60;
    public const int MapHeightByCell = 60;
    public const int MapHalfWidthByCell = 30;
    public const int MapHalfHeightByCell = 30;
    public const int CellWidth = 46;
    public const int CellHeight = 46;
    /// <summary>
    /// 2760 pixels per side. The half values, 1380, are the offset between cell-space pixels and
    /// the centred camera and root transforms.
    /// </summary>
    public const int MapWidthByPixel = MapWidthByCell * CellWidth;
    public const int MapHeightByPixel = MapHeightByCell * CellHeight;
    public const int MapHalfWidthByPixel = MapWidthByPixel / 2;
    public const int MapHalfHeightByPixel = MapHeightByPixel / 2;
    public const int PhotoWidthByCell = 8;
    public const int PhotoHeightByCell = 8;

    public CellImage BackGroundCellImage;
    public CellImage DropCellImage;
    public int SerialNum = 0;

    /// <summary>
    /// 3600 entries, one minimap colour per cell.
    /// </summary>
    public const int MapCellCount = (MapWidthByCell) * (MapHeightByCell);
    //MiniMapcolor32Array 小地图的图像
    public readonly Color32[] MiniMapcolor32Array = new Color32[MapCellCount];
    public static Color32 red = new Color32(124, 47, 73, 255);
    public static Color32 green = new Color32(98, 167, 19, 255);
    public static Color32 blue = new Color32(0, 0, 255, 100);
    public static Color32 white = new Color32(255, 255, 255, 255);
    public static Color32 black = new Color32(0, 0, 0, 127);

    public const int PhotoCount = 10;
    //PhotoIndex2PhotoInfo 视频和cellimage的映射关系
    public Dictionary<int, PhotoInfo> PhotoIndex2PhotoInfo = new Dictionary<int, PhotoInfo>();
    //PhotoIndex2PhotoCells 视频里对应了哪些cell
    public Dictionary<int, List<PhotoCell>> PhotoIndex2PhotoCells = new Dictionary<int, List<PhotoCell>>();
    //视频索引是否已被占用
    private bool[] mPhotoUseMark = new bool[PhotoCount];

    public Texture WomanTexture;
    public Texture ManTexture;
    /// <summary>
    /// Indexed [row, col]; both sides are 60, so either order stays in range.
    /// </summary>
    private readonly MapCell[,] mCells = new MapCell[MapWidthByCell, MapHeightByCell];

    public BattleMap()
    {
        for (int rowIndex = 0; rowIndex < MapWidthByCell; ++rowIndex)
        {
            for (int colIndex = 0; colIndex < MapHeightByCell; ++colIndex)
            {
                mCells[rowIndex, colIndex] = new MapCell(rowIndex, colIndex);
            }
        }

        var bgTransform = WorldData.Ins.Background;
        bgTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, BattleMap.MapWidthByPixel);
        bgTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, BattleMap.MapHeightByPixel);

        BackGroundCellImage = WorldData.Ins.Background.GetComponent<CellImage>();
        DropCellImage = WorldData.Ins.DeadRoot.GetComponent<CellImage>();

        // Minus half the map size, so a child placed at cell-space pixel (x, y) lands at local (x
        // - 1380, y - 1380), the same shift BattleCamera.SetPos applies to the camera.
        var pos = new Vector2(-1380, -1380);

        WorldData.Ins.FootprintRoot.anchoredPosition = pos;
        WorldData.Ins.LingdiRoot.anchoredPosition = pos;
        WorldData.Ins.PoolRoot.anchoredPosition = pos;
        WorldData.Ins.PhotoRoot.anchoredPosition = pos;
        WorldData.Ins.PlayerRoot.anchoredPosition = pos;

        // The photo tables stay empty until the asset callbacks started here have run.
        InitPhoto();
    }

    /// <summary>
    /// No bounds check: row and col must lie in 0..59 or the array access throws
    /// IndexOutOfRangeException.
    /// </summary>
    public MapCell GetCell(int row, int col)
    {
        return mCells[row, col];
    }

    public MapCell GetCellByPos(Vector2 pos)
    {
        // Row comes from y and column from x. y = 100 gives 100/46 = 2.17, so row 2. The cast
        // truncates toward zero, so values down to -45 still give 0, while 2760 or more gives 60
        // and the access throws.
        int row = (int)(pos.y / CellHeight);
        int col = (int)(pos.x / CellWidth);
        return mCells[row, col];
    }

    /// <summary>
    /// This and the following wrappers only look up mCells[row, col] and forward to the cell, with
    /// no bounds checks.
    /// </summary>
    public bool AddObject(CellObject co, int row, int col)
    {
        MapCell cell = mCells[row, col];
        return cell.AddCellObject(co);
    }

    public bool RemoveObject(CellObject co, int row, int col)
    {
        MapCell cell = mCells[row, col];
        return cell.RemoveCellObject(co);
    }

    public void SetCellOwner(int row, int col, long ownerId)
    {
        MapCell cell = mCells[row, col];
        cell.SetOwner(ownerId);
    }

    public void ShowCell(int row, int col)
    {
        MapCell cell = mCells[row, col];
        cell.Show();
    }

    public void HideCell(int row, int col)
    {
        MapCell cell = mCells[row, col];
        cell.Hide();
    }

    /// <summary>
    /// Resets every cell and removes its coordinate from the background CellImage, then restores
    /// all ten photos. mPhotoUseMark is left as is; ResetUsedPhotoIndex clears it.
    /// </summary>
    public void Reset()
    {
        SerialNum = 0;
        for (int rowIndex = 0; rowIndex < BattleMap.MapWidthByCell; ++rowIndex)
        {
            for (int colIndex = 0; colIndex < BattleMap.MapHeightByCell; ++colIndex)
            {
                MapCell cell = mCells[rowIndex, colIndex];
                cell.Reset();
                Battle.Ins.Map.BackGroundCellImage.RemoveCell(new IntVector2(colIndex, rowIndex));
            }
        }
        ResetPhoto();
    }

    /**
     * 随机一个出生cell，这个cell及周围一圈都空闲才能分配
     */
    public MapCell RandBirthCell()
    {
        var rand = Battle.Ins.Rand;
        int row = 0;
        int col = 0;
        //寻找的次数
        int tryCounter = PhotoCount;
        //配合下面的for循环从周围循环找，把坐标收到[1,58]，保证周围有访问空间
        while (tryCounter-- > 0)
        {
            // The +1 offset and the range shortened by two keep each draw off the outer ring, so
            // CanUseForBirthCell can read all eight neighbours.
            row = rand.Next(MapHeightByCell - 2) + 1;
            col = rand.Next(MapWidthByCell - 2) + 1;

            //周围要都没有人占领cell
            if (CanUseForBirthCell(row, col))
            {
                return mCells[row, col];
            }
        }

        // Ring search around the last failed draw. Pass n scans the square of radius n: the left
        // and right columns over the full row span, then the bottom and top rows without their
        // corners, which the column scans already covered.
        int fangxiang = 0;

        while (true)
        {
            fangxiang++;

            bool isLeftUse = true;
            bool isRightUse = true;
            bool isTopUse = true;
            bool isBottomUse = true;

            // A side that falls outside 1..58 is clamped and switched off for this pass. For
            // example, col = 3 on pass 3 gives leftCol 0, so the left column is skipped and the
            // bottom and top scans start at column 2.
            int leftCol = col - fangxiang;
            if (leftCol < 1)
            {
                isLeftUse = false;
                leftCol = 1;
            }
            int rightCol = col + fangxiang;
            if (rightCol >= MapWidthByCell - 1)
            {
                isRightUse = false;
                rightCol = MapWidthByCell - 2;
            }
            int downRow = row - fangxiang;
            if (downRow < 1)
            {
                isBottomUse = false;
                downRow = 1;
            }
            int upRow = row + fangxiang;
            if (upRow >= (MapHeightByCell - 1))
            {
                isTopUse = false;
                upRow = MapHeightByCell - 2;
            }

            if (isLeftUse)
            {
                for (int rowIndex = downRow; rowIndex <= upRow; ++rowIndex)
                {
                    MapCell cell = mCells[rowIndex, leftCol];
                    if (CanUseForBirthCell(cell.Row, cell.Col))
                    {
                        return cell;
                    }
                }
            }
            if (isRightUse)
            {
                for (int rowIndex = downRow; rowIndex <= upRow; ++rowIndex)
                {
                    MapCell cell = mCells[rowIndex, rightCol];
                    if (CanUseForBirthCell(cell.Row, cell.Col))
                    {
                        return cell;
                    }
                }
            }
            if (isBottomUse)
            {
                for (int colIndex = leftCol + 1; colIndex <= rightCol - 1; ++colIndex)
                {
                    MapCell cell = mCells[downRow, colIndex];
                    if (CanUseForBirthCell(cell.Row, cell.Col))
                    {
                        return cell;
                    }
                }
            }
            if (isTopUse)
            {
                for (int colIndex = leftCol + 1; colIndex <= rightCol - 1; ++colIndex)
                {
                    MapCell cell = mCells[upRow, colIndex];
                    if (CanUseForBirthCell(cell.Row, cell.Col))
                    {
                        return cell;
                    }
                }
            }
            // Once all four sides are off the grid every candidate has been tried, and the last
            // random draw is returned even though it failed the test.
            if (false == (isTopUse || isBottomUse || isLeftUse || isRightUse))
            {
                break;
            }
        }
        return mCells[row, col];
    }

    /**
     * 这里是随机视频格子
     */
    public MapCell RandPhotoCell()
    {
        var rand = Battle.Ins.Rand;
        int row = 0;
        int col = 0;
        // Ten draws using Next(52) + 1 on both axes; an 8-cell block starting at 52 still ends at
        // 59, inside the map.
        int tryCounter = PhotoCount;
        while (tryCounter-- > 0)
        {
            row = rand.Next(MapHeightByCell - PhotoHeightByCell) + 1;
            col = rand.Next(MapWidthByCell - PhotoWidthByCell) + 1;
            if (CanUseForPhoto(row, col))
            {
                return mCells[row, col];
            }
        }

        // 如果没合适的，就在当前cell四面依次寻找cell，直到找到
        int fangxiang = 0;

        while (true)
        {
            fangxiang++;

            bool isLeftUse = true;
            bool isRightUse = true;
            bool isTopUse = true;
            bool isBottomUse = true;

            // Same ring search as RandBirthCell, with the upper bound for rows and columns lowered
            // to 51 (60 - 8 - 1).
            int leftCol = col - fangxiang;
            if (leftCol < 1)
            {
                isLeftUse = false;
                leftCol = 1;
            }
            int rightCol = col + fangxiang;
            if (rightCol >= MapWidthByCell - PhotoWidthByCell)
            {
                isRightUse = false;
                rightCol = MapWidthByCell - PhotoWidthByCell - 1;
            }
            int downRow = row - fangxiang;
            if (downRow < 1)
            {
                isBottomUse = false;
                downRow = 1;
            }
            int upRow = row + fangxiang;
            if (upRow >= (MapHeightByCell - PhotoHeightByCell))
            {
                isTopUse = false;
                upRow = MapHeightByCell - PhotoHeightByCell - 1;
            }

            if (isLeftUse)
            {
                for (int rowIndex = downRow; rowIndex <= upRow; ++rowIndex)
                {
                    MapCell cell = mCells[rowIndex, leftCol];
                    if (CanUseForPhoto(cell.Row, cell.Col))
                    {
                        return cell;
                    }
                }

            }
            if (isRightUse)
            {
                for (int rowIndex = downRow; rowIndex <= upRow; ++rowIndex)
                {
                    MapCell cell = mCells[rowIndex, rightCol];
                    if (CanUseForPhoto(cell.Row, cell.Col))
                    {
                        return cell;
                    }
                }
            }
            if (isBottomUse)
            {
                for (int colIndex = leftCol + 1; colIndex <= rightCol - 1; ++colIndex)
                {
                    MapCell cell = mCells[downRow, colIndex];
                    if (CanUseForPhoto(cell.Row, cell.Col))
                    {
                        return cell;
                    }
                }
            }
            if (isTopUse)
            {
                for (int colIndex = leftCol + 1; colIndex <= rightCol - 1; ++colIndex)
                {
                    MapCell cell = mCells[upRow, colIndex];
                    if (CanUseForPhoto(cell.Row, cell.Col))
                    {
                        return cell;
                    }
                }
            }
            if (false == (isTopUse || isBottomUse || isLeftUse || isRightUse))
            {
                break;
            }
        }
        return mCells[row, col];
    }

    /// <summary>
    /// Linear probe from a random start: start 7 tries 7, 8, 9, 0, 1 and so on, then marks and
    /// returns the first free index. When all ten are taken it returns 0 and leaves the marks
    /// unchanged.
    /// </summary>
    private int AllocOnePhotoIndex()
    {
        int start = Battle.Ins.Rand.Next(PhotoCount);
        for (int i = 0; i < PhotoCount; ++i)
        {
            int photoIndex = (start + i) % PhotoCount;
            if (false == mPhotoUseMark[photoIndex])
            {
                mPhotoUseMark[photoIndex] = true;
                return photoIndex;
            }
        }
        return 0;
    }

    /// <summary>
    /// Clears one mark so AllocOnePhotoIndex can hand that index out again.
    /// </summary>
    public void ReturnOnePhotoIndex(int index)
    {
        mPhotoUseMark[index] = false;
    }

    public void ResetUsedPhotoIndex()
    {
        for (int i = 0; i < PhotoCount; ++i)
        {
            mPhotoUseMark[i] = false;
        }
    }

    /// <summary>
    /// Both loads request the same bundle. The first callback builds the even indices with
    /// ManTexture and the second the odd ones with WomanTexture, so the tables are complete only
    /// after both have run. Each index gets two CellImages, one under SelfPhotoRoot and one under
    /// PhotoRoot, sharing one PhotoInfo. Dictionary.Add throws on a repeated key, so each callback
    /// can run only once per map.
    /// </summary>
    public void InitPhoto()
    {
        ResMgr.Ins.LoadAssetFromAB<Texture>("texture/zhandi.ab", null, WorldData.Ins.SelfPhotoRoot.gameObject, (o) =>
        {
            ManTexture = o as Texture;
            for (int i = 0; i < PhotoCount; ++i)
            {
                if (i % 2 == 0)
                {
                    var info = new PhotoInfo();
                    CellImage selfPhoto = SetPhotoTexture(ManTexture, i, WorldData.Ins.SelfPhotoRoot);
                    CellImage otherPhoto = SetPhotoTexture(ManTexture, i, WorldData.Ins.PhotoRoot);

                    PhotoIndex2PhotoInfo.Add(i, info);

                    var phoPos = SkinConsts.PhotoPositions[i];
                    // PhotoPositions are shifted down by one on both axes, the same shift
                    // SetPhotoTexture applies, so the image and its cell block line up.
                    phoPos = new IntVector2(phoPos.x - 1, phoPos.y - 1);

                    info.SelfPhotoImage = selfPhoto;
                    info.OtherPhotoImage = otherPhoto;
                    info.PhotoIndex = i;
                    // 通过视频的位置，换算出cell的四个角坐标
                    var rect = new IntRect(phoPos.x, phoPos.x + PhotoWidthByCell - 1, phoPos.y, phoPos.y + PhotoHeightByCell - 1);
                    // 把视频和cell一一对应关系加入PhotoIndex2PhotoCells
                    List<PhotoCell> photoCells = SetPhotoRect(rect, info);
                    PhotoIndex2PhotoCells.Add(i, photoCells);
                }
            }
        });
        ResMgr.Ins.LoadAssetFromAB<Texture>("texture/zhandi.ab", null, WorldData.Ins.SelfPhotoRoot.gameObject, (o) =>
        {
            WomanTexture = o as Texture;
            for (int i = 0; i < PhotoCount; ++i)
            {
                if (i % 2 == 1)
                {
                    var info = new PhotoInfo();
                    CellImage selfPhoto = SetPhotoTexture(WomanTexture, i, WorldData.Ins.SelfPhotoRoot);
                    CellImage otherPhoto = SetPhotoTexture(WomanTexture, i, WorldData.Ins.PhotoRoot);

                    PhotoIndex2PhotoInfo.Add(i, info);

                    var phoPos = SkinConsts.PhotoPositions[i];
                    phoPos = new IntVector2(phoPos.x - 1, phoPos.y - 1);

                    info.SelfPhotoImage = selfPhoto;
                    info.OtherPhotoImage = otherPhoto;
                    info.PhotoIndex = i;
                    // 通过视频的位置，换算出cell的四个角坐标
                    var rect = new IntRect(phoPos.x, phoPos.x + PhotoWidthByCell - 1, phoPos.y, phoPos.y + PhotoHeightByCell - 1);
                    // 把视频和cell一一对应关系加入PhotoIndex2PhotoCells
                    List<PhotoCell> photoCells = SetPhotoRect(rect, info);
                    PhotoIndex2PhotoCells.Add(i, photoCells);

                }
            }
        });
    }

    /// <summary>
    /// Every photo owned by roleId is told its owner died; the loop does not stop at the first
    /// match.
    /// </summary>
    public void ResetPlayerPhotoInfo(long roleId)
    {
        foreach (var item in PhotoIndex2PhotoInfo)
        {
            if (item.Value.OwnerId == roleId)
            {
                item.Value.OwnerPlayerDie();
            }
        }
    }

    /// <summary>
    /// Creates a GameObject named photo_ plus the index under photoRoot, with bottom-left anchors
    /// and pivot, placed at the shifted position times the cell size. Position (5, 3) becomes (4,
    /// 2) and lands at (184, 92) pixels.
    /// </summary>
    public CellImage SetPhotoTexture(Texture texture, int photoIndex, RectTransform photoRoot)
    {
        var photoContainer = new GameObject("photo_" + photoIndex);
        var photoPos = SkinConsts.PhotoPositions[photoIndex];
        photoPos = new IntVector2(photoPos.x - 1, photoPos.y - 1);
        var photoTransform = photoContainer.AddComponent<RectTransform>();
        photoTransform.SetParent(photoRoot, false);
        photoTransform.anchorMin = photoTransform.anchorMax = Vector2.zero;
        photoTransform.pivot = Vector2.zero;
        photoTransform.localScale = Vector3.one;
        photoTransform.anchoredPosition = new Vector2(photoPos.x * CellWidth, photoPos.y * CellHeight);
        CellImage photo = photoContainer.AddComponent<CellImage>();
        photo.TileNum = 8;
        photo.CellTexture = texture;
        return photo;
    }

    /// <summary>
    /// Makes one PhotoCell per cell of the rect, each carrying the rect's bottom-left corner rather
    /// than its own coordinate. Each is added to the map cell at (Bottom + row, Left + col), and
    /// that cell is stamped with the photo index.
    /// </summary>
    public List<PhotoCell> SetPhotoRect(IntRect rect, PhotoInfo photoInfo)
    {
        List<PhotoCell> photoCells = new List<PhotoCell>();
        int width = rect.Width;
        int height = rect.Height;
        for (var rowIndex = 0; rowIndex < height; ++rowIndex)
        {
            for (var colIndex = 0; colIndex < width; ++colIndex)
            {
                PhotoCell photoCell = new PhotoCell(new IntVector2(rect.Bottom, rect.Left), photoInfo);
                var mapCell = GetCell(rect.Bottom + rowIndex, rect.Left + colIndex);
                mapCell.AddCellObject(photoCell);
                mapCell.PhotoIndex = photoInfo.PhotoIndex;
                photoCells.Add(photoCell);
            }
        }
        return photoCells;
    }

    /// <summary>
    /// 寻找没人拥有的视频。。分配格子时没满10位玩家要重开寻找视频
    /// </summary>
    /// <param name="ownerId">Owner identifier.</param>
	public int FindIndexChangePhoto(long ownerId)
    {
        // Scans indices 0..9 in order and takes the first photo with RoleId -1 whose cells all
        // have OwnerId -1, setting both OwnerId and RoleId to ownerId. Returns -1 when none
        // qualifies, and throws KeyNotFoundException if the photo tables are not yet filled.
        for (var i = 0; i < PhotoCount; ++i)
        {
            if (PhotoIndex2PhotoInfo[i].RoleId == -1)
            {
                bool avalible = true;
                List<PhotoCell> photoCells = PhotoIndex2PhotoCells[i];
                foreach (var cell in photoCells)
                {
                    if (cell.Cell.OwnerId != -1)
                    {
                        avalible = false;
                        break;
                    };
                }
                if (avalible)
                {
                    Battle.Ins.Map.PhotoIndex2PhotoInfo[i].OwnerId = ownerId;
                    Battle.Ins.Map.PhotoIndex2PhotoInfo[i].RoleId = ownerId;
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// First clears ownership of all ten photos, then restores the default texture of each with
    /// ChangePhoto(..., -1). Both loops index keys 0..9 directly, so all ten photos must exist.
    /// </summary>
    public void ResetPhoto()
    {
        for (var i = 0; i < PhotoCount; ++i)
        {
            var info = PhotoIndex2PhotoInfo[i];
            info.Reset();
            info.OwnerId = -1;
        }
        for (var i = 0; i < PhotoIndex2PhotoInfo.Keys.Count; ++i)
        {
            // 偶数为男性视频 奇数为女性视频
            if (i % 2 == 0)
            {
                PhotoIndex2PhotoInfo[i].ChangePhoto(ManTexture, -1);
            }
            else
            {
                PhotoIndex2PhotoInfo[i].ChangePhoto(WomanTexture, -1);
            }
        }
    }

    /// <summary>
    /// Fills every minimap entry with the half-transparent black defined above.
    /// </summary>
    public void ResetMiniMapColor32Array()
    {
        for (var i = 0; i < MapCellCount; ++i)
        {
            MiniMapcolor32Array[i] = black;
        }
    }

    /**
     * 分配cell的时候检查周围才能使用为出生cell
     */
    private bool CanUseForBirthCell(int row, int col)
    {
        // Checks the 3x3 block centred on (row, col) and rejects it if any cell is owned. Callers
        // keep row and col in 1..58, since the block reads one cell beyond in each direction.
        var leftCol = col - 1;
        var rightCol = col + 1;
        var downRow = row - 1;
        var upRow = row + 1;
        for (int rowIndex = downRow; rowIndex <= upRow; ++rowIndex)
        {
            for (int colIndex = leftCol; colIndex <= rightCol; ++colIndex)
            {
                var cell = mCells[rowIndex, colIndex];
                if (-1 != cell.OwnerId)
                {
                    return false;
                }
            }
        }
        return true;
    }

    private bool CanUseForPhoto(int row, int col)
    {
        return true;
    }
}
