/*
 * Shows the four box slots, the store level bar and the box on sale. onShow subscribes to box and
 * currency events and sends CBoxInfo. The reply reaches BoxMgr, whose UpdateBoxInfoAction calls
 * RefreshBoxInfo to redraw each slot as empty, locked, counting down or ready. Slot buttons send
 * unlock and open requests carrying the slot index attached in InitBox, and an SOpenBox reply
 * opens OneBoxPanel unless BoxInfoPanel is showing. onHide removes every subscription onShow
 * added, so showing again does not double them, and destroys the box animations loaded here.
 */
using System;
using cfg;
using DG.Tweening;
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using gs;
using gs.box.msg;

public class OpenBoxPanel : View {
    private GameObject btn_return;
    private GameObject btn_add_diamond;
    private GameObject m_diamond;
    private GameObject btn_add_gold;
    private GameObject m_gold;
    private GameObject m_noBox;
    private GameObject m_haveBox;
    private GameObject txt_boxName;
    private GameObject m_boxIcon;
    private GameObject btn_openBox;
    private GameObject txt_howmuchDiamond;
    private GameObject[] m_boxs;
    private GameObject m_boxsObj;
    private GameObject txt_boxStoreLevel;
    private GameObject m_boxExpSlider;
    private GameObject txt_boxStoreExp;
    private GameObject m_boxTip;
    private GameObject btn_ok;

    //开启宝箱钻石数量
    private int _fastOpenBoxNeedDiamond = int.MaxValue;

    private GameObject btn_introduce;
    private GameObject m_buyBox;
    private BoxMgr boxMgr = Singleton<BoxMgr>.Ins;

    /// <summary>
    /// Instantiated armature objects, destroyed together in ClearBoxAnimGo when the panel hides.
    /// </summary>
    private List<GameObject> boxAnimList = new List<GameObject>();


    /// <summary>
    /// Filled in Awake from the UIGameObjectList. RefreshBoxInfo reads indices 0 to 3, so it needs
    /// at least four entries.
    /// </summary>
    private List<GBox> m_boxslist = new List<GBox>();

    protected override void onInit() {
        // Relies on m_boxslist already being filled by Awake; an empty list leaves every slot
        // without click handlers.
        InitBox();
    }

    protected override void onShow(object param = null, string childView = null) {
        // These subscriptions come before the CBoxInfo send below so that the refresh triggered by
        // the reply reaches this panel.
        boxMgr.UpdateBoxInfoAction += OnRefreshBoxInfo;
        RoleEvnet.DiamondChangeDelegate += OnDiamondChangeDelegate;
        RoleEvnet.CoinChangeDelegate += OnCoinChangeDelegate;
        SOpenBox.handler += OnSOpenBox;
        ClickListener.Get(btn_return).onClick = delegate (GameObject go) {
            Hide();
        };
        ClickListener.Get(btn_add_diamond).onClick = delegate (GameObject go) {
            ViewMgr.Ins.ShowView<ShopPanel>(ShopPanel.PageType.Money, true);
        };
        ClickListener.Get(btn_add_gold).onClick = delegate (GameObject go) {

        };
        ClickListener.Get(m_haveBox).onClick = delegate (GameObject go) {
            // The top box area and btn_openBox both open BoxInfoPanel with -1 rather than a slot
            // index.
            ViewMgr.Ins.ShowView<BoxInfoPanel>(-1, false);
        };
        ClickListener.Get(btn_openBox).onClick = delegate (GameObject go) {
            ViewMgr.Ins.ShowView<BoxInfoPanel>(-1, false); ;
        };

        ClickListener.Get(btn_introduce).onClick = delegate (GameObject go) {
            m_boxTip.SetActive(true);
        };

        ClickListener.Get(btn_ok).onClick = delegate (GameObject go) {
            m_boxTip.SetActive(false);
        };

        CBoxInfo c = new CBoxInfo();
        Client2Gs.Ins.Send(c);

        // Labels are set directly here; later changes arrive through the RoleEvnet delegates.
        SetLabelText(m_diamond, Singleton<RoleMgr>.Ins.Diamond);
        SetLabelText(m_gold, Singleton<RoleMgr>.Ins.Gold);
        m_boxTip.SetActive(false);
    }

