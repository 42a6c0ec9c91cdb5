/*
 * Keeps idle objects on a stack for reuse: Get pops the most recently recycled one or calls
 * create, then runs onGet, and Recycle runs onRecycle before deciding whether to keep the object.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 对象池：Get优先取回收的对象，没有就新建；Recycle把对象放回池子
/// 池子最多留capacity个空闲对象，多出来的直接丢掉
/// 不是线程安全的，多线程使用时由调用者加锁
/// </summary>
public class ObjectPool<T>
{
    private readonly Stack<T> mFree;
    private readonly int mCapacity;
    private readonly Func<T> mCreate;
    private readonly Action<T> mOnRecycle;
    private readonly Action<T> mOnGet;

    /// <param name="onRecycle">对象放回池子时调用，用来清理对象</param>
    public ObjectPool(int capacity, Func<T> create, Action<T> onRecycle)
        : this(capacity, create, onRecycle, null)
    {
    }

    /// <param name="onRecycle">对象放回池子时调用，用来清理对象</param>
    /// <param name="onGet">对象取出时调用（比如换掉上次用过的成员对象）</param>
    public ObjectPool(int capacity, Func<T> create, Action<T> onRecycle, Action<T> onGet)
    {
        mFree = new Stack<T>(capacity);
        mCapacity = capacity;
        mCreate = create;
        mOnRecycle = onRecycle;
        mOnGet = onGet;
    }

    public T Get()
    {
        // A reused object was cleaned by onRecycle when it came back, while a new one comes
        // straight from create.
        T obj = mFree.Count > 0 ? mFree.Pop() : mCreate();
        if (mOnGet != null)
            mOnGet(obj);
        return obj;
    }

    public void Recycle(T obj)
    {
        if (mOnRecycle != null)
            mOnRecycle(obj);
        // With capacity 2 and two idle objects, a third Recycle still cleans the object but drops
        // it; capacity 0 keeps none.
        if (mFree.Count < mCapacity)
            mFree.Push(obj);
    }
}
