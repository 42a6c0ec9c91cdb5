/*
 * The start screen. Showing it starts the resource update (ResUpdateMgr.Load) and shows the
 * download progress. When the update has ended and Main has loaded every config table, Main calls
 * OnCfgLoaded, which opens the login screen and hides this one.
 */
using UnityEngine;

public class LoadingPanel : View
{
    private GameObject txt_progress;

    protected override void onShow(object param = null, string childView = null)
    {
        ResUpdateMgr.Load(OnDownUpdate);
    }

    /// <summary>
    /// 下载进度：已下载/总共（MB）；下载结束时两个都是空串
    /// </summary>
    private void OnDownUpdate(string current, string all)
    {
        SetLabelText(txt_progress, string.IsNullOrEmpty(all) ? string.Empty : current + "M/" + all + "M");
    }

    /// <summary>
    /// 配置表全部加载完成（Main.OnLoadCfg 的最后）
    /// </summary>
    public static void OnCfgLoaded()
    {
        ViewMgr.Ins.ShowView<LoginPanel>();
        ViewMgr.Ins.HideView<LoadingPanel>();
    }

    protected override void Awake()
    {
        base.Awake();
        GameObjectData data = this.gameObject.GetComponent<GameObjectData>();
        txt_progress = data.GameObjects[0].gameObject;
        ViewMgr.Ins.addView(this);
    }
}