    protected override void onHide(string childView = null) {
        // Each removal mirrors a subscription made in onShow.
        SOpenBox.handler -= OnSOpenBox;
        boxMgr.UpdateBoxInfoAction -= OnRefreshBoxInfo;
        RoleEvnet.DiamondChangeDelegate -= OnDiamondChangeDelegate;
        RoleEvnet.CoinChangeDelegate -= OnCoinChangeDelegate;
        ClearBoxAnimGo();
    }

    protected override void onDestroy() {

    }


    void OnSOpenBox(SOpenBox msg) {
        // Looks the slot up in BoxsDic to get the box config id for the reveal. This is skipped
        // when BoxInfoPanel is open or the slot is absent.
        if (!ViewMgr.Ins.IsShow<BoxInfoPanel>() && boxMgr.BoxsDic.ContainsKey(msg.pos)) {
            ViewMgr.Ins.ShowView<OneBoxPanel>(boxMgr.BoxsDic[msg.pos].id);
        }
    }

    #region 处理界面接收通知
    void OnDiamondChangeDelegate() {
        SetLabelText(m_diamond, Singleton<RoleMgr>.Ins.Diamond);
    }

    void OnCoinChangeDelegate() {
        SetLabelText(m_gold, Singleton<RoleMgr>.Ins.Gold);
    }

    /// <summary>
    /// 宝箱信息更新回调
    /// </summary>
    void OnRefreshBoxInfo() {
        RefreshBoxInfo();
    }
    #endregion

