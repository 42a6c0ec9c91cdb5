/*
 * Shows a loading overlay through ViewMgr and, given a positive delay, hides it once that delay
 * has counted down below zero. Awake finds the loading object and registers the panel, onShow
 * starts the countdown and the particle setup, Update runs the countdown, and onHide clears it.
 */
using UnityEngine;

public class WaitPanel : View
{
    float _delaytime;
    bool _isAutoHide;
    GameObject m_loading;

    public WaitPanel() : base()
    {
    }

    protected override void onInit()
    {
        m_loading.SetActive(false);
    }

    protected override void onShow(object param = null, string childView = null)
    {
        // param must be a boxed float, as ShowWitePanel passes; null or another boxed type makes
        // this cast throw. Zero or the default -1 leaves auto-hide off, so the panel stays up
        // until it is hidden explicitly.
        _delaytime = (float)param;
        _isAutoHide = _delaytime > 0;
        RenderQueueFixerInUIForParticle script = m_loading.GetComponent<RenderQueueFixerInUIForParticle>();
        script.StartSetting();
    }

    protected override void onHide(string childView = null)
    {
        _delaytime = 0;
        _isAutoHide = false;
    }

    public override void _SetRenderSort(int RendingSort)
    {
        // The passed value is ignored; this panel always sorts at 8.
        base._SetRenderSort(8);
    }

    //反射调用
    void Update()
    {
        if (!_isAutoHide)
        {
            return;
        }

        if (_delaytime > 0)
        {
            _delaytime -= Time.deltaTime;
        }

        // Example with a 0.5 delay and 0.2 s frames: 0.3, 0.1, then -0.1, so the panel hides on
        // the third frame.
        if (_delaytime < 0)
        {
            _isAutoHide = false;
            Hide();
        }
    }

    public static void ShowWitePanel(float delayTime = -1)
    {
        ViewMgr.Ins.ShowView<WaitPanel>(delayTime, false);
    }

    public static void HideWitePanel()
    {
        ViewMgr.Ins.HideView<WaitPanel>();
    }

    protected override void Awake()
    {
        base.Awake();
        GameObjectData gb = this.gameObject.GetComponent<GameObjectData>();
        // onInit and onShow dereference m_loading, so GameObjectData must be present with at least
        // one entry.
        this.m_loading = gb.GameObjects[0].gameObject;
        ViewMgr.Ins.addView(this);
    }
}
