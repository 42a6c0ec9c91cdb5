/*
 * Shows two animated guides on a paged scroller, then starts a match. onShow takes the battle mode
 * from its parameter, loads both GIFs from NewPlayerMgr and hooks up paging and buttons.
 * pageChange hides Previous on the first page and Next on the last. The OK button waits 1.5
 * seconds through TweenTime, then OnTweenTimeEvent either sends CClickBattle to the game server
 * (Xianshi) or starts a local Battle (RobotXianshi). onHide stores the do-not-show-again toggle.
 */
using UnityEngine;
using UniGif;
using gs.battle.msg;

public class GameDesPanel : View
{
    private ScrollPage _scrollPage;
    private GameObject m_notShow;
    private GameObject btn_ok;
    private GameObject btn_next;
    private GameObject btn_pre;
    private GameObject m_scrollPage;
    private GameObject m_item1;
    private GameObject m_item2;
    private Battle.Mode battleType = Battle.Mode.RobotXianshi;

    public GameDesPanel()
    {
    }

    protected override void onInit()
    {
    }

    protected override void onShow(object param = null, string childView = null)
    {
        // Reset on every show so a mode from an earlier show does not carry over when param is
        // null; a non-null param must be a boxed Battle.Mode, or the unboxing cast throws
        // InvalidCastException.
        battleType = Battle.Mode.RobotXianshi;
        if (param != null)
        {
            battleType = (Battle.Mode) param;
        }

        _scrollPage = m_scrollPage.GetComponent<ScrollPage>();
        var item1 = m_item1.GetComponent<UniGifImage>();
        item1.SetGifFromUrl(Singleton<NewPlayerMgr>.Ins.Gif1Info, true);
        var item2 = m_item2.GetComponent<UniGifImage>();
        item2.SetGifFromUrl(Singleton<NewPlayerMgr>.Ins.Gif2Info, true);
        // Handlers are assigned with = rather than added, so showing the panel again replaces them
        // instead of stacking calls.
        _scrollPage.PageChangeAction = pageChange;
        ClickListener.Get(btn_next).onClick = OnClickNext;
        ClickListener.Get(btn_pre).onClick = OnClickPre;
        ClickListener.Get(btn_ok).onClickLimit2s = OnClickok;
    }

    private void OnClickok(GameObject go)
    {
        TweenTime.Begin(go, 1.5f, OnTweenTimeEvent);
    }

    protected override void onHide(string childView = null)
    {
        // Only ever sets the preference to false; showing the panel with the toggle off leaves an
        // earlier false in place.
        if (m_notShow.GetComponent<UnityEngine.UI.Toggle>().isOn)
        {
            PlayerPrefsData.NeedOpenGamePlayDes = false;
        }
    }

    protected override void onDestroy()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        GameObjectData data = this.gameObject.GetComponent<GameObjectData>();
        m_notShow = data.GameObjects[0].gameObject;
        btn_ok = data.GameObjects[1].gameObject;
        btn_next = data.GameObjects[2].gameObject;
        btn_pre = data.GameObjects[3].gameObject;
        m_scrollPage = data.GameObjects[4].gameObject;
        m_item1 = data.GameObjects[5].gameObject;
        m_item2 = data.GameObjects[6].gameObject;
        ViewMgr.Ins.addView(this);
    }

    private void pageChange()
    {
        // Example with PageCount 3: page 0 shows only Next, page 1 shows both, page 2 shows only
        // Previous.
        btn_pre.SetActive(_scrollPage.CurrentPageIndex > 0);
        btn_next.SetActive(_scrollPage.CurrentPageIndex < _scrollPage.PageCount - 1);
    }

    private void OnClickNext(GameObject go)
    {
        // Next and Previous are hidden at the ends by pageChange, which keeps this index within
        // 0..PageCount-1.
        _scrollPage.ChangePage(_scrollPage.CurrentPageIndex + 1);
    }

    private void OnClickPre(GameObject go)
    {
        _scrollPage.ChangePage(_scrollPage.CurrentPageIndex - 1);
    }

    //时间到了
    private void OnTweenTimeEvent()
    {
        // Modes other than these two do nothing when the delay ends.
        if (battleType == Battle.Mode.Xianshi)
        {
            CClickBattle p = new CClickBattle();
            p.battleType = 1;
            Client2Gs.Ins.Send(p);
        }

        if (battleType == Battle.Mode.RobotXianshi)
        {
            Singleton<Battle>.Ins.Start(Battle.Mode.RobotXianshi);
        }
    }
}
