/*
 * Holds battle event hooks as static delegate fields that any code can subscribe to or raise;
 * every field starts null, so raising one with no subscriber needs a null check or a
 * null-conditional invoke.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Only static members are declared, so the hooks are shared state rather than per-instance.
/// </summary>
public class BattleEvent
{
    #region 成员变量
    //home Cell change
    public static Utils.IntDelegate onChangeHomeCellNum = null;
    //自己爆炸
    public static Utils.LongDelegate onSelfDie = null;
    //爆炸的位置
    public static Utils.Vector2Delegate onDie = null;
    //出生
    public static Utils.VoidDelegate onSelfBirth = null;
    //击杀数量改变
    public static Utils.IntDelegate onKillNumChanged = null;
    //生命改变
    public static PlayerCallBack onLifeNumChanged = null;
    //生命上限改变的时候
    public static PlayerCallBack onLifeMaxChanged = null;
    //离开房间
    public static Utils.VoidDelegate onPlayerLeaveRoom = null;
    //击杀
    public static Utils.Long2Delegate onKill = null;
    //战斗结束
    public static Utils.VoidDelegate onBattleEnd = null;
    //都重建完成
    public static Utils.VoidDelegate onRebuildEnd = null;
    //开始说话
    public static PlayerCallBack onPlayerSpeakBegin = null;
    //结束说话
    public static Utils.VoidDelegate onPlayerSpeakEnd = null;
    //靠近照片
    public static PlayerCallBack onNearPhoto = null;
    //远离照片
    public static PlayerCallBack onFarawayPhoto = null;
    //增加
	public static PlayerCallBack OnAddPlayer = null;
    /// <summary>
    /// Unlike the player hooks, this passes a PhotoInfo to its handlers.
    /// </summary>
    public static PhotoInfoCallBack onIrisOutPhoto = null;
	#endregion

    #region delegates
    /// <summary>
    /// Nested here, so outside code names these types as BattleEvent.PhotoInfoCallBack and
    /// BattleEvent.PlayerCallBack.
    /// </summary>
    public delegate void PhotoInfoCallBack(PhotoInfo p);
    public delegate void PlayerCallBack(Player p);
    #endregion
}
