/*
 * Integer codes for item kinds, with a gap between 2 and 5.
 */
namespace cfg
{
public sealed class ItemType
{
    public const int ROLE = 1;
    public const int SUIT = 2;
    public const int Gold = 5; // 金币
    public const int Diamond = 6; // 钻石
    public const int Card = 7; // 房卡
}
}
