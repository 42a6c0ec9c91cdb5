// Stand-in for the game server's role space module: opening a role's space, changing one's own
// info, head and hobbies, the photo upload and its check, and gifts (price from GiftCfg, charm
// levels from CharmLevelCfg). The tables come from the resource folder's cfg/*.oc files; photos are
// checked against what the HTTP server keeps under <data>/photo.
using System;
using System.Collections.Generic;
using System.IO;
using cfg;
using gs.rank.msg;
using gs.role.msg;
using gs.rolespace.msg;

/// <summary>
/// Register reads Consts, GiftCfg and CharmLevelCfg from the resource folder's cfg directory when
/// those files exist, and fills the sensitive word list. It then attaches one handler per
/// role-space request to the game server; each handler that needs the caller returns without a
/// reply when the session has no role. Space, interest, head and photo requests read or overwrite
/// fields of the Role records held in Servers.Roles and echo them back. ChangeInfo replies with the
/// first failing SChangeError code, checking in this order: name length, sensitive word, name
/// already taken, age, sex. Otherwise it writes the fields and replies through Info. GiveGift
/// charges the giver and sends it SGiveGift, then credits the receiver's gift counts, its charm
/// board through RankService.Record and its charm level, which stops rising at the last level
/// CharmLevelCfg defines.
/// </summary>
public static class RoleSpaceService
{
    // SChangeError codes, shown by RoleMgr as strings 16, 12, 13, 14, 15
    const int Change_Failed = 1;
    const int Name_Length = 2;
    const int Name_Sensitive = 3;
    const int Name_Used = 4;
    const int Age_Wrong = 5;

    static readonly List<string> s_words = new List<string>();

