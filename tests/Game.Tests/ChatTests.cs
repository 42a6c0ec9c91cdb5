using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using gs.chat.msg;
using gs.online.msg;
using Net;
using UnityEngine;
using Xunit;

/// <summary>
/// Chat and voice on the shared test game: the game works through ChatPanel, ChatMgr and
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

    /// <summary>
    /// In an online match with another phone (a second Player process on the same servers and
    /// voice service), the battle's voice button joins the voice room with the mic open, and the
    /// other phone's battle screen shows the speaker.
    /// </summary>
    [Fact]
    public void SpeakingInABattleIsHeardOnTheOtherPhone()
    {
        TestGame.EnterLobby();
        // both phones go to a room that starts with them: the matches earlier tests left are over first
        Assert.True(TestGame.Until(() => BattleService.Bs.Running().TrueForAll(room => !room.Started), 30));
        int seconds = BattleService.Bs.Seconds;
        BattleService.Bs.Seconds = 15;
        var battle = Battle.Ins;
        using (var other = new Phone())
        {
            try
            {
                other.Do("type Canvas/LoginPanel/m_PlatformLoginPanel/inp_username other", "LoginPanel");
                other.Do("click Canvas/LoginPanel/m_PlatformLoginPanel/btn_ok");
                other.Do("click Canvas/LoginPanel/m_ServerPanel/m_StartGamePanel/btn_EnterGame");
                other.Do("click Canvas/MainPanel/btn_limit", "MainPanel");
                other.Do("click Canvas/GameDesPanel/btn_ok", "GameDesPanel");
                other.Expect("btn_voice");

                TestGame.Do("click Canvas/MainPanel/btn_limit");
                Assert.True(TestGame.Until(() => battle.SelfPlayer != null && battle.AlivePlayerList.Count >= 2 && ViewMgr.Ins.IsShow<BattlePanel>(), 10), Host.Show());
                // the other phone has this role's player in its match (its speak id needs it), then this role speaks
                string name = Singleton<RoleMgr>.Ins.RoleName;
                other.Expect("txt_name \"" + name + "\"");
                TestGame.Do("click Canvas/BattlePanel/m_main/m_voice/btn_voice");
                other.Expect("speakBengin:" + name);
                other.Expect("m_otherPlayerVoice");
            }
            finally
            {
                BattleService.Bs.Seconds = seconds;
                battle.Close();
                ViewMgr.Ins.JumpToView<MainPanel>(null, true);
            }
        }
    }

    /// <summary>Another phone: the Player host in a process of its own, with a phone folder of its own (a new one unless given), driven through its input.</summary>
    internal class Phone : IDisposable
    {
        private readonly Process mProcess;
        private readonly StringBuilder mOutput = new StringBuilder();
        private int mRead;

        public Phone(string folder = null)
        {
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\"");
            start.Environment["GAME_PERSISTENT_PATH"] = folder ?? Path.Combine(Path.GetTempPath(), "game-phone-" + Guid.NewGuid().ToString("N"));
            start.RedirectStandardInput = start.RedirectStandardOutput = start.RedirectStandardError = true;
            start.StandardOutputEncoding = start.StandardErrorEncoding = Encoding.UTF8;
            mProcess = Process.Start(start);
            DataReceivedEventHandler keep = (sender, e) => { lock (mOutput) mOutput.AppendLine(e.Data); };
            mProcess.OutputDataReceived += keep;
            mProcess.ErrorDataReceived += keep;
            mProcess.BeginOutputReadLine();
            mProcess.BeginErrorReadLine();
        }

        /// <summary>Carries out the command once the phone shows what it needs (when given).</summary>
        public void Do(string command, string needs = null)
        {
            if (needs != null) Expect(needs);
            mProcess.StandardInput.WriteLine(command);
        }

        /// <summary>Runs the test game's frames until the phone's output (its log, and its screen asked for every half second) shows text.</summary>
        public void Expect(string text)
        {
            float asked = -1;
            Assert.True(TestGame.Until(() =>
            {
                lock (mOutput)
                {
                    int at = mOutput.ToString().IndexOf(text, mRead, StringComparison.Ordinal);
                    if (at >= 0) { mRead = at; return true; }
                }
                if (Time.time - asked >= 0.5f)
                {
                    asked = Time.time;
                    mProcess.StandardInput.WriteLine("show");
                }
                return false;
            }, 30), "the other phone did not show " + text + "\n" + mOutput);
        }

        public void Dispose()
        {
            if (!mProcess.HasExited) mProcess.Kill();
            mProcess.Dispose();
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
