public class KillInfos
{
    /// <summary>
    /// 击杀玩家ID
    /// </summary>
    public long killPlayerId;
    /// <summary>
    /// 被杀死玩家ID
    /// </summary>
    public long diePlayerId;
    /// <summary>
    /// 击杀次数
    /// </summary>
	public int killNum;
    /// <summary>
    /// 是否单挑击杀
    /// </summary>
	public bool isOneByOneKill;
    /// <summary>
    /// 单挑击杀次数
    /// </summary>
    public int oneByOneKillNum;
}
