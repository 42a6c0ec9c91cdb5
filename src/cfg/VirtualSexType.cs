/*
 * Integer codes for two sex values, starting at one.
 */
namespace cfg
{
public sealed class VirtualSexType
{
    public const int Man = 1;
    public const int Woman = 2;
}
}
