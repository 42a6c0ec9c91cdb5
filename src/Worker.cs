/// <summary>
/// 后台工作者：游戏退出时 Main 调用 Destroy 释放它
/// </summary>
public class Worker
{
    private static Worker _ins;
    public static Worker Ins
    {
        get
        {
            if (_ins == null)
                _ins = new Worker();
            return _ins;
        }
    }

    public void Destroy()
    {
        _ins = null;
    }
}
