using System;
using cfg;
using Xunit;

/// <summary>The profile, gifts and the rank board on the screens of the shared test game (TestGame), against the stand-in servers.</summary>
public class ProfileTests
{
    const string Page = "Canvas/InfoPanel/m_player_info_page/";

    static void Open<T>(string click) where T : View
    {
        TestGame.Do("click " + click);
        Assert.True(TestGame.Until(() => ViewMgr.Ins.IsShow<T>()), typeof(T).Name + " did not open\n" + Host.Show());
    }

    /// <summary>
    /// The lobby head opens the own profile; an over-long name comes back refused (alert 12)
    /// and changes nothing; a new name, age and sex come back and show on the profile and the lobby;
    /// an emptied age saves the age kept.
    /// </summary>
    [Fact]
    public void ChangeInfoRoundTripRefusesAnOverLongName()
    {
        TestGame.EnterLobby();
        var roleMgr = Singleton<RoleMgr>.Ins;
        string before = roleMgr.RoleName, name = "改名" + roleMgr.RoleId;
        Open<InfoPanel>("Canvas/MainPanel/btn_head_icon");
        Open<ChangeInfoPanel>(Page + "m_btn_my/btn_change_info");
        TestGame.Do("type Canvas/ChangeInfoPanel/inp_name " + new string('名', Consts.MAX_NAME_LENGTH + 1));
        TestGame.Do("click Canvas/ChangeInfoPanel/btn_close");
        Assert.True(TestGame.Until(() => Host.Show().Contains("AlertBox \"" + Utils.GetString(12) + "\"")));
        Assert.Equal(before, roleMgr.RoleName);

        Open<ChangeInfoPanel>(Page + "m_btn_my/btn_change_info");
        TestGame.Do("type Canvas/ChangeInfoPanel/inp_name " + name);
        TestGame.Do("type Canvas/ChangeInfoPanel/inp_age 25");
        TestGame.Do("click Canvas/ChangeInfoPanel/m_sex/m_female");
        TestGame.Do("click Canvas/ChangeInfoPanel/btn_close");
        Assert.True(TestGame.Until(() => roleMgr.RoleName == name));
        string shown = Host.Show();
        Assert.Contains("txt_role_name \"" + name + "\"", shown);
        Assert.Contains("txt_player_name \"" + name + "\"", shown);
        Assert.Contains("txt_base_info \"25岁", shown);
        Assert.Matches("gender\n *m_female\n", shown);
        Assert.Equal(name, Servers.Roles.Get(roleMgr.RoleId).Name);

        // an emptied age keeps the age the profile has
        Open<ChangeInfoPanel>(Page + "m_btn_my/btn_change_info");
        TestGame.Do("type Canvas/ChangeInfoPanel/inp_age");
        TestGame.Do("click Canvas/ChangeInfoPanel/btn_close");
        Assert.True(TestGame.Until(() => !ViewMgr.Ins.IsShow<ChangeInfoPanel>()));
        Assert.Equal(25, Servers.Roles.Get(roleMgr.RoleId).Space.age);
        TestGame.Do("click Canvas/InfoPanel/btn_return");
    }

    /// <summary>
    /// The position found at login is placed in the nearest known place (Chengdu's 锦江区, not the
    /// 武侯区 beside it), and the role's own profile, profile editor and rank row show it at once.
    /// </summary>
    [Fact]
    public void TheRegionFoundAtLoginShowsOnTheOwnScreensAtOnce()
    {
        TestGame.EnterLobby();
        var roleMgr = Singleton<RoleMgr>.Ins;
        var role = Servers.Roles.Get(roleMgr.RoleId);
        role.Space.area = new gs.rolespace.msg.Area();
        role.Space.basicInfo.province = string.Empty;
        UnityEngine.Input.SetLocation(30.66f, 104.08f);
        try
        {
            // a role without a region looks its position up after the login
            Client2Gs.Ins.Connect();
            Assert.True(TestGame.Until(() => roleMgr.RegionProvince == "四川省"));
            Open<InfoPanel>("Canvas/MainPanel/btn_head_icon");
            Assert.Contains("txt_region \"四川省成都市锦江区\"", Host.Show());
            Open<ChangeInfoPanel>(Page + "m_btn_my/btn_change_info");
            Assert.Equal("四川省成都市锦江区", View.GetLabelText(UnityEngine.GameObject.Find("Canvas/ChangeInfoPanel/btn_region/txt_region")));
            TestGame.Do("click Canvas/ChangeInfoPanel/btn_close");
            TestGame.Do("click Canvas/InfoPanel/btn_return");
            Open<RankPanel>("Canvas/MainPanel/btn_rank");
            Assert.True(TestGame.Until(() => Host.Show().Contains("txt_my_region \"四川省\"")), Host.Show());
            TestGame.Do("click Canvas/RankPanel/m_rank/btn_rank_close");
        }
        finally
        {
            UnityEngine.Input.SetLocation(0, 0);
            ViewMgr.Ins.JumpToView<MainPanel>(null, true);
        }
    }

