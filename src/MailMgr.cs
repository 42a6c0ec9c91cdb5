/*
 * Keeps the client's mail list in step with server messages once Init has subscribed the handlers.
 * The full list arrives sorted newest first, new mail is inserted at the front and capped, and
 * reward replies mark mails as read and claimed. Delete replies remove mails by id. Every change
 * recomputes the unread count for the red dot and raises UpdateMailAction. Requests to claim or
 * delete only send a message and wait for the reply, while reading updates the mail at once.
 */
using System;
using System.Collections.Generic;
using gs.mail.msg;

/// <summary>
/// 邮件管理
/// </summary>
public class MailMgr
{
    private static readonly MailMgr _ins = new MailMgr();
    public static MailMgr Ins
    {
        get { return _ins; }
    }

    //邮件列表，新的在前
    public List<MailInfo> Mails = new List<MailInfo>();
    //未读邮件数变化（大厅红点）
    public Utils.IntDelegate RedDotCountChange;
    //邮件列表变化
    public Action UpdateMailAction;

    public void Init()
    {
        SMailInfo.handler += OnSMailInfo;
        SAddmail.handler += OnSAddmail;
        SGetMailReward.handler += OnSGetMailReward;
        SGetAllMailReward.handler += OnSGetAllMailReward;
        SDeletaAllReaded.handler += OnSDeletaAllReaded;
    }

    void OnSMailInfo(SMailInfo msg)
    {
        // The message's own list becomes Mails and is sorted in place, newest sendTime first.
        Mails = msg.infos;
        Mails.Sort((a, b) => b.sendTime.CompareTo(a.sendTime));
        Changed();
    }

    void OnSAddmail(SAddmail msg)
    {
        Mails.Insert(0, msg.info);
        // Only one mail is dropped, the oldest at the end, which keeps the count at the cap when
        // the list was already full.
        if (Mails.Count > cfg.Consts.MAX_MAIL_KEEP_NUM)
            Mails.RemoveAt(Mails.Count - 1);
        Changed();
    }

    void OnSGetMailReward(SGetMailReward msg)
    {
        // The local mail changes only when this reply arrives, not when GetReward sends.
        SetGot(msg.id);
        Changed();
    }

    void OnSGetAllMailReward(SGetAllMailReward msg)
    {
        foreach (var id in msg.isReads)
            SetGot(id);
        Changed();
    }

    void OnSDeletaAllReaded(SDeletaAllReaded msg)
    {
        Mails.RemoveAll(m => msg.ids.Contains(m.id));
        Changed();
    }

    /// <summary>
    /// An unknown id is ignored.
    /// </summary>
    void SetGot(int id)
    {
        var mail = GetMail(id);
        if (mail != null)
        {
            mail.isRead = true;
            mail.isGet = true;
        }
    }

    void Changed()
    {
        Utils.TriggerEvent(RedDotCountChange, GetUnreadCount());
        if (UpdateMailAction != null)
            UpdateMailAction();
    }

    public MailInfo GetMail(int id)
    {
        return Mails.Find(m => m.id == id);
    }

    public int GetUnreadCount()
    {
        return Mails.FindAll(m => !m.isRead).Count;
    }

    //读邮件（服务器不回复）
    public void ReadMail(MailInfo mail)
    {
        // Already-read mail sends nothing and raises no change event.
        if (mail.isRead)
            return;
        // Marked locally before sending because no reply updates this flag.
        mail.isRead = true;
        CReadMail c = new CReadMail();
        c.id = mail.id;
        Client2Gs.Ins.Send(c);
        Changed();
    }

    public void GetReward(int id)
    {
        CGetMailReward c = new CGetMailReward();
        c.id = id;
        Client2Gs.Ins.Send(c);
    }

    public void GetAllReward()
    {
        Client2Gs.Ins.Send(new CGetAllMailReward());
    }

    public void DeleteAllReaded()
    {
        Client2Gs.Ins.Send(new CDeletaAllReaded());
    }
}
