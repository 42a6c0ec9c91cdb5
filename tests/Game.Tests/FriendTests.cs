using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using gs.friends.msg;
using gs.online.msg;
using UnityEngine;
using Xunit;

/// <summary>
/// Friends in the test game: role A is the game's own client (FriendsMgr and the screens), role B a
/// plain client of the test's own on the stand-in game server.
/// </summary>
public class FriendTests
{
    /// <summary>A second role on its own connection; keeps what the server sends it, unhandled.</summary>
    class OtherRole : Net.Manager
    {
        readonly ConcurrentQueue<Net.Message> m_got = new ConcurrentQueue<Net.Message>();
        volatile Net.Session m_session;
        public long Id;

        public OtherRole()
        {
            foreach (var msg in online.AllClientMsgs.All)
                addMessageType(msg);
            CreateClientSession("127.0.0.1", Servers.GamePorts[0]);
            Assert.True(TestGame.Until(() => m_session != null));
            var login = new CAutoLoginRole();
            login.account = "friend" + Guid.NewGuid().ToString("N");
            login.sessionKey = "-1";
            login.name = login.account;
            login.version = Servers.Game.Version;
            Send(login);
            Id = Wait<gs.role.msg.SRoleInfo>().basicInfo.roleId;
        }

        public void Send(Net.Message msg) { m_session.Send(msg); }
        public void Close() { m_session.Close(); }

        /// <summary>The next message of type T, skipping others.</summary>
        public T Wait<T>() where T : Net.Message
        {
            T found = null;
            Assert.True(TestGame.Until(() =>
            {
                Net.Message msg;
                while (found == null && m_got.TryDequeue(out msg))
                    found = msg as T;
                return found != null;
            }), "no " + typeof(T).Name);
            return found;
        }

        protected override void OnAddSession(Net.Session session) { m_session = session; }
        protected override void OnDelSession(Net.Session session) { }
        public override void dispatchMessage(Net.Session session, Net.Message msg) { m_got.Enqueue(msg); }
    }

    static FriendsMgr Friends
    {
        get { return Singleton<FriendsMgr>.Ins; }
    }

    static void Until(Func<bool> done)
    {
        Assert.True(TestGame.Until(done), Host.Show());
    }

    /// <summary>Closes the message box after checking its text.</summary>
    static void Confirm(int stringId)
    {
        Until(() => ViewMgr.Ins.IsShow<MessageBoxPanel>());
        Assert.Contains("\"" + Utils.GetString(stringId) + "\"", Host.Show());
        TestGame.Do("click Canvas/MessageBoxPanel/btn_ok");
    }

    /// <summary>
    /// A follows B, B gets the fan and the new-fan mark; A's remark shows; B follows back and A
    /// sees a mutual fan; B's log off turns B offline in A's list; A unfollows and B loses the fan.
    /// </summary>
    [Fact]
    public void FollowRemarkFansAndUnfollow()
    {
        TestGame.EnterLobby();
        long a = Singleton<RoleMgr>.Ins.RoleId;
        var b = new OtherRole();
        try
        {
            Friends.ToCareFirend(b.Id);
            Until(() => Friends.IsInCareList(b.Id));
            Assert.Equal(a, b.Wait<SFansAdd>().info.roleInfo.roleId);
            Assert.Contains(a, b.Wait<SNewFans>().newRoleIds);

            Friends.ToChangeRemark(b.Id, "老同学");
            Until(() => Friends.GetRemarkName(b.Id) == "老同学");

            var back = new CCare();
            back.roleId = a;
            b.Send(back);
            b.Wait<SCare>();
            Until(() => Friends.newFansSet.Contains(b.Id));
            Assert.Equal(FriendsMgr.RelationType.relation_eachothercare, Friends.GetRoleRelation(b.Id));
            Assert.Contains(Friends.eachoterhcareList, c => c.roleInfo.roleId == b.Id);

            var care = Friends.careList.Find(c => c.roleInfo.roleId == b.Id);
            Assert.True(care.onlineStatus);
            b.Close();
            Until(() => !care.onlineStatus);

            Friends.ToCancelCare(b.Id);
            Until(() => !Friends.IsInCareList(b.Id));
            Assert.DoesNotContain(Friends.eachoterhcareList, c => c.roleInfo.roleId == b.Id);
            Assert.Equal(FriendsMgr.RelationType.relation_fan, Friends.GetRoleRelation(b.Id));
            Assert.False(Servers.Roles.Get(b.Id).Fans.ContainsKey(a));
        }
        finally
        {
            b.Close();
        }
    }

    /// <summary>
    /// A blacklists B: A's own follow is refused locally (string 67, nothing sent) and, sent directly
    /// as the QR screen does, by the server (code 1, string 69); B cannot follow A either; after A
    /// removes B from the blacklist the follow goes through.
    /// </summary>
    [Fact]
    public void BlacklistRefusesFollowUntilRemoved()
    {
        TestGame.EnterLobby();
        long a = Singleton<RoleMgr>.Ins.RoleId;
        var b = new OtherRole();
        var errors = new List<int>();
        SFriendError.Handler onError = m => errors.Add(m.code);
        SFriendError.handler += onError;
        try
        {
            Friends.ToAddBlack(b.Id);
            Confirm(78);
            Until(() => Friends.IsInBlackList(b.Id));

            Friends.ToCareFirend(b.Id);
            Confirm(67);
            var care = new CCare();
            care.roleId = b.Id;
            Client2Gs.Ins.Send(care);
            Confirm(69);

            var back = new CCare();
            back.roleId = a;
            b.Send(back);
            Assert.Equal(SFriendError.IS_BLACK_NOT_CARE, b.Wait<SFriendError>().code);

            Friends.ToDeleteBlack(b.Id);
            Until(() => !Friends.IsInBlackList(b.Id));
            Friends.ToCareFirend(b.Id);
            Until(() => Friends.IsInCareList(b.Id));
            Assert.Equal(new[] { SFriendError.IS_BLACK_NOT_CARE }, errors.ToArray());
        }
        finally
        {
            SFriendError.handler -= onError;
            b.Close();
        }
    }

