// Stand-in for the DragonBones runtime: the pooled base object that the runtime's data classes derive from.
using System;
using System.Collections.Generic;

namespace DragonBones
{
    public abstract class BaseObject
    {
        static readonly Dictionary<Type, List<BaseObject>> _pool = new Dictionary<Type, List<BaseObject>>();

        /// <summary>Resets the object's fields when it goes back to the pool.</summary>
        protected abstract void _onClear();

        /// <summary>Takes a released object of type T from the pool, or makes a new one.</summary>
        public static T BorrowObject<T>() where T : BaseObject, new()
        {
            List<BaseObject> list;
            if (_pool.TryGetValue(typeof(T), out list) && list.Count > 0)
            {
                T obj = (T)list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
                return obj;
            }
            return new T();
        }

        /// <summary>Clears the object and keeps it for the next BorrowObject of its type.</summary>
        public void ReturnToPool()
        {
            _onClear();
            List<BaseObject> list;
            if (!_pool.TryGetValue(GetType(), out list))
                _pool[GetType()] = list = new List<BaseObject>();
            if (!list.Contains(this))
                list.Add(this);
        }
    }
}
