using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LoginTests
{
    /// <summary>
    /// Main starts in the frame loop, loads the tables, ends the version check (the
    /// resource server has the shipped version) and opens the login screen on its account entry.
    /// </summary>
    [Fact]
    public void StartLoadsTheTablesAndOpensTheLoginScreen()
    {
        TestGame.Start();
        Assert.Equal("当前版本过低，请下载最新版本", Utils.GetString(177));
        Assert.NotNull(cfg.LevelCfg.Get(1));
        Assert.False(ResUpdateMgr.IsUpdate);
        Assert.Equal(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "version", "version.txt")).Trim(), GameConst.Version);
        Assert.Contains("  LoginPanel\n    m_ServerPanel\n    m_PlatformLoginPanel\n      inp_username [input \"\"]\n", TestGame.LoginScreen);
        Assert.DoesNotContain("m_StartGamePanel", TestGame.LoginScreen);
        Assert.DoesNotContain("LoadingPanel", TestGame.LoginScreen);
    }

    /// <summary>
    /// A phone whose kept version file is empty (not four numbers) takes the shipped version at
    /// start, keeps it in that file and opens the login screen.
    /// </summary>
    [Fact]
    public void AnEmptyKeptVersionFileStartsFromTheShippedVersion()
    {
        TestGame.Start();
        string folder = Path.Combine(Path.GetTempPath(), "game-phone-" + Guid.NewGuid().ToString("N"));
        string kept = Path.Combine(folder, "res", "version", "version.txt");
        Directory.CreateDirectory(Path.GetDirectoryName(kept));
        File.WriteAllText(kept, "");
        using (var phone = new ChatTests.Phone(folder))
            phone.Expect("m_PlatformLoginPanel");
        Assert.Equal(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "version", "version.txt")).Trim(), File.ReadAllText(kept).Trim());
    }

    /// <summary>
    /// The server list shows the four servers and pt服 picked from it sets its port; Enter
    /// Game connects to the stand-in game server, the device login fills RoleMgr with the role the
    /// server keeps, and the lobby shows its name.
    /// </summary>
    [Fact]
    public void DeviceLoginOnAServerFromTheListOpensTheLobbyWithTheServersRole()
    {
        TestGame.EnterLobby();
        Assert.Matches("\"pt服\"[^\"]+\"体验服\"[^\"]+\"王小明Eclipse\"[^\"]+\"王小明JDK \"", TestGame.ServerList.Substring(TestGame.ServerList.IndexOf("scp_heros")));
        Assert.Equal(9002, typeof(Client2Gs).GetField("mPort", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Client2Gs.Ins));
        var roleMgr = Singleton<RoleMgr>.Ins;
        var role = Servers.Roles.Get(roleMgr.RoleId);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, role.Account);
        Assert.Equal(role.Gold, roleMgr.Gold);
        Assert.Equal(role.Diamond, roleMgr.Diamond);
        Assert.True(TestGame.Until(() => Host.Show().Contains("txt_role_name \"" + role.Name + "\"")), Host.Show());
    }

    /// <summary>A login whose version the server refuses (SLoginError 5) shows string 177.</summary>
    [Fact]
    public void AWrongVersionLoginShowsTheVersionMessage()
    {
        TestGame.EnterLobby();
        string version = Servers.Game.Version;
        Servers.Game.Version = "9.9";
        try
        {
            Client2Gs.Ins.Connect();
            Assert.True(TestGame.Until(() => ViewMgr.Ins.IsShow<MessageBoxPanel>()));
            Assert.Contains(Utils.GetString(177), Host.Show());
        }
        finally
        {
            Servers.Game.Version = version;
            ViewMgr.Ins.HideView<MessageBoxPanel>();
            Client2Gs.Ins.Connect();
            Assert.True(TestGame.Until(() => Singleton<RoleMgr>.Ins.RoleId != 0 && Client2Gs.Ins.IsSessionExist));
        }
    }
}
