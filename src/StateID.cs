/// <summary>
/// 机器人状态机的状态
/// </summary>
public enum StateID
{
    Patrol,
    Attack,
    GoHome,
    ExpandArea,
    Die,
    GoTarget,
}
