/*
 * Base class for robot states. Each subclass sets stateID, fills its transition table with
 * AddTransiton, and implements Reason and Act, and FSMSystem reads the table through
 * GetOutputState to move between states.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 状态机里的一个状态
/// 每个状态记录自己的转换表：某个转换条件发生时去往哪个状态
/// </summary>
public abstract class FSMState
{
    protected StateID stateID;
    /// <summary>
    /// 所属的状态机，AddState时设置
    /// </summary>
    public FSMSystem fsm;
    protected RobotPlayer robot;
    protected bool OpenLog = false;

    private readonly Dictionary<Transition, StateID> mMap = new Dictionary<Transition, StateID>();

    public StateID ID
    {
        get { return stateID; }
    }

    public void AddTransiton(Transition trans, StateID id)
    {
        if (mMap.ContainsKey(trans))
        {
            Debug.LogError("[fsm]" + stateID + " already has transition " + trans);
            return;
        }
        // Each transition has one target; a second mapping for the same transition is logged and
        // ignored, so the first one stays.
        mMap.Add(trans, id);
    }

    /// <summary>
    /// 转换条件对应的下一个状态，没有这个转换时返回false
    /// </summary>
    public bool GetOutputState(Transition trans, out StateID id)
    {
        return mMap.TryGetValue(trans, out id);
    }

    public virtual void DoBeforeEntering()
    {
    }

    public virtual void DoBeforeLeaving()
    {
    }

    /// <summary>
    /// 判断是否需要转换状态
    /// </summary>
    public abstract void Reason();

    /// <summary>
    /// 当前状态下的行为
    /// </summary>
    public abstract void Act();
}
