/*
 * Gathers static helpers used across the game: callback delegate types, cfg.Strings text lookups,
 * persistent and streaming-assets paths, coroutines run on one hidden runner object, null-checked
 * event calls, time, date and distance formatting, a shared random source, and native plugin calls
 * for the album, contacts and SMS. The runner is created lazily through SingletonMono on the first
 * coroutine call; Init forces that early and reseeds the random source.
 */
using System;
using System.Collections;
using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// 公用工具：委托类型、文字表、路径、协程、事件、时间和数字格式、随机数、设备调用
/// </summary>
public class Utils
{
    public delegate void VoidDelegate();
    public delegate void IntDelegate(int value);
    public delegate void LongDelegate(long value);
    public delegate void Long2Delegate(long a, long b);
    public delegate void StringDelegate(string value);
    public delegate void BoolDelegate(bool value);
    public delegate void Vector2Delegate(Vector2 value);
    public delegate void ObjectDelegate(object obj);
    public delegate void UnityObjectDelegate(UnityEngine.Object obj);
    public delegate void DataDelegate<T>(T data);
    //名字叫 Int2，调用处传的是两个字符串（已下载MB，总MB）
    public delegate void Int2Delegate(string a, string b);

    //文字表 cfg.Strings 中时间用的文字
    const int StrDayHour = 1301;      //{0}天{1}小时
    const int StrHourMinute = 1302;   //{0}小时{1}分钟
    const int StrMinute = 1303;       //{0}分钟
    const int StrAgo = 1304;          //{0}前
    const int StrOnline = 1305;       //在线

    /// <summary>
    /// Shared by Random; it is public and reassignable, and Init replaces it with a freshly seeded
    /// instance.
    /// </summary>
    public static System.Random mRandom = new System.Random();

    //挂协程用的隐藏物体
    class CoroutineRunner : MonoBehaviour
    {
    }

    public static void Init()
    {
        mRandom = new System.Random();
        // Reading Ins creates the hidden runner object now, kept across scene loads, instead of at
        // the first coroutine.
        var runner = SingletonMono<CoroutineRunner>.Ins;
    }

    /// <summary>
    /// [min, max) 的随机整数
    /// </summary>
    public static int Random(int min, int max)
    {
        // The upper bound is excluded: Random(0, 3) returns 0, 1 or 2, min equal to max returns
        // min, and min above max throws.
        return mRandom.Next(min, max);
    }

    #region 文字表
    public static string GetString(int id)
    {
        // A table whose GetAll is null is treated like a missing id: a warning and an empty
        // string.
        cfg.Strings s = cfg.Strings.GetAll() == null ? null : cfg.Strings.Get(id);
        if (s == null)
        {
            Debug.LogWarning("Strings id not found: " + id);
            return string.Empty;
        }
        return s.content;
    }

    public static string GetString(int id, params object[] args)
    {
        // A missing id formats the empty string, so the result is empty whatever args hold.
        return string.Format(GetString(id), args);
    }
    #endregion

    #region 路径
    public static string GetPersistentPath(string relativePath)
    {
        return Application.persistentDataPath + "/" + relativePath;
    }

    public static string GetPersistentPathForWWW(string relativePath)
    {
        return "file://" + GetPersistentPath(relativePath);
    }

    public static string GetStreamingAssetPath(string relativePath)
    {
        return Application.streamingAssetsPath + "/" + relativePath;
    }

    public static string GetStreamingAssetPathForWWW(string relativePath)
    {
        return "file://" + GetStreamingAssetPath(relativePath);
    }
    #endregion

    #region 协程
    public static Coroutine StartConroutine(IEnumerator routine)
    {
        // Every coroutine runs on the one runner, so it keeps running across scene loads.
        return SingletonMono<CoroutineRunner>.Ins.StartCoroutine(routine);
    }

    public static void StopConroutine(Coroutine routine)
    {
        // A null handle is ignored, so callers may pass a coroutine that was never started.
        if (routine != null)
            SingletonMono<CoroutineRunner>.Ins.StopCoroutine(routine);
    }
    #endregion

    #region 事件
    public static void TriggerEvent(VoidDelegate handler)
    {
        // Each TriggerEvent overload calls the handler only when one is attached, so callers skip
        // their own null check.
        if (handler != null)
            handler();
    }

    public static void TriggerEvent(IntDelegate handler, int value)
    {
        if (handler != null)
            handler(value);
    }

    public static void TriggerEvent(LongDelegate handler, long value)
    {
        if (handler != null)
            handler(value);
    }

