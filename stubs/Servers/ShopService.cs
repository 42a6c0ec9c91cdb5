// Stand-in for the game server's shop (gs.shop), the role's money and the share reward (gs.role):
// buying with gold or diamonds, equipping and taking off, making from fragments, upgrading, the
// daily card award, and the share reward once a day; it registers the boxes (BoxService) too.
// Goods priced in real money are never paid here: the billing stand-in answers unpaid, so nothing
// is granted. Prices, items and rewards come from the game's own config tables
// (StreamingAssets/cfg), loaded through the game's own loaders.
using System;
using System.IO;
using cfg;
using gs.drop.msg;
using gs.role.msg;
using gs.shop.msg;

public static class ShopService
{
    /// <summary>Diamonds the share reward gives; no config table names one.</summary>
    public const int ShareDiamond = 20;

    static GameServer s_game;
    static bool s_cfgLoaded;

    public static void Register(GameServer game)
    {
        s_game = game;
        Reply<CBuyItem>(Buy);
        Reply<CUseShop>(Use);
        Reply<CUnloadShop>(Unload);
        Reply<CCompound>(Compound);
        Reply<CUpLevel>(UpLevel);
        Reply<CGetCardAward>(GetCardAward);
        Reply<COpenShareGame>((role, m) =>
        {
            var reply = new SOpenShareGame();
            reply.isShare = role.ShareDay == DateTime.Today;
            Send(role, reply);
        });
        Reply<CShareGame>(Share);
        BoxService.Register(game);
    }

    /// <summary>Sets the reply to T from a logged-in role, with the config tables loaded.</summary>
    public static void Reply<T>(Action<Role, T> reply) where T : Net.Message, new()
    {
        s_game.On<T>((s, m) =>
        {
            var role = s_game.RoleOf(s);
            if (role == null) return;
            LoadCfg();
            reply(role, m);
        });
    }

    /// <summary>Loads the tables the shop and box replies read, once, through the game's own loaders.</summary>
    public static void LoadCfg()
    {
        if (s_cfgLoaded) return;
        var loaders = CfgManager.GetAll();
        foreach (var name in new[] { ShopCfg.Path, RoleResCfg.Path, ResSuitCfg.Path, FragmentCfg.Path, BoxCfg.Path,
            BoxStoreCfg.Path, CardAwardCfg.Path, DropItemCfg.Path, DropItemDetailCfg.Path, Consts.Path })
            loaders[name](File.ReadAllBytes(Path.Combine(Servers.RepoRoot, "StreamingAssets", "cfg", name)));
        s_cfgLoaded = true;
    }

    public static void Send(Role role, Net.Message msg)
    {
        s_game.Send(role, msg);
    }

    public static int Now
    {
        get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }

    static void Buy(Role role, CBuyItem m)
    {
        ShopCfg item = ShopCfg.Get(m.shopId);
        if (item == null || Owns(role, item)) return;
        if (item.priceType == MoneyType.RMB)
        {
            Console.WriteLine("[gs] shop " + item.id + " is sold for real money: unpaid");
            return;
        }
        int price = item.discount > 0 ? (int)Math.Ceiling(item.buyPrice * item.discount * 0.01) : item.buyPrice;
        int money = item.priceType == MoneyType.Gold ? role.Gold : item.priceType == MoneyType.Diamond ? role.Diamond : -1;
        if (money < price) return;
        if (item.priceType == MoneyType.Gold) AddGold(role, -price);
        else AddDiamond(role, -price);

        if (item.dropItemType == ShopItemDropType.Gold) AddGold(role, item.dropItemNum);
        else if (item.dropItemType == ShopItemDropType.Diamond) AddDiamond(role, item.dropItemNum);
        else if (item.dropItemType == ShopItemDropType.Card) GiveCard(role, item.id);
        if (item.itemType == ItemType.ROLE || item.itemType == ItemType.SUIT) SetRes(role, item, item.itemId);
        var reply = new SBuyItem();
        reply.shopId = item.id;
        Send(role, reply);
    }

    static void Use(Role role, CUseShop m)
    {
        ShopCfg item = ShopCfg.Get(m.shopId);
        if (item == null || !Owns(role, item)) return;
        role.UseResSuit[Slot(item)] = item.itemId;
        SendUse(role);
    }

    static void Unload(Role role, CUnloadShop m)
    {
        ShopCfg item = ShopCfg.Get(m.shopId);
        if (item == null) return;
        int slot = Slot(item), flagId;
        if (role.UseResSuit.TryGetValue(slot, out flagId) && flagId == item.itemId) role.UseResSuit.Remove(slot);
        var reply = new SUnloadShop();
        reply.shopId = item.id;
        Send(role, reply);
        // SUnloadShop has no handler in the client: only SUseShop changes what it shows as equipped
        SendUse(role);
    }

    static void Compound(Role role, CCompound m)
    {
        ShopCfg item = ShopCfg.Get(m.shopId);
        if (item == null || Owns(role, item)) return;
        int[] row = Row(item, item.itemId);
        if (row == null || row[0] <= 0 || !TakeFragments(role, row[0], row[1])) return;
        SetRes(role, item, item.itemId);
        var reply = new SCompound();
        reply.shopId = item.id;
        Send(role, reply);
    }

    static void UpLevel(Role role, CUpLevel m)
    {
        ShopCfg item = ShopCfg.Get(m.shopId);
        if (item == null || !Owns(role, item)) return;
        int nextId = Row(item, IsSuit(item) ? role.RoleSuit[item.itemId] : role.RoleRes[item.itemId])[3];
        int[] next = nextId > 0 ? Row(item, nextId) : null;
        if (next == null || role.Gold < next[2] || !TakeFragments(role, next[0], next[1])) return;
        if (next[2] > 0) AddGold(role, -next[2]);
        SetRes(role, item, nextId);
        var reply = new SUpLevel();
        reply.shopId = item.id;
        Send(role, reply);
    }

