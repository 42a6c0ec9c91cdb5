/*
 * Typed static properties over Unity PlayerPrefs: each getter reads its key with a default, and
 * each setter goes through SetString, SetBool or SetInt, which call Save right after the write.
 * Booleans are stored as the ints 1 or 0 and enum settings as their int values, so reordering an
 * enum's members changes what already stored values mean.
 */
using UnityEngine;

/// <summary>
/// 本地保存的设置和账号信息（PlayerPrefs），每次赋值立即保存
/// </summary>
public static class PlayerPrefsData
{
    public enum OpenCondition { Voice_open_all, Voice_open_only_wifi, Voice_close, Photo_open_all, Photo_open_only_wifi, Photo_close }
    public enum RecvChatMessageCondition { RecvChatMsg_all, RecvChatMsg_only_eachother }
    public enum NearbyRoleFilterAffection { affection_unlimited, affection_single, affection_find_friends, affection_secret }
    public enum NearbyRoleFilterAge { age_unlimited, age_less_20, age_20_30, age_30_40 }
    public enum NearbyRoleFilterSex { sex_unlimited, sex_female, sex_male }
    public enum NearbyRoleFilterOnTime { ontime_unlimited, ontime_30, ontime_1_hour, ontime_2_days }

    //账号
    public static string Account { get { return GetString("Account"); } set { SetString("Account", value); } }
    public static string Name { get { return GetString("Name"); } set { SetString("Name", value); } }
    public static string SessionKey { get { return GetString("SessionKey"); } set { SetString("SessionKey", value); } }
    //打机器人最高地块  格式: 角色ID;值
    public static string RobotBattleLand { get { return GetString("RobotBattleLand"); } set { SetString("RobotBattleLand", value); } }

    //新玩家第一次进入时打开玩法说明和新手引导
    public static bool NeedOpenGamePlayDes { get { return GetBool("NeedOpenGamePlayDes", true); } set { SetBool("NeedOpenGamePlayDes", value); } }
    public static bool NeedOpenNewPlayerBoot { get { return GetBool("NeedOpenNewPlayerBoot", true); } set { SetBool("NeedOpenNewPlayerBoot", value); } }

    //音乐、音效
    public static bool bMusic { get { return GetBool("bMusic", true); } set { SetBool("bMusic", value); } }
    public static bool bSoundEffect { get { return GetBool("bSoundEffect", true); } set { SetBool("bSoundEffect", value); } }
    //宝箱解锁完成时发通知
    public static bool bSendMsgWhenBoxOpen { get { return GetBool("bSendMsgWhenBoxOpen", true); } set { SetBool("bSendMsgWhenBoxOpen", value); } }

    //语音、照片
    public static OpenCondition VoiceOpencondition
    {
        // With no stored value the voice setting reads as Voice_open_all; a stored int is cast
        // back as it is, so an int outside the enum comes back as an unnamed OpenCondition value.
        get { return (OpenCondition)PlayerPrefs.GetInt("VoiceOpencondition", (int)OpenCondition.Voice_open_all); }
        set { SetInt("VoiceOpencondition", (int)value); }
    }
    public static OpenCondition PhotoOpencondition
    {
        // Voice and photo share one enum, so the photo default Photo_open_all is stored as 3.
        get { return (OpenCondition)PlayerPrefs.GetInt("PhotoOpencondition", (int)OpenCondition.Photo_open_all); }
        set { SetInt("PhotoOpencondition", (int)value); }
    }
    //聊天接收
    public static RecvChatMessageCondition recvChatMsgCondition
    {
        // No default is passed, so an unset key reads as 0, the first member RecvChatMsg_all; the
        // nearby filters below likewise start at their unlimited members.
        get { return (RecvChatMessageCondition)PlayerPrefs.GetInt("recvChatMsgCondition"); }
        set { SetInt("recvChatMsgCondition", (int)value); }
    }

    //附近的人筛选
    public static NearbyRoleFilterAffection nNearbyFilterAffection
    {
        get { return (NearbyRoleFilterAffection)PlayerPrefs.GetInt("nNearbyFilterAffection"); }
        set { SetInt("nNearbyFilterAffection", (int)value); }
    }
    public static NearbyRoleFilterAge nNearbyFilterAge
    {
        get { return (NearbyRoleFilterAge)PlayerPrefs.GetInt("nNearbyFilterAge"); }
        set { SetInt("nNearbyFilterAge", (int)value); }
    }
    public static NearbyRoleFilterSex nNearbyFilterSex
    {
        get { return (NearbyRoleFilterSex)PlayerPrefs.GetInt("nNearbyFilterSex"); }
        set { SetInt("nNearbyFilterSex", (int)value); }
    }
    public static NearbyRoleFilterOnTime nNearbyFilterOntime
    {
        get { return (NearbyRoleFilterOnTime)PlayerPrefs.GetInt("nNearbyFilterOntime"); }
        set { SetInt("nNearbyFilterOntime", (int)value); }
    }

    /// <summary>
    /// Public so values written straight through PlayerPrefs can be flushed; the setters here
    /// already call it themselves.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.Save();
    }

    static string GetString(string key)
    {
        // An unset key reads as an empty string, as for Account before the first login is stored.
        return PlayerPrefs.GetString(key, string.Empty);
    }

    static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        Save();
    }

    static bool GetBool(string key, bool defaultValue)
    {
        // Any stored nonzero int reads as true; the default goes in as 1 or 0, so an unset bMusic
        // gives 1 and therefore true.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    static void SetBool(string key, bool value)
    {
        SetInt(key, value ? 1 : 0);
    }

    static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        // Saving on every write puts each setting on disk as soon as it is set, and setters called
        // in a loop each pay a full save.
        Save();
    }
}
