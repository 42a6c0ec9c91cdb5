/// <summary>
/// 格子矩形，四条边都包含在内：Left/Right为列，Bottom/Top为行
/// </summary>
public struct IntRect
{
    /// <summary>
    /// Edges are inclusive cell indices, so Left 2 and Right 5 give Width 4.
    /// </summary>
    public int Left;
    public int Right;
    public int Bottom;
    public int Top;

    public IntRect(int left, int right, int bottom, int top)
    {
        Left = left;
        Right = right;
        Bottom = bottom;
        Top = top;
    }

    /// <summary>
    /// 列数
    /// </summary>
    public int Width
    {
        get { return Right - Left + 1; }
    }

    /// <summary>
    /// 行数
    /// </summary>
    public int Height
    {
        get { return Top - Bottom + 1; }
    }

    /// <summary>
    /// Assigns in the same argument order as the constructor: left, right, bottom, top.
    /// </summary>
    public void Set(int left, int right, int bottom, int top)
    {
        Left = left;
        Right = right;
        Bottom = bottom;
        Top = top;
    }

    /// <summary>
    /// 扩大矩形，使它包含第row行第col列的格子
    /// </summary>
    public void EnlargeToInclude(int row, int col)
    {
        // Rows adjust Bottom and Top and columns adjust Left and Right; a rect made with Left
        // equal to Right and Bottom equal to Top grows from that single cell.
        if (col < Left)
            Left = col;
        if (col > Right)
            Right = col;
        if (row < Bottom)
            Bottom = row;
        if (row > Top)
            Top = row;
    }
}
