// Stand-in for the Unity engine: Object.Instantiate's copy of an object tree with its serialised fields.
#pragma warning disable SYSLIB0050 // Unity's serialiser, too, goes by [Serializable] and [NonSerialized]
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Copies a GameObject tree as Unity's Instantiate does: every component, and in each the fields
    /// Unity serialises (public or [SerializeField], of a serialisable type); a reference to an object or
    /// component inside the copied tree is pointed at its copy, one outside it is kept.</summary>
    static class Cloner
    {
        internal static Object CloneIntoScene(GameObject original, Component wanted)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CloneTree(original, map);
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, pair.Value, c.GetType(), map, 0);
            copy.name = original.name + "(Clone)";
            copy.m_InScene = true;
            SetInScene(copy);
            PlayerLoop.s_Roots.Add(copy);
            if (copy.activeSelf) PlayerLoop.ActivationChanged(copy, true);
            return wanted == null ? copy : map[wanted];
        }

        static void SetInScene(GameObject go)
        {
            go.m_InScene = true;
            foreach (var child in go.transform.m_Children) SetInScene(child.gameObject);
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name, false, src.transform.GetType());
            dst.layer = src.layer;
            dst.SetActiveRaw(src.activeSelf);
            map[src] = dst;
            foreach (var c in src.m_Components)
            {
                if (c is Transform) { map[c] = dst.transform; continue; }
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = dst;
                dst.m_Components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.m_Children)
            {
                var t = CloneTree(child.gameObject, map).transform;
                t.m_Parent = dst.transform;
                dst.transform.m_Children.Add(t);
            }
            return dst;
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (IsSerialized(f))
                        f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);

        static bool IsSerializableType(Type t)
        {
            // Nested containers such as int[][] or List<List<int>> pass this check and get copied,
            // whereas Unity's serialiser skips fields of such types.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Assembly == typeof(Object).Assembly) return t.IsValueType;
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsGenericType && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
                && !(t.Namespace ?? "").StartsWith("System");
        }

        // Unity serialises nested plain classes to a depth of 10.
        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CloneValue(a.GetValue(i), map, depth), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) nl.Add(CloneValue(item, map, depth));
                    return nl;
            }
            var type = v.GetType();
            // A struct comes back as it is, so an Object reference inside it still points into the
            // original tree and a list or class held in it is shared with the original; Unity
            // copies a serialisable struct field by field and points such references at the copy.
            if (type.IsValueType) return v;
            if (depth >= 10) return null;
            var obj = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, obj, type, map, depth + 1);
            return obj;
        }
    }
}
