/*
 * Runs the lobby screen: it wires its buttons, shows role, level, friend, chat and mail
 * indicators, drives the box countdown, and plays an idle character animation plus a gyro-driven
 * star parallax. Awake fills every widget field by fixed index and registers the panel with
 * ViewMgr, and onInit attaches the click handlers to those fields. onShow subscribes to server
 * messages and events and onHide removes the same set, so handlers only fire while the panel is
 * shown. The box panel opens in two steps: OnClickBox sends a request and raises a flag, and
 * OnSBoxInfo opens the panel when the reply comes. Update runs the animation timers, the star
 * movement and the delayed hiding of the fold-out buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using gs.battle.msg;
using gs.box.msg;
using gs.online.msg;
using gs.role.msg;
using gs.rolespace.msg;
using gs.shop.msg;
using UnityEngine;

public class MainPanel : View
{
    #region data
    /// <summary>
    /// 默认true，是否第一次登陆
    /// 【true】需要进行连接登录验证
    /// 【false】直接跳过
    /// </summary>
    public static bool isFirstlogin = true;

    #region GameObject

    /// <summary>
    /// Component on m_anm. animationNames[1] is the looping idle state that onShow starts;
    /// animationNames[0] is the tap animation that OnClickAnimation plays and Update later replaces
    /// with [1].
    /// </summary>
    private DragonBones.UnityArmatureComponent _unityArmatureComponent;
    /// <summary>
    /// Duration of animation [0], read in onShow, used as the length of the tap animation.
    /// </summary>
    private float _anitime;
    /// <summary>
    /// Remaining time of the tap animation; Update counts it down and plays [1] again once it
    /// reaches zero or below.
    /// </summary>
    private float _currentAnitime;
    /// <summary>
    /// Set true in onShow and false in onHide; while false, Update returns before both the star
    /// movement and the deferred button hide.
    /// </summary>
    private bool _isUseGyro;
    /// <summary>
    /// Accumulated star offsets, reset to zero on every show and then moved only by SetGyro.
    /// </summary>
    private Vector3 _mLitterStarPos;
    private Vector3 _mBigStarPos;
    /// <summary>
    /// Parallel to _addBtnsSartPos: index i in both lists refers to the same button, since AddBtn
    /// appends to both together.
    /// </summary>
    private readonly List<GameObject> _addBtns = new List<GameObject>();
    private readonly List<Vector3> _addBtnsSartPos = new List<Vector3>();
    /// <summary>
    /// True while the fold-out buttons are expanded; OnClickAdd flips it after each click.
    /// </summary>
    private bool _isshow = true;
    /// <summary>
    /// Deferred action and its delay, both set by SetShowBtn(bool, float); Update runs the action
    /// once the delay goes below zero.
    /// </summary>
    private Utils.VoidDelegate _durationDelegate;
    private float _duration;
    /// <summary>
    /// Seconds until the next automatic idle animation; starts at 10, then is redrawn between 10
    /// and 30.
    /// </summary>
    private float _timeForAni = 10;
    /// <summary>
    /// Raised by OnClickBox so that the next SBoxInfo reply opens OpenBoxPanel; replies to other
    /// requests only refresh the box widgets.
    /// </summary>
    private bool _wantOpenBoxPanel = false;


    /// <summary>
    /// Assigned in Awake from GameObjectData by position, so the order of that component's list
    /// must match the indices used there.
    /// </summary>
    private GameObject txt_role_name;
    private GameObject btn_head_icon;
    private GameObject m_herd_icon;
    private GameObject btn_add;
    private GameObject m_addLeft;
    private GameObject btn_setting;
    private GameObject btn_rank;
    private GameObject btn_shop;
    private GameObject btn_limit;
    private GameObject btn_friend_find;
    private GameObject btn_friend_list;
    private GameObject btn_share;
    private GameObject m_add_red;
    private GameObject m_friend_red;
    private GameObject txt_friend_red_num;
    private GameObject btn_chat;
    private GameObject m_chat_red;
    private GameObject btn_box;
    private GameObject txt_boxTime;
    private GameObject txt_boxCanOpen;
    private GameObject m_big_star;
    private GameObject m_litter_star;
    private GameObject btn_team_battle;
    private GameObject btn_train;
    private GameObject m_anm;
    private GameObject[] m_star_icons;
    private GameObject m_star_iconsObj;
    private GameObject m_battle_level_icon;
    private GameObject txt_battle_level;
    private GameObject m_anm_event;
    private GameObject btn_flower;
    private GameObject btn_gm;
    private GameObject m_tantiao;
    private GameObject m_battle_level_root;
    private GameObject m_boxTimeAnim;
    private GameObject m_head_frame;
    private GameObject[] m_star_icon_bg;
    private GameObject m_star_icon_bgObj;
    private GameObject btn_mail;
    private GameObject m_mailRedDot;
    private GameObject txt_version;
    private GameObject btn_feedback;
    private GameObject btn_watch_battle;

    private GameObject m_ani_root;
    private GameObject m_center;
    #endregion
    #endregion



    #region MonoBehaveiour
    protected override void onInit()
    {
        // Only the direct-connect branch clears the flag here; on the SDK path it stays true and
        // the login panel is shown instead.
        if(isFirstlogin)
        {
            if(GameConst.IsSdkLogin)
            {
                ViewMgr.Ins.ShowTopView<LoginTestPanel>();
            }
            else
            {
                Client2Gs.Ins.Connect();
                isFirstlogin = false;
            }
        }

        _unityArmatureComponent = m_anm.GetComponent<DragonBones.UnityArmatureComponent>();
        // The preference is read once here, so the choice between onClick and onClickLimit2s stays
        // fixed until onInit runs again.
        if(PlayerPrefsData.NeedOpenGamePlayDes)
        {
            ClickListener.Get(btn_limit).onClick = OnClickStartLimitGame;
            ClickListener.Get(btn_train).onClick = OnClickLimitForever;
        }
        else
        {
            ClickListener.Get(btn_limit).onClickLimit2s = OnClickStartLimitGame;
            ClickListener.Get(btn_train).onClickLimit2s = OnClickLimitForever;
        }

        UIEventListener.Get(btn_head_icon).onClick = OnClickHeadIcon;
        UIEventListener.Get(btn_rank).onClick = OnClickRank;
        UIEventListener.Get(btn_flower).onClick = OnClickFlowerRank;
        UIEventListener.Get(btn_shop).onClick = OnClickShop;
        UIEventListener.Get(btn_friend_list).onClick = OnClickFriendList;
        UIEventListener.Get(btn_share).onClick = OnClickShare;
        UIEventListener.Get(btn_gm).onClick = Gm;

        UIEventListener.Get(m_anm).onClick = OnClickAnimation;
        UIEventListener.Get(btn_setting).onClick = OnClickSetting;
        // Attached with += instead of =, because OnClickAdd detaches and re-attaches itself around
        // the collapse animation.
        UIEventListener.Get(btn_add).onClick += OnClickAdd;
        UIEventListener.Get(btn_friend_find).onClick = OnClickFriendFind;
        UIEventListener.Get(btn_chat).onClick = OnShowChatPanel;
        ClickListener.Get(btn_box).onClick = OnClickBox;
        UIEventListener.Get(btn_mail).onClick = OnClickMail;
        UIEventListener.Get(btn_team_battle).onClick = OnClickTeam;
        UIEventListener.Get(btn_feedback).onClick = OnFeedback;
        ClickListener.Get(btn_watch_battle).onClick = o=>ViewMgr.Ins.ShowView<WatchBattlePanel>(null, true);
        m_add_red.SetActive(false);
        // These five are the fold-out buttons; their current local positions become the targets
        // that the expand animation returns to.
        AddBtn(btn_setting);
        AddBtn(btn_share);
        AddBtn(btn_friend_find);
        AddBtn(btn_mail);
        AddBtn(btn_feedback);

        // The gyro rotation rate sampled every 0.1 seconds feeds SetGyro for the star parallax.
        Input.gyro.enabled = true;
        Input.gyro.updateInterval = 0.1f;

        // Subscribed once in onInit, not in onShow, so the mail dot keeps tracking the count while
        // the panel is hidden; the dot stays off until the first count change.
        MailMgr.Ins.RedDotCountChange += MailRedDotCountChange;
        m_mailRedDot.SetActive(false);
    }

    private void OnFeedback(GameObject go)
    {
        ViewMgr.Ins.ShowView<FeedbackPanel>();
    }

    private void OnClickTeam(GameObject go)
    {
        AlertBox.Show(29);
    }

    private void OnClickMail(GameObject go)
    {
        // Like most handlers here, it requires Status_account; any other status opens the login
        // panel and shows alert 22.
        SdkMgr.Ins.OnClickButton(go);
        if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_account)
        {
            ViewMgr.Ins.ShowView<MailPanel>();
        }
        else
        {
            ViewMgr.Ins.ShowView<LoginTestPanel>();
            AlertBox.Show(22);
        }
    }

    /// <summary>
    /// The panel is not opened here; it opens in OnSBoxInfo when the reply to this CBoxInfo
    /// arrives, so the box data is current first.
    /// </summary>
    private void OnClickBox(GameObject go)
    {
        SdkMgr.Ins.OnClickButton(go);
        if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_account)
        {
            _wantOpenBoxPanel = true;
            CBoxInfo boxInfo = new CBoxInfo();
            Client2Gs.Ins.Send(boxInfo);
        }
        else
        {
            ViewMgr.Ins.ShowView<LoginTestPanel>();
            AlertBox.Show(22);
        }
    }



    private void OnClickShare(GameObject go)
    {
        SdkMgr.Ins.OnClickButton(go);
        ViewMgr.Ins.ShowView<MainSharePanel>();
    }

    /// <summary>
    /// Stores the button's position at init time; the expand branch of OnClickAdd moves the button
    /// back to this position.
    /// </summary>
    private void AddBtn(GameObject go)
    {
        _addBtns.Add(go);
        var pos = go.transform.localPosition;
        _addBtnsSartPos.Add(pos);
    }

    protected override void onShow(object param = null, string childView = null)
    {
        // GM-only buttons are refreshed on every show and again after login finishes.
        btn_gm.SetActive(RoleMgr.Ins.IsGm);
        btn_watch_battle.SetActive(RoleMgr.Ins.IsGm);
        ShowChatRed(ChatMgr.Ins.IsShowRed());
        View.SetLabelText(txt_version, GameConst.Version);

        // Each subscription here has a matching removal in onHide; a handler added here without
        // one would keep firing after the panel is hidden.
        SLoginFinished.handler += SLoginFinishedHandle;
        SPhotoCheckStatus.handler += SPhotoCheckStatusHandle;
        SChangeInfo.handler += SChangeInfoHandle;
        SBoxInfo.handler += OnSBoxInfo;
        SettingEvent.OnLogOff += OnDisconnected;
        ChatEvent.RecevieChatDelegate += ShowChatRed;
        FriendsEvent.newfanslistChangeHandle += FriendRed;
        SUpLevel.handler += SUpLevelHandle;//大厅不会发升级，战队成员切换大厅
        SBoundRole.handler += SBoundRoleHandle;

        SetData();

        FriendRed(FriendsMgr.Ins.GetNewFansCount());

        SingletonMono<AudioManager>.Ins.PlayMusicBg("youxiwaibgm");

        if(PlayerPrefsData.NeedOpenNewPlayerBoot)
        {
            ViewMgr.Ins.ShowTopView<NewPlayerBootPanel>();
        }

        // Box widgets stay hidden until OnSBoxInfo decides which one to show; no request is sent
        // while logged off, so they stay hidden then.
        txt_boxTime.transform.parent.gameObject.SetActive(false);
        txt_boxCanOpen.SetActive(false);
        if (LoginMgr.Ins.m_nLoginStatus != LoginMgr.LoginStatus.Status_off)
        {
            CBoxInfo boxInfo = new CBoxInfo();
            Client2Gs.Ins.Send(boxInfo);
        }

        // The stars restart at the centre on every show, and the stored offsets are copied from
        // them so SetGyro accumulates from zero.
        m_litter_star.transform.localPosition = Vector3.zero;
        m_big_star.transform.localPosition = Vector3.zero;
        _isUseGyro = true;
        _mLitterStarPos = m_litter_star.transform.localPosition;
        _mBigStarPos = m_big_star.transform.localPosition;

        // Starts the idle animation [1] and caches the length of [0] for OnClickAnimation.
        _unityArmatureComponent.animation.Play(_unityArmatureComponent.animation.animationNames[1], -1);
        DragonBones.AnimationData anim = _unityArmatureComponent.animation.animations[_unityArmatureComponent.animation.animationNames[0]];
        _anitime = anim.duration;

        m_center.GetComponent<RenderQueueFixerInUIForParticle>().StartSetting();
        m_ani_root.GetComponent<RenderQueueFixerInUIForParticle>().StartSetting();
    }

    private void SBoundRoleHandle(SBoundRole msg)
    {
        // Uses string 23 when logged off, while SetData uses string 22 for the same label.
        View.SetLabelText(txt_role_name, LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_off ?
            Utils.GetString(23) : RoleMgr.Ins.RoleName);
    }


    private void MailRedDotCountChange(int count)
    {
        m_mailRedDot.SetActive(count > 0);
    }

    private void SUpLevelHandle(SUpLevel msg)
    {
        SetBattleLevel(RoleMgr.Ins.BattleLevel);
    }

    private void OnSBoxInfo(SBoxInfo msg)
    {
        // Consumes the flag, so only one reply opens the panel per click.
        if (_wantOpenBoxPanel)
        {
            _wantOpenBoxPanel = false;
            ViewMgr.Ins.ShowView<OpenBoxPanel>(null, true);
        }

        // Three display states: a box can open (show the ready label), nothing is openable and no
        // time remains (hide both), or a countdown is running (show the timer with a spinning
        // icon).
        if (BoxMgr.Ins.HaveBoxCanOpen())
        {
            txt_boxCanOpen.SetActive(true);
            txt_boxTime.transform.parent.gameObject.SetActive(false);
        }
        else if (!BoxMgr.Ins.HaveBoxCanOpen() && BoxMgr.Ins.BoxUnClockRemainTime() <= 0)
        {
            txt_boxCanOpen.SetActive(false);
            txt_boxTime.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            txt_boxCanOpen.SetActive(false);
            // The spin starts only if the icon is not already tweening, so repeated replies do not
            // stack rotations.
            if (!DOTween.IsTweening(m_boxTimeAnim.transform, true))
            {
                // -360 degrees over 1 second, looping forever with linear easing: one full turn
                // per second.
                m_boxTimeAnim.transform.DORotate(new Vector3(0, 0, -360), 1, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
            }
            txt_boxTime.transform.parent.gameObject.SetActive(true);
        }
        // Example: no openable box and a remaining time of 0 takes the second branch above, and
        // this check skips the countdown; a positive time refreshes the label each tick and
        // switches to the ready label when it ends.
        var boxtime = BoxMgr.Ins.BoxUnClockRemainTime();
        if (boxtime > 0)
        {
            TimeDown.ShowCountDown(boxtime, txt_boxTime, txt_boxTime,
                time =>
                {
                    View.SetLabelText(txt_boxTime, Utils.GetTimeString((int)time));
                },
                () =>
                {
                    txt_boxCanOpen.SetActive(true);
                    txt_boxTime.transform.parent.gameObject.SetActive(false);
                });
        }
    }

    private void SLoginFinishedHandle(SLoginFinished s)
    {
        SetData();
        btn_gm.SetActive(RoleMgr.Ins.IsGm);
        btn_watch_battle.SetActive(RoleMgr.Ins.IsGm);
        View.SetLabelText(txt_version, GameConst.Version);
    }

    private void SChangeInfoHandle(SChangeInfo s)
    {
        SetData();
    }

    protected override void onHide(string childView = null)
    {
        // Mirrors the subscriptions made in onShow.
        SLoginFinished.handler -= SLoginFinishedHandle;
        SPhotoCheckStatus.handler -= SPhotoCheckStatusHandle;
        SBoxInfo.handler -= OnSBoxInfo;
        SettingEvent.OnLogOff -= OnDisconnected;
        ChatEvent.RecevieChatDelegate -= ShowChatRed;
        SChangeInfo.handler -= SChangeInfoHandle;
        SBoundRole.handler -= SBoundRoleHandle;
        FriendsEvent.newfanslistChangeHandle -= FriendRed;
        SUpLevel.handler -= SUpLevelHandle;
        // Stops the star movement and also pauses the deferred button-hide countdown in Update.
        _isUseGyro = false;

        // Removes the first effect instance that OnClickAnimation placed under m_tantiao.
        if (m_tantiao.transform.childCount > 0)
        {
            DestroyImmediate(m_tantiao.transform.GetChild(0).gameObject);
        }
    }

    private void SPhotoCheckStatusHandle(SPhotoCheckStatus msg)
    {
        RoleMgr.SetOwnHead(m_herd_icon);
    }

    /// <summary>
    /// On log-off, labels fall back to the logged-off text, the fan count is refreshed, and the
    /// login panel is raised.
    /// </summary>
    private void OnDisconnected(long id)
    {
        SetData();
        FriendRed(FriendsMgr.Ins.GetNewFansCount());
        ViewMgr.Ins.ShowTopView<LoginTestPanel>();
    }

    private void SRoleInfoHandle(SRoleInfo s)
    {
        SetData();
    }

    /// <summary>
    /// Refreshes the name, head, frame and battle level; the name uses string 22 when logged off.
    /// </summary>
    private void SetData()
    {
        View.SetLabelText(txt_role_name, LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_off ?
            Utils.GetString(22) : RoleMgr.Ins.RoleName);
        RoleMgr.SetOwnHead(m_herd_icon);
        View.SetHeadFrameSprite(m_head_frame, RoleMgr.Ins.HeadFrameId);
        SetBattleLevel(RoleMgr.Ins.BattleLevel);
    }

    private void SetBattleLevel(int level)
    {
        // Passes both the star icons and their backgrounds; the other optional arguments are null
        // or false.
        GameConst.SetBattleLevel(level, txt_battle_level, m_star_icons, m_battle_level_icon, m_battle_level_root, null,
            null, false, m_star_icon_bg);
    }

    private void OnClickHeadIcon(GameObject go)
    {
        SdkMgr.Ins.OnClickButton(go);
        // Unlike the other gated buttons, this one shows no alert when the account is not logged
        // in.
        if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_account)
            RoleMgr.OpenRoleSpace(RoleMgr.Ins.RoleId);
        else
            ViewMgr.Ins.ShowView<LoginTestPanel>();
    }

    void OnClickRank(GameObject go)
    {
        SdkMgr.Ins.OnClickButton(go);
        // This gate only rejects Status_off, so any other status, not just Status_account, opens
        // the rank panel.
        if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_off)
        {
            ViewMgr.Ins.ShowView<LoginTestPanel>();
            AlertBox.Show(22);
        }
        else
            ViewMgr.Ins.ShowView<RankPanel>(null, true);
    }
    void OnClickFlowerRank(GameObject go)
    {
        SdkMgr.Ins.OnClickButton(go);
        if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_off)
        {
            ViewMgr.Ins.ShowView<LoginTestPanel>();
            AlertBox.Show(22);

        }
        else
            ViewMgr.Ins.ShowView<FirstFlowerPanel>(null, true);
    }

    void OnClickStartLimitGame(GameObject go)
    {
        SdkMgr.Ins.OnClickButton(go);
        // The same check as in OnClickRank: only Status_off is rejected.
        if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_off)
        {
            ViewMgr.Ins.ShowView<LoginTestPanel>();
            AlertBox.Show(22);
        }
        else TweenTime.Begin(go, 1.5f, () =>
        {
            if(PlayerPrefsData.NeedOpenGamePlayDes)
            {
                ViewMgr.Ins.ShowView<GameDesPanel>(Battle.Mode.Xianshi, true);
            }else
            {
                CClickBattle msg = new CClickBattle();
                msg.battleType = 1;
                Client2Gs.Ins.Send(msg);
            }
        });
    }

    void OnClickShop(GameObject go)
    {
        SdkMgr.Ins.OnClickButton(go);
        if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_account)
            ViewMgr.Ins.ShowView<ShopPanel>(null, true);
        else
        {
            ViewMgr.Ins.ShowView<LoginTestPanel>();
            AlertBox.Show(22);
        }
    }

    void OnClickAdd(GameObject go)
    {
        SdkMgr.Ins.OnClickButton(go);
        // Collapse: the handler detaches itself until the rotation ends, so clicks during the
        // animation are ignored. The buttons are hidden after 0.1 s, through Update, while they
        // are still sliding for 0.2 s towards btn_add's position.
        if (_isshow)
        {
            UIEventListener.Get(btn_add).onClick -= OnClickAdd;
            SetShowBtn(false, 0.1f);
            for (int i = 0; i < _addBtns.Count; i++)
            {
                int index = i;
                _addBtns[index].transform.DOLocalMove(go.transform.localPosition, 0.2f);
            }
            go.transform.DOLocalRotate(Vector3.zero, 0.2f).OnComplete(() =>
            {
                UIEventListener.Get(btn_add).onClick += OnClickAdd;
            });

        }
        else
        {
            // Expand: the buttons are shown at once and slide back to their recorded start
            // positions in 0.3 s while btn_add rotates to 45 degrees. No detach happens on this
            // path, so a click mid-animation is accepted.
            for (int i = 0; i < _addBtns.Count; i++)
            {
                int index = i;
                _addBtns[index].SetActive(true);
                _addBtns[index].transform.DOLocalMove(_addBtnsSartPos[index], 0.3f).OnComplete(() =>
                   {
                   });
            }
            go.transform.DOLocalRotate(new Vector3(0, 0, 45), 0.2f).OnComplete(() =>
            {
            });
        }

        _isshow = !_isshow;
    }

    /// <summary>
    /// Stores the delay and a closure over isShowBtn; Update invokes it when _duration drops below
    /// zero, which only happens while _isUseGyro is true.
    /// </summary>
    void SetShowBtn(bool isShowBtn, float dur)
    {
        _duration = dur;
        _durationDelegate = () => SetShowBtn(isShowBtn);
    }

    public void SetShowBtn(bool isShowBtn)
    {
        // Sets every fold-out button active or inactive; the reverse order does not change the
        // result.
        for (int i = _addBtns.Count - 1; i >= 0; i--)
        {
            _addBtns[i].SetActive(isShowBtn);
        }
    }

    /// <summary>
    /// 设置界面
    /// </summary>
    /// <param name="go"></param>
    void OnClickSetting(GameObject go)
    {
        SdkMgr.Ins.OnClickButton(go);
        ViewMgr.Ins.ShowView<SettingPanel>();
    }

    void OnClickAnimation(GameObject go)
    {
        SdkMgr.Ins.OnClickButton(go);
        // Acts only while the idle animation [1] is the last state, so taps during the tap
        // animation are ignored. Update also calls this with a null button.
        if (_unityArmatureComponent.animation.lastAnimationState.name == _unityArmatureComponent.animation.animationNames[1])
        {
            // Update counts this down and returns to [1] after one duration of [0].
            _currentAnitime = _anitime;
            _unityArmatureComponent.animation.Play(_unityArmatureComponent.animation.animationNames[0], -1);
            EffectMgr.Ins.PlayEffect("effect/tantiao_01.ab", m_tantiao.transform);
        }
    }

    IEnumerator Play(float time)
    {

        _unityArmatureComponent.animation.Play(_unityArmatureComponent.animation.animationNames[0], -1);
        yield return new WaitForSeconds(time);
        _unityArmatureComponent.animation.Play(_unityArmatureComponent.animation.animationNames[1], -1);
    }

    void OnClickFriendList(GameObject go)
    {
        SdkMgr.Ins.OnClickButton(go);
        if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_account)
        {
            ViewMgr.Ins.ShowView<FriendListPanel>(null, true);
        }
        else
        {
            ViewMgr.Ins.ShowView<LoginTestPanel>();
            AlertBox.Show(22);
        }
    }

    void OnClickFriendFind(GameObject go)
    {
        SdkMgr.Ins.OnClickButton(go);
        if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_account)
        {
            ViewMgr.Ins.ShowView<FriendSearchPanel>(null, true);
        }
        else
        {
            ViewMgr.Ins.ShowView<LoginTestPanel>();
            AlertBox.Show(22);
        }
    }
    //聊天
    void OnShowChatPanel(GameObject go)
    {
        SdkMgr.Ins.OnClickButton(go);
        if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_account)
        {
            ViewMgr.Ins.ShowView<ChatPanel>(null, true);
        }
        else
        {
            ViewMgr.Ins.ShowView<LoginTestPanel>();
            AlertBox.Show(22);
        }
    }

    private void Gm(GameObject go)
    {
        ViewMgr.Ins.ShowTopView<GMPanel>();
    }

    void OnClickLimitForever(GameObject go)
    {
        // Not login-gated: it opens the description panel for RobotXianshi, or closes any running
        // battle before starting a new one in that mode.
        if(PlayerPrefsData.NeedOpenGamePlayDes)
        {
            ViewMgr.Ins.ShowView<GameDesPanel>(Battle.Mode.RobotXianshi, true);
        }
        else
        {
            SdkMgr.Ins.OnClickButton(go);
            Battle.Ins.Close();
            Battle.Ins.Start(Battle.Mode.RobotXianshi);
        }

    }

    void FriendRed(int redNum)
    {
        // The dot appears only for a positive count, but the number label is set even when the
        // count is 0.
        m_friend_red.SetActive(redNum > 0);
        View.SetLabelText(txt_friend_red_num, redNum);
    }

    void ShowChatRed()
    {
        // Turns the chat dot on unconditionally; the bool overload can also turn it off.
        m_chat_red.SetActive(true);
    }

    void ShowChatRed(bool isShowChatRed)
    {
        m_chat_red.SetActive(isShowChatRed);
    }

    void Update()
    {
        //时间控制
        _timeForAni -= Time.deltaTime;
        // Fires the first idle animation after 10 seconds, then every 10 to 30 seconds;
        // OnClickAnimation ignores it if the tap animation is still playing.
        if (_timeForAni <= 0)
        {
            OnClickAnimation(null);
            _timeForAni = UnityEngine.Random.Range(10f, 30f);
        }
        if (_currentAnitime > 0)
        {
            _currentAnitime -= Time.deltaTime;
            if (_currentAnitime <= 0)
            {
                _unityArmatureComponent.animation.Play(_unityArmatureComponent.animation.animationNames[1], -1);
            }
        }
        //陀螺控制开关
        if (!_isUseGyro)
            return;
        // The little star moves with speed 3 and the big star with speed 2, so the two drift at
        // different rates for a parallax effect.
        _mLitterStarPos = SetGyro(m_litter_star, 3, _mLitterStarPos);
        _mBigStarPos = SetGyro(m_big_star, 2, _mBigStarPos);

        m_litter_star.transform.localPosition = _mLitterStarPos;
        m_big_star.transform.localPosition = _mBigStarPos;

        // This countdown sits after the gyro early return, so it does not advance while the panel
        // is hidden.
        if (_duration > 0)
        {
            _duration -= Time.deltaTime;
            if (_duration < 0 && _durationDelegate != null)
            {
                _durationDelegate();
            }
        }
    }

    /// <summary>
    /// Rotation about y moves the star along x, and rotation about x moves it along y in the
    /// opposite direction. Rates within ±0.1 are ignored. Each step is checked against the star's
    /// current position using the unscaled rate and then clamped to ±134 by ±76. Example: x =
    /// 133.5, ySpeed = 0.4, speed 3 gives 133.9 &lt; 134, so the step is taken: 133.5 + 1.2 =
    /// 134.7, clamped to 134.
    /// </summary>
    Vector3 SetGyro(GameObject go, float speed, Vector3 posnew)
    {
        var x = go.transform.localPosition.x;
        var y = go.transform.localPosition.y;
        var xSpeed = Input.gyro.rotationRate.x;
        var ySpeed = Input.gyro.rotationRate.y;
        var newPos = posnew;
        if (ySpeed > 0.1 || ySpeed < -0.1)
        {
            if (x + ySpeed < 134 && x + ySpeed > -134)
            {
                newPos += new Vector3(ySpeed, 0, 0) * speed;
            }
        }
        if (xSpeed > 0.1 || xSpeed < -0.1)
        {
            if (y - xSpeed < 76 && y - xSpeed > -76)
            {
                newPos -= new Vector3(0, xSpeed, 0) * speed;
            }
        }
        if (newPos.x > 134)
        {
            newPos.x = 134;
        }
        else if (newPos.x < -134)
        {
            newPos.x = -134;
        }
        if (newPos.y > 76)
        {
            newPos.y = 76;
        }
        else if (newPos.y < -76)
        {
            newPos.y = -76;
        }
        return newPos;
    }

    protected override void Awake()
    {
        // Indices 0 to 42 must match the order in GameObjectData. Entries 25 and 35 supply both
        // the object and its UIGameObjectList contents. Every field used by onInit and onShow is
        // assigned here.
        base.Awake();
        GameObjectData m_GameObjectData = base.gameObject.GetComponent<GameObjectData>();
        this.txt_role_name = m_GameObjectData.GameObjects[0].gameObject;
        this.btn_head_icon = m_GameObjectData.GameObjects[1].gameObject;
        this.m_herd_icon = m_GameObjectData.GameObjects[2].gameObject;
        this.btn_add = m_GameObjectData.GameObjects[3].gameObject;
        this.m_addLeft = m_GameObjectData.GameObjects[4].gameObject;
        this.btn_setting = m_GameObjectData.GameObjects[5].gameObject;
        this.btn_rank = m_GameObjectData.GameObjects[6].gameObject;
        this.btn_shop = m_GameObjectData.GameObjects[7].gameObject;
        this.btn_limit = m_GameObjectData.GameObjects[8].gameObject;
        this.btn_friend_find = m_GameObjectData.GameObjects[9].gameObject;
        this.btn_friend_list = m_GameObjectData.GameObjects[10].gameObject;
        this.btn_share = m_GameObjectData.GameObjects[11].gameObject;
        this.m_add_red = m_GameObjectData.GameObjects[12].gameObject;
        this.m_friend_red = m_GameObjectData.GameObjects[13].gameObject;
        this.txt_friend_red_num = m_GameObjectData.GameObjects[14].gameObject;
        this.btn_chat = m_GameObjectData.GameObjects[15].gameObject;
        this.m_chat_red = m_GameObjectData.GameObjects[16].gameObject;
        this.btn_box = m_GameObjectData.GameObjects[17].gameObject;
        this.txt_boxTime = m_GameObjectData.GameObjects[18].gameObject;
        this.txt_boxCanOpen = m_GameObjectData.GameObjects[19].gameObject;
        this.m_big_star = m_GameObjectData.GameObjects[20].gameObject;
        this.m_litter_star = m_GameObjectData.GameObjects[21].gameObject;
        this.btn_team_battle = m_GameObjectData.GameObjects[22].gameObject;
        this.btn_train = m_GameObjectData.GameObjects[23].gameObject;
        this.m_anm = m_GameObjectData.GameObjects[24].gameObject;
        this.m_star_icons = m_GameObjectData.GameObjects[25].gameObject.GetComponent<UIGameObjectList>().objects;
        this.m_star_iconsObj = m_GameObjectData.GameObjects[25].gameObject;
        this.m_battle_level_icon = m_GameObjectData.GameObjects[26].gameObject;
        this.txt_battle_level = m_GameObjectData.GameObjects[27].gameObject;
        this.m_anm_event = m_GameObjectData.GameObjects[28].gameObject;
        this.btn_flower = m_GameObjectData.GameObjects[29].gameObject;
        this.btn_gm = m_GameObjectData.GameObjects[30].gameObject;
        this.m_tantiao = m_GameObjectData.GameObjects[31].gameObject;
        this.m_battle_level_root = m_GameObjectData.GameObjects[32].gameObject;
        this.m_boxTimeAnim = m_GameObjectData.GameObjects[33].gameObject;
        this.m_head_frame = m_GameObjectData.GameObjects[34].gameObject;
        this.m_star_icon_bg = m_GameObjectData.GameObjects[35].gameObject.GetComponent<UIGameObjectList>().objects;
        this.m_star_icon_bgObj = m_GameObjectData.GameObjects[35].gameObject;
        this.btn_mail = m_GameObjectData.GameObjects[36].gameObject;
        this.m_mailRedDot = m_GameObjectData.GameObjects[37].gameObject;
        this.txt_version = m_GameObjectData.GameObjects[38].gameObject;
        this.btn_feedback = m_GameObjectData.GameObjects[39].gameObject;
        this.btn_watch_battle = m_GameObjectData.GameObjects[40].gameObject;
        this.m_ani_root = m_GameObjectData.GameObjects[41].gameObject;
        this.m_center = m_GameObjectData.GameObjects[42].gameObject;
        ViewMgr.Ins.addView(this);
    }
    #endregion
}
