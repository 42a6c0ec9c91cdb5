// Stand-in for the Unity engine: coroutines and the things they can yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>A yield that holds the coroutine while keepWaiting is true (WWW is one).</summary>
    public class CustomYieldInstruction : IEnumerator
    {
        public virtual bool keepWaiting => false;
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool m_Done = true;
        public bool isDone => m_Done;
        public float progress => m_Done ? 1 : 0;
    }

    /// <summary>A running routine: a stack of nested IEnumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait;
        float m_WaitUntil;
        internal bool m_Done;
        internal int m_StepFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Root = routine;
            m_Stack.Push(routine);
        }

        internal void Stop() { m_Done = true; m_Stack.Clear(); }

        internal bool Ready
        {
            get
            {
                switch (m_Wait)
                {
                    case WaitForSeconds _: return Time.time >= m_WaitUntil;
                    case Coroutine c: return c.m_Done;
                    case AsyncOperation op: return op.isDone;
                    default: return true;
                }
            }
        }

        /// <summary>Runs the routine until it yields something to wait for or ends. A nested IEnumerator
        /// (a CustomYieldInstruction too) runs at once in its place; when it ends its parent goes on.</summary>
        internal void Step()
        {
            m_StepFrame = PlayerLoop.frameCount;
            m_Wait = null;
            while (!m_Done)
            {
                if (m_Stack.Count == 0) { m_Done = true; return; }
                var top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (m_Done) return; // stopped from inside the step (its object deactivated)
                if (!more) { m_Stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { m_Stack.Push(nested); continue; }
                m_Wait = y;
                if (y is WaitForSeconds w) m_WaitUntil = Time.time + w.m_Seconds;
                return;
            }
        }
    }
}