    /// <summary>
    /// Search on the screen: another role's id shows it; one's own id shows string 71 without
    /// asking the server; an id nobody has gets string 70; an empty search returns to the search types.
    /// </summary>
    [Fact]
    public void SearchScreenFindsOthersAndRefusesOwnId()
    {
        TestGame.EnterLobby();
        var b = new OtherRole();
        const string input = "type Canvas/FriendSearchPanel/m_search/inp_search_key ";
        try
        {
            TestGame.Do("click Canvas/MainPanel/m_addLeft/btn_friend_find");
            Until(() => ViewMgr.Ins.IsShow<FriendSearchPanel>());
            TestGame.Do("click Canvas/FriendSearchPanel/ckb_search");
            TestGame.Do(input + b.Id);
            Until(() => Host.Show().Contains("txt_role_name \"" + Servers.Roles.Get(b.Id).Name + "\""));

            TestGame.Do(input + Singleton<RoleMgr>.Ins.RoleId);
            Confirm(71);
            TestGame.Do(input + "999999999");
            Confirm(70);

            TestGame.Do(input.TrimEnd());
            Assert.True(PlayerLoop.Find("Canvas/FriendSearchPanel/m_search/m_search_type", true).activeInHierarchy);
            Assert.False(PlayerLoop.Find("Canvas/FriendSearchPanel/m_search/m_search_result", true).activeSelf);
        }
        finally
        {
            TestGame.Do("click Canvas/FriendSearchPanel/btn_close");
            b.Close();
        }
    }

    /// <summary>The names in the nearby list that start with prefix, top to bottom.</summary>
    static List<string> Shown(string prefix)
    {
        var names = new List<string>();
        foreach (var line in Host.Show().Split('\n'))
        {
            int at = line.IndexOf("txt_role_name \"" + prefix);
            if (at >= 0) names.Add(line.Substring(at + 15).Trim('"'));
        }
        return names;
    }

    static void NextPage()
    {
        TestGame.Do("drag Canvas/FriendSearchPanel/m_nearby/scp_nearby 0 2000");
        TestGame.Do("drag Canvas/FriendSearchPanel/m_nearby/scp_nearby 0 0");
    }

    /// <summary>
    /// Nearby on the screen with the filter (women 21-30, online within the hour): only the roles
    /// that match show, nearest first, 20 a page, the next page fetched when the list is dragged to its end.
    /// </summary>
    [Fact]
    public void NearbyIsFilteredNearestFirstAndPaged()
    {
        TestGame.EnterLobby();
        int lat = 20000 + new System.Random().Next(50000), lng = 100000;
        int now = FriendService.Now;
        string prefix = "近" + lat + "_";
        var expected = new List<string>();
        for (int i = 1; i <= 26; i++)
        {
            var role = Servers.Roles.Create(prefix + i, prefix + i, false);
            role.Space.basicInfo.sex = i == 23 ? 1 : 2;
            role.Space.age = i == 24 ? 35 : 25;
            role.OfflineTime = i == 25 ? now - 3 * 3600 : now - 600;
            role.Gps.weiDu = i == 26 ? 0 : lat + i;
            role.Gps.jingDu = i == 26 ? 0 : lng;
            if (i <= 22) expected.Add(prefix + i);
        }
        // the phone's position, as RoleMgr reads it after login
        Singleton<RoleMgr>.Ins.pos = new gs.role.msg.GPS { weiDu = lat, jingDu = lng };
        try
        {
            TestGame.Do("click Canvas/MainPanel/m_addLeft/btn_friend_find");
            Until(() => ViewMgr.Ins.IsShow<FriendSearchPanel>());
            TestGame.Do("click Canvas/FriendSearchPanel/ckb_nearby_user");
            // unfiltered first: every role with a position; the next page comes when the list is dragged to its end
            Until(() => Shown(prefix).Count == 20);
            NextPage();
            Until(() => Shown(prefix).Count == 25);
            TestGame.Do("click Canvas/FriendSearchPanel/m_nearby/btn_nearby_filter");
            Until(() => ViewMgr.Ins.IsShow<FriendFiltratePanel>());
            foreach (var ckb in new[] { "m_sex/ckb_sex_female", "m_ages/ckb_age_20_30", "m_lastestontime/ckb_time_1_hour" })
                TestGame.Do("toggle Canvas/FriendFiltratePanel/" + ckb);
            TestGame.Do("click Canvas/FriendFiltratePanel/btn_confirm");
            Until(() => Shown(prefix).Count == 20);
            NextPage();
            Until(() => Shown(prefix).Count == expected.Count);
            Assert.Equal(expected, Shown(prefix));
        }
        finally
        {
            TestGame.Do("click Canvas/FriendSearchPanel/btn_close");
        }
    }
}
