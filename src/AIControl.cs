/*
 * Drives one bot through a five-state machine (patrol, attack, go home, die and expand area) on
 * the battle's logic tick. Each time accumulated time exceeds the cycle time, the current state
 * first reasons, possibly switching state, and then acts; the states read and steer the robot. The
 * tick subscription lasts until Reset, which also drops the machine and the robot.
 */
using UnityEngine;

/// <summary>
/// 一个客户端控制一个AI的行为
/// </summary>
public class AIControl
{
    private FSMSystem fsm;
    private RobotPlayer robot;
    private float lastUpdateTime = 0;
    private float cycleTime = 0.05f;

    public AIControl(RobotPlayer robot)
    {
        this.robot = robot;
        InitFSM();
        Singleton<Battle>.Ins.OnLogicTick += AiTick;
        this.robot.PlayerType = PlayerType.Attack;
        this.robot.AiLevel = AiLevel.Hard;
    }

    private void AiTick(float time, bool isRebuid)
    {
        if (robot == null)
            return;
        lastUpdateTime += time;
        // With the Hard cycle of 0.1 and ticks of 0.05, a decision happens about every third tick,
        // because the sum must strictly pass the cycle; leftover time is discarded on reset.
        if (lastUpdateTime > cycleTime)
        {
            lastUpdateTime = 0;
            fsm.CurrentState.Reason();
            fsm.CurrentState.Act();
        }
    }

    public void Birth()
    {
        robot.Birth();
        fsm.SetTransition(Transition.Relive);
    }

    /// <summary>
    /// 角色的状态机，里面记录了角色的各种状态及其转换
    /// </summary>

    private void InitFSM()
    {
        // Patrol is the start state. Die leads back only to patrol through Relive, and every other
        // state can reach die.
        PatrolState patrol = new PatrolState(robot);
        patrol.AddTransiton(Transition.Die, StateID.Die);
        patrol.AddTransiton(Transition.Danger, StateID.GoHome);
        patrol.AddTransiton(Transition.FindPlayer, StateID.Attack);
        patrol.AddTransiton(Transition.QuanDiSuccess, StateID.ExpandArea);
        patrol.AddTransiton(Transition.GetHome, StateID.ExpandArea);

        AttackState attack = new AttackState(robot);
        attack.AddTransiton(Transition.AttackFinish, StateID.Patrol);
        attack.AddTransiton(Transition.Die, StateID.Die);
        attack.AddTransiton(Transition.Danger, StateID.GoHome);

        GoHomeState goHome = new GoHomeState(robot);
        goHome.AddTransiton(Transition.GetHome, StateID.ExpandArea);
        goHome.AddTransiton(Transition.Die, StateID.Die);
        goHome.AddTransiton(Transition.FindPlayer, StateID.Attack);

        DieState die = new DieState(robot);
        die.AddTransiton(Transition.Relive, StateID.Patrol);

        ExpandAreaState expand = new ExpandAreaState(robot);
        expand.AddTransiton(Transition.Die, StateID.Die);
        expand.AddTransiton(Transition.FindPlayer, StateID.Attack);
        expand.AddTransiton(Transition.Danger, StateID.GoHome);
        expand.AddTransiton(Transition.OutHome, StateID.Patrol);

        fsm = new FSMSystem();
        fsm.AddState(patrol);
        fsm.AddState(goHome);
        fsm.AddState(die);
        fsm.AddState(attack);
        fsm.AddState(expand);
        fsm.StartFsmSystem(StateID.Patrol);
    }

    public void SwitchDieState()
    {
        // The switch happens only when the machine is not already dying, since the die state has
        // no Die transition.
        if (fsm.CurrentState.ID != StateID.Die)
        {
            fsm.SetTransition(Transition.Die);
        }
    }

    public void Reset()
    {
        Singleton<Battle>.Ins.OnLogicTick -= AiTick;
        fsm = null;
        robot = null;
    }

    //设置机器人策略属性
    //机器人分为进攻型和防守型
    public void SetAiType(PlayerType type)
    {
        robot.PlayerType = type;
    }

    //机器人分为高中低三种
    //等级越高，决策周期越短
    public void SetAiLevel(AiLevel level)
    {
        // Easy decides every 1 second, Medium every 0.5 and Hard every 0.1; any other level keeps
        // the current cycle, which starts at 0.05.
        robot.AiLevel = level;
        if (level == AiLevel.Easy)
        {
            cycleTime = 1;
        }
        else if (level == AiLevel.Medium)
        {
            cycleTime = 0.5f;
        }
        else if (level == AiLevel.Hard)
        {
            cycleTime = 0.1f;
        }
    }
}
