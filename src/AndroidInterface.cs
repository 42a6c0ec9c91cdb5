/*
 * Forwards game events and account actions to Java methods on the current Android activity. Init
 * looks up the activity once, through the currentActivity static field of the UnityPlayer class,
 * and stores it in mAndroidJavaObject. Every public method then passes a Java method name and its
 * arguments to call, which invokes that name on the stored object. Init must run before any other
 * method, because the helpers use the stored object without a null check.
 */
using System;
using UnityEngine;

public class AndroidInterface : Singleton<AndroidInterface>
{
    /// <summary>
    /// Handle to the current activity. It is null until Init runs, and it stays null if the lookup
    /// returns nothing.
    /// </summary>
    AndroidJavaObject mAndroidJavaObject;

    public void Init()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        mAndroidJavaObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Both outcomes are logged at error level, so success and failure each show up in the
        // error log.
        if (mAndroidJavaObject == null)
        {
            Debug.LogError("mAndroidJavaObject is null !!!!!!");
        }
        else
        {
            Debug.LogError("Find mAndroidJavaObject");
        }
    }


    /// <summary>
    /// Calls a void Java method. The name must match the Java method exactly, and the argument
    /// count and types pick among overloads on the Java side.
    /// </summary>
    void call(string methodName, params System.Object[] args)
    {
        mAndroidJavaObject.Call(methodName, args);
    }

    /// <summary>
    /// The typed variants read the Java return value as the given type through
    /// AndroidJavaObject.Call&lt;T&gt;.
    /// </summary>
    int callReturnInt(string methodName, params System.Object[] args)
    {
        return mAndroidJavaObject.Call<int>(methodName, args);
    }

    bool callReturnBool(string methodName, params System.Object[] args)
    {
        return mAndroidJavaObject.Call<bool>(methodName, args);
    }

    string callReturnString(string methodName, params System.Object[] args)
    {
        return mAndroidJavaObject.Call<string>(methodName, args);
    }

    public void Login()
    {
        call("Login");
    }

    public void Logout()
    {
        call("Logout");
    }

    public void Exit()
    {
        call("Exit");
    }

    public void OnLoginRole(string serverId, string serverName, string userId,
        string roleName, string roleId, string balance, int vipLevel, int level, string registerTime, bool isCreateRole)
    {
        call("OnLoginRole", serverId, serverName, userId, roleName, roleId, balance, vipLevel, level, registerTime, isCreateRole);
    }

    public void Pay(string serverId, string serverName, string roleName,
        string roleId, string goodsId, string goodsName, string cpOrderID,
        int count, double amount, string extra = "")
    {
        call("Pay", serverId, serverName, roleName, roleId, goodsId, goodsName, cpOrderID, count, amount, extra);
    }

    public void OnLevelChange(int level)
    {
        call("OnLevelChange", level);
    }

    public void OnVipLevelChange(int vipLevel)
    {
        call("OnVipLevelChange", vipLevel);
    }

    public void OnStartBattle(int fightType, string fightMode)
    {
        call("OnStartBattle", fightType, fightMode);
    }

    public void SetGameServerId(int serverId)
    {
        call("SetGameServerId", serverId);
    }

    public void OnGetGold(long amount, int reason, string subReason, long goldDetailFree,
        long goldDetailDonate, long goldDetailCharge, long goldCurrentFree, long goldCurrentDonate, long goldCurrentCharge)
    {
        call("OnGetGold", amount, reason, subReason, goldDetailFree, goldDetailDonate, goldDetailCharge, goldCurrentFree, goldCurrentDonate, goldCurrentCharge);
    }

    public void OnStartNewbeeTask()
    {
        call("OnStartNewbeeTask");
    }

    public void OnFinishNewbeeTask()
    {
        call("OnFinishNewbeeTask");
    }

    public void OpenBBS()
    {
        call("OpenBBS");
    }

    public void InviteFriend()
    {
        call("InviteFriend");
    }

    public void OnClickButton(string buttonName)
    {
        call("OnClickButton", buttonName);
    }

    /// <summary>
    /// Uses the same Java name, OnStartBattle, as the two-argument overload above. The single int
    /// argument selects the matching Java method.
    /// </summary>
    public void OnStartBattle(int battleType)
    {
        call("OnStartBattle", battleType);
    }

    /// <summary>
    /// 结束战斗
    /// </summary>
    /// <param name="battleType"></param>
    /// <param name="rank"></param>
    /// <param name="kill"></param>
    /// <param name="score"></param>
    /// <param name="time"></param>
    public void OnEndBattle(int battleType, int rank, int kill, int score, int time)
    {
        call("OnEndBattle", battleType, rank, kill, score, time);
    }

    //重启
    public void RestartApplication()
    {
        // Unlike the other names, this Java method name starts in lower case, and the string must
        // match the Java side exactly.
        call("restartApplication");
    }

    //上报拓展事件接口
    public void ReportCustomEvent(string customEventType, string customEventSubType, string customEventState, string key, string value)
    {
        call("ReportCustomEvent", customEventType, customEventSubType, customEventState, key, value);
    }
}
