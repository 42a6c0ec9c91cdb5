// Stand-in for the game server's private chat: a message goes to the receiver at once when it is
// logged in and is kept until the receiver acknowledges it (CYetReceiveChat), so one sent while
// it is away arrives at its next CRequstOfflineChat. The receiver's blacklist, follow list and
// only-friend setting (CSetChat) refuse a message with SChatError. Also answers CQueryInfo(s).
using System;
using System.Collections.Generic;
using gs.chat.msg;

public static class ChatService
{
    /// <summary>Whether role has otherId on its blacklist.</summary>
    public static Func<Role, long, bool> HasBlacked = (role, otherId) => role.Blacks.ContainsKey(otherId);
    /// <summary>Whether role follows otherId.</summary>
    public static Func<Role, long, bool> Follows = (role, otherId) => role.Cares.ContainsKey(otherId);
    /// <summary>Whether role takes chat only from the roles it follows (CSetChat).</summary>
    public static Func<Role, bool> OnlyFriendChat = role => role.OnlyFriendChat;

    private static int s_sequenceId;

    /// <summary>sequence id -> the session a chat was pushed on while its receiver was online</summary>
    static readonly Dictionary<long, Net.Session> s_pushedOn = new Dictionary<long, Net.Session>();

    public static void Register(GameServer game)
    {
        game.On<CSendMsg>((s, m) =>
        {
            var role = game.RoleOf(s);
            var other = Servers.Roles.Get(m.otherId);
            if (role == null || other == null) return;
            int code = HasBlacked(other, role.Id) ? SChatError.IS_IN_BLACK
                : OnlyFriendChat(other) && !Follows(other, role.Id) ? SChatError.ONLY_FRIEND_CHAT : 0;
            if (code != 0)
            {
                var error = new SChatError();
                error.otherId = m.otherId;
                error.code = code;
                s.Send(error);
                return;
            }

            var chat = new SReceiveChat();
            chat.sequenceId = ++s_sequenceId;
            chat.roleId = role.Id;
            chat.sendTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            chat.text = m.text;
            chat.voiceTime = m.voiceTime;
            other.Chats.Add(chat);
            var reply = new SSendMsg();
            reply.otherId = m.otherId;
            reply.noId = m.noId;
            reply.sendTime = chat.sendTime;
            reply.voiceTime = m.voiceTime;
            s.Send(reply);
            if (other.Session != null)
                s_pushedOn[chat.sequenceId] = other.Session;
            game.Send(other, chat);
        });
        game.On<CRequstOfflineChat>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null) return;
            // what this session already got pushed is not sent again
            Net.Session pushed;
            foreach (var chat in role.Chats)
                if (!s_pushedOn.TryGetValue(chat.sequenceId, out pushed) || pushed != s)
                    s.Send(chat);
        });
        game.On<CYetReceiveChat>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null) return;
            role.Chats.RemoveAll(c => c.sequenceId == m.sequenceId);
            s_pushedOn.Remove(m.sequenceId);
        });
        game.On<CQueryInfo>((s, m) =>
        {
            var other = Servers.Roles.Get(m.roleId);
            if (other == null) return;
            var reply = new SQueryInfo();
            reply.role = Info(other);
            s.Send(reply);
        });
        game.On<CQueryInfos>((s, m) =>
        {
            var reply = new SQueryInfos();
            foreach (long id in m.roleIds)
            {
                var other = Servers.Roles.Get(id);
                if (other != null) reply.roles.Add(Info(other));
            }
            s.Send(reply);
        });
    }

    static ChatRoleInfo Info(Role role)
    {
        var info = new ChatRoleInfo();
        info.info = role.Space.basicInfo;
        info.gps = role.Gps;
        return info;
    }
}
