/// <summary>
/// Holds one shared GameConfig instance whose fields act as global settings.
/// </summary>
public static class GameDatabase
{
    public static GameConfig Config = new GameConfig();

    public class GameConfig
    {
        //热更新资源目录，接在 GlobalData.ResPath 之后
        public string hotUpdateName = "files/";
    }
}
