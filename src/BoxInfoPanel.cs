/*
 * Panel for a reward box, either one in a slot the player owns or the box on sale. It offers
 * actions to start unlocking, open the box, pay diamonds to finish early, or buy. onShow
 * subscribes to server replies and sends CBoxInfo; each SBoxInfo reply runs RefreshBoxInfo, which
 * reads BoxMgr and switches the three action groups to match the box state. A slot position of -1
 * selects the sale box and buy mode. Opening or buying closes the panel and shows OneBoxPanel for
 * the last box id read.
 */
using System;
using DG.Tweening;
using DragonBones;
using gs.box.msg;
using UnityEngine;
using UnityEngine.UI;
using cfg;

public class BoxInfoPanel : View
{
    #region 组件
    private GameObject _boxGameObj;

    private GameObject btn_return;
    private GameObject txt_name;
    private GameObject m_icon;
    private GameObject txt_des;
    private GameObject m_canOpen;
    private GameObject btn_Open;
    private GameObject m_diamondOpen;
    private GameObject btn_useDiamondOpenBox;
    private GameObject txt_diamond;
    private GameObject txt_RemainTime;
    private GameObject m_beginDeblock;
    private GameObject txt_needTime;
    private GameObject btn_beginDeblock;
    private GameObject m_remainTime;
    private GameObject m_boxTimeAnim;
    private GameObject txt_coinNum;
    #endregion

    /// <summary>
    /// Slot position of the shown box, where -1 means the box on sale. It keeps its last value when
    /// onShow gets no param.
    /// </summary>
    private int _boxPos = -1;
    /// <summary>
    /// Diamond prices start at Int32.MaxValue, so the diamond check cannot pass before a real price
    /// has been set.
    /// </summary>
    private int _fastOpenBoxNeedDiamond = Int32.MaxValue;
    private int _buyBoxNeedDiamond = Int32.MaxValue;
    /// <summary>
    /// Id that RefreshBoxInfo reads and that is passed to OneBoxPanel after an open or buy reply.
    /// </summary>
    private int _boxId = -1;

    #region 初始化

    protected override void onInit()
    {
        ClickListener.Get(btn_return).onClick = go => Hide();
        // The unlock and open requests carry only the slot position.
        ClickListener.Get(btn_beginDeblock).onClick = go =>
        {
            CUnlockBox msg = new CUnlockBox();
            msg.pos = _boxPos;
            Client2Gs.Ins.Send(msg);
        };
        ClickListener.Get(btn_Open).onClick = go =>
        {
            COpenBox msg = new COpenBox();
            msg.pos = _boxPos;
            Client2Gs.Ins.Send(msg);
        };
    }

    protected override void onShow(object param = null, string childView = null)
    {
        // Handlers are added here and removed in onHide, so each show must be paired with a hide;
        // otherwise each reply would be handled twice.
        SBoxInfo.handler += OneBoxInfo;
        SOpenBox.handler += OnSOpenBox;
        SBuyBox.handler += OnSBuyBox;
        // The request goes out before param is read. The panel draws nothing until the SBoxInfo
        // reply triggers RefreshBoxInfo.
        CBoxInfo msg = new CBoxInfo();
        Client2Gs.Ins.Send(msg);
        if (param != null)
        {
            _boxPos = (int) param;
        }

        // The diamond button is rebound on each show to match the mode: fast unlock for a slot,
        // buying for the sale box.
        if (_boxPos != -1)
        {
            ClickListener.Get(btn_useDiamondOpenBox).onClick = go =>
            {
                // With too few diamonds, no request is sent. A message box instead offers to close
                // this panel and open the shop's money page.
                if (_fastOpenBoxNeedDiamond > Singleton<RoleMgr>.Ins.Diamond)
                {
					Debug.LogError("_fastOpenBoxNeedDiamond="+_fastOpenBoxNeedDiamond);
                    MessageBoxPanel.Show(98, () =>
                    {
                        Hide();
                        ViewMgr.Ins.ShowView<ShopPanel>(ShopPanel.PageType.Money, true);
                    });
                    return;
                }

                CFastUnlock msg = new CFastUnlock();
                msg.pos = _boxPos;
                Client2Gs.Ins.Send(msg);
            };
        }
        else
        {
            ClickListener.Get(btn_useDiamondOpenBox).onClick = go =>
            {
                if (_buyBoxNeedDiamond > Singleton<RoleMgr>.Ins.Diamond)
                {
                    MessageBoxPanel.Show(98, () =>
                    {
                        Hide();
                        ViewMgr.Ins.ShowView<ShopPanel>(ShopPanel.PageType.Money, true);
                    });
                    return;
                }

                CBuyBox msg = new CBuyBox();
                msg.boxType = 99;
                Client2Gs.Ins.Send(msg);
            };
        }

        // This is shown by default; the sale-box path of RefreshBoxInfo hides it again.
        m_remainTime.SetActive(true);
    }

