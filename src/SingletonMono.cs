/*
 * Gives one shared component T: the first read of Ins finds a scene object named after T, or
 * creates one, and reuses the T on it or adds one.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour 单例：找到或创建一个以类型命名的 GameObject 挂上组件，切换场景不销毁
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _ins;

    public static T Ins
    {
        get
        {
            if (_ins == null)
            {
                string name = typeof(T).Name;
                GameObject go = GameObject.Find(name);
                if (go == null)
                    go = new GameObject(name);
                _ins = go.GetComponent<T>();
                if (_ins == null)
                    _ins = go.AddComponent<T>();
                // Keeps the host object across scene loads so the cached reference stays usable.
                Object.DontDestroyOnLoad(go);
            }
            return _ins;
        }
    }
}
