/*
 * Mail screen listing MailMgr's mails and the details of the one picked. Refresh is subscribed to
 * UpdateMailAction only while the screen is shown. It rewrites one row per mail, reusing rows made
 * by copying a hidden template, hides leftover rows, and then redraws the detail pane for
 * _currentId. Reward cells use the same row pool pattern. Buttons only send requests through
 * MailMgr, and the screen redraws when the server's reply changes the list.
 */
using System.Collections.Generic;
using cfg;
using gs.mail.msg;
using UnityEngine;

/// <summary>
/// 邮件：列表、一封邮件的内容和附件、领取、全部领取、删除已读
/// </summary>
public class MailPanel : View
{
    private GameObject btn_return, btn_get_all, btn_delete_read, m_mail_cell, m_detail, txt_title, txt_content, txt_time, m_reward_cell, btn_get;

    private readonly List<GameObject> _mailRows = new List<GameObject>();
    private readonly List<GameObject> _rewardRows = new List<GameObject>();
    //当前查看的邮件
    private int _currentId;

    protected override void onInit()
    {
        m_mail_cell.SetActive(false);
        m_reward_cell.SetActive(false);
        UIEventListener.Get(btn_return).onClick = o => Hide();
        UIEventListener.Get(btn_get_all).onClick = o => MailMgr.Ins.GetAllReward();
        UIEventListener.Get(btn_delete_read).onClick = o => MailMgr.Ins.DeleteAllReaded();
        // _currentId is read at click time, so the claim targets whichever mail is open then.
        UIEventListener.Get(btn_get).onClick = o => MailMgr.Ins.GetReward(_currentId);
    }

    protected override void onShow(object param = null, string childView = null)
    {
        MailMgr.Ins.UpdateMailAction += Refresh;
        // Reset to 0 so the detail pane starts hidden, unless a mail actually has id 0.
        _currentId = 0;
        Refresh();
    }

    protected override void onHide(string childView = null)
    {
        MailMgr.Ins.UpdateMailAction -= Refresh;
    }

    private void Refresh()
    {
        var mails = MailMgr.Ins.Mails;
        for (int i = 0; i < mails.Count; i++)
        {
            var mail = mails[i];
            var row = GetRow(_mailRows, m_mail_cell, i);
            SetLabelText(row.transform.Find("txt_title").gameObject, mail.title);
            SetLabelText(row.transform.Find("txt_time").gameObject, Utils.ConvertJavaTimeDay(mail.sendTime));
            row.transform.Find("m_new").gameObject.SetActive(!mail.isRead);
            // Each row's handler is replaced on every refresh, so a reused row always opens the
            // mail now at its index.
            UIEventListener.Get(row).onClick = o =>
            {
                _currentId = mail.id;
                MailMgr.Ins.ReadMail(mail);
                // When the mail was unread, ReadMail's change event has already refreshed the
                // screen; this call covers a mail that was already read.
                Refresh();
            };
        }
        HideRows(_mailRows, mails.Count);
        // If the open mail was deleted, GetMail finds nothing and the detail pane hides.
        ShowMail(MailMgr.Ins.GetMail(_currentId));
    }

    private void ShowMail(MailInfo mail)
    {
        m_detail.SetActive(mail != null);
        if (mail == null)
            return;
        SetLabelText(txt_title, mail.title);
        SetLabelText(txt_content, mail.content);
        SetLabelText(txt_time, Utils.ConvertJavaTimeDay(mail.sendTime));
        for (int i = 0; i < mail.rewards.Count; i++)
        {
            SetReward(GetRow(_rewardRows, m_reward_cell, i).GetComponent<MailRewardOne>(), mail.rewards[i]);
        }
        HideRows(_rewardRows, mail.rewards.Count);
        // The claim button shows only for a mail with attachments that have not been claimed.
        btn_get.SetActive(mail.rewards.Count > 0 && !mail.isGet);
    }

    private void SetReward(MailRewardOne one, MailReward reward)
    {
        SetLabelText(one.m_count, reward.num);
        // The name is cleared first so a reused cell never keeps an old name when the config
        // lookup fails or the type has no name.
        SetLabelText(one.txt_name, string.Empty);
        switch (reward.type)
        {
            case DropType.Gold:
                SetCommonSprite(one.m_icon, Consts.GOLD_ICON);
                break;
            case DropType.Diamond:
                SetCommonSprite(one.m_icon, Consts.DIAMOND_ICON);
                break;
            case DropType.Fragment:
                var frag = FragmentCfg.Get(reward.id);
                if (frag != null)
                {
                    SetFragSprite(one.m_icon, frag.icon);
                    SetLabelText(one.txt_name, frag.name);
                }
                break;
            case DropType.Item:
                var shop = ShopCfg.Get(reward.id);
                if (shop != null)
                {
                    SetProductSprite(one.m_icon, shop.icon);
                    SetLabelText(one.txt_name, shop.name);
                }
                break;
        }
    }

    //第index行，不够时复制模板，名字带序号
    private static GameObject GetRow(List<GameObject> rows, GameObject template, int index)
    {
        // Indices arrive in order from 0, so the pool grows by at most one copy per call. Copies
        // share the template's parent and get names like the template name followed by 3.
        if (index >= rows.Count)
        {
            var go = Object.Instantiate(template);
            go.transform.SetParent(template.transform.parent, false);
            go.name = template.name + index;
            rows.Add(go);
        }
        rows[index].SetActive(true);
        return rows[index];
    }

    private static void HideRows(List<GameObject> rows, int count)
    {
        // Rows are only hidden, never destroyed, so they can be reused when the list grows again.
        for (int i = count; i < rows.Count; i++)
            rows[i].SetActive(false);
    }

    protected override void Awake()
    {
        base.Awake();
        GameObjectData data = gameObject.GetComponent<GameObjectData>();
        btn_return = data.GameObjects[0];
        btn_get_all = data.GameObjects[1];
        btn_delete_read = data.GameObjects[2];
        m_mail_cell = data.GameObjects[3];
        m_detail = data.GameObjects[4];
        txt_title = data.GameObjects[5];
        txt_content = data.GameObjects[6];
        txt_time = data.GameObjects[7];
        // The reward template is given a MailRewardOne here so every copy made by GetRow carries
        // one.
        m_reward_cell = AddComponentIfNotExist<MailRewardOne>(data.GameObjects[8]).gameObject;
        btn_get = data.GameObjects[9];
        ViewMgr.Ins.addView(this);
    }
}
