/*
 * Integer codes for shop tabs, numbered one through eight with no gaps.
 */
namespace cfg
{
public sealed class ShopTabType
{
    public const int ROLE = 1;
    public const int TuoWei = 2;
    public const int effect = 3;
    public const int WaterMark = 4;
    public const int Suit = 5;
    public const int Gold = 6;
    public const int Diamond = 7;
    public const int Card = 8;
}
}
