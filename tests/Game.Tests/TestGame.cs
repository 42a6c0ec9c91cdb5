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

    /// <summary>What the screen showed when the server list had opened at the first login.</summary>
    public static string ServerList;

    /// <summary>
    /// Starts the game if needed and logs in to the lobby, the tutorial taken as done: the first
    /// time from the login screen, choosing pt服 from the server list; later from wherever the last
    /// test left the game (a match, once it is over; a screen over the lobby; a closed connection).
    /// </summary>
    public static void EnterLobby()
    {
        Start();
        PlayerPrefsData.NeedOpenNewPlayerBoot = false;
        PlayerPrefsData.NeedOpenGamePlayDes = false;
        if (ViewMgr.Ins.IsShow<LoginPanel>())
        {
            Do("type Canvas/LoginPanel/m_PlatformLoginPanel/inp_username tester");
            Do("click Canvas/LoginPanel/m_PlatformLoginPanel/btn_ok");
            Do("click Canvas/LoginPanel/m_ServerPanel/m_StartGamePanel/btn_ServerList");
            ServerList = Host.Show();
            Do("click Canvas/LoginPanel/m_ServerPanel/m_ServerListPanel/scp_heros/content/cell0/btn_serverBtn");
            Do("click Canvas/LoginPanel/m_ServerPanel/m_StartGamePanel/btn_EnterGame");
        }
        else
        {
            // a match the role left goes on at the battle server, and the next one would enter it again
            long id = Singleton<RoleMgr>.Ins.RoleId;
            if (!Until(() => !BattleService.Bs.Running().Exists(room => room.Started && room.RoleIds.Contains(id)), 60))
                throw new TimeoutException("the role's match did not end");
            Battle.Ins.Close();
            foreach (View view in GameObject.Find("Canvas").GetComponentsInChildren<View>())
                if (!(view is MainPanel)) view.Hide();
            if (!ViewMgr.Ins.IsShow<MainPanel>()) ViewMgr.Ins.ShowView<MainPanel>(null, true);
            if (!Client2Gs.Ins.IsSessionExist) Client2Gs.Ins.Connect();
        }
        if (!Until(() => Singleton<RoleMgr>.Ins.RoleId != 0 && Client2Gs.Ins.IsSessionExist && ViewMgr.Ins.IsShow<MainPanel>(), 30))
            throw new TimeoutException("the lobby did not open\n" + Host.Show());
    }

    /// <summary>Carries out one host command and runs a frame; fails on an error line.</summary>
    public static string Do(string command)
    {
        string output = Host.Execute(command);
        if (output.StartsWith("error:"))
            throw new InvalidOperationException(command + ": " + output);
        Frame();
        return output;
    }

    /// <summary>Runs frames (letting real time pass for the network) until done() or the timeout.</summary>
    public static bool Until(Func<bool> done, float seconds = 10)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.Elapsed.TotalSeconds > seconds) return false;
            Frame();
        }
        return true;
    }

    static readonly Stopwatch s_clock = Stopwatch.StartNew();
    static double s_lastFrame;

    /// <summary>One frame at the game's pace: no sooner than a frame's time after the last one.</summary>
    public static void Frame()
    {
        double wait = s_lastFrame + PlayerLoop.FrameTime - s_clock.Elapsed.TotalSeconds;
        if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
        s_lastFrame = s_clock.Elapsed.TotalSeconds;
        PlayerLoop.Step(PlayerLoop.FrameTime);
    }
}
