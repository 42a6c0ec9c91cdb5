/*
 * Drives the shop, box, box-reminder and share screens by clicking object paths through TestGame,
 * then checks the client's RoleMgr and BoxMgr against the server-side Role. Every test first calls
 * Lobby, which empties the server role's box slots and waits for the client to catch up. Click
 * pairs each click with a condition to wait for and fails with the path and a screen dump. Sync
 * follows actions that should change nothing, so the checks after it see the server's answer and
 * do not pass merely because the answer has not arrived yet. SetGold changes gold on the server
 * and waits until the client shows it.
 */
using System;
using cfg;
using gs.box.msg;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The shop, boxes, the box reminder and sharing, through the game's own screens in the
/// shared test game (TestGame) against the stand-in game server. Each test starts and ends in the lobby.
/// </summary>
public class ShopBoxTests
{
    /// <summary>
    /// Shop items are addressed by their list position, cell0, cell1 and so on, under this prefix.
    /// </summary>
    const string Shop = "Canvas/ShopPanel/m_effects_page/scp_effects/content/";
    const string Boxes = "Canvas/OpenBoxPanel/m_boxs/";
    readonly RoleMgr roleMgr = Singleton<RoleMgr>.Ins;
    readonly BoxMgr boxMgr = Singleton<BoxMgr>.Ins;

    [Fact]
    public void BuyingWithGoldLowersTheGoldAndTheItemIsEquippedAndTakenOff()
    {
        Role role = Lobby();
        // With 500 gold the purchase must leave the gold label at 0, so this test depends on the
        // item in cell0 costing exactly 500.
        SetGold(role, 500);
        Click("Canvas/MainPanel/btn_shop", () => ViewMgr.Ins.IsShow<ShopPanel>());
        Click("Canvas/ShopPanel/m_effects_page/btn_watermark", () => Text(Shop + "cell0/txt_name") == "爱心水印");
        Click(Shop + "cell0/m_select/m_no_level/btn_buy_no_level", () => ViewMgr.Ins.IsShow<MessageBoxPanel>());
        Click("Canvas/MessageBoxPanel/btn_ok", () => ViewMgr.Ins.IsShow<RoleUpPanel>());
        Assert.Equal("0", Text("Canvas/ShopPanel/m_my_money/m_my_gold"));
        Assert.True(role.RoleRes.ContainsKey(301));

        TestGame.Do("wait 0.6");
        Click("Canvas/RoleUpPanel/m_bg", () => !ViewMgr.Ins.IsShow<RoleUpPanel>());
        Click(Shop + "cell0/m_select/m_no_level/btn_use_no_level", () => Active(Shop + "cell0/m_used"));
        Click(Shop + "cell0/m_select/m_no_level/btn_delete_no_level", () => !Active(Shop + "cell0/m_used"));
        Assert.True(Active(Shop + "cell0/m_select/m_no_level/btn_use_no_level"));
        Click("Canvas/ShopPanel/m_effects_page/btn_return", () => ViewMgr.Ins.IsShow<MainPanel>());
    }

