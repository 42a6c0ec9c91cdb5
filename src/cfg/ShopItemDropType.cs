/*
 * Integer codes for shop drop kinds, with NONE at zero.
 */
namespace cfg
{
public sealed class ShopItemDropType
{
    public const int NONE = 0;
    public const int Gold = 1;
    public const int Diamond = 2;
    public const int Card = 3;
}
}