    public static void Register(GameServer game)
    {
        LoadCfg(Consts.Path, Consts.Load);
        LoadCfg(GiftCfg.Path, GiftCfg.Load);
        LoadCfg(CharmLevelCfg.Path, CharmLevelCfg.Load);
        string words = Path.Combine(Servers.ResDir, "cfg", "sensitive_words.txt");
        if (File.Exists(words))
        {
            foreach (var line in File.ReadAllLines(words))
                if (line.Trim().Length > 0) s_words.Add(line.Trim());
        }

        game.On<COpenRoleSpace>((s, m) =>
        {
            var other = Servers.Roles.Get(m.roleId);
            if (other == null) return;
            var reply = new SOpenRoleSpace();
            reply.info = other.Space;
            reply.offlineTime = other.Session != null ? 0 : (other.OfflineTime > 0 ? other.OfflineTime : other.CreateTime);
            reply.GPS = other.Gps;
            s.Send(reply);
        });
        game.On<COpenInterest>((s, m) =>
        {
            var other = Servers.Roles.Get(m.roleId);
            if (other == null) return;
            var reply = new SOpenInterest();
            reply.insAll = other.InsAll;
            s.Send(reply);
        });
        game.On<CChangeInterest>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null) return;
            var ins = new Interests();
            ins.ins = m.ins;
            role.InsAll[m.insType] = ins;
            var reply = new SChangeInterest();
            reply.insType = m.insType;
            reply.ins = m.ins;
            s.Send(reply);
        });
        game.On<gs.rolespace.msg.CChangeHead>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null) return;
            role.Space.basicInfo.headId = m.headId;
            role.Space.basicInfo.head_frame = m.frameId;
            var reply = new SChangeHead();
            reply.headId = m.headId;
            reply.frameId = m.frameId;
            s.Send(reply);
        });
        game.On<CChangeInfo>((s, m) => ChangeInfo(game, s, m));
        game.On<CUpLoadPhoto>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null) return;
            var reply = new SUpLoadPhoto();
            reply.photo_vision = role.NewPhotoVision = m.photo_vision;
            s.Send(reply);
            // the check passes when the photo reached the photo endpoint
            var check = new SPhotoCheckStatus();
            check.code = role.NewPhotoCode = File.Exists(Path.Combine(Servers.DataDir, "photo", m.photo_vision + ".jpg")) ? 0 : 2;
            if (check.code == 0) role.Space.basicInfo.photo_vision = m.photo_vision;
            s.Send(check);
        });
        game.On<CGiveGift>((s, m) => GiveGift(game, s, m));
        game.On<CLookMyGift>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null) return;
            var reply = new SLookMyGift();
            reply.info = role.Gifts;
            List<OneRankInfo> board = RankService.Board(RankService.AllRoles(), EnumRankType.Charm, EnumTimeType.Total);
            reply.charmRank = board.FindIndex(one => one.roleInfo.roleId == role.Id && one.curBetter > 0) + 1;
            s.Send(reply);
        });
    }

    static void LoadCfg(string name, CfgManager.OnLoaded load)
    {
        string file = Path.Combine(Servers.ResDir, "cfg", name);
        if (File.Exists(file)) load(File.ReadAllBytes(file));
    }

    /// <summary>Checks the name (length, sensitive words, another role's), the age and the sex; keeps and echoes them.</summary>
    static void ChangeInfo(GameServer game, Net.Session s, CChangeInfo m)
    {
        var role = game.RoleOf(s);
        if (role == null) return;
        string name = m.name.Trim();
        int code = 0;
        if (name.Length < Consts.MIN_NAME_LENGTH || name.Length > Consts.MAX_NAME_LENGTH)
            code = Name_Length;
        else if (s_words.Exists(word => name.Contains(word)))
            code = Name_Sensitive;
        else if (RankService.AllRoles().Exists(other => other != role && other.Name == name))
            code = Name_Used;
        else if (m.age < 1 || m.age > 100)
            code = Age_Wrong;
        else if (m.sex != 1 && m.sex != 2)
            code = Change_Failed;
        if (code != 0)
        {
            var error = new SChangeError();
            error.code = code;
            s.Send(error);
            return;
        }

        var info = role.Space;
        info.basicInfo.name = name;
        info.basicInfo.age = info.age = m.age;
        info.basicInfo.sex = m.sex;
        info.basicInfo.province = m.area.province;
        info.constellation = m.constellation;
        info.habby = m.habby;
        info.affective_state = m.affective_state;
        info.job = m.job;
        info.area = m.area;
        s.Send(Info(role));
    }

    /// <summary>The role's profile as SChangeInfo tells the client of a change.</summary>
    public static SChangeInfo Info(Role role)
    {
        var info = role.Space;
        var reply = new SChangeInfo();
        reply.name = role.Name;
        reply.age = info.age;
        reply.sex = info.basicInfo.sex;
        reply.constellation = info.constellation;
        reply.habby = info.habby;
        reply.affective_state = info.affective_state;
        reply.job = info.job;
        reply.area = info.area;
        return reply;
    }

    /// <summary>
    /// Takes the price (GiveGiftPanel's: sellDiscount below 0 is the full price, else that percent
    /// rounded up, times the number) in gold or diamonds; a giver short of it gets no reply. The
    /// receiver gains charmValue per gift, levelling up through CharmLevelCfg.
    /// </summary>
    static void GiveGift(GameServer game, Net.Session s, CGiveGift m)
    {
        var role = game.RoleOf(s);
        var other = Servers.Roles.Get(m.otheadId);
        var gift = GiftCfg.GetAll() == null ? null : GiftCfg.Get(m.giftId);
        if (role == null || other == null || gift == null || m.giftNum < 1) return;
        int price = (gift.sellDiscount < 0 ? gift.sellMoney : (int)Math.Ceiling(gift.sellMoney * gift.sellDiscount / 100.0)) * m.giftNum;
        if (gift.sellMoneyType == 2)
        {
            if (role.Diamond < price) return;
            role.Diamond -= price;
            var change = new SDiamondChange();
            change.curMoney = role.Diamond;
            change.change = -price;
            s.Send(change);
        }
        else
        {
            if (role.Gold < price) return;
            role.Gold -= price;
            var change = new SGoldChange();
            change.curMoney = role.Gold;
            change.change = -price;
            s.Send(change);
        }
        var given = new SGiveGift();
        given.giftId = m.giftId;
        given.giftNum = m.giftNum;
        s.Send(given);

        int num;
        other.Gifts.TryGetValue(m.giftId, out num);
        other.Gifts[m.giftId] = num + m.giftNum;
        var info = new GiftGiveInfo();
        info.geftId = m.giftId;
        info.giftNum = m.giftNum;
        info.isAnonym = m.isAnonym;
        info.giveName = role.Name;
        other.Space.giftGiveList.Add(info);
        int charm = gift.charmValue * m.giftNum;
        RankService.Record(other, EnumRankType.Charm, charm);
        var space = other.Space;
        space.charm_level = Math.Max(space.charm_level, 1);
        space.charm_exp += charm;
        CharmLevelCfg level;
        while ((level = CharmLevelCfg.Get(space.charm_level)) != null && space.charm_exp >= level.upLevelExp
            && CharmLevelCfg.Get(space.charm_level + 1) != null)
        {
            space.charm_exp -= level.upLevelExp;
            space.charm_level++;
        }
        // HeadFrameCfg 3 (魅力头像框) comes with charm level 4; the role has it from its next login
        if (space.charm_level >= 4) other.HeadFrameIds.Add(3);

        var receive = new SReceiveGift();
        receive.info = info;
        game.Send(other, receive);
        var charmChange = new SCharmChange();
        charmChange.level = space.charm_level;
        charmChange.exp = space.charm_exp;
        game.Send(other, charmChange);
    }
}
