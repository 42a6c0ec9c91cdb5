using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    const string Tap = "click Canvas/NewPlayerBootPanel/btn_bg";

    static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += PlayerLoop.FrameTime)
            TestGame.Frame();
    }

    // Holds the joystick in each direction ("DX DY/seconds") in turn, then lets the panel come back.
    static void Steer(params string[] legs)
    {
        foreach (string leg in legs)
        {
            string[] p = leg.Split('/');
            TestGame.Do("drag Canvas/BattlePanel/m_main/m_littleYaoganParent " + p[0]);
            TestGame.Do("drag Canvas/BattlePanel/m_main/m_littleYaoganParent 0 0");
            Run(float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture));
        }
        Run(1);
    }

    static string Text()
    {
        return View.GetLabelText(PlayerLoop.Find("Canvas/NewPlayerBootPanel/m_info/txt_info", true));
    }

    [Fact]
    public void NewRoleTutorialRunsEveryStepToTheLobby()
    {
        TestGame.EnterLobby();
        NewPlayerMgr mgr = Singleton<NewPlayerMgr>.Ins;
        var steps = new List<int>();
        System.Action onStep = () => steps.Add(mgr.CurStepId);
        mgr.onStepChange += onStep;
        // a role that has not done the tutorial gets it over the lobby
        PlayerPrefsData.NeedOpenNewPlayerBoot = true;
        ViewMgr.Ins.ShowView<MainPanel>(null, true);
        Assert.True(TestGame.Until(() => ViewMgr.Ins.IsShow<NewPlayerBootPanel>(), 5));
        Assert.Equal("欢迎来到战场！", Text());
        TestGame.Do(Tap);
        Assert.Equal("在这里，你要用自己的足迹圈出属于你的领地。", Text());
        TestGame.Do(Tap);
        TestGame.Do("click Canvas/NewPlayerBootPanel/btn_step2");   // step 2: into the practice battle
        Assert.True(ViewMgr.Ins.IsShow<BattlePanel>());
        Assert.Equal("拖动摇杆控制方向，离开领地会留下足迹。", Text());
        TestGame.Do(Tap);
        TestGame.Do(Tap);
        Run(4.5f);                                                   // step 4: the first clip, tappable after 4 s
        TestGame.Do("click Canvas/NewPlayerBootPanel/m_movie_root/m_movie");
        TestGame.Do(Tap);
        Steer("50 0/0.45", "0 50/0.45", "-50 0/0.6", "0 -50/0.6");   // step 6: a loop home grows the land
        TestGame.Do(Tap);
        Steer("50 0/0.45", "0 50/0.45", "-50 0/0.6", "0 -50/0.6");   // step 8
        TestGame.Do(Tap);
        Run(4.5f);                                                   // step 10: the second clip
        TestGame.Do("click Canvas/NewPlayerBootPanel/m_movie_root/m_movie");
        TestGame.Do(Tap);
        Steer("0 -50/0.9", "-50 0/1.8");                             // step 12: cut the rival's trail
        Assert.Equal("撞到敌人的足迹就能淘汰他，试试看！", Text());
        TestGame.Do(Tap);
        Steer("50 0/0.45", "0 50/0.6", "50 0/3.4");                  // step 14: cut the pirate's trail
        Assert.Equal("海盗和邪教打起来了，趁机扩大你的领地吧！", Text());
        TestGame.Do(Tap);
        TestGame.Do(Tap);
        mgr.onStepChange -= onStep;

        // one step per tap, per home loop and per kill
        Assert.Equal(new[] { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 }, steps);
        Assert.False(PlayerPrefsData.NeedOpenNewPlayerBoot);
        Assert.False(ViewMgr.Ins.IsShow<NewPlayerBootPanel>());
        Assert.False(ViewMgr.Ins.IsShow<BattlePanel>());
        Assert.True(ViewMgr.Ins.IsShow<MainPanel>());
    }
}