    private void RefreshBoxInfo() {
        // When no BoxStoreCfg exists for the level, the level label, experience text and bar keep
        // their previous values.
        var data = BoxStoreCfg.Get(boxMgr.BoxStoreLevel);
        if (data != null) {
            var upLevelExp = data.uplevelNeedExp;
            SetLabelText(txt_boxStoreLevel, boxMgr.BoxStoreLevel);

            //如果等级满级，处理
            if (upLevelExp == -1) {
                SetLabelText(txt_boxStoreExp, boxMgr.BoxExp);
                m_boxExpSlider.GetComponent<Image>().fillAmount = 1;
            }
            else {
                SetLabelText(txt_boxStoreExp, boxMgr.BoxExp + "/" + upLevelExp);
                // The float cast avoids integer division. For example, 30 exp of 120 gives a fill
                // of 0.25 rather than 0.
                m_boxExpSlider.GetComponent<Image>().fillAmount = boxMgr.BoxExp / (float)upLevelExp;
            }
        }

        //获取能购买的宝箱
        var sellBox = boxMgr.GetSellBox();
        // When no sale config matches, the sale area keeps its previous contents.
        if (sellBox != null) {
            ShowSellBoxAnim(sellBox, m_boxIcon);
            SetLabelText(txt_boxName, sellBox.name);
            SetLabelText(txt_howmuchDiamond, sellBox.buyPrice);
        }
        // Slots 0 to 3 are dictionary keys; a missing key means the slot is empty.
        for (int i = 0; i < 4; i++) {
            OneBoxInfo info = null;
            GBox itemGO = m_boxslist[i];
            //没有宝箱
            if (!boxMgr.BoxsDic.TryGetValue(i, out info)) {
                //显示空宝箱状态
                itemGO.m_noBox.SetActive(true);
                itemGO.m_haveBox.SetActive(false);
                // Removes any ready-to-open effect that a previous refresh attached to this slot.
                if (itemGO.GetComponentInChildren<EffectInfo>() != null) {
                    GameObject.Destroy(itemGO.GetComponentInChildren<EffectInfo>().gameObject);
                }
            }
            else {//有宝箱
                info = boxMgr.BoxsDic[i];
                itemGO.m_haveBox.SetActive(true);
                itemGO.m_noBox.SetActive(false);

                var boxCfg = BoxCfg.Get(info.id);
                SetLabelText(itemGO.txt_name, boxCfg.name);

                //设置宝箱宝箱动画
                itemGO.m_icon.SetActive(true);
                //可开启
                if (info.isUnlock && info.remainTime <= 0) {
                    //显示可领取状态
                    itemGO.m_canOpen.SetActive(true);
                    itemGO.m_diamondOpen.SetActive(false);
                    itemGO.m_beginDeblock.SetActive(false);

                    ShowBoxAnim(boxCfg, itemGO, "opening");
                    // Checks for an existing EffectInfo so repeated refreshes add the effect only
                    // once.
                    if (itemGO.GetComponentInChildren<EffectInfo>() == null) {
                        EffectMgr.Ins.PlayEffect("effect/baoxiangtishi_01.ab", itemGO.m_haveBox.transform);
                    }
                }
                else if (info.isUnlock && info.remainTime > 0) {
                    //显示宝箱被开启状态
                    itemGO.m_canOpen.SetActive(false);
                    itemGO.m_diamondOpen.SetActive(true);
                    itemGO.m_beginDeblock.SetActive(false);
                    // The diamond cost is the remaining seconds divided by 60, rounded up. For
                    // example, 125 seconds gives ceil(2.08) = 3.
                    SetLabelText(itemGO.txt_diamond, (int)Math.Ceiling(info.remainTime / new decimal(60)));
                    SetLabelText(itemGO.txt_RemainTime, Utils.GetTimeString(info.remainTime));

                    //让计时图标循环转圈
                    if (!DOTween.IsTweening(itemGO.m_timeAnim.transform, true)) {
                        // The IsTweening check above keeps repeated refreshes from stacking
                        // rotations; SetLoops(-1) repeats without end.
                        itemGO.m_timeAnim.transform.DORotate(new Vector3(0, 0, -360), 1.0f,
                            RotateMode.FastBeyond360)
                            .SetLoops(-1)
                            .SetEase(Ease.Linear);
                    }
                    ShowBoxAnim(boxCfg, itemGO, "idle");

                    // The tick callback redraws the time label and the fast-open cost. The
                    // completion callback switches the slot to ready-to-open locally, without
                    // waiting for a new SBoxInfo.
                    TimeDown.ShowCountDown(info.remainTime,
                        itemGO.txt_RemainTime,
                        itemGO.txt_RemainTime, (time) => {
                            SetLabelText(itemGO.txt_RemainTime, Utils.GetTimeString((int)time));
                            //给快速开启宝箱专用
                            _fastOpenBoxNeedDiamond = ((int)Math.Ceiling((decimal)time / new decimal(60)));
                        }, () => {
                            ShowBoxAnim(boxCfg, itemGO, "opening");
                            if (itemGO.GetComponentInChildren<EffectInfo>() == null) {
                                EffectMgr.Ins.PlayEffect("effect/baoxiangtishi_01.ab", itemGO.m_haveBox.transform);
                            }
                            itemGO.m_canOpen.SetActive(true);
                            itemGO.m_diamondOpen.SetActive(false);
                            itemGO.m_beginDeblock.SetActive(false);
                        });
                }
                //未解锁
                else if (!info.isUnlock) {
                    //显示解锁状态
                    itemGO.m_canOpen.SetActive(false);
                    itemGO.m_diamondOpen.SetActive(false);
                    itemGO.m_beginDeblock.SetActive(true);
                    ShowBoxAnim(boxCfg, itemGO, "idle");
                    // unlockTime is multiplied by 60 before formatting, so a value of 30 becomes
                    // 1800.
                    SetLabelText(itemGO.txt_needTime, Utils.GetTimeString(boxCfg.unlockTime * 60));
                }
                else {
                    ShowBoxAnim(boxCfg, itemGO, "idle");
                }

            }
        }
    }

    void ShowBoxAnim(BoxCfg boxCfg, GBox box, string animName) {
        // Reuses the armature under m_animParent when its lowercased name equals the animation
        // name plus (clone); then only the clip changes.
        UnityArmatureComponent unityArmatureComponent = box.m_animParent.transform.GetComponentInChildren<UnityArmatureComponent>();
        if (unityArmatureComponent != null && (boxCfg.animation + "(clone)").Equals(unityArmatureComponent.name.ToLower())) {
            unityArmatureComponent.animation.Play(animName);
            return;
        }
        // Otherwise the asset loads asynchronously. The static icon is hidden once the asset
        // arrives, and the new object is tracked for cleanup on hide.
        ResMgr.Ins.CreateFromAB("other/" + boxCfg.animation + ".ab", null, (go) => {
            box.m_icon.SetActive(false);
            go.transform.SetParent(box.m_animParent.transform, false);
            go.transform.localScale = new Vector2(100, 100);
            var armature = go.GetComponent<UnityArmatureComponent>();
            armature.animation.Play(animName);
            go.transform.GetComponent<RenderQueueFixerInUIForParticle>().StartSetting();
            boxAnimList.Add(go);
        });
    }