    /// <summary>
    /// Both the buy and open replies close the panel and hand the stored box id to OneBoxPanel.
    /// </summary>
    private void OnSBuyBox(SBuyBox msg)
    {
        Hide();
        ViewMgr.Ins.ShowView<OneBoxPanel>(_boxId);
    }

    private void OnSOpenBox(SOpenBox msg)
    {
        Hide();
        ViewMgr.Ins.ShowView<OneBoxPanel>(_boxId);
    }


    protected override void onHide(string childView = null)
    {   
        SBoxInfo.handler -= OneBoxInfo;
        SOpenBox.handler -= OnSOpenBox;
        SBuyBox.handler -= OnSBuyBox;
        // The spawned box animation lasts only for this showing.
        GameObject.Destroy(_boxGameObj);
    }

    protected override void onDestroy()
    {
    }

    private void OneBoxInfo(SBoxInfo msg)
    {
        RefreshBoxInfo();
    }

    private void RefreshBoxInfo()
    {
        OneBoxInfo msgBoxInfo = null;
        // A slot position missing from BoxsDic leaves the panel unchanged.
        if (!Singleton<BoxMgr>.Ins.BoxsDic.ContainsKey(_boxPos) && _boxPos != -1)
        {
            return;
        }

        if (_boxPos == -1)
        {
            BoxCfg sellBoxCfg = Singleton<BoxMgr>.Ins.GetSellBox();
            if (sellBoxCfg != null)
            {
                // The animation is loaded only when none exists. Its callback parents it under
                // m_icon at scale 100 and loops the idle clip.
                if (_boxGameObj == null)
                {
                    ResMgr.Ins.CreateFromAB("other/" + sellBoxCfg.animation + ".ab", null,
                        (go) =>
                        {
                            go.transform.SetParent(m_icon.transform, false);
                            go.transform.localScale = new Vector2(100, 100);
                            _boxGameObj = go;
                            UnityArmatureComponent unityArmatureComponent = go.GetComponent<UnityArmatureComponent>();
                            unityArmatureComponent.animation.Play("idle", -1);
                            go.transform.GetComponent<RenderQueueFixerInUIForParticle>().StartSetting();
                        });
                }

                View.SetLabelText(txt_name, sellBoxCfg.name);
                View.SetLabelText(txt_diamond, sellBoxCfg.buyPrice);
                View.SetLabelText(txt_des, sellBoxCfg.desc);
                View.SetLabelText(txt_coinNum, sellBoxCfg.coinNum);
                // This sale price is what the buy button compares against the player's diamonds.
                _buyBoxNeedDiamond = sellBoxCfg.buyPrice;
                m_canOpen.SetActive(false);
                m_diamondOpen.SetActive(true);
                m_beginDeblock.SetActive(false);
                m_remainTime.SetActive(false);
                _boxId = sellBoxCfg.id;
            }

            return;
        }
        else
        {
            msgBoxInfo = Singleton<BoxMgr>.Ins.BoxsDic[_boxPos];
        }

        _boxId = msgBoxInfo.id;
        BoxCfg cfg = BoxCfg.Get(msgBoxInfo.id);
        View.SetLabelText(txt_name, cfg.name);
        if (_boxGameObj == null)
        {
            ResMgr.Ins.CreateFromAB("other/" + cfg.animation + ".ab", null,
                (go) =>
                {
                    go.transform.SetParent(m_icon.transform, false);
                    go.transform.localScale = new Vector2(100, 100);
                    _boxGameObj = go;
                    UnityArmatureComponent unityArmatureComponent = go.GetComponent<UnityArmatureComponent>();
                    unityArmatureComponent.animation.Play("idle", -1);
                    go.transform.GetComponent<RenderQueueFixerInUIForParticle>().StartSetting();
                });
        }

        View.SetLabelText(txt_des, cfg.desc);
        View.SetLabelText(txt_coinNum, cfg.coinNum);
        // There are three states. Unlocked with no time left can be opened. Unlocked with time
        // left shows the countdown and the diamond fast-finish. Not yet unlocked offers to start
        // unlocking.
        if (msgBoxInfo.isUnlock && msgBoxInfo.remainTime <= 0)
        {
            m_canOpen.SetActive(true);
            m_diamondOpen.SetActive(false);
            m_beginDeblock.SetActive(false);
        }
        else if (msgBoxInfo.isUnlock && msgBoxInfo.remainTime > 0)
        {
            m_canOpen.SetActive(false);
            m_diamondOpen.SetActive(true);
            m_beginDeblock.SetActive(false);
            // The fast-finish price is one diamond per started minute: 61 seconds left costs
            // ceil(61/60) = 2.
            View.SetLabelText(txt_diamond, (int) Math.Ceiling((decimal) msgBoxInfo.remainTime / 60));
            View.SetLabelText(txt_RemainTime, Utils.GetTimeString(msgBoxInfo.remainTime));
            //顺时针
            if (!DG.Tweening.DOTween.IsTweening(m_boxTimeAnim.transform, true))
            {
                m_boxTimeAnim.transform.DORotate(new Vector3(0, 0, -360), 1.0f, RotateMode.FastBeyond360).SetLoops(-1)
                    .SetEase(Ease.Linear);
            }

            // Each tick rewrites the remaining time and recomputes _fastOpenBoxNeedDiamond the
            // same way, so the diamond check uses the latest price. At zero, the panel switches to
            // the open state and plays the opening clip.
            TimeDown.ShowCountDown(msgBoxInfo.remainTime, txt_RemainTime, txt_RemainTime,
                (time) =>
                {
                    View.SetLabelText(txt_RemainTime, Utils.GetTimeString((int) time));
                    _fastOpenBoxNeedDiamond = (int) Math.Ceiling((decimal) time / 60);
                },
                () =>
                {
                    m_canOpen.SetActive(true);
                    m_diamondOpen.SetActive(false);
                    m_beginDeblock.SetActive(false);
                    _boxGameObj.GetComponent<UnityArmatureComponent>().animation.Play("opening", -1);
                });
        }
        else if (!msgBoxInfo.isUnlock)
        {
            m_canOpen.SetActive(false);
            m_diamondOpen.SetActive(false);
            m_beginDeblock.SetActive(true);
            // cfg.unlockTime is multiplied by 60 before formatting, whereas remainTime is passed
            // to GetTimeString unchanged.
            View.SetLabelText(txt_needTime, Utils.GetTimeString(cfg.unlockTime * 60));
        }
    }