    [Fact]
    public void TooLittleGoldShowsTheShortageAndRealMoneyGoodsStayUnpaid()
    {
        Role role = Lobby();
        // 999 gold is too little for the cell1 item: string 18 appears and no confirmation box
        // opens.
        SetGold(role, 999);
        int diamonds = role.Diamond;
        Click("Canvas/MainPanel/btn_shop", () => Text(Shop + "cell1/txt_name") == "忍者");
        Click(Shop + "cell1/m_select/m_no_level/btn_buy_no_level", () => Host.Show().Contains(Utils.GetString(18)));
        Assert.False(ViewMgr.Ins.IsShow<MessageBoxPanel>());

        Click("Canvas/ShopPanel/m_my_money/btn_add_gold", () => Text("Canvas/ShopPanel/m_money_page/scp_diamond/content/cell0/baoshi/Image/txt_name") == "60钻石");
        Click("Canvas/ShopPanel/m_money_page/scp_diamond/content/cell0", () => ViewMgr.Ins.IsShow<MessageBoxPanel>());
        TestGame.Do("click Canvas/MessageBoxPanel/btn_ok");
        // Waits for any reply to the diamond-pack purchase, so the checks below see unchanged
        // diamonds, gold and resource 21 after the server has answered.
        Sync();
        Assert.Equal(diamonds, roleMgr.Diamond);
        Assert.Equal(diamonds, role.Diamond);
        Assert.Equal(999, roleMgr.Gold);
        Assert.False(role.RoleRes.ContainsKey(21));

        // a fragment change on the money page leaves its packs in place: the second is not the role page's 忍者
        SetGold(role, 1000);
        var frag = new gs.shop.msg.SFragmentChange();
        frag.id = FragmentCfg.GetAllList()[0].id;
        // The message sends the role's current count of the first fragment, or 0 if the client has
        // none.
        frag.num = roleMgr.Fragment.TryGetValue(frag.id, out int have) ? have : 0;
        ShopService.Send(role, frag);
        Sync();
        Click("Canvas/ShopPanel/m_money_page/scp_diamond/content/cell1", () => ViewMgr.Ins.IsShow<MessageBoxPanel>());
        TestGame.Do("click Canvas/MessageBoxPanel/btn_ok");
        Sync();
        Assert.Equal(1000, role.Gold);
        Click("Canvas/ShopPanel/m_money_page/btn_return_epage", () => Active("Canvas/ShopPanel/m_effects_page"));
        Click("Canvas/ShopPanel/m_effects_page/btn_return", () => ViewMgr.Ins.IsShow<MainPanel>());
    }

    [Fact]
    public void ABoxUnlocksAloneFastUnlocksWithDiamondsAndOpensForItsDrop()
    {
        Role role = Lobby();
        // AddBox returns the slot position, which is also the key into BoxsDic.
        int first = BoxService.AddBox(role, 1), second = BoxService.AddBox(role, 1);
        // Tops diamonds up to unlockTime + 5; the fast unlock later leaves exactly 5, so it costs
        // unlockTime diamonds here (for example, 105 before and 5 after if unlockTime is 100).
        ShopService.AddDiamond(role, BoxCfg.Get(1).unlockTime + 5 - role.Diamond);
        Click("Canvas/MainPanel/btn_box", () => ViewMgr.Ins.IsShow<OpenBoxPanel>() && boxMgr.BoxsDic.Count == 2);
        Click(Boxes + "box1/m_haveBox/m_beginDeblock/btn_beginDeblock", () => Active(Boxes + "box1/m_haveBox/m_diamondOpen"));
        // A second box cannot start unlocking while another one is unlocking: string 99 appears
        // and the box stays locked.
        Click(Boxes + "box2/m_haveBox/m_beginDeblock/btn_beginDeblock", () => Host.Show().Contains(Utils.GetString(99)));
        Assert.False(boxMgr.BoxsDic[second].isUnlock);

        Click(Boxes + "box1/m_haveBox/m_diamondOpen/btn_useDiamondOpenBox", () => Text("Canvas/BoxInfoPanel/m_diamondOpen/m_remainTime/txt_RemainTime") != "");
        Click("Canvas/BoxInfoPanel/m_diamondOpen/btn_useDiamondOpenBox", () => Active("Canvas/BoxInfoPanel/m_canOpen"));
        Assert.Equal(5, roleMgr.Diamond);

        int gold = roleMgr.Gold;
        // Opening removes the box's slot from BoxsDic.
        Click("Canvas/BoxInfoPanel/m_canOpen/btn_Open", () => ViewMgr.Ins.IsShow<OneBoxPanel>() && !boxMgr.BoxsDic.ContainsKey(first));
        var drop = boxMgr.CurOpenBoxDrop;
        // The chip container has one child for each dropped fragment plus one more child.
        Assert.True(TestGame.Until(() => GameObject.Find("Canvas/OneBoxPanel/m_chipParent").transform.childCount == drop.dropFrag.Count + 1, 5));
        Assert.Equal(gold + drop.dropProp[DropType.Gold], roleMgr.Gold);
        foreach (var pair in drop.dropFrag)
            Assert.Equal(role.Fragment[pair.Key], roleMgr.Fragment[pair.Key]);
        TestGame.Do("wait 1.6");
        Click("Canvas/OneBoxPanel/m_bg", () => ViewMgr.Ins.IsShow<OpenBoxPanel>());
        Click("Canvas/OpenBoxPanel/btn_return", () => ViewMgr.Ins.IsShow<MainPanel>());
    }

