/*
 * Integer codes for resource kinds; Suit is 8, after a gap.
 */
namespace cfg
{
public sealed class ResType
{
    public const int Role = 0;
    public const int TuoWei = 1;
    public const int TuoWeiEffect = 2;
    public const int Watermark = 3;
    public const int Suit = 8;
}
}