    #endregion

    protected override void Awake()
    {
        base.Awake();
        // Widgets are bound by position in GameObjectData, so this order must match the prefab's
        // list.
        GameObjectData data = this.gameObject.GetComponent<GameObjectData>();
        this.btn_return = data.GameObjects[0].gameObject;
        this.txt_name = data.GameObjects[1].gameObject;
        this.m_icon = data.GameObjects[2].gameObject;
        this.txt_des = data.GameObjects[3].gameObject;
        this.m_canOpen = data.GameObjects[4].gameObject;
        this.btn_Open = data.GameObjects[5].gameObject;
        this.m_diamondOpen = data.GameObjects[6].gameObject;
        this.btn_useDiamondOpenBox = data.GameObjects[7].gameObject;
        this.txt_diamond = data.GameObjects[8].gameObject;
        this.txt_RemainTime = data.GameObjects[9].gameObject;
        this.m_beginDeblock = data.GameObjects[10].gameObject;
        this.txt_needTime = data.GameObjects[11].gameObject;
        this.btn_beginDeblock = data.GameObjects[12].gameObject;
        this.m_remainTime = data.GameObjects[13].gameObject;
        this.m_boxTimeAnim = data.GameObjects[14].gameObject;
        this.txt_coinNum = data.GameObjects[15].gameObject;
        ViewMgr.Ins.addView(this);
    }
}
