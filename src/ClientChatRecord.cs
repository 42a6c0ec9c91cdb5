/*
 * Keeps one role's local chat history: a ClientRoleChat for each partner in _chats, the ordered
 * partner list ChatOtherIds, and the pinned and muted id lists. Load replaces all of it with the
 * role's file and Save writes it back, but Save does nothing while RoleId is 0. Every id in
 * ChatOtherIds has an entry in _chats, and Sort and Save rely on that.
 */
using System.Collections.Generic;
using System.IO;
using Share;

/// <summary>
/// 本地聊天记录，按登录角色保存在persistentDataPath下
/// </summary>
public class ClientChatRecord : Singleton<ClientChatRecord>
{
    //聊天对象列表：置顶的在前，其余按最后消息时间从新到旧
    public List<long> ChatOtherIds = new List<long>();
    public List<long> stickIds = new List<long>();
    public List<long> muteIds = new List<long>();
    //记录所属的角色
    public long RoleId;
    private readonly Dictionary<long, ClientRoleChat> _chats = new Dictionary<long, ClientRoleChat>();

    private static string GetPath(long roleId)
    {
        return Utils.GetPersistentPath(roleId + "/chat.dat");
    }

    public ClientRoleChat GetRoleChatRecord(long roleId)
    {
        ClientRoleChat chat;
        _chats.TryGetValue(roleId, out chat);
        return chat;
    }

    //取记录，没有时新建并加入聊天列表，超出CHAT_ROLE_MAX_NUM时去掉最久没联系的非置顶对象
    public ClientRoleChat AddRoleChatRecord(long roleId)
    {
        var chat = GetRoleChatRecord(roleId);
        if (chat != null)
            return chat;
        chat = new ClientRoleChat();
        _chats.Add(roleId, chat);
        ChatOtherIds.Add(roleId);
        Sort();
        // A new record's lastTime is int.MaxValue, so it sorts first among unpinned partners. The
        // loop walks from the end, where the least recent partners are, skipping the new and the
        // pinned ones until the count fits. E.g. limit 2 with [new C, A at 20, B at 10] removes B.
        for (int i = ChatOtherIds.Count - 1; ChatOtherIds.Count > cfg.Consts.CHAT_ROLE_MAX_NUM && i >= 0; i--)
        {
            if (ChatOtherIds[i] != roleId && !stickIds.Contains(ChatOtherIds[i]))
                Remove(ChatOtherIds[i]);
        }
        return chat;
    }

    public void Remove(long roleId)
    {
        ChatOtherIds.Remove(roleId);
        stickIds.Remove(roleId);
        muteIds.Remove(roleId);
        _chats.Remove(roleId);
    }

    public void Sort()
    {
        ChatOtherIds.Sort((a, b) =>
        {
            int sa = stickIds.IndexOf(a), sb = stickIds.IndexOf(b);
            // Pinned partners come first in pin-list order, newest pin first because Toggle
            // inserts at 0. The rest go by lastTime, newest first.
            if (sa >= 0 || sb >= 0)
                return sa < 0 ? 1 : sb < 0 ? -1 : sa.CompareTo(sb);
            return _chats[b].lastTime.CompareTo(_chats[a].lastTime);
        });
    }

    //切换到另一个角色的记录
    public void Load(long roleId)
    {
        RoleId = roleId;
        ChatOtherIds.Clear();
        stickIds.Clear();
        muteIds.Clear();
        _chats.Clear();
        var path = GetPath(roleId);
        if (!File.Exists(path))
            return;
        var bytes = File.ReadAllBytes(path);
        var oc = new Octets(bytes, bytes.Length);
        // The layout mirrors Save: a count, then id and chat for each partner, then the pinned and
        // the muted lists, each prefixed by its count. The saved order becomes ChatOtherIds
        // without re-sorting.
        for (int i = 0, n = oc.pop_int(); i < n; i++)
        {
            long id = oc.pop_long();
            var chat = new ClientRoleChat();
            oc.pop(chat);
            _chats.Add(id, chat);
            ChatOtherIds.Add(id);
        }
        for (int i = 0, n = oc.pop_int(); i < n; i++)
            stickIds.Add(oc.pop_long());
        for (int i = 0, n = oc.pop_int(); i < n; i++)
            muteIds.Add(oc.pop_long());
    }

    public void Save()
    {
        // Nothing is written until Load has set a role.
        if (RoleId == 0)
            return;
        var oc = new Octets();
        oc.push(ChatOtherIds.Count);
        foreach (var id in ChatOtherIds)
        {
            oc.push(id);
            oc.push(_chats[id]);
        }
        oc.push(stickIds.Count);
        foreach (var id in stickIds)
            oc.push(id);
        oc.push(muteIds.Count);
        foreach (var id in muteIds)
            oc.push(id);
        var path = GetPath(RoleId);
        // Creates the role's folder on the first save.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, oc.getBytes());
    }
}