    void ShowSellBoxAnim(BoxCfg boxCfg, GameObject boxParent) {
        UnityArmatureComponent unityArmatureComponent = boxParent.transform.GetComponentInChildren<UnityArmatureComponent>();
        // Uses the same name check as ShowBoxAnim, but a matching armature is left playing as it
        // is.
        if (unityArmatureComponent != null && (boxCfg.animation + "(clone)").Equals(unityArmatureComponent.name.ToLower())) {
            return;
        }
        ResMgr.Ins.CreateFromAB("other/" + boxCfg.animation + ".ab", null, (go) => {
            go.transform.SetParent(boxParent.transform, false);
            go.transform.localScale = new Vector2(100, 100);
            var armature = go.GetComponent<UnityArmatureComponent>();
            armature.animation.Play("idle");
            go.transform.GetComponent<RenderQueueFixerInUIForParticle>().StartSetting();
            boxAnimList.Add(go);
        });
    }

    /// <summary>
    /// The list is cleared after destroying, so a later hide does not destroy the same objects
    /// again.
    /// </summary>
    void ClearBoxAnimGo() {
        foreach (var boxAnim in boxAnimList) {
            Destroy(boxAnim);
        }
        boxAnimList.Clear();
    }

    void InitBox() {
        for (int i = 0; i < m_boxslist.Count; i++) {
            var gBox = m_boxslist[i];
            // Stores slot index i on the object; the click handlers read it back at click time to
            // fill pos.
            UIContext.Attach(gBox.gameObject, i);
            ClickListener.Get(gBox.btn_beginDeblock).onClick = delegate (GameObject go) {
                CUnlockBox b = new CUnlockBox();
                b.pos = UIContext.Get<int>(gBox.gameObject);
                Client2Gs.Ins.Send(b);
            };
            ClickListener.Get(gBox.btn_Open).onClick = delegate (GameObject go) {
                COpenBox b = new COpenBox();
                b.pos = UIContext.Get<int>(gBox.gameObject);
                Client2Gs.Ins.Send(b);
            };
            ClickListener.Get(gBox.btn_useDiamondOpenBox).onClick = delegate (GameObject go) {
                // Diamond open and tapping a filled slot both show BoxInfoPanel for that slot
                // index.
                ViewMgr.Ins.ShowView<BoxInfoPanel>(UIContext.Get<int>(gBox.gameObject), false);
            };

            ClickListener.Get(gBox.m_haveBox).onClick = delegate (GameObject go) {
                ViewMgr.Ins.ShowView<BoxInfoPanel>(UIContext.Get<int>(gBox.gameObject), false);
            };
        }
    }
    protected override void Awake() {
        base.Awake();
        // GameObjectData entries are read by position, and index 11 holds the slot list, so the
        // prefab order must match.
        GameObjectData data = gameObject.GetComponent<GameObjectData>();
        btn_return = data.GameObjects[0].gameObject;
        btn_add_diamond = data.GameObjects[1].gameObject;
        m_diamond = data.GameObjects[2].gameObject;
        btn_add_gold = data.GameObjects[3].gameObject;
        m_gold = data.GameObjects[4].gameObject;
        m_noBox = data.GameObjects[5].gameObject;
        m_haveBox = data.GameObjects[6].gameObject;
        txt_boxName = data.GameObjects[7].gameObject;
        m_boxIcon = data.GameObjects[8].gameObject;
        btn_openBox = data.GameObjects[9].gameObject;
        txt_howmuchDiamond = data.GameObjects[10].gameObject;
        m_boxs = data.GameObjects[11].gameObject.GetComponent<UIGameObjectList>().objects;
        m_boxsObj = data.GameObjects[11].gameObject;
        // Each slot object gets a GBox if it lacks one, added in list order, so a list index
        // equals the slot position sent to the server.
        for (int i = 0; i < m_boxs.Length; i++) {
            m_boxslist.Add(AddComponentIfNotExist<GBox>(m_boxs[i].gameObject));
        }
        txt_boxStoreLevel = data.GameObjects[12].gameObject;
        m_boxExpSlider = data.GameObjects[13].gameObject;
        txt_boxStoreExp = data.GameObjects[14].gameObject;
        m_boxTip = data.GameObjects[15].gameObject;
        btn_ok = data.GameObjects[16].gameObject;
        btn_introduce = data.GameObjects[17].gameObject;
        m_buyBox = data.GameObjects[18].gameObject;
        ViewMgr.Ins.addView(this);
    }


}
