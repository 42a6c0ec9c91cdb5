// Stand-in for the Unity engine: Component (a part of a GameObject) and Behaviour (one that can be enabled).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        public override string name { get => m_GameObject?.name; set { if (m_GameObject != null) m_GameObject.name = value; } }

        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && m_GameObject != null && m_GameObject.IsLive)
                {
                    if (value) PlayerLoop.Activate(mb);
                    else PlayerLoop.Deactivate(mb);
                }
            }
        }

        /// <summary>Enabled, on an object that is active and in the scene.</summary>
        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.IsLive;
    }
}
