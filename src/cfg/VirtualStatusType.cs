/*
 * Integer codes for three status values, numbered one to three.
 */
namespace cfg
{
public sealed class VirtualStatusType
{
    public const int Online = 1;
    public const int Offline = 2;
    public const int OnDie = 3;
}
}