    /// <summary>
    /// From B's profile the role gives B two rings (full price in diamonds) and a chocolate
    /// (80% of its gold price); a number it cannot pay is refused on the client. B's charm passes
    /// CharmLevelCfg level 1 and B's profile lists the gifts.
    /// </summary>
    [Fact]
    public void GiveGiftTakesThePriceAndRaisesTheReceiversCharm()
    {
        TestGame.EnterLobby();
        var roleMgr = Singleton<RoleMgr>.Ins;
        var b = Servers.Roles.Create("gift-" + Guid.NewGuid().ToString("N"), string.Empty, false);
        int diamond = roleMgr.Diamond + 300;
        MailService.Pay(Servers.Roles.Get(roleMgr.RoleId), MailService.Reward(DropType.Diamond, 0, 300));
        Assert.True(TestGame.Until(() => roleMgr.Diamond == diamond));
        int gold = roleMgr.Gold;
        RoleMgr.OpenRoleSpace(b.Id);
        Assert.True(TestGame.Until(() => ViewMgr.Ins.IsShow<InfoPanel>()));
        Open<GiveGiftPanel>(Page + "m_btn_other/btn_give_gift");

        TestGame.Do("click Canvas/GiveGiftPanel/scp_gift/content/cell2");
        TestGame.Do("type Canvas/GiveGiftPanel/m_buy_page/inp_num " + (diamond / 100 + 1));
        TestGame.Do("click Canvas/GiveGiftPanel/m_buy_page/btn_buy");
        Assert.Contains("AlertBox \"" + Utils.GetString(19) + "\"", Host.Show());
        TestGame.Do("type Canvas/GiveGiftPanel/m_buy_page/inp_num 2");
        TestGame.Do("click Canvas/GiveGiftPanel/m_buy_page/btn_buy");
        Assert.True(TestGame.Until(() => roleMgr.Diamond == diamond - 200));
        // SGiveGift, which follows the money change, closes the buy page
        Assert.True(TestGame.Until(() => !Host.Show().Contains("m_buy_page")));
        TestGame.Do("click Canvas/GiveGiftPanel/scp_gift/content/cell1");
        TestGame.Do("click Canvas/GiveGiftPanel/m_buy_page/btn_buy");
        Assert.True(TestGame.Until(() => roleMgr.Gold == gold - 400));
        Assert.Equal(diamond - 200, roleMgr.Diamond);
        TestGame.Do("click Canvas/GiveGiftPanel/btn_return");

        // the server raises the charm after it has sent the giver's money change
        Assert.True(TestGame.Until(() => b.Space.charm_level == 2 && b.Space.charm_exp == 2 * 50 + 5 - 100));
        RoleMgr.OpenRoleSpace(b.Id);
        Assert.True(TestGame.Until(() => Host.Show().Contains("txt_num \"巧克力×1\"")));
        Assert.Contains("txt_num \"钻戒×2\"", Host.Show());
        TestGame.Do("click Canvas/InfoPanel/btn_return");
    }

    /// <summary>The battle level board lists the roles best first and marks the own place.</summary>
    [Fact]
    public void RankListOrdersRolesByTheBoardsValue()
    {
        TestGame.EnterLobby();
        var self = Servers.Roles.Get(Singleton<RoleMgr>.Ins.RoleId);
        var low = Servers.Roles.Create("rank-" + Guid.NewGuid().ToString("N"), string.Empty, false);
        var high = Servers.Roles.Create("rank-" + Guid.NewGuid().ToString("N"), string.Empty, false);
        low.Space.battleLevel = 900;
        self.Space.battleLevel = 950;
        high.Space.battleLevel = 999;
        Open<RankPanel>("Canvas/MainPanel/btn_rank");
        Assert.True(TestGame.Until(() => Host.Show().Contains("txt_name \"" + low.Name + "\"")));
        string shown = Host.Show();
        int at(Role role) => shown.IndexOf("txt_name \"" + role.Name + "\"");
        Assert.True(at(high) < at(self) && at(self) < at(low), shown);
        Assert.Contains("txt_rank \"2\"\n        m_my_head", shown);
        TestGame.Do("click Canvas/RankPanel/m_rank/btn_rank_close");
        Assert.True(TestGame.Until(() => !ViewMgr.Ins.IsShow<RankPanel>()));
        self.Space.battleLevel = 1;
    }
}
