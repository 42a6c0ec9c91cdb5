/// <summary>
/// 机器人状态机的转换条件
/// </summary>
public enum Transition
{
    /// <summary>
    /// Values start at zero in declaration order, so inserting or reordering members changes their
    /// numbers.
    /// </summary>
    Die,
    Relive,
    Danger,
    FindPlayer,
    AttackFinish,
    GetHome,
    OutHome,
    QuanDiSuccess,
    ReachTargetPos,
}
