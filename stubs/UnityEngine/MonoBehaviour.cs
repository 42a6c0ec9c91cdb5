// Stand-in for the Unity engine: MonoBehaviour, the base of scripts (life-cycle state, coroutines, Invoke).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_EnableCalled, m_StartQueued, m_Started;

        /// <summary>Runs the routine at once up to its first yield, then one step per frame as the yields ask.
        /// As in Unity, an object that is not active cannot start one (logged, returns null).</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (m_GameObject == null || !m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            PlayerLoop.s_Coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this) routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in PlayerLoop.s_Coroutines)
                if (co.m_Owner == this && co.m_Root == routine) co.Stop();
        }

        public void StopAllCoroutines() => PlayerLoop.StopCoroutines(this);

        /// <summary>Calls the method of that name (any access, no parameters) after time seconds.</summary>
        public void Invoke(string methodName, float time) => PlayerLoop.s_Invokes.Add(new PlayerLoop.Invocation(this, methodName, Time.time + time));

        public void CancelInvoke() => PlayerLoop.s_Invokes.RemoveAll(i => (object)i.target == this);
        public void CancelInvoke(string methodName) => PlayerLoop.s_Invokes.RemoveAll(i => (object)i.target == this && i.method == methodName);
    }
}
