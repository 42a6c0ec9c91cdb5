/// <summary>
/// 机器人的等级，等级越高决策周期越短
/// </summary>
public enum AiLevel
{
    Easy,
    Medium,
    Hard,
}
