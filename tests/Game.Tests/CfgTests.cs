using System.IO;
using Xunit;

public class CfgTests
{
    /// <summary>
    /// Every table CfgManager registers loads from the .oc file the build generated, and rows
    /// read back in the layout their loaders pop (the robot match's level, a string, and the last
    /// of Consts' thirty values).
    /// </summary>
    [Fact]
    public void EveryRegisteredTableLoadsFromItsGeneratedFile()
    {
        string dir = Path.Combine(UnityEngine.Application.streamingAssetsPath, "cfg");
        foreach (var pair in cfg.CfgManager.GetAll())
            pair.Value(File.ReadAllBytes(Path.Combine(dir, pair.Key)));

        cfg.LevelCfg level = cfg.LevelCfg.Get(1);
        Assert.Equal(2, level.robot.Count);
        Assert.Equal(cfg.robotType.NotAttack, level.robot[0].robotType);
        Assert.Equal(10, level.rankGold.Count);
        Assert.Equal("当前版本过低，请下载最新版本", cfg.Strings.Get(177).content);
        Assert.Equal("icon/charm/crown", cfg.Consts.CHARM_CROWN);
        Assert.Equal(5, cfg.Consts.CHAT_STICK_MAX_NUM);
        Assert.Equal(15, cfg.NewPlayerBootCfg.GetAllList().Count);
    }
}
