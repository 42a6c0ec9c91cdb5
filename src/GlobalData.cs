/// <summary>
/// 资源服务器根地址（新手引导的 gif 从这里下载）
/// </summary>
public static class GlobalData
{
    public static string ResPath = "http://" + GameConst.ServerHost + ":" + GameConst.HttpPort + "/res/";
}
