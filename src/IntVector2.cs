/*
 * Integer pair with value equality and hashing so it can serve as a dictionary key. Two values are
 * equal only when both coordinates match.
 */
using System;

/// <summary>
/// 整数坐标（格子的行列，或照片的位置）
/// 用作字典的key，所以实现了相等比较
/// </summary>
public struct IntVector2 : IEquatable<IntVector2>
{
    public int x;
    public int y;

    public IntVector2(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public void Set(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public bool Equals(IntVector2 other)
    {
        return x == other.x && y == other.y;
    }

    public override bool Equals(object obj)
    {
        return obj is IntVector2 && Equals((IntVector2)obj);
    }

    public override int GetHashCode()
    {
        // Scaling x before the XOR keeps swapped pairs apart: (1,2) hashes to 399 and (2,1) to
        // 795.
        return x * 397 ^ y;
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ")";
    }
}
