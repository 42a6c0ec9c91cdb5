/*
 * Angle and vector helpers for battle. An angle is measured in degrees clockwise from (0,1).
 * GetOrientation gives a value in (-180, 180], and NormalizeAngle folds any angle into [0, 360).
 * IsClockwise compares two angles by taking their normalized difference. rotate applies the same
 * clockwise sense to a vector.
 */
using System;
using UnityEngine;

/// <summary>
/// 战斗用的数学函数
/// 角度单位为度，朝向(0,1)为0度，顺时针增大（90度朝向(1,0)，与MoveToCell的转向一致）
/// </summary>
public static class MathUtils
{
    private const float Deg2Rad = (float)(Math.PI / 180.0);
    private const float Rad2Deg = (float)(180.0 / Math.PI);

    public static int Clip(int value, int min, int max)
    {
        if (value < min)
            return min;
        if (value > max)
            return max;
        return value;
    }

    /// <summary>
    /// 把角度换算到[0, 360)
    /// </summary>
    public static float NormalizeAngle(float angle)
    {
        // % keeps the sign of the input, so -370 becomes -10 and then 350.
        angle %= 360f;
        if (angle < 0f)
            angle += 360f;
        // -0.00001 + 360 在float里等于360
        return angle >= 360f ? 0f : angle;
    }

    /// <summary>
    /// 方向(x, y)的朝向角度，范围(-180, 180]
    /// </summary>
    public static float GetOrientation(float x, float y)
    {
        // Atan2 takes x first so that (1,0) gives 90 and (-1,0) gives -90.
        return (float)Math.Atan2(x, y) * Rad2Deg;
    }

    /// <summary>
    /// 方向(x, y)与(0,1)之间顺时针的夹角，范围[0, 360)
    /// </summary>
    public static float GetAngleBetween(float x, float y)
    {
        return NormalizeAngle(GetOrientation(x, y));
    }

    /// <summary>
    /// 从from转到to，走较近的一边是否为顺时针（角度增大）
    /// </summary>
    public static bool IsClockwise(float from, float to)
    {
        float diff = NormalizeAngle(to - from);
        // From 350 to 10 the difference is 20, so the answer is true. An exact half turn counts as
        // clockwise, and equal angles give false.
        return diff > 0f && diff <= 180f;
    }

    /// <summary>
    /// 把向量顺时针旋转angle度
    /// </summary>
    public static Vector2 rotate(Vector2 v, float angle)
    {
        float rad = angle * Deg2Rad;
        float cos = (float)Math.Cos(rad);
        float sin = (float)Math.Sin(rad);
        // Rotating (0,1) by 90 gives (1,0), which matches the clockwise angle convention.
        return new Vector2(v.x * cos + v.y * sin, v.y * cos - v.x * sin);
    }

    public static float DistanceSqrMagnitude(Vector2 a, Vector2 b)
    {
        float dx = a.x - b.x;
        float dy = a.y - b.y;
        return dx * dx + dy * dy;
    }

    /// <summary>
    /// 两个方向是否同向平行
    /// </summary>
    public static bool IsParallel(Vector2 a, Vector2 b)
    {
        // A cross product near zero means the two directions lie on one line, and a positive dot
        // product means they point the same way. The tolerance is absolute, so longer vectors must
        // be more exactly aligned to pass.
        return Math.Abs(a.x * b.y - a.y * b.x) < 0.001f && a.x * b.x + a.y * b.y > 0f;
    }
}
