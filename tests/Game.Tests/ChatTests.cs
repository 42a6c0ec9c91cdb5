using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using gs.chat.msg;
using gs.online.msg;
using Net;
using UnityEngine;
using Xunit;

/// <summary>
/// J24 chat and J25 voice on the shared test game: the game works through ChatPanel, ChatMgr and
/// GVoiceMgr; the other role is a plain client of the stand-in game server.
/// </summary>
public class ChatTests : IDisposable
{
    const string Panel = "Canvas/ChatPanel/m_have_contacts/m_inp_text/";
    private OtherRole b;

    public void Dispose()
    {
        if (b != null) b.Close();
    }

    [Fact]
    public void ChatGoesBothWaysAndReachesTheGameAtItsNextLogin()
    {
        TestGame.EnterLobby();
        b = new OtherRole();
        long bId = b.Login("chat_" + Guid.NewGuid().ToString("N"));
        long aId = Singleton<RoleMgr>.Ins.RoleId;

        // A to B from the chat screen: the sensitive word goes out masked, the emoji code as it is
        Singleton<ChatMgr>.Ins.ShowChat(Servers.Roles.Get(bId).Space.basicInfo);
        TestGame.Do("type " + Panel + "inp_text 你好傻逼%1");
        TestGame.Do("click " + Panel + "btn_send");
        Assert.Equal("你好**%1", b.Next<SReceiveChat>().text);
        var mine = Singleton<ChatMgr>.Ins.GetClientRoleChat(bId).getMsgs().Last();
        Assert.True(TestGame.Until(() => mine.isSucess));
        TestGame.Do("click Canvas/ChatPanel/btn_return");

        // B to A in the lobby: the record gets it and the chat button its red dot
        b.Chat(aId, "在吗");
        Assert.True(TestGame.Until(() => Texts(bId).Contains("在吗")));
        Assert.NotNull(GameObject.Find("Canvas/MainPanel/btn_chat/m_chat_red"));

        // B to A while A is away: it arrives when A connects again, and A's acknowledgement ends it on the server
        Client2Gs.Ins.Close();
        for (int i = 0; i < 500 && Servers.Roles.Get(aId).Session != null; i++) Thread.Sleep(10);
        b.Chat(aId, "下线了？");
        Client2Gs.Ins.AutoConnect();
        Assert.True(TestGame.Until(() => Texts(bId).Contains("下线了？")));
        Assert.True(TestGame.Until(() => Servers.Roles.Get(aId).Chats.Count == 0));
        Assert.Equal(1, Texts(bId).Count(t => t == "下线了？"));
    }

    [Fact]
    public void ChatToARoleTakingOnlyFriendsChatGetsASystemTip()
    {
        TestGame.EnterLobby();
        b = new OtherRole();
        long bId = b.Login("chat_" + Guid.NewGuid().ToString("N"));
        Servers.Roles.Get(bId).OnlyFriendChat = true;

        // the open chat shows the refusal at once
        Singleton<ChatMgr>.Ins.ShowChat(Servers.Roles.Get(bId).Space.basicInfo);
        try
        {
            TestGame.Do("type " + Panel + "inp_text 你好");
            TestGame.Do("click " + Panel + "btn_send");
            Assert.True(TestGame.Until(() => Host.Show().Contains("txt_system_content \"消息已发出，但被对方拒收了\"")));
            var msgs = Singleton<ChatMgr>.Ins.GetClientRoleChat(bId).getMsgs();
            Assert.False(msgs.Single(m => m.type == (int)ChatTipEnum.tip_mybom).isSucess);
        }
        finally
        {
            TestGame.Do("click Canvas/ChatPanel/btn_return");
        }
    }

    [Fact]
    public void SensitiveWordsAreMaskedWhateverTheirCase()
    {
        TestGame.Start();
        Assert.Equal("****，***", Singleton<SensitiveWordMgr>.Ins.replaceSensitiveWord("FuCk，他妈的"));
    }