    [Fact]
    public void AnUnlockingBoxSchedulesTheReminderInTheBackgroundAndComingBackCancelsIt()
    {
        Role role = Lobby();
        var unlock = new CUnlockBox();
        unlock.pos = BoxService.AddBox(role, 1);
        Client2Gs.Ins.Send(unlock);
        // The remaining time becomes positive only after the client has handled the server's
        // unlock reply.
        Assert.True(TestGame.Until(() => boxMgr.BoxUnClockRemainTime() > 0));

        TestGame.Do("pause");
        // Pausing with one box unlocking schedules exactly one notification, and resuming cancels
        // it.
        Assert.Single(LocalNotification.PendingIds);
        TestGame.Do("resume");
        Assert.Empty(LocalNotification.PendingIds);
    }

    [Fact]
    public void SharingTheGameGivesTheRewardOnce()
    {
        Role role = Lobby();
        int diamonds = roleMgr.Diamond;
        Click("Canvas/MainPanel/m_addLeft/btn_share", () => Text("Canvas/MainSharePanel/txt_is_get") == Utils.GetString(154));
        Click("Canvas/MainSharePanel/btn_share", () => ViewMgr.Ins.IsShow<GainPanel>());
        Assert.Equal(diamonds + ShopService.ShareDiamond, roleMgr.Diamond);
        // The status label changes from string 154 to 155 once the reward has been claimed.
        Assert.Equal(Utils.GetString(155), Text("Canvas/MainSharePanel/txt_is_get"));

        Click("Canvas/GainPanel/btn_ok", () => !ViewMgr.Ins.IsShow<GainPanel>());
        // The second share is clicked without waiting for anything; Sync then shows that no reward
        // panel appeared and the server's diamonds did not change.
        TestGame.Do("click Canvas/MainSharePanel/btn_share");
        Sync();
        Assert.False(ViewMgr.Ins.IsShow<GainPanel>());
        Assert.Equal(diamonds + ShopService.ShareDiamond, role.Diamond);
        Click("Canvas/MainSharePanel/btn_close", () => !ViewMgr.Ins.IsShow<MainSharePanel>());
    }

    /// <summary>In the lobby, the server's role with empty box slots.</summary>
    Role Lobby()
    {
        TestGame.EnterLobby();
        Role role = Servers.Roles.Get(roleMgr.RoleId);
        // Clears both the slots and their unlock end times, so AddBox starts from empty slots;
        // Sync lets the client's BoxMgr catch up.
        role.Boxes.Clear();
        role.BoxUnlockEnd.Clear();
        Sync();
        return role;
    }

    void SetGold(Role role, int gold)
    {
        // Adds the difference, which is negative when lowering gold: a role with 1200 gold set to
        // 1000 gets AddGold(-200).
        ShopService.AddGold(role, gold - role.Gold);
        Assert.True(TestGame.Until(() => roleMgr.Gold == gold));
    }

    /// <summary>A CBoxInfo round trip: every reply to what was sent before it has been handled.</summary>
    void Sync()
    {
        bool answered = false;
        // The handler is removed after the reply arrives, so handlers from earlier Syncs do not
        // pile up on the action.
        Action onInfo = () => answered = true;
        boxMgr.UpdateBoxInfoAction += onInfo;
        Client2Gs.Ins.Send(new CBoxInfo());
        Assert.True(TestGame.Until(() => answered));
        boxMgr.UpdateBoxInfoAction -= onInfo;
    }

    static void Click(string path, Func<bool> then)
    {
        TestGame.Do("click " + path);
        Assert.True(TestGame.Until(then), path + "\n" + Host.Show());
    }

    static string Text(string path)
    {
        GameObject go = GameObject.Find(path);
        // Returns null when no object is found at the path; otherwise the object must carry a Text
        // component.
        return go == null ? null : go.GetComponent<Text>().text;
    }

    static bool Active(string path)
    {
        GameObject go = GameObject.Find(path);
        // Returns false if the object is inactive or any of its parents is inactive.
        return go != null && go.activeInHierarchy;
    }
}
