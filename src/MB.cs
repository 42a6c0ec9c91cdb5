/// <summary>
/// 下载进度显示用的数字转字符串（单位 MB）
/// </summary>
public static class MB
{
    public static string ParseInt32(int value)
    {
        return value.ToString();
    }
}
