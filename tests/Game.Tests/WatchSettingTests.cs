using System;
using System.Collections.Concurrent;
using System.Threading;
using bs.battle.msg;
using Xunit;

/// <summary>Watching and settings on the screens of the shared test game (TestGame).</summary>
public class WatchSettingTests
{
    const string Setting = "Canvas/SettingPanel/";
    const string Room1 = "Canvas/WatchBattlePanel/m_battle_room_list/room1/";

    /// <summary>B playing in a room of the battle server, entered as Battle enters one: CEnterRoom with the room's key.</summary>
    class Playing : Net.Manager
    {
        readonly BlockingCollection<Net.Session> m_sessions = new BlockingCollection<Net.Session>();
        public readonly Role Role = Servers.Roles.Create("watch-" + Guid.NewGuid().ToString("N"), string.Empty, false);
        public readonly BattleRoom Room;
        Net.Session m_session;

        public Playing(int seconds)
        {
            foreach (var msg in online.AllBsMsgs.All) addMessageType(msg);
            CreateClientSession("127.0.0.1", BattleService.Bs.Port);
            Assert.True(m_sessions.TryTake(out m_session, 10000));
            // a room of its own: the rooms earlier tests left are over first (one never entered is
            // started, as a watcher, for a second)
            BattleService.Bs.Seconds = 1;
            foreach (var left in BattleService.Bs.Running())
                if (!left.Started) Enter(left, true);
            Assert.True(TestGame.Until(() => BattleService.Bs.Running().Count == 0, cfg.Consts.XianshiTime + 30));
            BattleService.Bs.Seconds = seconds;
            Room = BattleService.Bs.Join(Role, 1);
            Enter(Room, false);
            Assert.True(TestGame.Until(() => Room.Started));
            BattleService.Bs.Seconds = 0;
        }

        void Enter(BattleRoom room, bool watch)
        {
            var enter = new CEnterRoom();
            enter.roleId = Role.Id;
            enter.randCode = room.SecretKey;
            enter.roomId = room.Id;
            enter.isWatchRole = watch;
            m_session.Send(enter);
        }

        public bool Over { get { return !BattleService.Bs.Running().Contains(Room); } }
        public void Close() { m_session.Close(); }
        protected override void OnAddSession(Net.Session session) { m_sessions.Add(session); }
        protected override void OnDelSession(Net.Session session) { }
        public override void dispatchMessage(Net.Session session, Net.Message msg) { }
    }

    /// <summary>Opens the watch screen (as the lobby's GM button does) and waits for B's room in it.</summary>
    static void OpenWatchList(Playing b)
    {
        ViewMgr.Ins.ShowView<WatchBattlePanel>(null, true);
        Assert.True(TestGame.Until(() => Host.Show().Contains("txt_name \"" + b.Role.Name + "\"")), Host.Show());
    }

    /// <summary>The type button opens the solo/team menu; watching B's running room enters it through SClickBattle and the battle screen follows B.</summary>
    [Fact]
    public void WatchingARunningRoomFollowsItsPlayer()
    {
        TestGame.EnterLobby();
        var b = new Playing(5);
        var battle = Battle.Ins;
        try
        {
            OpenWatchList(b);
            TestGame.Do("click Canvas/WatchBattlePanel/btn_select_type");
            Assert.Contains("m_types", Host.Show());
            TestGame.Do("click Canvas/WatchBattlePanel/m_types/btn_battle_simple");
            TestGame.Do("click " + Room1 + "btn_watch");
            Assert.True(TestGame.Until(() => battle.SelfPlayer != null && ViewMgr.Ins.IsShow<BattlePanel>()));
            Assert.Equal(Battle.Mode.WatchBattle, battle.BattleMode);
            Assert.Equal(b.Role.Id, battle.SelfPlayerId);
            Assert.Equal(b.Role.Name, View.GetLabelText(UnityEngine.GameObject.Find("Canvas/BattlePanel/m_myRankInfo/txt_name")));
            Assert.Equal(1, b.Room.Watchers);
            TestGame.Do("click Canvas/BattlePanel/m_watchbattle/btn_exit_watch");
            Assert.True(TestGame.Until(() => ViewMgr.Ins.IsShow<MainPanel>()));
        }
        finally
        {
            battle.Close();
            b.Close();
        }
    }

    /// <summary>A room listed while running and over before the watch button is pressed gets SWatchError, string 402.</summary>
    [Fact]
    public void WatchingARoomThatHasEndedShowsTheRoomIsFinished()
    {
        TestGame.EnterLobby();
        var b = new Playing(3);
        try
        {
            OpenWatchList(b);
            Assert.True(TestGame.Until(() => b.Over, 10));
            TestGame.Do("click " + Room1 + "btn_watch");
            Assert.True(TestGame.Until(() => Host.Show().Contains("txt_content \"" + Utils.GetString(402) + "\"")), Host.Show());
            Assert.False(ViewMgr.Ins.IsShow<BattlePanel>());
            TestGame.Do("click Canvas/MessageBoxPanel/btn_ok");
            TestGame.Do("click Canvas/WatchBattlePanel/btn_close");
        }
        finally
        {
            b.Close();
        }
    }

    /// <summary>
    /// The music and sound toggles are kept for the next start, and the chat filter goes to
    /// the server (CSetChat) and comes back in SSetingInfo at the next login.
    /// </summary>
    [Fact]
    public void SettingsComeBackAsSetAndTheChatFilterAtTheNextLogin()
    {
        TestGame.EnterLobby();
        long id = Singleton<RoleMgr>.Ins.RoleId;
        var role = Servers.Roles.Get(id);
        TestGame.Do("click Canvas/MainPanel/m_addLeft/btn_setting");
        TestGame.Do("toggle " + Setting + "ckb_music");
        TestGame.Do("toggle " + Setting + "ckb_sound_ffect");
        TestGame.Do("toggle " + Setting + "ckb_chat_only_eachother");
        Assert.True(TestGame.Until(() => role.OnlyFriendChat));
        Assert.False(SingletonMono<AudioManager>.Ins.EnableBgAudio);
        TestGame.Do("click " + Setting + "btn_close");

        PlayerPrefsData.recvChatMsgCondition = PlayerPrefsData.RecvChatMessageCondition.RecvChatMsg_all;
        Client2Gs.Ins.Close();
        for (int i = 0; i < 500 && role.Session != null; i++) Thread.Sleep(10);
        Client2Gs.Ins.AutoConnect();
        Assert.True(TestGame.Until(() => PlayerPrefsData.recvChatMsgCondition == PlayerPrefsData.RecvChatMessageCondition.RecvChatMsg_only_eachother));
        Assert.False(PlayerPrefsData.bMusic);
        Assert.False(PlayerPrefsData.bSoundEffect);
        TestGame.Do("click Canvas/MainPanel/m_addLeft/btn_setting");
        string shown = Host.Show();
        Assert.Contains("ckb_music [off]", shown);
        Assert.Contains("ckb_sound_ffect [off]", shown);
        Assert.Contains("ckb_chat_all [off]", shown);

        TestGame.Do("toggle " + Setting + "ckb_music");
        TestGame.Do("toggle " + Setting + "ckb_sound_ffect");
        TestGame.Do("toggle " + Setting + "ckb_chat_all");
        Assert.True(TestGame.Until(() => !role.OnlyFriendChat));
        TestGame.Do("click " + Setting + "btn_close");
    }
}
