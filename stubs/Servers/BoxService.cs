// Stand-in for the game server's treasure boxes (gs.box): the role's box slots, unlocking one box
// at a time over the box's unlockTime (minutes, BoxCfg), fast unlock for a diamond a minute left,
// opening an unlocked box for its drop, and buying the box store's box, opened at once. A box's
// drop is its DropItemCfg row: the fixed drops, and each DropItemDetailCfg group by its chance in
// ten thousand, each entry of a group drawn by its own chance.
// CBoxInfo gets SBoxInfo alone: the client sends CBoxInfo again after each of the other box replies.
using System;
using System.Collections.Generic;
using cfg;
using gs.box.msg;
using gs.drop.msg;

public static class BoxService
{
    static readonly Random s_random = new Random();

    /// <summary>Sets the box replies and sends SBoxInfo with the login data (the lobby's box badge); ShopService.Register calls it.</summary>
    public static void Register(GameServer game)
    {
        game.LoginData += (role, isNew) => ShopService.Send(role, Info(role));
        ShopService.Reply<CBoxInfo>((role, m) => ShopService.Send(role, Info(role)));
        ShopService.Reply<CUnlockBox>(Unlock);
        ShopService.Reply<CFastUnlock>(FastUnlock);
        ShopService.Reply<COpenBox>(Open);
        ShopService.Reply<CBuyBox>(Buy);
    }

    /// <summary>
    /// Puts a box (a BoxCfg id: one won in a match, the battle server's end calls this; or a GM's) in the role's first free slot and tells
    /// the client with SAddBox; returns the slot, or -1 when all Consts.MAX_BOX_NUM slots are full.
    /// </summary>
    public static int AddBox(Role role, int boxId)
    {
        ShopService.LoadCfg();
        for (int pos = 0; pos < Consts.MAX_BOX_NUM; pos++)
        {
            if (role.Boxes.ContainsKey(pos)) continue;
            role.Boxes[pos] = boxId;
            var msg = new SAddBox();
            msg.pos = pos;
            msg.one = One(role, pos);
            ShopService.Send(role, msg);
            return pos;
        }
        return -1;
    }

    /// <summary>The role's box slots and store, as CBoxInfo is answered.</summary>
    public static SBoxInfo Info(Role role)
    {
        var info = new SBoxInfo();
        info.storeLevel = role.BoxStoreLevel;
        info.storeExp = role.BoxStoreExp;
        foreach (var pos in role.Boxes.Keys)
            info.boxStore[pos] = One(role, pos);
        return info;
    }

    static OneBoxInfo One(Role role, int pos)
    {
        var one = new OneBoxInfo();
        one.id = role.Boxes[pos];
        long end;
        one.isUnlock = role.BoxUnlockEnd.TryGetValue(pos, out end);
        one.remainTime = (int)Math.Max(0, end - ShopService.Now);
        return one;
    }

    static void Unlock(Role role, CUnlockBox m)
    {
        if (!role.Boxes.ContainsKey(m.pos) || role.BoxUnlockEnd.ContainsKey(m.pos))
        {
            Refuse(role, 0);
            return;
        }
        foreach (var end in role.BoxUnlockEnd.Values)
        {
            if (end > ShopService.Now)
            {
                Refuse(role, SBoxError.UNLOCK_BOX_ING);
                return;
            }
        }
        role.BoxUnlockEnd[m.pos] = ShopService.Now + BoxCfg.Get(role.Boxes[m.pos]).unlockTime * 60L;
        var reply = new SUnlockBox();
        reply.pos = m.pos;
        ShopService.Send(role, reply);
    }

    static void FastUnlock(Role role, CFastUnlock m)
    {
        long end;
        if (!role.BoxUnlockEnd.TryGetValue(m.pos, out end) || end <= ShopService.Now)
        {
            Refuse(role, 0);
            return;
        }
        int cost = (int)Math.Ceiling((end - ShopService.Now) / 60.0);
        if (role.Diamond < cost)
        {
            Refuse(role, 0);
            return;
        }
        ShopService.AddDiamond(role, -cost);
        role.BoxUnlockEnd[m.pos] = ShopService.Now;
        var reply = new SFastUnlock();
        reply.pos = m.pos;
        ShopService.Send(role, reply);
    }

    static void Open(Role role, COpenBox m)
    {
        long end;
        if (!role.BoxUnlockEnd.TryGetValue(m.pos, out end) || end > ShopService.Now)
        {
            Refuse(role, 0);
            return;
        }
        int boxId = role.Boxes[m.pos];
        role.Boxes.Remove(m.pos);
        role.BoxUnlockEnd.Remove(m.pos);
        var reply = new SOpenBox();
        reply.pos = m.pos;
        reply.dropDetail = Drop(role, boxId);
        ShopService.Send(role, reply);
    }

    /// <summary>Buys the box the store sells at the role's store level (boxType 99), opened at once.</summary>
    static void Buy(Role role, CBuyBox m)
    {
        BoxCfg box = BoxCfg.GetAllList().Find(c => c.boxType == m.boxType && c.level == role.BoxStoreLevel);
        if (box == null || role.Diamond < box.buyPrice)
        {
            Refuse(role, 0);
            return;
        }
        ShopService.AddDiamond(role, -box.buyPrice);
        var reply = new SBuyBox();
        reply.boxType = m.boxType;
        reply.boxId = box.id;
        reply.dropDetail = Drop(role, box.id);
        ShopService.Send(role, reply);
    }

    /// <summary>Rolls the box's drop (DropItemCfg: its fixed drops, then each detail group by its chance), gives it to
    /// the role and adds the box's exp to the store.</summary>
    static DropDetail Drop(Role role, int boxId)
    {
        var drop = new DropDetail();
        DropItemCfg row = DropItemCfg.Get(boxId);
        foreach (FixDrop one in row == null ? new List<FixDrop>() : row.fixDrops)
            Add(drop, one.dropType, one.id, one.value);
        foreach (DropDetailInfo group in row == null ? new List<DropDetailInfo>() : row.dropDetails)
        {
            DropItemDetailCfg detail = DropItemDetailCfg.Get(group.dropDetailId);
            if (detail == null || s_random.Next(10000) >= group.probability) continue;
            foreach (DropInfo one in detail.subItems)
                if (s_random.Next(10000) < one.probability) Add(drop, one.dropType, one.value, one.num);
        }
        ShopService.Gain(role, drop);

        role.BoxStoreExp += BoxCfg.Get(boxId).addExp;
        BoxStoreCfg store = BoxStoreCfg.Get(role.BoxStoreLevel);
        if (store != null && store.uplevelNeedExp > 0 && role.BoxStoreExp >= store.uplevelNeedExp)
        {
            role.BoxStoreExp -= store.uplevelNeedExp;
            role.BoxStoreLevel++;
        }
        return drop;
    }

    /// <summary>Adds num of a drop: gold and diamonds keyed by their DropType, fragments and items by their id.</summary>
    static void Add(DropDetail drop, int dropType, int id, int num)
    {
        Dictionary<int, int> map = dropType == DropType.Fragment ? drop.dropFrag
            : dropType == DropType.Item ? drop.dropItem : drop.dropProp;
        int key = map == drop.dropProp ? dropType : id, have;
        map.TryGetValue(key, out have);
        map[key] = have + num;
    }

    static void Refuse(Role role, int code)
    {
        var error = new SBoxError();
        error.code = code;
        ShopService.Send(role, error);
    }
}
