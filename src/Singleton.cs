/*
 * Lazily creates one shared T on the first read of Ins, even through a private constructor, and
 * reuses it afterwards.
 */
using System;

/// <summary>
/// 普通单例：第一次访问 Ins 时创建（构造函数可以是私有的）
/// </summary>
public class Singleton<T> where T : class
{
    private static T _ins;

    public static T Ins
    {
        get
        {
            if (_ins == null)
                _ins = (T)Activator.CreateInstance(typeof(T), true);
            return _ins;
        }
    }
}
