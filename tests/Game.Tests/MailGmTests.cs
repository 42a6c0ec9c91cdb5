using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>Mail, the GM console and the download half of the start (resource hot update), in the test game.</summary>
public class MailGmTests
{
    /// <summary>
    /// Two mails from the stand-in; on the mail screen reading one clears its unread mark,
    /// claiming pays its gold, claim all takes the other and delete read removes both.
    /// </summary>
    [Fact]
    public void MailScreenReadsClaimsAndDeletesTheServersMails()
    {
        TestGame.EnterLobby();
        var roleMgr = Singleton<RoleMgr>.Ins;
        var role = Servers.Roles.Get(roleMgr.RoleId);
        var first = MailService.Add(role, MailService.MATCH_MAIL, MailService.Reward(cfg.DropType.Gold, 0, 100));
        var last = MailService.Add(role, MailService.MATCH_MAIL, MailService.Reward(cfg.DropType.Gold, 0, 100));
        Assert.True(TestGame.Until(() => MailMgr.Ins.GetMail(last.id) != null));
        int unread = MailMgr.Ins.GetUnreadCount();
        Assert.NotNull(GameObject.Find("Canvas/MainPanel/m_addLeft/btn_mail/m_mailRedDot"));

        TestGame.Do("click Canvas/MainPanel/m_addLeft/btn_mail");
        TestGame.Do("click Canvas/MailPanel/m_list/m_mail_cell0");
        Assert.Equal(unread - 1, MailMgr.Ins.GetUnreadCount());
        int gold = roleMgr.Gold;
        TestGame.Do("click Canvas/MailPanel/m_detail/btn_get");
        Assert.True(TestGame.Until(() => MailMgr.Ins.GetMail(last.id).isGet));
        Assert.Equal(gold + 100, roleMgr.Gold);

        TestGame.Do("click Canvas/MailPanel/btn_get_all");
        Assert.True(TestGame.Until(() => MailMgr.Ins.GetMail(first.id).isGet));
        Assert.Equal(role.Gold, roleMgr.Gold);
        TestGame.Do("click Canvas/MailPanel/btn_delete_read");
        Assert.True(TestGame.Until(() => MailMgr.Ins.Mails.Count == 0));
        Assert.Null(GameObject.Find("Canvas/MainPanel/m_addLeft/btn_mail/m_mailRedDot"));
        TestGame.Do("click Canvas/MailPanel/btn_return");
    }

    /// <summary>The GM console (opened as the lobby's GM button does) sends `gold 500` and the role gets it.</summary>
    [Fact]
    public void GmConsoleGoldCommandAddsGold()
    {
        TestGame.EnterLobby();
        var roleMgr = Singleton<RoleMgr>.Ins;
        Environment.SetEnvironmentVariable("GAME_GM_ROLES", roleMgr.RoleId.ToString());
        try
        {
            int gold = roleMgr.Gold;
            ViewMgr.Ins.ShowTopView<GMPanel>();
            TestGame.Do("type Canvas/GMPanel/inp_cmd gold 500");
            TestGame.Do("click Canvas/GMPanel/btn_send");
            Assert.True(TestGame.Until(() => roleMgr.Gold == gold + 500));
            TestGame.Do("click Canvas/GMPanel/btn_close");
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_GM_ROLES", null);
        }
    }

    /// <summary>
    /// A resource server of the test's own at a newer version; ResUpdateMgr.Load (as the
    /// loading screen runs it at the start) asks to download, writes the changed file under the
    /// persistent res folder, leaves the file that equals the shipped one (by the shipped file
    /// list), and refuses the file whose MD5 does not match, keeping it out of the local file list
    /// so that the next update fetches it again.
    /// </summary>
    [Fact]
    public void HotUpdateWritesTheChangedFileAndRefusesAWrongMd5()
    {
        TestGame.Start();
        string dir = Path.Combine(Path.GetTempPath(), "game-res-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "files", "cfg"));
        File.WriteAllText(Path.Combine(dir, "version.txt"), "1.0.0.1");
        byte[] good = Encoding.UTF8.GetBytes("new table"), bad = Encoding.UTF8.GetBytes("tampered");
        File.WriteAllBytes(Path.Combine(dir, "files", "cfg", "cfg.Good.oc"), good);
        File.WriteAllBytes(Path.Combine(dir, "files", "cfg", "cfg.Bad.oc"), bad);
        byte[] shipped = File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "cfg", "cfg.Strings.oc"));
        File.WriteAllBytes(Path.Combine(dir, "files", "cfg", "cfg.Strings.oc"), shipped);
        File.WriteAllText(Path.Combine(dir, "files", "filelist.txt"),
            "/cfg/cfg.Good.oc;" + ResUpdateMgr.GetFileMd5(good) + ";9\n/cfg/cfg.Bad.oc;" + ResUpdateMgr.GetFileMd5(good) + ";8\n"
            + "/cfg/cfg.Strings.oc;" + ResUpdateMgr.GetFileMd5(shipped) + ";" + shipped.Length + "\n");
        string http = "http://127.0.0.1:" + new HttpServer(dir, dir).Start(0);

        string version = GameConst.Version, versionPath = GameConst.ServerVisionPath, resPath = GameConst.ResServerPath;
        var onFinish = ResUpdateMgr.OnFinishUpdate;
        bool finished = false;
        ResUpdateMgr.OnFinishUpdate = () => finished = true;
        GameConst.ServerVisionPath = http + "/res/version.txt";
        GameConst.ResServerPath = http + "/res/files";
        try
        {
            ResUpdateMgr.Load((current, all) => { });
            Assert.True(TestGame.Until(() => ViewMgr.Ins.IsShow<MessageBoxPanel>()));
            TestGame.Do("click Canvas/MessageBoxPanel/btn_ok");
            Assert.True(TestGame.Until(() => finished));
        }
        finally
        {
            ResUpdateMgr.OnFinishUpdate = onFinish;
            GameConst.ServerVisionPath = versionPath;
            GameConst.ResServerPath = resPath;
        }
        Assert.Equal("1.0.0.1", GameConst.Version);
        GameConst.Version = version;
        Assert.Equal(good, File.ReadAllBytes(Utils.GetPersistentPath("res/cfg/cfg.Good.oc")));
        Assert.False(File.Exists(Utils.GetPersistentPath("res/cfg/cfg.Bad.oc")));
        Assert.False(File.Exists(Utils.GetPersistentPath("res/cfg/cfg.Strings.oc")));
        var local = ResUpdateMgr.DicGet(File.ReadAllText(Utils.GetPersistentPath("res/" + GameConst.LocalFileListpath)));
        Assert.Contains("/cfg/cfg.Good.oc", local.Keys);
        Assert.Contains("/cfg/cfg.Strings.oc", local.Keys);
        Assert.DoesNotContain("/cfg/cfg.Bad.oc", local.Keys);
    }
}
