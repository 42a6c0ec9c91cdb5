/*
 * Runs private chat on the client. Init subscribes to server messages, ChatPlayerDic keeps the
 * other roles' details, and every sent or received message goes into the ClientChatRecord
 * singleton, which is saved to disk. A role-info message loads the local record when the role
 * changes, and login completion then queries details for the stored partners and asks for offline
 * messages. Incoming messages are acknowledged, stored with an unread count and may raise
 * ChatEvent.RecevieChatDelegate. Sent messages carry a sequence number that the server's SSendMsg
 * reply uses to mark them delivered. _currentId is the open conversation that SetStick, SetMute
 * and the unread check act on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using gs.chat.msg;
using gs.online.msg;
using gs.role.msg;

/// <summary>
/// 私聊管理：收发消息、离线消息、聊天对象的信息
/// </summary>
public class ChatMgr : Singleton<ChatMgr>
{
    //聊天对象的信息
    public Dictionary<long, ChatRoleInfo> ChatPlayerDic = new Dictionary<long, ChatRoleInfo>();
    //当前聊天对象
    public long _currentId;
    /// <summary>
    /// Read together with _currentId to decide whether an incoming message counts as unread.
    /// </summary>
    public bool bChatpanelShowing;
    //发送序号，服务器在SSendMsg里带回
    private int _noId;

    public void Init()
    {
        SRoleInfo.handler += SRoleInfoHandle;
        SLoginFinished.handler += SLoginFinishedHandle;
        SReceiveChat.handler += SReceiveChatHandle;
        SSendMsg.handler += SSendMsgHandle;
        SChatError.handler += SChatErrorHandle;
        SQueryInfo.handler += SQueryInfoHandle;
        SQueryInfos.handler += SQueryInfosHandle;
    }

    //角色信息到达（RoleMgr已记下RoleId）：换了角色时读取它的聊天记录
    private void SRoleInfoHandle(SRoleInfo s)
    {
        var record = Singleton<ClientChatRecord>.Ins;
        // Comparing ids keeps the loaded record and the ChatPlayerDic entries when the same role
        // logs in again.
        if (record.RoleId != Singleton<RoleMgr>.Ins.RoleId)
        {
            record.Load(Singleton<RoleMgr>.Ins.RoleId);
            ChatPlayerDic.Clear();
            _currentId = 0;
        }
    }

    //登录完成：查询聊天对象信息，请求离线消息
    private void SLoginFinishedHandle(SLoginFinished s)
    {
        var record = Singleton<ClientChatRecord>.Ins;
        var query = new CQueryInfos();
        foreach (var id in record.ChatOtherIds)
        {
            AddPlayer(id);
            query.roleIds.Add(id);
        }
        // An empty query is not sent, but offline messages are requested on every login.
        if (query.roleIds.Count > 0)
        {
            Client2Gs.Ins.Send(query);
        }
        Client2Gs.Ins.Send(new CRequstOfflineChat());
    }

    //还不知道信息的对象先占位，等SQueryInfo填上
    private void AddPlayer(long roleId)
    {
        if (ChatPlayerDic.ContainsKey(roleId))
            return;
        var info = new ChatRoleInfo();
        info.info.roleId = roleId;
        ChatPlayerDic.Add(roleId, info);
    }

    //更新已有对象（界面持有它的引用）
    private void SetPlayer(ChatRoleInfo role)
    {
        ChatRoleInfo info;
        if (ChatPlayerDic.TryGetValue(role.info.roleId, out info))
        {
            info.info = role.info;
            info.gps = role.gps;
        }
        else
        {
            ChatPlayerDic.Add(role.info.roleId, role);
        }
    }

    private void SQueryInfoHandle(SQueryInfo s)
    {
        SetPlayer(s.role);
    }

    private void SQueryInfosHandle(SQueryInfos s)
    {
        foreach (var role in s.roles)
        {
            SetPlayer(role);
        }
    }

    private void SReceiveChatHandle(SReceiveChat s)
    {
        // The receipt is acknowledged by sequenceId before anything else, even when the sender's
        // details are not yet known.
        var ack = new CYetReceiveChat();
        ack.sequenceId = s.sequenceId;
        Client2Gs.Ins.Send(ack);

        // An unknown sender gets a placeholder and a single query, and SQueryInfo later fills that
        // same entry.
        if (!ChatPlayerDic.ContainsKey(s.roleId))
        {
            AddPlayer(s.roleId);
            var query = new CQueryInfo();
            query.roleId = s.roleId;
            Client2Gs.Ins.Send(query);
        }
        var cro = new ClientRoleChatOne();
        cro.type = (int)ChatTipEnum.tip_toOther;
        cro.sendRoleId = s.roleId;
        cro.sendTime = s.sendTime;
        cro.text = s.text;
        cro.voiceTime = s.voiceTime;
        cro.isVoice = s.voiceTime > 0;
        if (cro.isVoice)
        {//语音消息的text是语音文件id，下载到本地
            // The local file name joins sendTime and sequenceId, e.g. 500 and 12 give 500_12, and
            // it is stored under the own id, chat and the sender's id.
            var name = s.sendTime + "_" + s.sequenceId;
            cro.voiceName = GetVoiceName(s.roleId, name);
            SingletonMono<GVoiceMgr>.Ins.DownloadRecord(s.text, GetChatVoicePath(s.roleId, name));
        }
        var record = Singleton<ClientChatRecord>.Ins;
        var chat = GetClientRoleChat(s.roleId);
        chat.AddMsg(cro);
        //正在看的对话不算未读；屏蔽的对象不提醒
        bool unread = !bChatpanelShowing || _currentId != s.roleId;
        if (unread)
        {
            chat.newNum++;
        }
        // AddMsg has updated lastTime, so sorting before saving moves this partner to the top of
        // the unpinned list.
        record.Sort();
        record.Save();
        if (unread && !record.muteIds.Contains(s.roleId))
        {
            Utils.TriggerEvent(ChatEvent.RecevieChatDelegate);
        }
    }

    private void SSendMsgHandle(SSendMsg s)
    {
        var chat = Singleton<ClientChatRecord>.Ins.GetRoleChatRecord(s.otherId);
        if (chat == null)
            return;
        foreach (var one in chat.getMsgs())
        {
            // The type check limits the match to messages this client sent.
            if (one.nIndex == s.noId && one.type == (int)ChatTipEnum.tip_mybom)
            {
                one.isSucess = true;
            }
        }
    }

    //对方拉黑或只接收好友消息：在记录里加一条系统提示
    private void SChatErrorHandle(SChatError s)
    {
        // The tip has only a type and the current time.
        var tip = new ClientRoleChatOne();
        tip.type = (int)ChatTipEnum.tip_sys;
        tip.sendTime = GetNowTime();
        GetClientRoleChat(s.otherId).AddMsg(tip);
    }

    public void ShowChat(BasicRoleInfo info)
    {
        var role = new ChatRoleInfo();
        role.info = info;
        SetPlayer(role);
        // Creating the record first puts the partner in the chat list before the panel opens.
        GetClientRoleChat(info.roleId);
        _currentId = info.roleId;
        ViewMgr.Ins.ShowView<ChatPanel>(null, true);
    }

    public void Send(long otherId, ClientRoleChatOne chat)
    {
        chat.sendRoleId = Singleton<RoleMgr>.Ins.RoleId;
        chat.sendTime = GetNowTime();
        // Numbers count from 1 with this manager's _noId, and the server echoes the number back in
        // SSendMsg.
        chat.nIndex = ++_noId;
        // Only text messages go through the sensitive-word filter.
        if (!chat.isVoice)
        {
            chat.text = Singleton<SensitiveWordMgr>.Ins.replaceSensitiveWord(chat.text);
        }
        // The record is sorted but not saved here; the next Save writes the message.
        GetClientRoleChat(otherId).AddMsg(chat);
        Singleton<ClientChatRecord>.Ins.Sort();

        var msg = new CSendMsg();
        msg.otherId = otherId;
        msg.noId = chat.nIndex;
        msg.text = chat.text;
        msg.voiceTime = chat.voiceTime;
        Client2Gs.Ins.Send(msg);
    }

    public ClientRoleChat GetClientRoleChat(long roleId)
    {
        return Singleton<ClientChatRecord>.Ins.AddRoleChatRecord(roleId);
    }

    //置顶/取消置顶当前对象，返回是否置顶
    public bool SetStick()
    {
        var record = Singleton<ClientChatRecord>.Ins;
        bool isStick = Toggle(record.stickIds, cfg.Consts.CHAT_STICK_MAX_NUM);
        record.Sort();
        return isStick;
    }

    //屏蔽/取消屏蔽当前对象的消息提醒，返回是否屏蔽
    public bool SetMute()
    {
        return Toggle(Singleton<ClientChatRecord>.Ins.muteIds, cfg.Consts.CHAT_MUTE_MAX_NUM);
    }

    private bool Toggle(List<long> ids, int maxNum)
    {
        // An id already in the list is removed and the result is false. Otherwise it is inserted
        // at the front unless the list already holds maxNum ids, which also gives false. E.g. with
        // maxNum 3 and three pinned partners, pinning a fourth does nothing.
        if (ids.Remove(_currentId))
            return false;
        if (ids.Count >= maxNum)
            return false;
        ids.Insert(0, _currentId);
        return true;
    }

    //删除聊天对象，当前对象换成列表里的第一个
    public void DelChat(long roleId)
    {
        var record = Singleton<ClientChatRecord>.Ins;
        record.Remove(roleId);
        ChatPlayerDic.Remove(roleId);
        // After sorting, the first id is the top pinned or most recent partner; the value is 0
        // when the list is empty.
        _currentId = record.ChatOtherIds.Count > 0 ? record.ChatOtherIds[0] : 0;
        record.Save();
    }

    public void ClearRecord(long roleId)
    {
        var chat = Singleton<ClientChatRecord>.Ins.GetRoleChatRecord(roleId);
        if (chat == null)
            return;
        chat.getMsgs().Clear();
        chat.newNum = 0;
        Singleton<ClientChatRecord>.Ins.Save();
    }

    //有未屏蔽对象的未读消息时大厅聊天按钮显示红点
    public bool IsShowRed()
    {
        var record = Singleton<ClientChatRecord>.Ins;
        foreach (var id in record.ChatOtherIds)
        {
            // The lookup needs no null check because every id in ChatOtherIds has a record in
            // _chats.
            if (!record.muteIds.Contains(id) && record.GetRoleChatRecord(id).newNum > 0)
                return true;
        }
        return false;
    }

    //语音文件相对persistentDataPath的路径，以本角色id开头（ChatPanel按角色id截取）
    private static string GetVoiceName(long roleId, string name)
    {
        // E.g. own id 7, partner 9 and name 500_12 give 7/chat/9/500_12.
        return Singleton<RoleMgr>.Ins.RoleId + "/chat/" + roleId + "/" + name;
    }

    public static string GetChatVoicePath(long roleId, string name)
    {
        var path = Utils.GetPersistentPath(GetVoiceName(roleId, name));
        // The folder is created so the download can write the file there.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        return path;
    }

    private static int GetNowTime()
    {
        // Seconds since 1970 UTC as an int, the unit stored in sendTime and compared with
        // CHAT_TIME_SPACE.
        return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
    }
}
