using UnityEngine;

public class SdkMgr : Singleton<SdkMgr>
{
    public void Init()
    {
#if UNITY_ANDROID
        Singleton<AndroidInterface>.Ins.Init();
#endif
    }

    #region ApiCaller
    public void Login()
    {
#if UNITY_ANDROID
        Singleton<AndroidInterface>.Ins.Login();
#endif

    }

    /// <summary>
    /// 登出
    /// </summary>
    public void Logout()
    {
#if UNITY_ANDROID
        Singleton<AndroidInterface>.Ins.Logout();
#endif
    }

    /// <summary>
    /// 退出
    /// </summary>
    public void Exit()
    {
#if UNITY_ANDROID
        Singleton<AndroidInterface>.Ins.Exit();
#endif
    }

    public void OnLoginRole(string serverId, string serverName, string userId,
        string roleName, string roleId, string balance, int vipLevel, int level, string registerTime, bool isCreateRole)
    {
#if UNITY_ANDROID
        Singleton<AndroidInterface>.Ins.OnLoginRole(serverId, serverName, userId, roleName, roleId, balance, vipLevel, level, registerTime, isCreateRole);
#endif
    }

    //\param [amount] 以分为单位
    public void Pay(string serverId, string serverName, string roleName,
        string roleId, string goodsId, string goodsName, string cpOrderID,
        int count, double amount, string extra = "")
    {
#if UNITY_ANDROID
        Singleton<AndroidInterface>.Ins.Pay(serverId, serverName, roleName, roleId, goodsId, goodsName, cpOrderID, count, amount, extra);
#endif
    }

    public void OnLevelChange(int level)
    {
#if UNITY_ANDROID
        Singleton<AndroidInterface>.Ins.OnLevelChange(level);
#endif
    }

    public void OnVipLevelChange(int vipLevel)
    {
#if UNITY_ANDROID
        Singleton<AndroidInterface>.Ins.OnVipLevelChange(vipLevel);
#endif
    }

    public void OnStartBattle(int fightType, string fightMode)
    {
#if UNITY_ANDROID
        Singleton<AndroidInterface>.Ins.OnStartBattle(fightType, fightMode);
#endif
    }

    public void SetGameServerId(int serverId)
    {
#if UNITY_ANDROID
        Singleton<AndroidInterface>.Ins.SetGameServerId(serverId);
#endif
    }

    public void OnGetGold(long amount, int reason, string subReason, long goldDetailFree,
        long goldDetailDonate, long goldDetailCharge, long goldCurrentFree, long goldCurrentDonate, long goldCurrentCharge)
    {
#if UNITY_ANDROID
        Singleton<AndroidInterface>.Ins.OnGetGold(amount, reason, subReason, goldDetailFree, goldDetailDonate, goldDetailCharge, goldCurrentFree, goldCurrentDonate, goldCurrentCharge);
#endif
    }

    public void OnStartNewbeeTask()
    {
#if UNITY_ANDROID
        Singleton<AndroidInterface>.Ins.OnStartNewbeeTask();
#endif
    }

    public void OnFinishNewbeeTask()
    {
#if UNITY_ANDROID
        Singleton<AndroidInterface>.Ins.OnFinishNewbeeTask();
#endif
    }

    public void OpenBBS()
    {
#if UNITY_ANDROID
        Singleton<AndroidInterface>.Ins.OpenBBS();
#endif
    }

    public void InviteFriend()
    {
#if UNITY_ANDROID
        Singleton<AndroidInterface>.Ins.InviteFriend();
#endif
    }

    public void OnClickButton(GameObject go)
    {
        if (go != null)
        {
#if UNITY_ANDROID
            Singleton<AndroidInterface>.Ins.OnClickButton(go.name);
#endif
        }
    }
    public void OnStartBattle(int battleType)
    {
#if UNITY_ANDROID
        Singleton<AndroidInterface>.Ins.OnStartBattle(battleType);
#endif
    }

    public void OnEndBattle(int battleType, int rank, int kill, int score, int time)
    {
#if UNITY_ANDROID
        Singleton<AndroidInterface>.Ins.OnEndBattle(battleType, rank, kill, score, time);
#endif
    }

    //上报拓展事件
    public void ReportCustomEvent(string eventType, string subEventType, string eventState, string key, string value)
    {
#if UNITY_ANDROID
        Singleton<AndroidInterface>.Ins.ReportCustomEvent(eventType, subEventType, eventState, key, value);
#endif
    }
    #endregion ApiCaller
}