    [Fact]
    public void ChatRecordKeepsItsLastMessagesStickAndMuteAcrossSaveAndLoad()
    {
        TestGame.Start();
        var record = new ClientChatRecord();
        long me = 1000000000L + (Guid.NewGuid().GetHashCode() & 0x7fffffff);
        record.Load(me);
        var old = record.AddRoleChatRecord(7);
        for (int i = 0; i < 7; i++)
            old.AddMsg(Other("m" + i, 1000 + i * 100));
        old.newNum = 2;
        record.AddRoleChatRecord(8).AddMsg(Other("new", 5000));
        record.stickIds.Add(7);
        record.muteIds.Add(8);
        record.Sort();
        record.Save();

        record = new ClientChatRecord();
        record.Load(me);
        Assert.Equal(new long[] { 7, 8 }, record.ChatOtherIds);
        Assert.Equal(new long[] { 7 }, record.stickIds);
        Assert.Equal(new long[] { 8 }, record.muteIds);
        var back = record.GetRoleChatRecord(7);
        Assert.Equal(2, back.newNum);
        Assert.Equal(1600, back.lastTime);
        // only the last CHAT_RECORD_MAX_NUM messages, each after its time tip
        Assert.Equal(new[] { "m2", "m3", "m4", "m5", "m6" }, back.getMsgs().Where(m => m.type != (int)ChatTipEnum.tip_time).Select(m => m.text));
        Assert.Equal(10, back.getMsgs().Count);
    }

    /// <summary>J25: the battle's voice button (StartSpeak) joins the room with the mic open, and another member's voice is reported.</summary>
    [Fact]
    public void SpeakingInABattleJoinsTheVoiceRoomAndHearsTheOthers()
    {
        TestGame.EnterLobby();
        var voice = SingletonMono<GVoiceMgr>.Ins;
        string room = Guid.NewGuid().ToString("N");
        int joined = 0, speaking = 0;
        Utils.IntDelegate onJoin = id => joined = id, onSpeak = id => speaking = id;
        GVoiceEvent.onJoinRoomSuccess += onJoin;
        GVoiceEvent.onMemberVoice += onSpeak;
        try
        {
            voice.StartSpeak(room);
            Assert.True(TestGame.Until(() => joined != 0));
            // the stand-in's room folder: one file per member whose mic is open
            string dir = System.IO.Path.Combine(Environment.GetEnvironmentVariable("GAME_VOICE_STORE"), "rooms", room);
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(dir, joined.ToString())));
            System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "4242"), "");
            Assert.True(TestGame.Until(() => speaking == 4242));
        }
        finally
        {
            voice.QuitRoom(room);
            GVoiceEvent.onJoinRoomSuccess -= onJoin;
            GVoiceEvent.onMemberVoice -= onSpeak;
        }
    }

    static ClientRoleChatOne Other(string text, int sendTime)
    {
        var one = new ClientRoleChatOne();
        one.type = (int)ChatTipEnum.tip_toOther;
        one.text = text;
        one.sendTime = sendTime;
        return one;
    }

    static List<string> Texts(long roleId)
    {
        return Singleton<ClientChatRecord>.Ins.GetRoleChatRecord(roleId).getMsgs()
            .Where(m => m.type != (int)ChatTipEnum.tip_time).Select(m => m.text).ToList();
    }

    /// <summary>A second role: a plain client that keeps what it receives.</summary>
    class OtherRole : Manager
    {
        private readonly BlockingCollection<Message> mMessages = new BlockingCollection<Message>();
        private readonly BlockingCollection<Session> mSessions = new BlockingCollection<Session>();
        private Session mSession;

        public OtherRole()
        {
            foreach (var msg in online.AllClientMsgs.All) addMessageType(msg);
        }

        public long Login(string account)
        {
            CreateClientSession("127.0.0.1", Servers.GamePorts[0]);
            Assert.True(mSessions.TryTake(out mSession, 10000));
            var login = new CAutoLoginRole();
            login.account = account;
            login.version = Servers.Game.Version;
            mSession.Send(login);
            long id = Next<gs.role.msg.SRoleInfo>().basicInfo.roleId;
            Next<SLoginFinished>();
            return id;
        }

        public void Chat(long otherId, string text)
        {
            var msg = new CSendMsg();
            msg.otherId = otherId;
            msg.text = text;
            mSession.Send(msg);
        }

        /// <summary>The next message of type T, skipping others.</summary>
        public T Next<T>() where T : Message
        {
            Message msg;
            while (mMessages.TryTake(out msg, 10000))
            {
                if (msg is T) return (T)msg;
            }
            throw new TimeoutException(typeof(T).Name);
        }

        public void Close()
        {
            mSession.Close();
        }

        protected override void OnAddSession(Session session) { mSessions.Add(session); }
        protected override void OnDelSession(Session session) { }
        public override void dispatchMessage(Session session, Message msg) { mMessages.Add(msg); }
    }
}
