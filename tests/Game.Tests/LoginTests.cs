using UnityEngine;
using Xunit;

public class LoginTests
{
    /// <summary>J1/J2: Main starts in the frame loop, loads the tables and opens the login screen.</summary>
    [Fact]
    public void StartLoadsTheTablesAndOpensTheLoginScreen()
    {
        TestGame.Start();
        Assert.NotNull(cfg.LevelCfg.Get(1));
        Assert.Equal(Utils.GetString(177), cfg.Strings.Get(177).content);
        Assert.Contains("LoginPanel", TestGame.LoginScreen);
        Assert.DoesNotContain("LoadingPanel", TestGame.LoginScreen);
    }

    /// <summary>
    /// J3/J4: Enter Game connects to the stand-in game server, the device login fills RoleMgr with
    /// the role the server keeps, and the lobby shows its name.
    /// </summary>
    [Fact]
    public void DeviceLoginOpensTheLobbyWithTheServersRole()
    {
        TestGame.EnterLobby();
        var roleMgr = Singleton<RoleMgr>.Ins;
        var role = Servers.Roles.Get(roleMgr.RoleId);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, role.Account);
        Assert.Equal(role.Gold, roleMgr.Gold);
        Assert.Equal(role.Diamond, roleMgr.Diamond);
        Assert.True(TestGame.Until(() => Host.Show().Contains("txt_role_name \"" + role.Name + "\"")), Host.Show());
    }

    /// <summary>J3: a login whose version the server refuses (SLoginError 5) shows string 177.</summary>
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
            TestGame.Until(() => Singleton<RoleMgr>.Ins.RoleId != 0 && Client2Gs.Ins.IsSessionExist);
        }
    }
}