    static void GetCardAward(Role role, CGetCardAward m)
    {
        CardAwardCfg award = CardAwardCfg.Get(role.CardId);
        if (award == null || role.CardPastTime <= Now || role.CardAwardDay == DateTime.Today) return;
        role.CardAwardDay = DateTime.Today;
        role.HaveCardAward = false;
        AddDiamond(role, award.award);
        SendCardTime(role);
        var reply = new SGetCardAward();
        reply.award = award.award;
        Send(role, reply);
    }

    static void Share(Role role, CShareGame m)
    {
        var reply = new SShareGame();
        reply.code = SShareGame.Today_Get;
        if (role.ShareDay != DateTime.Today)
        {
            role.ShareDay = DateTime.Today;
            reply.code = SShareGame.Have_Reaward;
            reply.dropDetail.dropProp[DropType.Diamond] = ShareDiamond;
            Gain(role, reply.dropDetail);
        }
        Send(role, reply);
    }

    /// <summary>A week, month or year card from now, or from the end of the card the role holds.</summary>
    static void GiveCard(Role role, int cardId)
    {
        int days = cardId == Consts.CARD_WEEK_ID ? 7 : cardId == Consts.CARD_MONTH_ID ? 30 : 365;
        role.CardPastTime = Math.Max(role.CardPastTime, Now) + days * 86400;
        role.CardId = cardId;
        role.HaveCardAward = role.CardAwardDay != DateTime.Today;
        SendCardTime(role);
    }

    /// <summary>Gives the role a drop: gold and diamonds keyed by DropType, items (RoleResCfg ids) it lacks, fragments.</summary>
    public static void Gain(Role role, DropDetail drop)
    {
        foreach (var pair in drop.dropProp)
        {
            if (pair.Key == DropType.Gold) AddGold(role, pair.Value);
            else if (pair.Key == DropType.Diamond) AddDiamond(role, pair.Value);
        }
        foreach (var pair in drop.dropItem)
        {
            RoleResCfg res = RoleResCfg.Get(pair.Key);
            if (role.RoleRes.ContainsKey(res.flagId)) continue;
            role.RoleRes[res.flagId] = pair.Key;
            var msg = new SRoleResChange();
            msg.flagId = res.flagId;
            msg.cfgId = pair.Key;
            Send(role, msg);
        }
        foreach (var pair in drop.dropFrag)
            AddFragment(role, pair.Key, pair.Value);
    }

    public static void AddGold(Role role, int change)
    {
        role.Gold += change;
        var msg = new SGoldChange();
        msg.curMoney = role.Gold;
        msg.change = change;
        Send(role, msg);
    }

    public static void AddDiamond(Role role, int change)
    {
        role.Diamond += change;
        var msg = new SDiamondChange();
        msg.curMoney = role.Diamond;
        msg.change = change;
        Send(role, msg);
    }

    static void AddFragment(Role role, int id, int change)
    {
        int have;
        role.Fragment.TryGetValue(id, out have);
        role.Fragment[id] = have + change;
        var msg = new SFragmentChange();
        msg.id = id;
        msg.num = have + change;
        Send(role, msg);
    }

    static bool TakeFragments(Role role, int id, int num)
    {
        int have;
        role.Fragment.TryGetValue(id, out have);
        if (have < num) return false;
        if (num > 0) AddFragment(role, id, -num);
        return true;
    }

    static bool IsSuit(ShopCfg item)
    {
        return item.tabType == ShopTabType.Suit;
    }

    /// <summary>Owned items are keyed by the shop row's itemId, the id of their first level.</summary>
    static bool Owns(Role role, ShopCfg item)
    {
        return IsSuit(item) ? role.RoleSuit.ContainsKey(item.itemId) : role.RoleRes.ContainsKey(item.itemId);
    }

    /// <summary>The equip slot: the resource type (0 role, 1 trail, 2 effect, 3 watermark) or 8 for a suit.</summary>
    static int Slot(ShopCfg item)
    {
        return IsSuit(item) ? ResType.Suit : RoleResCfg.Get(item.itemId).resType;
    }

    /// <summary>An item level's fragment id, fragments and gold it costs, and the next level's id (-1 at the top).</summary>
    static int[] Row(ShopCfg item, int id)
    {
        if (IsSuit(item))
        {
            ResSuitCfg suit = ResSuitCfg.Get(id);
            return suit == null ? null : new[] { suit.fragId, suit.fragNum, suit.gold, suit.nextId };
        }
        RoleResCfg res = RoleResCfg.Get(id);
        return res == null ? null : new[] { res.fragId, res.fragNum, res.gold, res.nextId };
    }

    static void SetRes(Role role, ShopCfg item, int cfgId)
    {
        if (IsSuit(item))
        {
            role.RoleSuit[item.itemId] = cfgId;
            var suit = new SRoleSuitChange();
            suit.flagId = item.itemId;
            suit.cfgId = cfgId;
            Send(role, suit);
            return;
        }
        role.RoleRes[item.itemId] = cfgId;
        var res = new SRoleResChange();
        res.flagId = item.itemId;
        res.cfgId = cfgId;
        Send(role, res);
    }

    static void SendUse(Role role)
    {
        var reply = new SUseShop();
        reply.useResSuit = role.UseResSuit;
        Send(role, reply);
    }

    static void SendCardTime(Role role)
    {
        var msg = new SCardTimeChange();
        msg.cardPastTime = role.CardPastTime;
        msg.haveCardAward = role.HaveCardAward;
        Send(role, msg);
    }
}
