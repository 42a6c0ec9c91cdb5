/// <summary>
/// 机器人的策略类型，数值与配置里的robotType一致
/// </summary>
public enum PlayerType
{
    /// <summary>
    /// 进攻型
    /// </summary>
    Attack = cfg.robotType.Attack,
    /// <summary>
    /// 防守型，追击时遇到危险会回家
    /// </summary>
    Defense = cfg.robotType.Defense,
    /// <summary>
    /// 不追击
    /// </summary>
    NotAttack = cfg.robotType.NotAttack,
}
