/*
 * Keeps the screens under the canvas root. ShowView<T> creates T from its bundle ui/<T>.ab the first
 * time (at once when the bundle is loaded or its load is already done, else when the load ends,
 * showing it then with the last parameter asked for), names it <T> and shows it in front.
 * ShowTopView<T> shows T in front and keeps it above the screens shown later, for overlays such as
 * the login and the tutorial. JumpToView<T> hides every shown screen except the overlays, then
 * shows T. The fullScreen flag of ShowView/JumpToView marks the caller's full screens; screens do
 * not hide one another when shown, since nothing shows a screen again when the one above closes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViewMgr
{
    private class PendingShow
    {
        public object param;
        public bool top;
    }

    private static ViewMgr _ins;
    private readonly Dictionary<string, View> _views = new Dictionary<string, View>();
    private readonly Dictionary<string, PendingShow> _pending = new Dictionary<string, PendingShow>();
    private readonly HashSet<string> _loading = new HashSet<string>();

    public static ViewMgr Ins
    {
        get { return _ins; }
    }

    public RectTransform CanvasTransfrom { get; set; }
    public Vector2 CanvasSize { get; set; }
    public Camera UICamera { get; set; }

    public static void Init(GameObject uiRoot)
    {
        _ins = new ViewMgr();
        _ins.CanvasTransfrom = uiRoot.GetComponent<RectTransform>();
        GameObject camera = GameObject.Find("UICamera");
        if (camera != null)
            _ins.UICamera = camera.GetComponent<Camera>();
    }

    /// <summary>
    /// 界面在 Awake 里注册自己
    /// </summary>
    public void addView(View view)
    {
        _views[view.GetType().Name] = view;
    }

    public void ShowView<T>(object param = null, bool fullScreen = false) where T : View
    {
        Show(typeof(T).Name, param, false);
    }

    public void ShowTopView<T>(object param = null) where T : View
    {
        Show(typeof(T).Name, param, true);
    }

    public void JumpToView<T>(object param = null, bool fullScreen = false) where T : View
    {
        string name = typeof(T).Name;
        foreach (View view in new List<View>(_views.Values))
        {
            if (view.IsShow && !view.IsTop && view.GetType().Name != name)
                view.Hide();
        }
        Show(name, param, false);
    }

    public void HideView<T>() where T : View
    {
        string name = typeof(T).Name;
        _pending.Remove(name);
        View view;
        if (_views.TryGetValue(name, out view))
            view.Hide();
    }

    public bool IsShow<T>() where T : View
    {
        View view;
        return _views.TryGetValue(typeof(T).Name, out view) && view.IsShow;
    }

    private void Show(string name, object param, bool top)
    {
        View view;
        if (_views.TryGetValue(name, out view))
        {
            Show(view, param, top);
            return;
        }

        // 正在加载时只记下最后一次的参数
        _pending[name] = new PendingShow { param = param, top = top };
        if (!_loading.Add(name)) return;

        ResMgr.Ins.CreateFromAB("ui/" + name + ".ab", CanvasTransfrom, go =>
        {
            go.name = name;
            _loading.Remove(name);
            PendingShow pending;
            bool show = _pending.TryGetValue(name, out pending);
            _pending.Remove(name);
            View created;
            if (!_views.TryGetValue(name, out created))
            {
                Debug.LogError("ViewMgr: ui/" + name + ".ab holds no " + name);
                Object.Destroy(go);
                return;
            }
            if (show)
                Show(created, pending.param, pending.top);
            else
                go.SetActive(false);
        });
    }

    private void Show(View view, object param, bool top)
    {
        view.IsTop = top;
        BringToFront(view);
        view._SetRenderSort(CanvasTransfrom.childCount);
        view.DoShow(param);
    }

    private void BringToFront(View view)
    {
        view.transform.SetAsLastSibling();
        if (view.IsTop) return;
        foreach (View other in _views.Values)
        {
            if (other.IsTop && other.IsShow)
                other.transform.SetAsLastSibling();
        }
    }
}
