// The game as the tests run it: the stand-in servers in this process and the game started in the
// host's scene, once per test run, with a persistent folder (and so a device and a role) of its own.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class TestGame
{
    static bool s_started;

    /// <summary>What the screen showed when the login screen had opened.</summary>
    public static string LoginScreen;

    /// <summary>Starts the servers and the game, and runs frames until the login screen shows.</summary>
    public static void Start()
    {
        if (s_started) return;
        s_started = true;
        var dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", dir);
        Environment.SetEnvironmentVariable("GAME_SERVER_DATA", Path.Combine(dir, "servers"));
        Environment.SetEnvironmentVariable("GAME_VOICE_STORE", Path.Combine(dir, "voice-store"));
        Servers.StartAll();
        Host.CreateScene();
        if (!Until(() => ViewMgr.Ins != null && ViewMgr.Ins.IsShow<LoginPanel>(), 60))
            throw new TimeoutException("the login screen did not open\n" + Host.Show());
        LoginScreen = Host.Show();
    }

    /// <summary>Starts the game if needed and logs in to the lobby, the tutorial taken as done.</summary>
    public static void EnterLobby()
    {
        Start();
        if (ViewMgr.Ins.IsShow<MainPanel>() && Client2Gs.Ins.IsSessionExist) return;
        PlayerPrefsData.NeedOpenNewPlayerBoot = false;
        PlayerPrefsData.NeedOpenGamePlayDes = false;
        Do("type Canvas/LoginPanel/m_PlatformLoginPanel/inp_username tester");
        Do("click Canvas/LoginPanel/m_PlatformLoginPanel/btn_ok");
        Do("click Canvas/LoginPanel/m_ServerPanel/m_StartGamePanel/btn_EnterGame");
        if (!Until(() => Singleton<RoleMgr>.Ins.RoleId != 0 && ViewMgr.Ins.IsShow<MainPanel>(), 30))
            throw new TimeoutException("the lobby did not open\n" + Host.Show());
    }

    /// <summary>Carries out one host command; fails on an error line.</summary>
    public static string Do(string command)
    {
        string output = Host.Execute(command);
        if (output.StartsWith("error:"))
            throw new InvalidOperationException(command + ": " + output);
        PlayerLoop.Step(PlayerLoop.FrameTime);
        return output;
    }

    /// <summary>Runs frames (letting real time pass for the network) until done() or the timeout.</summary>
    public static bool Until(Func<bool> done, float seconds = 10)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.Elapsed.TotalSeconds > seconds) return false;
            Thread.Sleep(2);
            PlayerLoop.Step(PlayerLoop.FrameTime);
        }
        return true;
    }
}
