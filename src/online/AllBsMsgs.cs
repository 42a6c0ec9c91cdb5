/*
 * Keeps one static list holding a single instance of each battle and online message class, filled
 * once by the static constructor. The entries are added in ascending order of their getType codes,
 * from Ping up to SCommands. CClickBattle and the Marshal-only records are not in it.
 */
namespace online
{
using System.Collections.Generic;
using Net;

public sealed class AllBsMsgs
{

    public static List<Message> All = new List<Message>( );
	/// <summary>
	/// The runtime runs this once, before the class is first used, and the field initializer has
	/// already created All, so the Adds never see null. Every entry is a shared instance, so its
	/// fields, including any list or map inside it, persist between uses.
	/// </summary>
	static AllBsMsgs()
	{
        All.Add((Message) new bs.online.msg.Ping());
        All.Add((Message) new bs.online.msg.Pang());
        All.Add((Message) new bs.online.msg.KeepTcpAlive());
        All.Add((Message) new bs.battle.msg.CEnterRoom());
        All.Add((Message) new bs.battle.msg.SEnterRoomError());
        All.Add((Message) new bs.battle.msg.SEnterRoom());
        All.Add((Message) new bs.battle.msg.CUdpHello());
        All.Add((Message) new bs.battle.msg.SUdpHello());
        All.Add((Message) new bs.battle.msg.CUdpBindSession());
        All.Add((Message) new bs.battle.msg.SUdpBindSessionError());
        All.Add((Message) new bs.battle.msg.SUdpBindSession());
        All.Add((Message) new bs.battle.msg.CMove());
        All.Add((Message) new bs.battle.msg.CRequestTickData());
        All.Add((Message) new bs.battle.msg.CPlayerRebirth());
        All.Add((Message) new bs.battle.msg.SBattleInfo());
        All.Add((Message) new bs.battle.msg.SHistoryScripts());
        All.Add((Message) new bs.battle.msg.SHistoryScriptFinish());
        All.Add((Message) new bs.battle.msg.CPlayerSpeakId());
        All.Add((Message) new bs.battle.msg.SPlayerSpeakId());
        All.Add((Message) new bs.battle.msg.SPlayerSpeakIds());
        All.Add((Message) new bs.battle.msg.CBattleEndData());
        All.Add((Message) new bs.battle.msg.CRequestJoinTeam());
        All.Add((Message) new bs.battle.msg.SRequestJoinTeam());
        All.Add((Message) new bs.battle.msg.CConfirmJoinTeam());
        All.Add((Message) new bs.battle.msg.CRefuseJoinTeam());
        All.Add((Message) new bs.battle.msg.SConfirmJoinTeam());
        All.Add((Message) new bs.battle.msg.SJoinTeamError());
        All.Add((Message) new bs.battle.msg.CPlayerOperation());
        All.Add((Message) new bs.battle.msg.CChangePhoto());
        All.Add((Message) new bs.battle.msg.SCommands());
    }

}
}
