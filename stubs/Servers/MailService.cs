// Stand-in for the game server's mail: each role's mails go out in SMailInfo at login; a system
// mail from cfg.SystemMailCfg with a reward comes on first login and after a robot match (and
// from the GM console). Answers read, claim (the reward paid to the role with the client's change
// messages), claim all and delete read. The robot match's end also gives its kills and area to the
// robot match boards (RankService).
using System;
using System.IO;
using gs.battle.msg;
using gs.mail.msg;
using gs.role.msg;
using gs.shop.msg;

public static class MailService
{
    // SystemMailCfg ids: the welcome mail, and the one after a robot match ranked in the top three
    public const int WELCOME_MAIL = 1;
    public const int MATCH_MAIL = 2;

    public static void Register(GameServer game)
    {
        game.LoginData += (role, isNew) =>
        {
            var info = new SMailInfo();
            info.infos.AddRange(role.Mails);
            game.Send(role, info);
            if (isNew) Add(role, WELCOME_MAIL, Reward(cfg.DropType.Gold, 0, 200), Reward(cfg.DropType.Diamond, 0, 20));
        };
        game.On<CRobotXianShiBattleEndData>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null) return;
            RankService.Record(role, gs.rank.msg.EnumRankType.Role2Robot_KillNum, m.kill);
            RankService.Record(role, gs.rank.msg.EnumRankType.Role2Robot_OccupyLand, m.occupyLand);
            if (m.rank >= 1 && m.rank <= 3) AfterMatch(role);
        });
        game.On<CReadMail>((s, m) =>
        {
            var mail = Find(game.RoleOf(s), m.id);
            if (mail != null) mail.isRead = true;
        });
        game.On<CGetMailReward>((s, m) =>
        {
            var role = game.RoleOf(s);
            var mail = Find(role, m.id);
            if (mail == null || !Claim(role, mail)) return;
            var reply = new SGetMailReward();
            reply.id = mail.id;
            s.Send(reply);
        });
        game.On<CGetAllMailReward>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null) return;
            var reply = new SGetAllMailReward();
            foreach (var mail in role.Mails)
            {
                if (Claim(role, mail)) reply.isReads.Add(mail.id);
            }
            s.Send(reply);
        });
        game.On<CDeletaAllReaded>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null) return;
            var reply = new SDeletaAllReaded();
            foreach (var mail in role.Mails)
            {
                if (mail.isRead && (mail.rewards.Count == 0 || mail.isGet)) reply.ids.Add(mail.id);
            }
            role.Mails.RemoveAll(mail => reply.ids.Contains(mail.id));
            s.Send(reply);
        });
    }

    /// <summary>The mail a match brings: a gold reward.</summary>
    public static void AfterMatch(Role role)
    {
        Add(role, MATCH_MAIL, Reward(cfg.DropType.Gold, 0, 100));
    }

    /// <summary>Gives the role a new unread system mail (text from SystemMailCfg) and sends SAddmail when it is online.</summary>
    public static MailInfo Add(Role role, int cfgId, params MailReward[] rewards)
    {
        LoadCfg();
        var text = cfg.SystemMailCfg.Get(cfgId);
        var mail = new MailInfo();
        mail.id = ++role.LastMailId;
        mail.title = text.title;
        mail.content = text.content;
        mail.sendTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        mail.rewards.AddRange(rewards);
        role.Mails.Add(mail);
        var add = new SAddmail();
        add.info = mail;
        Servers.Game.Send(role, add);
        return mail;
    }

    public static MailReward Reward(int type, int id, int num)
    {
        var reward = new MailReward();
        reward.type = type;
        reward.id = id;
        reward.num = num;
        return reward;
    }

    /// <summary>Pays a mail's unclaimed rewards and marks it read and claimed; false when there is nothing to claim.</summary>
    static bool Claim(Role role, MailInfo mail)
    {
        if (mail.rewards.Count == 0 || mail.isGet) return false;
        foreach (var reward in mail.rewards)
            Pay(role, reward);
        mail.isRead = true;
        mail.isGet = true;
        return true;
    }

    /// <summary>
    /// Adds one reward to the role and tells the client: gold and diamonds with their change
    /// message, a fragment with its new count, an item (a ShopCfg id) as the role or suit it
    /// names when the role has none of it yet.
    /// </summary>
    public static void Pay(Role role, MailReward reward)
    {
        switch (reward.type)
        {
            case cfg.DropType.Gold:
                role.Gold += reward.num;
                var gold = new SGoldChange();
                gold.curMoney = role.Gold;
                gold.change = reward.num;
                Servers.Game.Send(role, gold);
                break;
            case cfg.DropType.Diamond:
                role.Diamond += reward.num;
                var diamond = new SDiamondChange();
                diamond.curMoney = role.Diamond;
                diamond.change = reward.num;
                Servers.Game.Send(role, diamond);
                break;
            case cfg.DropType.Fragment:
                int count;
                role.Fragment.TryGetValue(reward.id, out count);
                role.Fragment[reward.id] = count + reward.num;
                var frag = new SFragmentChange();
                frag.id = reward.id;
                frag.num = count + reward.num;
                Servers.Game.Send(role, frag);
                break;
            case cfg.DropType.Item:
                LoadCfg();
                var shop = cfg.ShopCfg.Get(reward.id);
                // itemType 1 a role, trail, effect or watermark, 2 a suit; the first level's id is its flagId
                if (shop == null || role.RoleRes.ContainsKey(shop.itemId) || role.RoleSuit.ContainsKey(shop.itemId)) break;
                if (shop.itemType == 1)
                {
                    role.RoleRes[shop.itemId] = shop.itemId;
                    var res = new SRoleResChange();
                    res.flagId = res.cfgId = shop.itemId;
                    Servers.Game.Send(role, res);
                }
                else if (shop.itemType == 2)
                {
                    role.RoleSuit[shop.itemId] = shop.itemId;
                    var suit = new SRoleSuitChange();
                    suit.flagId = suit.cfgId = shop.itemId;
                    Servers.Game.Send(role, suit);
                }
                break;
        }
    }

    static MailInfo Find(Role role, int id)
    {
        return role == null ? null : role.Mails.Find(mail => mail.id == id);
    }

    /// <summary>Loads the game's config tables (the shipped StreamingAssets/cfg files) once, through its own loaders.</summary>
    static void LoadCfg()
    {
        if (cfg.SystemMailCfg.GetAll() != null && cfg.ShopCfg.GetAll() != null) return;
        string dir = Path.Combine(Servers.RepoRoot, "StreamingAssets", "cfg");
        foreach (var pair in cfg.CfgManager.GetAll())
        {
            string file = Path.Combine(dir, pair.Key);
            if (File.Exists(file)) pair.Value(File.ReadAllBytes(file));
        }
    }
}
