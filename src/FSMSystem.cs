/*
 * Holds states by ID and tracks the current one. StartFsmSystem must run before SetTransition,
 * because SetTransition reads CurrentState.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 有限状态机
/// SetTransition按当前状态的转换表换到下一个状态，先调用旧状态的DoBeforeLeaving，再调用新状态的DoBeforeEntering
/// </summary>
public class FSMSystem
{
    private readonly Dictionary<StateID, FSMState> mStates = new Dictionary<StateID, FSMState>();

    public FSMState CurrentState { get; private set; }

    public void AddState(FSMState state)
    {
        if (mStates.ContainsKey(state.ID))
        {
            Debug.LogError("[fsm]state " + state.ID + " already added");
            return;
        }
        // Links the state back to this machine, so code inside the state can reach it through fsm.
        state.fsm = this;
        mStates.Add(state.ID, state);
    }

    /// <summary>
    /// 从指定状态开始运行
    /// </summary>
    public void StartFsmSystem(StateID id)
    {
        FSMState state;
        if (!mStates.TryGetValue(id, out state))
        {
            Debug.LogError("[fsm]start state " + id + " not added");
            return;
        }
        CurrentState = state;
        CurrentState.DoBeforeEntering();
    }

    public void SetTransition(Transition trans)
    {
        StateID id;
        // An unknown transition or an unregistered target leaves the current state unchanged and
        // calls no hooks.
        if (!CurrentState.GetOutputState(trans, out id))
        {
            Debug.LogError("[fsm]" + CurrentState.ID + " has no transition " + trans);
            return;
        }

        FSMState next;
        if (!mStates.TryGetValue(id, out next))
        {
            Debug.LogError("[fsm]state " + id + " not added");
            return;
        }

        // DoBeforeLeaving runs before CurrentState changes, so the old state is still current when
        // it runs.
        CurrentState.DoBeforeLeaving();
        CurrentState = next;
        CurrentState.DoBeforeEntering();
    }
}
