// Stand-in for the Unity engine: the base of every engine object, with Unity's "fake null" after Destroy.
namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool m_Destroyed;

        public virtual string name { get => m_Name; set => m_Name = value; }

        static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;

        /// <summary>Destroys at the end of the current frame (a GameObject with its children).</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) PlayerLoop.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj)) PlayerLoop.DestroyNow(obj);
        }

        /// <summary>There is one scene and it is never unloaded, so every object already survives.</summary>
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>A GameObject or Component: copies its whole tree into the scene (see Cloner).
        /// Any other object (material, texture ...): a copy of it.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (IsNull(original)) throw new System.ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return (T)(Object)Cloner.CloneIntoScene(go, null);
            if (original is Component c) return (T)(Object)Cloner.CloneIntoScene(c.gameObject, c);
            var copy = original.CloneAsset();
            copy.name = original.name + "(Clone)";
            return (T)copy;
        }

        internal virtual Object CloneAsset() => (Object)MemberwiseClone();

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";
    }
}
