/*
 * Integer codes for three robot kinds, numbered one to three.
 */
namespace cfg
{
public sealed class robotType
{
    public const int Attack = 1;
    public const int Defense = 2;
    public const int NotAttack = 3;
}
}
