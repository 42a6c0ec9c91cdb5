/*
 * Schedules a local reminder when the app goes to the background while a treasure box is still
 * unlocking. It cancels every reminder it scheduled when the app returns or this component wakes.
 * Ids come from a counter and are kept in a list so they can be cancelled later.
 */
using UnityEngine;

public class NoticeNotification : MonoBehaviour
{
    #region Private fields

    /// <summary>
    /// 通知Id。
    /// </summary>
    private static int nMessageId = 1;

    /// <summary>
    /// Ids scheduled since the last clean-up; each one is passed to CancelNotification.
    /// </summary>
    static System.Collections.Generic.List<int> noticeidlist = new System.Collections.Generic.List<int>();
    #endregion

    #region Static C interface

    /// <summary>
    /// 发送本地消息。
    /// </summary>
    /// <param name="nDelay">通知延时。</param>
    /// <param name="title">消息标题。</param>
    /// <param name="message">消息内容。</param>
    public static void NotificationMessage(int nDelay, string title, string message)
    {
        LocalNotification.SendNotification(nMessageId, nDelay, title, message, new Color32(0xff, 0x44, 0x44, 255),
            true, true, true, "", LocalNotification.NotificationExecuteMode.Inexact);

        noticeidlist.Add(nMessageId);
        PlayerPrefs.SetInt("NoticeNotificationLastId", nMessageId);
        PlayerPrefs.Save();
        // Each notification gets a new id from the counter.
        nMessageId += 1;
    }

    #endregion

    #region MonoBehaviour methods
    void Awake()
    {
        CleanNotification();
    }

    void OnApplicationPause(bool paused)  
    {  
        if(paused)  
        {  
            if(PlayerPrefsData.bSendMsgWhenBoxOpen)
            {
                // The remaining unlock time becomes the delay, used only if the player opted in
                // and the time is above zero.
                int time = Singleton<BoxMgr>.Ins.BoxUnClockRemainTime();
                if (time > 0)
                {
                    Debug.Log("OnApplicationPause notice:" + time);
                    NotificationMessage(time, Utils.GetString(166), Utils.GetString(167));
                }
            }
        }
        else
        {
            CleanNotification();
        }  
    }

    private void CleanNotification()
    {
        if (PlayerPrefs.HasKey("NoticeNotificationLastId"))
        {
            LocalNotification.CancelNotification(PlayerPrefs.GetInt("NoticeNotificationLastId"));
            PlayerPrefs.DeleteKey("NoticeNotificationLastId");
        }

        foreach(var item in noticeidlist)
        {
            LocalNotification.CancelNotification(item);
        }

        noticeidlist.Clear();
    }
    #endregion
}
