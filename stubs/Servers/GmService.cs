// Stand-in for the game server's GM console (CGMCommand from GMPanel; the GM flag is SRoleInfo.isGM
// from env GAME_GM_ROLES): `gold N`, `diamond N`, `box ID` and `mail` (a system mail with one of
// each reward), answered with the messages the client already handles.
using System;
using gs.gm.msg;

public static class GmService
{
    // SystemMailCfg id of the `mail` command's mail
    public const int TEST_MAIL = 3;

    public static void Register(GameServer game)
    {
        game.On<CGMCommand>((s, m) =>
        {
            var role = game.RoleOf(s);
            if (role == null || !Servers.Roles.IsGm(role)) return;
            string[] args = m.cmd.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int value = 0;
            if (args.Length == 0 || (args.Length > 1 && !int.TryParse(args[1], out value)))
            {
                Console.WriteLine("[gs] bad GM command " + m.cmd);
                return;
            }
            switch (args[0])
            {
                case "gold":
                    MailService.Pay(role, MailService.Reward(cfg.DropType.Gold, 0, value));
                    break;
                case "diamond":
                    MailService.Pay(role, MailService.Reward(cfg.DropType.Diamond, 0, value));
                    break;
                case "box":
                    BoxService.AddBox(role, value);
                    break;
                case "mail":
                    MailService.Add(role, TEST_MAIL, MailService.Reward(cfg.DropType.Gold, 0, 100), MailService.Reward(cfg.DropType.Diamond, 0, 10),
                        MailService.Reward(cfg.DropType.Fragment, 101, 5), MailService.Reward(cfg.DropType.Item, 2, 1));
                    break;
                default:
                    Console.WriteLine("[gs] unknown GM command " + m.cmd);
                    break;
            }
        });
    }
}
