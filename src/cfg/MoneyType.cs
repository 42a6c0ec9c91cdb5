/*
 * Integer codes for currency kinds; NONE is 8, not zero.
 */
namespace cfg
{
public sealed class MoneyType
{
    public const int RMB = 1;
    public const int Diamond = 2;
    public const int Gold = 3;
    public const int NONE = 8;
}
}
