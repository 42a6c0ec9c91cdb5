/*
 * Attaches a value to a widget (for example a list cell's index) and reads it back typed. The value
 * lives as long as the widget object.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public static class UIContext
{
    private static readonly ConditionalWeakTable<GameObject, object> Contexts = new ConditionalWeakTable<GameObject, object>();

    public static void Attach(GameObject go, object context)
    {
        Contexts.AddOrUpdate(go, context);
    }

    public static T Get<T>(GameObject go)
    {
        object context;
        if (Contexts.TryGetValue(go, out context) && context is T)
            return (T)context;
        return default(T);
    }
}
