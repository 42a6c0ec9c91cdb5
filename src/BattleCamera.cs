/*
 * Keeps a camera transform and the set of visible map cells in step with a pixel position on the
 * battle map. SetPos clamps the position and moves the transform so that map pixel (1380, 1380)
 * sits at local origin. It then gets the surrounding cell rectangle from CalculateBorders and uses
 * IsInRect to hide cells that left the rectangle and show cells that entered it. The last
 * rectangle is kept in mLeft/mRight/mBottom/mTop, so each move only touches the difference; Reset
 * empties it.
 */
using UnityEngine;

public sealed class BattleCamera
{
    public const int DefaultScreenWidth = 1334;
    public const int DefaultScreenHeight = 750;

    private readonly int mCameraHalfWidthByCell;
    private readonly int mCameraHalfHeightByCell;
    private readonly BattleMap mMap;
    private readonly Transform mCameraTransform;
    private int mLeft = 0;
    /// <summary>
    /// With right below left and top below bottom the rectangle is empty, so the first SetPos hides
    /// nothing and shows every cell in range.
    /// </summary>
    private int mRight = -1;
    private int mBottom = 0;
    private int mTop = -1;
    private Vector2 mPos = new Vector2(1380, 1380);
    public BattleCamera(BattleMap battleMap, Transform cameraTransform)
    {
        mCameraHalfWidthByCell = 15;
        // Screen height scaled to a 1334-wide view. A 1334x750 screen gives 750, then 750*0.5/46 =
        // 8.15 truncates to 8, plus 1 gives 9 cells above and below the centre.
        int round2Height = DefaultScreenWidth * Screen.height / Screen.width;
        mCameraHalfHeightByCell = (int)(round2Height * 0.5f / BattleMap.CellHeight) + 1;
        mMap = battleMap;
        mCameraTransform = cameraTransform;
    }

    public Vector2 GetPos()
    {
        return mPos;
    }

    public void SetPos(Vector2 newPos)
    {
        // While Battle.Ins reports a rebuild the call is dropped entirely, so neither the position
        // nor the shown cells change.
        if (Battle.Ins.IsRebuilding)
        {
            return;
        }
        newPos.x = Mathf.Clamp(newPos.x, 0, BattleMap.MapWidthByPixel);
        newPos.y = Mathf.Clamp(newPos.y, 0, BattleMap.MapHeightByPixel);

        mPos = newPos;

        var cameraTranfromPos = mCameraTransform.localPosition;
        cameraTranfromPos.x = mPos.x - BattleMap.MapHalfWidthByPixel;
        cameraTranfromPos.y = mPos.y - BattleMap.MapHalfHeightByPixel;
        mCameraTransform.localPosition = cameraTranfromPos;

        int newLeft, newRight, newBottom, newTop;
        // 这一步把玩家坐标转换为玩家附近的cell的区域坐标
        // left top right bottom决定了需要显示的cell的区域
        CalculateBorders(newPos, out newLeft, out newRight, out newBottom, out newTop);

        //仍然在同一区域
        if (newLeft == mLeft && newRight == mRight && newBottom == mBottom && newTop == mTop)
        {
            return;
        }
        // 旧区域里不在新区域的cell调用Hide()
        for (int rowIndex = mBottom; rowIndex <= mTop; ++rowIndex)
        {
            for (int colIndex = mLeft; colIndex <= mRight; ++colIndex)
            {
                if (!IsInRect(rowIndex, colIndex, newLeft, newRight, newBottom, newTop))
                {
                    mMap.HideCell(rowIndex, colIndex);
                }
            }
        }
        // 如果区域里有东西不在旧的区域里则Show()
        for (int rowIndex = newBottom; rowIndex <= newTop; ++rowIndex)
        {
            for (int colIndex = newLeft; colIndex <= newRight; ++colIndex)
            {
                if (!IsInRect(rowIndex, colIndex, mLeft, mRight, mBottom, mTop))
                {
                    mMap.ShowCell(rowIndex, colIndex);
                }
            }
        }

        // Stored only after both loops, because the show loop needs the old rectangle to skip
        // cells that were already visible.
        mLeft = newLeft;
        mRight = newRight;
        mBottom = newBottom;
        mTop = newTop;
    }

    /**
     * 计算cell区域索引范围
     */
    private void CalculateBorders(Vector2 pos, out int left, out int right, out int bottom, out int top)
    {
        // Pixel to cell index by integer division. x = 700 gives 15, so with half width 15 the
        // span is 0..30. Near an edge the ends are clipped into 0..59, which narrows the span.
        int rowIndex = (int)pos.x / BattleMap.CellWidth;
        // 计算区域的cell index的上下界限（左右）
        left = rowIndex - mCameraHalfWidthByCell;
        left = MathUtils.Clip(left, 0, BattleMap.MapWidthByCell - 1);
        right = rowIndex + mCameraHalfWidthByCell;
        right = MathUtils.Clip(right, 0, BattleMap.MapWidthByCell - 1);

        int colIndex = (int)pos.y / BattleMap.CellHeight;
        bottom = colIndex - mCameraHalfHeightByCell;
        bottom = MathUtils.Clip(bottom, 0, BattleMap.MapHeightByCell - 1);
        top = colIndex + mCameraHalfHeightByCell;
        top = MathUtils.Clip(top, 0, BattleMap.MapHeightByCell - 1);
    }

    /**
     * 判断index是否在区域里
     */
    private bool IsInRect(int row, int col, int left, int right, int bottom, int top)
    {
        // Bounds are inclusive; an empty rectangle, where right is below left, contains no cell.
        if (row < bottom ||
            row > top ||
            col < left ||
            col > right)
        {
            return false;
        }
        return true;
    }

    public void Reset()
    {
        mLeft = 0;
        mRight = -1;
        mBottom = 0;
        mTop = -1;
    }
}