    public static void TriggerEvent(Long2Delegate handler, long a, long b)
    {
        if (handler != null)
            handler(a, b);
    }

    public static void TriggerEvent(Vector2Delegate handler, Vector2 value)
    {
        if (handler != null)
            handler(value);
    }
    #endregion

    #region 时间和数字
    /// <summary>
    /// 秒数 -> 时:分:秒
    /// </summary>
    public static string GetTimeString(int seconds)
    {
        // Negative input clamps to 00:00:00.
        seconds = Math.Max(seconds, 0);
        // Hours are not capped at 24: 90061 seconds gives 25:01:01.
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
    }

    /// <summary>
    /// 秒数 -> 分:秒
    /// </summary>
    public static string GetNoHourTimeString(int seconds)
    {
        seconds = Math.Max(seconds, 0);
        // Minutes run past 59: 3725 seconds gives 62:05.
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// 剩余时间（秒）-> X天X小时 / X小时X分钟 / X分钟
    /// </summary>
    public static string GetSurplusTimeString(int seconds)
    {
        // Rounds up to whole minutes with a minimum of one: 61 seconds gives 2 minutes, and 0 or a
        // negative value gives 1.
        int minutes = Math.Max((seconds + 59) / 60, 1);
        if (minutes >= 24 * 60)
            return GetString(StrDayHour, minutes / (24 * 60), minutes % (24 * 60) / 60);
        if (minutes >= 60)
            return GetString(StrHourMinute, minutes / 60, minutes % 60);
        return GetString(StrMinute, minutes);
    }

    /// <summary>
    /// 离线时间（1970 年起的秒数，0 为在线）-> 在线 / X小时X分钟前
    /// </summary>
    public static string GetOffTimeString(int offlineTime)
    {
        if (offlineTime <= 0)
            return GetString(StrOnline);
        // Seconds since going offline; a future timestamp clamps to 0 and reads as one minute ago.
        long elapsed = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - offlineTime;
        return GetString(StrAgo, GetSurplusTimeString((int)Math.Max(elapsed, 0)));
    }

    /// <summary>
    /// 1970 年起的秒数 -> 年-月-日
    /// </summary>
    public static string ConvertJavaTimeDay(int javaTime)
    {
        // Uses the device's local time zone, so the same timestamp can show a different day on
        // another device.
        return JavaTimeToLocal(javaTime).ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// 聊天时间（1970 年起的秒数）：今天只显示 时:分，今年显示 月-日 时:分
    /// </summary>
    public static string ConvertChatJavaTime(int javaTime)
    {
        DateTime time = JavaTimeToLocal(javaTime);
        DateTime now = DateTime.Now;
        // Compares local dates, so a message from just before midnight shows month and day once
        // midnight passes.
        if (time.Date == now.Date)
            return time.ToString("HH:mm");
        if (time.Year == now.Year)
            return time.ToString("MM-dd HH:mm");
        return time.ToString("yyyy-MM-dd HH:mm");
    }

    static DateTime JavaTimeToLocal(int javaTime)
    {
        return DateTimeOffset.FromUnixTimeSeconds(javaTime).LocalDateTime;
    }

    /// <summary>
    /// 距离（公里）-> 不到 1 公里显示米
    /// </summary>
    public static string FormatDistance(float distance)
    {
        if (distance < 1)
            return (int)(distance * 1000) + "m";
        return distance.ToString("0.0") + "km";
    }
    #endregion

    #region 设备
    public static void PickImageFromAlbum(Action<ePickImageFinishReason, Texture2D> onCompletion)
    {
        // Forwards the plugin's finish reason and texture to onCompletion unchanged.
        NPBinding.MediaLibrary.PickImage(eImageSource.ALBUM, 1f, (reason, image) => onCompletion(reason, image));
    }

    public static void ReadContacts(Action<eABAuthorizationStatus, AddressBookContact[]> onCompletion)
    {
        NPBinding.AddressBook.ReadContacts((status, contacts) => onCompletion(status, contacts));
    }

    /// <summary>
    /// 给通讯录好友发邀请短信（分享文字 + 下载地址）
    /// </summary>
    public static void SendTextMessage(string phoneNumber, Action<eShareResult> onCompletion)
    {
        MessageShareComposer composer = new MessageShareComposer();
        // When id 181 is missing, the body is a single space followed by the path.
        composer.Body = GetString(181) + " " + GameConst.GameLoadPath;
        composer.ToRecipients = new string[] { phoneNumber };
        NPBinding.Sharing.ShowView(composer, result => onCompletion(result));
    }
    #endregion
}
