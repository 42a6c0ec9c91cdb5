/*
 * Drives the in-battle HUD. Joystick drags become movement: a CMove is sent to the server in
 * networked modes, or a target velocity is set on the local player in NewPlayerBoot and
 * RobotXianshi. onShow subscribes to battle, voice, team and connection events, and onHide removes
 * the same set, so each showing holds exactly one subscription. Update polls state at three rates
 * (0.1 s, 0.5 s and 1 s) to refresh skill cooldowns, the 60×60 minimap texture, the remaining
 * time, queued kill announcements and the ranking list. Awake must run first, because every widget
 * field is resolved there from GameObjectData by fixed index, and BattleMode decides which widgets
 * are visible and whether actions go to the server or are applied locally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using cfg;
using bs.battle.msg;
using DG.Tweening;


public partial class BattlePanel : View
{
    /// <summary>
    /// Fetched from m_littleYaoganParent in onShow, which attaches the down, drag and up handlers;
    /// onHide stops the joystick and detaches the handlers again.
    /// </summary>
    Joystick mjJoystick;

    /// <summary>
    /// One message instance is reused for every drag: OnDragJoystick overwrites frame and dir
    /// before each send, so no new allocation happens per drag.
    /// </summary>
    CMove cMove = new CMove();
    
    Battle battle;

    AudioManager audioMgr;

    BattleMap battleMap;
    /// <summary>
    /// Time accumulator for the 0.5 s block in Update; _update01s and _update1s play the same role
    /// for the 0.1 s and 1 s blocks.
    /// </summary>
    float _update05s;

    private RectTransform miniHeadRect;
    private Button voiceButton;
    /// <summary>
    /// Id of the player whose voice is currently playing; it stays -1 until OnPlayerSpeakBegin sets
    /// it, and OnClickAddVoicePlayer passes this value on as is.
    /// </summary>
    private long curSpeakPlayerId = -1;

    private GameDelay _gameDelay;
    private float lastSendCmoveTime;
    private Texture2D mapTexture;
    private Image mVoiceLevelImage;
    /// <summary>
    /// Set to true while a cooldown is running and cleared after the ready effect plays, so the
    /// effect on the skill button fires once per cooldown rather than on every 0.1 s refresh.
    /// </summary>
    private bool _canPlaySpeedUpFinishEffect;
    private bool _canPlayFangFeiFinishEffect;

    /// <summary>
    /// Runs once per panel instance. The button handlers bound here stay for the panel's lifetime.
    /// The voice-room join subscription is removed only in onDestroy, unlike the subscriptions made
    /// in onShow, which onHide removes.
    /// </summary>
    protected override void onInit()
    {
        battle = Singleton<Battle>.Ins;
        battleMap = battle.Map;
        // Starting direction value; OnDragJoystick overwrites it before the first send.
        cMove.dir = -100;

        ClickListener.Get(btn_relive).onClick = OnClickRelive;
        ClickListener.Get(btn_addFriend).onClick = OnClickAddVoicePlayer;
        ClickListener.Get(btn_disListen).onClick = OnClickDisListen;
        ClickListener.Get(btn_returnMainPanel).onClick = OnClickReturnMainPanel;

        audioMgr = SingletonMono<AudioManager>.Ins;
        miniHeadRect = m_miniHead.GetComponent<RectTransform>();
        m_otherPlayerVoice.SetActive(false);
        mVoiceLevelImage = m_voiceLevel.GetComponent<Image>();

        voiceButton = btn_voice.GetComponent<Button>();

        GVoiceEvent.onJoinRoomSuccess += onJoinRoomSuccess;

        ClickListener.Get(btn_select_player).onClick = OnClickWatchPlayerLabel;
    }

    /// <summary>
    /// Sounds for the total-kill announcement. ShowTotalKill indexes this array and
    /// totalKillEffectName with the same index, so the two arrays must stay aligned entry for
    /// entry.
    /// </summary>
    private readonly string[] totalMusic = new string[]
    {
        "jisha",
        "dashatesha",
        "zhuzaibisai",
        "sharenruma",
        "wurennengdang",
        "biantaishalu",
        "yaoguaiyiban", 
        "rushen",
        "chaoshen"
    };

    /// <summary>
    /// Sounds for the consecutive-kill announcement. ShowOneByOneKill clamps its index to 0..3
    /// before reading this array and killEffectName, so both must keep at least four aligned
    /// entries.
    /// </summary>
    private readonly string[] killMusic = new string[]
    {
        "shuangsha",
        "sansha",
        "sisha",
		"baozou"
    };

    /// <summary>
    /// Entry 0 is empty, and ShowTotalKill skips empty names through its Length check, so the
    /// lowest total-kill tier plays only a sound and no effect.
    /// </summary>
    private readonly string[] totalKillEffectName = new string[]
    {
        "",
        "effect/dashatesha_01.ab",
        "effect/zhuzaibisai_01.ab",
        "effect/sharenruma_01.ab",
        "effect/wurennengdang_01.ab",
        "effect/biantaishalu_01.ab",
        "effect/yaoguaishalu_01.ab",
        "effect/ruongshenyiban.ab",
        "effect/chaoshen_01.ab",
    };

    private readonly string[] killEffectName = new string[]
    {
        "effect/shuangsha_01.ab",
        "effect/sansha_01.ab",
        "effect/sisha_01.ab",
        "effect/baozou_01.ab"
    };

    /// <summary>
    /// Resets and rebuilds the HUD each time the panel is shown. Subscriptions come first. Default
    /// visibility is then set and overridden per BattleMode, and the per-frame data (rank, minimap,
    /// time and skill images) is initialised. The cached skill Images must be assigned before
    /// RefreshFlyInfo and RefreshSpeedUpInfo run at the end, and before the first Update.
    /// </summary>
    protected override void onShow(object param = null, string childView = null)
    {
        // The battle runs at 60 fps while this panel is visible; onHide drops the rate back to 30.
        Application.targetFrameRate = 60;//60帧


        mjJoystick = m_littleYaoganParent.GetComponent<Joystick>();
        mjJoystick.Init();
        // These are += on events owned by the joystick component, so they must stay paired with
        // the -= calls in onHide; otherwise a second show would call each handler twice.
        mjJoystick._onDownJoystick += OnDownJoystick;
        mjJoystick._onDragJoystick += OnDragJoystick;
        mjJoystick._onUpJoystick += OnUpJoystick;
        battle.Joystick = mjJoystick;
        ClickListener.Get(btn_voice).onClick = OnClickBtnVoice;
        ClickListener.Get(btn_exit_watch).onClick = OnClickReturnMainPanel;
        DownUpListener.Get(btn_speedUp).onDown = OnClickSpeedUp;
        DownUpListener.Get(btn_fly).onDown = OnClickFly;


        BattleEvent.onChangeHomeCellNum += OnChangeHomeCellNum;
        BattleEvent.onSelfDie += OnSelfDie;
        BattleEvent.onKillNumChanged += OnKillNumChange;
        BattleEvent.onKill += OnKill;
        BattleEvent.onSelfBirth += OnSelfBirth;
        BattleEvent.onPlayerLeaveRoom += OnPlayerLeaveRoom;
        BattleEvent.onBattleEnd += OnBattleEnd;
        gs.rolespace.msg.SLevelChange.handler += OnSLevelChange;
        BattleEvent.onRebuildEnd += OnRebuildEnd;
        BattleEvent.onPlayerSpeakBegin += OnPlayerSpeakBegin;
        BattleEvent.onPlayerSpeakEnd += OnPlayerSpeakEnd;
        BattleEvent.onDie += OnDie;
        BattleEvent.OnAddPlayer += OnAddPlayer;

        GVoiceEvent.onCanUserVoice += OnCanUserVoice;
        AddGameDelay();

        WorldData.Ins.SelfPhotoRoot.gameObject.SetActive(false);
        WorldData.Ins.PhotoRoot.gameObject.SetActive(false);

        // Photo and team-invite handlers are attached only outside NewPlayerBoot and RobotXianshi.
        // onHide removes them under the same condition, so the two must be changed together.
        if (battle.BattleMode != Battle.Mode.NewPlayerBoot && battle.BattleMode != Battle.Mode.RobotXianshi)
        {
            // Inside this block, onIrisOutPhoto is subscribed only when SetCanUsePhoto returns
            // true, while onHide removes it for every qualifying mode; removing a handler that was
            // never added is harmless for C# events.
            if (null != battle.SelfPlayer && battle.SelfPlayer.SetCanUsePhoto())
            {
                WorldData.Ins.SelfPhotoRoot.gameObject.SetActive(true);
                WorldData.Ins.PhotoRoot.gameObject.SetActive(true);
                BattleEvent.onIrisOutPhoto += OnIrisOutPhoto;
            }

            SRequestJoinTeam.handler += OnSRequestJoinTeam;
            SConfirmJoinTeam.handler += OnSConfirmJoinTeam;
            SJoinTeamError.handler += OnSJoinTeamError;
        }

        OnlineEvent.onDisconnectedBs += OnDisconnectedBs;
        OnlineEvent.onConnectBsFailed += onConnectBsFailed;

        InitRankPanel();

        // Matches the 60×60 pixel texture built in InitMiniMap, so each map cell maps to one UI
        // unit.
        m_miniMap.GetComponent<RectTransform>().sizeDelta = new Vector2(60, 60);



        this.m_otherPlayerListlist[0].txt_rank.SetActive(false);
        m_voiceCoolDown.SetActive(false);
        m_watchbattle.SetActive(false);

        // 这里默认开启虚拟摇杆，当前模式不开启时在凌下面写关闭
        m_littleYaoganParent.SetActive(true);
        m_yaoganTrigger.SetActive(true);
        m_skills.SetActive(true);
        m_voice.SetActive(true);
        m_robotGameInfo.SetActive(true);

        m_diePanel.SetActive(false);

        // The battle already ended before the panel came up, so the player is sent straight to the
        // leave-room confirmation.
        if (battle.BattleEnded)
        {
            OnPlayerLeaveRoom();
        }


        audioMgr.PlayMusicBg("youxineibgm");
        if (battle.SelfPlayer != null)
        {
            // A dead player in WatchBattle switches the camera to a random live player, while a
            // dead player in any other mode sees the die panel; a live player gets the main HUD
            // with the camera on themselves.
            if (battle.SelfPlayer.Dead)
            {
                SetLabelText(txt_killNum, 0);
                if (Battle.Ins.BattleMode == Battle.Mode.WatchBattle)
                {
                    FollowRandAliveOnePlayer();
                }
                else
                {
                    ShowDiePanel();
                }
            }
            else
            {
                m_main.SetActive(true);
                m_diePanel.SetActive(false);
                Battle.Ins.SetCameraFollow(Battle.Ins.SelfPlayerId);
            }
        }

        m_watchbattle.SetActive(false);
        // These per-mode branches override the defaults set just above. Xianshi also hides the
        // voice widget when GVoiceMgr reports that voice cannot be used, and WatchBattle hides
        // every input widget (joystick, trigger, skills, voice).
        if (Battle.Ins.BattleMode == Battle.Mode.Xianshi)//现实
        {
            this.txt_time.transform.parent.gameObject.SetActive(true);
            this.m_delayPanel.SetActive(true);
            this.m_voice.SetActive(SingletonMono<GVoiceMgr>.Ins.CanUserVoice());
            this.txt_killNum.transform.parent.gameObject.SetActive(true);
            m_robotGameInfo.SetActive(false);
        }
        else if (Battle.Ins.BattleMode == Battle.Mode.NewPlayerBoot) //新手引导
        {
            this.txt_time.transform.parent.gameObject.SetActive(false);
            this.m_delayPanel.SetActive(false);
            this.m_voice.SetActive(false);
            m_robotGameInfo.SetActive(false);
        }
        else if (Battle.Ins.BattleMode == Battle.Mode.RobotXianshi)
        {
            this.txt_time.transform.parent.gameObject.SetActive(false);
            this.m_delayPanel.SetActive(false);
            this.m_voice.SetActive(false);
            this.txt_killNum.transform.parent.gameObject.SetActive(false);
            m_robotGameInfo.SetActive(true);
        }
        else if (Battle.Ins.BattleMode == Battle.Mode.WatchBattle)
        {
            this.m_watchbattle.SetActive(true);
            this.m_delayPanel.SetActive(true);

            this.m_littleYaoganParent.SetActive(false);
            this.m_yaoganTrigger.SetActive(false);
            this.m_skills.SetActive(false);
            this.m_voice.SetActive(false);
            this.m_robotGameInfo.SetActive(false);
            this.m_main.SetActive(true);
        }

        InitInfoBoard();
        InitMyInfo();
        InitMiniMap();

        // The rank list is deactivated while it is refilled and reactivated afterwards, which
        // hides the intermediate state of its rows.
        m_otherPlayerListObj.SetActive(false);
        UpdateBattleRank();
        UpdatePlayerListWatchMode();

        UpdateRemainTime();
        UpdateVoicePic();

        m_otherPlayerListObj.SetActive(true);

        m_jisha.SetActive(false);//第twodelay后刷新

        InitGiftButton();

        m_otherInviteMeTeam.SetActive(false);
        m_InviteOtherTeam.SetActive(false);

        this.voiceButton.interactable = true;


        m_giftObj.SetActive(false);


        SetMiniMapOffset();

        // Reset on each show so the first voice press waits for onJoinRoomSuccess before the
        // cooldown display is used.
        joinVoiceSuccess = false;
        m_waitJoinVoiceRoom.SetActive(false);

        // Cached here because RefreshSpeedUpInfo, RefreshFlyInfo and onHide read these Images
        // directly; they would be null if Update ran before onShow.
        this._speedUpSlider = m_speedSlider.GetComponent<Image>();
        this._speedUpCd = m_speedUpCd.GetComponent<Image>();
        this._flySlider = m_flySlider.GetComponent<Image>();
        this._flyCd = m_flyCd.GetComponent<Image>();

        this.battle.LastLevel = RoleMgr.Ins.BattleLevel;

        m_changePhoto.gameObject.SetActive(false);

        txt_homeNumChange.SetActive(false);
        _cacheHomeChangeText = txt_homeNumChange.GetComponent<Text>();
        _cacheGradient = txt_homeNumChange.GetComponent<Gradient>();
        _cacheOutLine = txt_homeNumChange.GetComponent<Outline>();

        // RobotBattleLand is divided by 3600 (the 60×60 cell count) and scaled to percent with two
        // decimals; for example, 900 cells gives "25.00 %".
        SetLabelText(txt_bestHomeArea, Utils.GetString(217) + string.Format("{0:N2} ", RoleMgr.Ins.RobotBattleLand/3600f * 100) + "%");

        this._canPlaySpeedUpFinishEffect = false;
        this._canPlayFangFeiFinishEffect = false;

        // Seeds the self entries in both dictionaries. The increment branch in OnKill writes the
        // streak back only when the key already exists, and onHide clears both dictionaries, so
        // the self entries are restored on each show.
        this._roleId2LastKillPlayerTime[battle.SelfPlayerId] = -1f;
        this._roleId2OneByOneKillNum[battle.SelfPlayerId] = 0;
        this.displayKillCoroutine = null;

        RefreshFlyInfo();
        RefreshSpeedUpInfo();
    }

    /// <summary>
    /// Undoes onShow in the same groups: frame rate, joystick, events, mode-conditional handlers,
    /// connection events. It then drops all kill-display state so a later show starts clean.
    /// </summary>
    protected override void onHide(string childView = null)
    {
        Application.targetFrameRate = 30;

        mjJoystick.Stop();
        mjJoystick._onDownJoystick -= OnDownJoystick;
        mjJoystick._onDragJoystick -= OnDragJoystick;
        mjJoystick._onUpJoystick -= OnUpJoystick;

        BattleEvent.onChangeHomeCellNum -= OnChangeHomeCellNum;
        BattleEvent.onSelfDie -= OnSelfDie;
        BattleEvent.onKill -= OnKill;
        BattleEvent.onKillNumChanged -= OnKillNumChange;
        BattleEvent.onSelfBirth -= OnSelfBirth;
        BattleEvent.onPlayerLeaveRoom -= OnPlayerLeaveRoom;
        BattleEvent.onBattleEnd -= OnBattleEnd;
        gs.rolespace.msg.SLevelChange.handler -= OnSLevelChange;
        BattleEvent.onRebuildEnd -= OnRebuildEnd;
        BattleEvent.onDie -= OnDie;
        BattleEvent.onPlayerSpeakBegin -= OnPlayerSpeakBegin;
        BattleEvent.onPlayerSpeakEnd -= OnPlayerSpeakEnd;
        BattleEvent.OnAddPlayer -= OnAddPlayer;
        GVoiceEvent.onCanUserVoice -= OnCanUserVoice;

        if (battle.BattleMode != Battle.Mode.NewPlayerBoot && battle.BattleMode != Battle.Mode.RobotXianshi)
        {
            BattleEvent.onIrisOutPhoto -= OnIrisOutPhoto;
            SRequestJoinTeam.handler -= OnSRequestJoinTeam;
            SConfirmJoinTeam.handler -= OnSConfirmJoinTeam;
            SJoinTeamError.handler -= OnSJoinTeamError;
        }

        OnlineEvent.onDisconnectedBs -= OnDisconnectedBs;
        OnlineEvent.onConnectBsFailed -= onConnectBsFailed;

        // Stops a running announcement and clears its handle; otherwise the handle would stay
        // non-null and block DisplayNextKillPic after the next show.
        if (displayKillCoroutine != null)
        {
            StopCoroutine(displayKillCoroutine);
            displayKillCoroutine = null;
        }

        killInfoList.Clear();
        _roleId2LastKillPlayerTime.Clear();
        _roleId2OneByOneKillNum.Clear();

        // With no argument, CancelInvoke cancels every pending Invoke on this component, including
        // the timed OnPlayerSpeakEnd, HideWaitVoicePic and ShowBattleEndPanel calls.
        CancelInvoke();

        // Leaves the skill sliders full for the next show, before the first refresh runs.
        _speedUpSlider.fillAmount = 1;
        _flySlider.fillAmount = 1;

        // Per-battle photo counts live on Battle and are cleared here when the HUD goes away.
        battle.PlayerId2PhotosOutNum.Clear();

        CancelInvoke("ShowBattleEndPanel");
    }

    protected override void onDestroy()
    {
        GVoiceEvent.onJoinRoomSuccess -= onJoinRoomSuccess;
    }

    private void OnCanUserVoice(bool mBool)
    {
        m_voice.SetActive(mBool);
    }

    /// <summary>
    /// RandAlivePlayerId returns -1 when nobody is alive, and the view then stays as it is.
    /// Otherwise SelfPlayer and SelfPlayerId are replaced, so every self-based widget (rank,
    /// minimap, kill count) now tracks the watched player.
    /// </summary>
    void FollowRandAliveOnePlayer()
    {
        long playerId = battle.RandAlivePlayerId();
        if (playerId != -1)
        {
            battle.SelfPlayer = battle.GetPlayer(playerId);
            battle.SelfPlayerId = playerId;
            Battle.Ins.SetCameraFollow(playerId);
        }
    }

    /// <summary>
    /// The delay panel starts hidden. AddComponentIfNotExist attaches GameDelay only once across
    /// repeated shows, and each show hands it the text widgets it writes to.
    /// </summary>
    void AddGameDelay()
    {
        m_delayPanel.SetActive(false);
        _gameDelay = AddComponentIfNotExist<GameDelay>(m_delayPanel);
        _gameDelay.txt_delayNum = txt_delayNum;
        _gameDelay.m_delay = m_delay;
    }

    /// <summary>
    /// Kept so a new invitation can stop the previous 8 s auto-hide timer before it starts a fresh
    /// one.
    /// </summary>
    private Coroutine _otherInviteMeCoroutine;

    private Coroutine _inviteOtherCoroutine;


    private float _update01s;
    private float _update1s;

    /// <summary>
    /// Hides both invite popups, then picks the alert text by error code: codes 2 and 1 prefix the
    /// peer's name to string 211 or 212, and any other code shows string 213 alone.
    /// </summary>
    private void OnSJoinTeamError(SJoinTeamError msg)
    {
        m_otherInviteMeTeam.SetActive(false);
        m_InviteOtherTeam.SetActive(false);

        Player p = battle.GetPlayer(msg.peerId);

        if (msg.code == 2)
        {
            AlertBox.Show(p.Name + Utils.GetString(211));
        }
        else if (msg.code == 1)
        {
            AlertBox.Show(p.Name + Utils.GetString(212));
        }
        else
        {
            AlertBox.Show(Utils.GetString(213));
        }
    }

    /// <summary>
    /// Marks the photo passed in as owned by the local player; CheckChangePhotoBtn later compares
    /// OwnerId against SelfPlayerId.
    /// </summary>
    private void OnIrisOutPhoto(PhotoInfo photoInfo)
    {
        Debug.LogError("outPhoto");
        photoInfo.OwnerId = battle.SelfPlayerId;
    }

    /// <summary>
    /// After the peer confirms, the team is marked in green in three places: the peer's minimap
    /// cells, the peer's info-board name and the local player's info-board name.
    /// </summary>
    private void OnSConfirmJoinTeam(SConfirmJoinTeam msg)
    {
        Player p = battle.GetPlayer(msg.peerId);

        m_otherInviteMeTeam.SetActive(false);
        m_InviteOtherTeam.SetActive(false);

        ChangeTeamPlayerMiniMapColor(p);
        p.InfoBoard.GetComponent<GInfoBoard>().txt_nameTemplate.GetComponent<Text>().color = Color.green;
        battle.SelfPlayer.InfoBoard.GetComponent<GInfoBoard>().txt_nameTemplate.GetComponent<Text>().color = Color.green;

        AlertBox.Show(Utils.GetString(215, p.Name));
    }

    /// <summary>
    /// Walks the peer's HomeRect: columns run from Left for Right-Left cells and rows from Bottom
    /// for Top-Bottom cells. Only cells the peer owns are painted green, at index Row*60+Col; for
    /// example, row 2, column 5 gives index 125. The next UpdateMiniMap uploads the change.
    /// </summary>
    private void ChangeTeamPlayerMiniMapColor(Player p)
    {
        int left = p.HomeRect.Left;
        int right = p.HomeRect.Right;
        int top = p.HomeRect.Top;
        int bottom = p.HomeRect.Bottom;

        for (int col = 0, colEnd = right - left; col < colEnd; col++)
        {
            for (int row = 0, rowEnd = top - bottom; row < rowEnd; row++)
            {
                MapCell cell = battle.Map.GetCell(bottom + row, left + col);
                if (cell.OwnerId == p.Id)
                {
                    int index = cell.Row * 60 + cell.Col;
                    Battle.Ins.Map.MiniMapcolor32Array[index] = BattleMap.green;
                }
            }
        }
    }

    /// <summary>
    /// Shows an 8 s popup for an incoming team invitation. The agree and refuse buttons are rebound
    /// on every invitation, so only the latest inviter can be answered.
    /// </summary>
    private void OnSRequestJoinTeam(SRequestJoinTeam msg)
    {
        if (battle.SelfPlayer.TeamId != -1)
        {
            //如果自身已经加入队伍，则不再出现其他弹板;
            return;
        }

        Player p = battle.GetPlayer(msg.peerId);

        m_otherInviteMeTeam.SetActive(true);
        audioMgr.Play2D("quandichenggong");

        // Restarts the auto-hide timer when a second invitation arrives while the popup is still
        // open.
        if (_otherInviteMeCoroutine != null)
        {
            StopCoroutine(_otherInviteMeCoroutine);
        }
        _otherInviteMeCoroutine = StartCoroutine(OtherInviteMeTimeDownCoroutine());

        SetLabelText(txt_otherInviteMeName, p.Name + Utils.GetString(216));

        // The lambda captures p, so the reply goes to the player named in this message even if the
        // fields change later.
        ClickListener.Get(btn_otherInviteMeAgree).onClick = (go) =>
        {
            CConfirmJoinTeam con = new CConfirmJoinTeam();
            con.peerId = p.Id;
            Client2Bs.Ins.Send(con);

            m_otherInviteMeTeam.SetActive(false);
        };

        ClickListener.Get(btn_otherInviteMeRefuse).onClick = (go) =>
        {
            CRefuseJoinTeam con = new CRefuseJoinTeam();
            con.peerId = p.Id;
            Client2Bs.Ins.Send(con);

            m_otherInviteMeTeam.SetActive(false);
        };
    }

    /// <summary>
    /// Hides the incoming-invite popup 8 s after it appears, unless OnSRequestJoinTeam stops this
    /// coroutine first.
    /// </summary>
    IEnumerator OtherInviteMeTimeDownCoroutine()
    {
        yield return new WaitForSeconds(8);
        m_otherInviteMeTeam.SetActive(false);

    }

    /// <summary>
    /// Hides the outgoing-invite popup after 8 s.
    /// </summary>
    IEnumerator InviteOtherTimeDownCoroutine()
    {
        yield return new WaitForSeconds(8);
        m_InviteOtherTeam.SetActive(false);
    }


    /// <summary>
    /// Gives a player a name board, cloning the hidden template only when the player has none yet,
    /// so calling this again for the same player does not create a duplicate. A dead player's board
    /// is hidden, and the name is set before p.SetInfoBoard.
    /// </summary>
    private void OnAddPlayer(Player p)
    {
        GameObject board = null;
        if (null == p.InfoBoard)
        {
            board = Instantiate(m_infoBoard.gameObject);
            board.SetActive(true);
            p.InfoBoard = board;
        }
        else
        {
            board = p.InfoBoard;
        }

        if (p.Dead)
        {
            board.SetActive(false);
        }

        GameObject txt_name = board.GetComponent<GInfoBoard>().txt_nameTemplate;

        SetLabelText(txt_name, p.Name);

        p.SetInfoBoard();
    }

    /// <summary>
    /// The template is hidden so it never appears in the world itself; boards are then made for
    /// alive players first and for dead players second.
    /// </summary>
    private void InitInfoBoard()
    {
        m_infoBoard.gameObject.SetActive(false);

        foreach (var p in battle.AlivePlayerList)
        {
            OnAddPlayer(p);
        }

        foreach (KeyValuePair<long, Player> entry in battle.DeadPlayers)
        {
            OnAddPlayer(entry.Value);
        }
    }


    void OnClickAddVoicePlayer(GameObject go)
    {
        Singleton<FriendsMgr>.Ins.ToCareFirend(this.curSpeakPlayerId);
    }

    void OnClickDisListen(GameObject go)
    {
        OnPlayerSpeakEnd();
    }

    /// <summary>
    /// Closes the battle and returns to MainTwoPanel or MainPanel depending on GameConst.IsCheck;
    /// DisConnectBs and OnPlayerLeaveRoom use the same branch.
    /// </summary>
    void OnClickReturnMainPanel(GameObject go)
    {
        battle.Close();
        if (GameConst.IsCheck)
        {
            ViewMgr.Ins.ShowView<MainTwoPanel>();
        }
        else
        {
            ViewMgr.Ins.ShowView<MainPanel>();
        }
    }

    /// <summary>
    /// Stops all polling once the battle has ended. Each accumulator is compared with a strict &gt;
    /// and then reset to 0 rather than reduced by its interval, so leftover time is dropped and
    /// every period runs slightly longer than its nominal length.
    /// </summary>
    void Update()
    {
        if (Battle.Ins.BattleEnded)
        {
            return;
        }

        _update05s += Time.deltaTime;
        _update01s += Time.deltaTime;
        _update1s += Time.deltaTime;

        if (_update05s > 0.5)
        {
            // The time display updates only in Xianshi and WatchBattle, while kill announcements
            // and the mic level are polled in every mode.
            if (battle.BattleMode == Battle.Mode.Xianshi || battle.BattleMode == Battle.Mode.WatchBattle)
            {
                UpdateRemainTime();
            }
            DisplayNextKillPic();
            UpdateVoicePic();
            _update05s = 0;
        }

        // Ranking and the watch list refresh together once per second, so the sorted order used by
        // UpdateBattleRank also feeds UpdatePlayerListWatchMode.
        if (_update1s > 1)
        {
            UpdateBattleRank();
            UpdatePlayerListWatchMode();
            _update1s = 0;
        }

        // The 0.1 s block holds the work that must look smooth: skill cooldown images, the minimap
        // head marker and the minimap texture upload.
        if (_update01s > 0.1)
        {
            CheckChangePhotoBtn();
            RefreshSpeedUpInfo();
            RefreshFlyInfo();

            UpdateMyHeadInMiniMap();
            UpdateMiniMap();


            _update01s = 0;
        }
    }


    /// <summary>
    /// Decides every 0.1 s whether to offer a photo swap for the cell the local player stands on.
    /// The offer needs a cell with a photo, a photoInfo entry, positive vision for the player's
    /// photoSerial, a photo not already the player's own, and OwnerId equal to SelfPlayerId; in any
    /// other case the prompt is hidden.
    /// </summary>
    private void CheckChangePhotoBtn()
    {
        if (battle.BattleMode == Battle.Mode.WatchBattle)
        {
            return;
        }


        if (battle.SelfPlayer == null || battle.SelfPlayer.mCell == null || battle.SelfPlayer.mCell.PhotoIndex == -1)
        {
            m_changePhoto.gameObject.SetActive(false);
            return;
        }

        // PhotoIndex2PhotoInfo is indexed directly with the cell's PhotoIndex; the -1 case is
        // filtered out just above.
        PhotoInfo photoInfo = battleMap.PhotoIndex2PhotoInfo[battle.SelfPlayer.mCell.PhotoIndex];

        int vision = GameConst.GetVision(battle.SelfPlayer.Info.photoSerial);

        if (photoInfo == null || vision <= 0 || photoInfo.RoleId == battle.SelfPlayerId)
        {
            m_changePhoto.gameObject.SetActive(false);
            return;
        }


        if (photoInfo.OwnerId == battle.SelfPlayerId)
        {
            // A role id the player declined earlier is remembered in _refusePhotoRoleId, so that
            // photo is never offered again until OnBattleEnd clears the set.
            if (!_refusePhotoRoleId.Contains(photoInfo.RoleId))
            {
                // Both handlers are rebound on every 0.1 s tick and capture the current photoInfo,
                // so a click always acts on the photo under the player now.
                ClickListener.Get(this.btn_disChangePhoto).onClick = (go) =>
                {
                    _refusePhotoRoleId.Add(photoInfo.RoleId);
                    m_changePhoto.SetActive(false);
                };

                ClickListener.Get(this.btn_changePhoto).onClick = (go) =>
                {
                    CChangePhoto msg = new CChangePhoto();
                    msg.photoIndex = (byte)photoInfo.PhotoIndex;
                    Client2Bs.Ins.Send(msg);
                    m_changePhoto.SetActive(false);
                };

                // A photo with RoleId -1 is swapped at once without a prompt, and the request is
                // sent again on each tick while the conditions still hold; only photos with a role
                // id show the prompt.
                if (photoInfo.RoleId == -1)
                {
                    CChangePhoto msg = new CChangePhoto();
                    msg.photoIndex = (byte)photoInfo.PhotoIndex;
                    Client2Bs.Ins.Send(msg);
                }
                else
                {
                    m_changePhoto.SetActive(true);
                }
            }
            else
            {
                m_changePhoto.SetActive(false);
            }
        }
        else
        {
            m_changePhoto.gameObject.SetActive(false);
        }
    }

    void OnDie(Vector2 vector2)
    {
        EffectMgr.Ins.PlayEffectAtPos("effect/siwang_01.ab", WorldData.Ins.EffectRoot.transform, vector2);
    }

    /// <summary>
    /// Refreshes the HUD after the battle is rebuilt, mirroring the data part of onShow without
    /// re-subscribing. It ends with OnBattleEnd when the rebuilt battle has already finished, so
    /// the end flow is not missed.
    /// </summary>
    void OnRebuildEnd()
    {
        InitMyInfo();
        InitMiniMap();

        m_otherPlayerListObj.SetActive(false);
        UpdateBattleRank();
        UpdateRemainTime();
        UpdateVoicePic();
        m_otherPlayerListObj.SetActive(true);

        m_jisha.SetActive(false);//第twodelay后刷新


        // The kill label is zeroed for a dead self. Outside WatchBattle the die panel opens; in
        // WatchBattle the camera moves to a random live player.
        if (battle.SelfPlayer.Dead)
        {
            SetLabelText(txt_killNum, 0);
            if (battle.BattleMode != Battle.Mode.WatchBattle)
            {
                ShowDiePanel();
            }
            else
            {
                FollowRandAliveOnePlayer();
            }
        }
        else
        {
            m_main.SetActive(true);
            m_diePanel.SetActive(false);
            Battle.Ins.SetCameraFollow(Battle.Ins.SelfPlayerId);
        }


        if (battle.BattleEnded)
        {
            OnBattleEnd();
        }
    }

    /// <summary>
    /// Gift ids are assigned from 1 in list order, so the nth entry of m_giftlist shows GiftCfg id
    /// n. All buttons end up disabled; EnableSendGift turns them back on.
    /// </summary>
    private void InitGiftButton()
    {
        int giftId = 1;
        this.giftButtons.Clear();
        foreach (var infoGift in m_giftlist)
        {
            Button button = infoGift.gameObject.GetComponent<Button>();
            this.giftButtons.Add(button);

            View.SetSpriteAsync(infoGift.m_giftImage, cfg.GiftCfg.Get(giftId).icon);

            giftId++;
        }

        DisableSendGift();
    }

    private List<Button> giftButtons = new List<Button>();

    private void EnableSendGift()
    {
        foreach (var button in this.giftButtons)
        {
            button.interactable = true;
        }
    }

    private void DisableSendGift()
    {
        foreach (var button in this.giftButtons)
        {
            button.interactable = false;
        }
    }



    /// <summary>
    /// Restores the state OnPlayerSpeakBegin changed: background volume, the voice button and the
    /// speaker popup. It also cancels any pending timed call to itself, so a manual stop and the 5
    /// s timeout do not both run.
    /// </summary>
    void OnPlayerSpeakEnd()
    {
        audioMgr.BGVolume = 1;
        this.voiceButton.interactable = true;
        this.m_otherPlayerVoice.SetActive(false);
        ClickListener.Get(btn_voice).onClick = this.OnClickBtnVoice;

        CancelInvoke("OnPlayerSpeakEnd");
    }

    /// <summary>
    /// While another player speaks, the background music is muted and the local voice button is
    /// disabled and unbound. Invoke schedules OnPlayerSpeakEnd after 5 s as a fallback end. The
    /// heart icon shows whether the speaker is in the local care list.
    /// </summary>
    void OnPlayerSpeakBegin(Player p)
    {
        Debug.LogError("speakBengin:" + p.Name);

        audioMgr.BGVolume = 0;

        this.voiceButton.interactable = false;
        this.m_otherPlayerVoice.SetActive(true);

        this.curSpeakPlayerId = p.Id;

        View.SetHeadSprite(this.m_voicePlayerHead, p.Info.roleId, p.Info.headId, p.Info.photoSerial);

        if (Singleton<FriendsMgr>.Ins.IsInCareList(p.Id))
        {
            m_isMyFriendHeart.SetActive(true);
        }
        else
        {
            m_isMyFriendHeart.SetActive(false);
        }

        ClickListener.Get(btn_voice).onClick = null;

        Invoke("OnPlayerSpeakEnd", 5);
    }




    void OnClickBtnVoice(GameObject go)
    {
        StartCoroutine(CanSay());
    }

    /// <summary>
    /// In Xianshi the skill is requested from the server with opType 1; in other modes it is
    /// applied to the local player directly. The analytics event is reported either way.
    /// </summary>
    void OnClickSpeedUp(GameObject go)
    {
        if (battle.BattleMode == Battle.Mode.Xianshi)
        {
            CPlayerOperation cp = new CPlayerOperation();
            cp.opType = 1;
            Client2Bs.Ins.Send(cp);
        }
        else
        {
            battle.SelfPlayer.SpeedUp();
        }
        Singleton<SdkMgr>.Ins.ReportCustomEvent("ReleaseSkill1", string.Empty, string.Empty, "1", "1");
    }

    /// <summary>
    /// Same split as OnClickSpeedUp, with opType 2 for the server request and StartFangfei for the
    /// local player.
    /// </summary>
    void OnClickFly(GameObject go)
    {

        if (battle.BattleMode == Battle.Mode.Xianshi)
        {
            CPlayerOperation cp = new CPlayerOperation();
            cp.opType = 2;
            Client2Bs.Ins.Send(cp);
        }
        else
        {
            battle.SelfPlayer.StartFangfei();
        }
        Singleton<SdkMgr>.Ins.ReportCustomEvent("ReleaseSkill2", string.Empty, string.Empty, "1", "1");
    }

    void HideWaitVoicePic()
    {
        m_waitJoinVoiceRoom.SetActive(false);
    }

    /// <summary>
    /// Opens a 5 s talk window. Before the voice-room join succeeds, a spinner shows for 5 s; after
    /// it succeeds, a 5 s countdown shows. In both cases speaking starts now, the button is unbound
    /// for the window, and after the yield the button is rebound, the countdown hidden and speaking
    /// stopped.
    /// </summary>
    IEnumerator CanSay()
    {
        if (!joinVoiceSuccess)
        {
            m_waitJoinVoiceRoom.SetActive(true);
            // Spins the waiting icon three full turns (1080°) over 5 s; FastBeyond360 lets the
            // angle go past 360 instead of taking the shortest path.
            m_waitJoinVoiceRoom.transform.DOLocalRotate(new Vector3(0, 0, 360 * 3), 5, RotateMode.FastBeyond360);
            m_voiceCoolDown.SetActive(false);
            Invoke("HideWaitVoicePic", 5);
        }
        else
        {
            m_waitJoinVoiceRoom.SetActive(false);
            m_voiceCoolDown.SetActive(true);
            TimeDown.ShowCountDown(5, gameObject, txt_voiceTImeCoolDown, (time) =>
            {
                SetLabelText(txt_voiceTImeCoolDown, time);
            });
        }

        ClickListener.Get(btn_voice).onClick = null;

        SingletonMono<GVoiceMgr>.Ins.StartSpeak(battle.BattleChatRoomId);

        yield return new WaitForSeconds(5);

        ClickListener.Get(btn_voice).onClick = OnClickBtnVoice;

        m_voiceCoolDown.SetActive(false);

        SingletonMono<GVoiceMgr>.Ins.StopSpeak();
    }

    void OnDisconnectedBs()
    {
        DisConnectBs();
    }

    void onConnectBsFailed()
    {
        DisConnectBs();
    }

    /// <summary>
    /// A single static message instance shared by every panel instance; onJoinRoomSuccess sets
    /// speakId on it before each send.
    /// </summary>
    private static readonly CPlayerSpeakId cPlayerSpeakId = new CPlayerSpeakId();

    /// <summary>
    /// Used for both disconnect and failed-connect events. The first callback retries
    /// Client2Bs.Connect, and the second closes the battle and returns to the main panel chosen by
    /// GameConst.IsCheck.
    /// </summary>
    void DisConnectBs()
    {
        string str = Utils.GetString(204);
        MessageBoxPanel.Show(str, () => Client2Bs.Ins.Connect(), () =>
                {
                    battle.Close();
                    if (GameConst.IsCheck)
                    {
                        ViewMgr.Ins.ShowView<MainTwoPanel>();
                    }
                    else
                    {
                        ViewMgr.Ins.ShowView<MainPanel>();
                    }
                });
    }

    /// <summary>
    /// Hides the die panel, forgets refused photos and stops the countdown sound. RobotXianshi
    /// opens its own end panel at once and WatchBattle shows the end panel at once; other modes
    /// wait 5 s through Invoke, which OnSLevelChange and onHide can cancel.
    /// </summary>
    void OnBattleEnd()
    {
        this.m_diePanel.SetActive(false);//停留diePanel的情况的特殊处理

        _refusePhotoRoleId.Clear();

        StopCountDownMusic();



        if (battle.BattleMode == Battle.Mode.RobotXianshi)
        {

            ViewMgr.Ins.ShowView<RobotBattleEndPanel>();
        }
        else
        {
            if (battle.BattleMode == Battle.Mode.WatchBattle)
            {
                ShowBattleEndPanel();
            }
            else
            {
                Invoke("ShowBattleEndPanel", 5);
            }
        }
    }

    void ShowBattleEndPanel()
    {
        if (Battle.Ins.BattleMode == Battle.Mode.WatchBattle)
        {
            ViewMgr.Ins.ShowView<BattleEndPanel>("watchBattle");
        }
        else
        {
            ViewMgr.Ins.ShowView<BattleEndPanel>("endLess");
        }
    }

    /// <summary>
    /// Cancels the delayed end panel first, so it cannot open a second time. In WatchBattle nothing
    /// else happens; otherwise the end panel opens at once, with no mode argument, when the
    /// message's roomId matches this battle.
    /// </summary>
    void OnSLevelChange(gs.rolespace.msg.SLevelChange msg)
    {
        CancelInvoke("ShowBattleEndPanel");
        if (battle.BattleMode == Battle.Mode.WatchBattle)
        {
            return;
        }

        if (battle.RoomId == msg.roomId)
        {
            ViewMgr.Ins.ShowView<BattleEndPanel>();
        }
    }

    /// <summary>
    /// The confirm callback closes the battle and also leaves the voice room, which the disconnect
    /// path does not do, before choosing the main panel by GameConst.IsCheck.
    /// </summary>
    void OnPlayerLeaveRoom()
    {
        Debug.LogError("leaveRoom");
        MessageBoxPanel.ShowConfirm("您已退出此房间", () =>
                {
                    battle.Close();
                    SingletonMono<GVoiceMgr>.Ins.QuitRoom(battle.BattleChatRoomId);
                    if (GameConst.IsCheck)
                    {
                        ViewMgr.Ins.ShowView<MainTwoPanel>();
                    }
                    else
                    {
                        ViewMgr.Ins.ShowView<MainPanel>();
                    }
                });
    }


    /// <summary>
    /// Called on respawn: swaps the die panel for the main HUD and refreshes the kill count.
    /// </summary>
    void OnSelfBirth()
    {
        m_diePanel.SetActive(false);
        m_main.SetActive(true);

        InitMyInfo();
    }

    /// <summary>
    /// Scratch copy of one killer's streak, loaded from _roleId2OneByOneKillNum at the start of
    /// each OnKill; lastKillPlayerTime below is the matching copy of the time.
    /// </summary>
    private int OneByOneKillNum = 0;
    private int lastLifeNum = 0;
    /// <summary>
    /// Home cell count seen at the previous change event; OnChangeHomeCellNum uses it to react only
    /// to growth.
    /// </summary>
    private int lastHomeCellNum = 0;
    private Text _cacheHomeChangeText;
    private Gradient _cacheGradient;
    private Outline _cacheOutLine;
    private float lastKillPlayerTime = -1;
    /// <summary>
    /// Announcements waiting because one is already on screen; DisplayNextKillPic takes the next
    /// one while Update runs.
    /// </summary>
    private Queue<KillInfos> killInfoList = new Queue<KillInfos>();
    
    /// <summary>
    /// Per-killer time of the last kill (realtimeSinceStartup) and the current consecutive-kill
    /// count, kept for every killer so streaks are tracked for all players, not only the local one.
    /// </summary>
    private Dictionary<long, float> _roleId2LastKillPlayerTime = new Dictionary<long, float>();
    private Dictionary<long, int> _roleId2OneByOneKillNum = new Dictionary<long, int>();

    void OnKillNumChange(int killNum)
    {
        SetLabelText(txt_killNum, killNum);
        SetLabelText(this.txt_robatModelKillNum, killNum);
    }

    /// <summary>
    /// Updates the killer's streak and queues announcements. A kill more than 15 s after the same
    /// killer's previous kill resets the streak to 1; a quicker one increments it. Streaks of 2 or
    /// more queue a streak announcement, and every kill by the local player also queues a
    /// total-kill announcement. A killPlayerId of -1 (no killer) is ignored entirely.
    /// </summary>
    void OnKill(long killPlayerId, long diePlayerId)
    {
        if (killPlayerId == -1)
        {
            return;
        }

        if (_roleId2LastKillPlayerTime.ContainsKey(killPlayerId))
        {
            lastKillPlayerTime = _roleId2LastKillPlayerTime[killPlayerId];
        }
        else
        {
            lastKillPlayerTime = -1f;
        }

        if (_roleId2OneByOneKillNum.ContainsKey(killPlayerId))
        {
            OneByOneKillNum = _roleId2OneByOneKillNum[killPlayerId];
        }
        else
        {
            OneByOneKillNum = 0;
        }

        if (diePlayerId == battle.SelfPlayerId)
        {
            audioMgr.Play2D("zhenwang");
        }

        // Example: kills at t=100, 110 and 130 give streaks 1, 2 and then 1 again, because 130-110
        // is 20 s, which is more than 15 s.
        if (Time.realtimeSinceStartup - lastKillPlayerTime > 15)
        {
            OneByOneKillNum = 1;

            if (_roleId2OneByOneKillNum.ContainsKey(killPlayerId))
            {
                _roleId2OneByOneKillNum[killPlayerId] = OneByOneKillNum;
            }
            else
            {
                _roleId2OneByOneKillNum.Add(killPlayerId, OneByOneKillNum);
            }
        }
        else
        {
            OneByOneKillNum++;

            if (_roleId2OneByOneKillNum.ContainsKey(killPlayerId))
            {
                _roleId2OneByOneKillNum[killPlayerId] = OneByOneKillNum;
            }

            if (OneByOneKillNum >= 2)
            {
                //字符快染展示
                KillInfos killInfos = new KillInfos();

                killInfos.killPlayerId = killPlayerId;
                killInfos.diePlayerId = diePlayerId;
                killInfos.isOneByOneKill = true;

                // Caps the displayed tier at 5, so streaks from 2 upward map to tiers 2, 3, 4 and
                // 5+.
                if (OneByOneKillNum >= 5)
                {
                    killInfos.oneByOneKillNum = 5;
                }
                else if (OneByOneKillNum >= 4)
                {
                    killInfos.oneByOneKillNum = 4;
                }
                else if (OneByOneKillNum >= 3)
                {
                    killInfos.oneByOneKillNum = 3;
                }
                else if (OneByOneKillNum >= 2)
                {
                    killInfos.oneByOneKillNum = 2;
                }

                // Only the local player's streaks are shown. Another player's kill still updates
                // its counters but queues nothing.
                if (killPlayerId == battle.SelfPlayerId)
                {
                    // A non-null displayKillCoroutine means an announcement is on screen, so the
                    // new one waits in the queue; otherwise it starts at once.
                    if (null != this.displayKillCoroutine)
                    {
                        killInfoList.Enqueue(killInfos);
                    }
                    else
                    {
                        displayKillCoroutine = StartCoroutine(ShowKill(killInfos));
                    }
                }
            }
        }

        // The total-kill announcement takes the killer's KillNum at this moment, which
        // ShowTotalKill turns into a tier.
        Player killPlayer = battle.GetPlayer(killPlayerId);
        KillInfos killInfo = new KillInfos();
        killInfo.killPlayerId = killPlayerId;
        killInfo.diePlayerId = diePlayerId;
        killInfo.killNum = killPlayer.KillNum;
        killInfo.isOneByOneKill = false;
        if (killPlayerId == battle.SelfPlayerId)
        {
            if (null != this.displayKillCoroutine)
            {
                killInfoList.Enqueue(killInfo);
            }
            else
            {
                displayKillCoroutine = StartCoroutine(ShowKill(killInfo));
            }
        }

        // Stored after the announcements so the 15 s window is measured from this kill for the
        // next one.
        lastKillPlayerTime = Time.realtimeSinceStartup;
        if (_roleId2LastKillPlayerTime.ContainsKey(killPlayerId))
        {
            _roleId2LastKillPlayerTime[killPlayerId] = lastKillPlayerTime;
        }
        else
        {
            _roleId2LastKillPlayerTime.Add(killPlayerId, lastKillPlayerTime);
        }
    }

    /// <summary>
    /// Non-null exactly while a ShowKill coroutine runs; OnKill, DisplayNextKillPic, OnSelfDie and
    /// onHide all treat it as the busy flag.
    /// </summary>
    Coroutine displayKillCoroutine;

    /// <summary>
    /// Shows one announcement for 2 s and then clears the busy handle. When GameConst.IsCheck is
    /// set, the banner appears only for total-kill announcements; otherwise it appears for both
    /// kinds.
    /// </summary>
    IEnumerator ShowKill(KillInfos killInfo)
    {
        if (!GameConst.IsCheck)
        {
            m_jisha.SetActive(true);
        }

        if (killInfo.isOneByOneKill)
        {
            ShowOneByOneKill(killInfo);
        }
        else if (!killInfo.isOneByOneKill)
        {
            if (GameConst.IsCheck)
            {
                this.m_jisha.SetActive(true);
            }

            ShowTotalKill(killInfo);
        }

        yield return new WaitForSeconds(2);

        m_jisha.SetActive(false);

        displayKillCoroutine = null;
    }

    /// <summary>
    /// Maps streak tier 2..5 to index 0..3. For example, a streak of 3 gives index 1, which selects
    /// the second row widget, killEffectName[1] and killMusic[1]. The row is chosen before the
    /// clamp to 3, and the clamp guards only the array reads.
    /// </summary>
    void ShowOneByOneKill(KillInfos killInfo)
    {
        m_totalKillInRowObj.SetActive(false);
        m_killInRowObj.SetActive(true);

        int effectId = killInfo.oneByOneKillNum;

        int musicIndex = effectId - 2;
        Player diePlayer = battle.GetPlayer(killInfo.diePlayerId);
        Player killPlayer = battle.GetPlayer(killInfo.killPlayerId);

        SetLabelText(txt_killPlayerName, killPlayer.Name);
        SetLabelText(txt_diePlayerName, diePlayer.Name);


        for (int i = 0; i < m_killInRow.Length; i++)
        {
            m_killInRow[i].SetActive(i == musicIndex);
        }

        if (musicIndex > 3)
        {
            musicIndex = 3;
        }

        if (killEffectName[musicIndex].Length != 0)
        {
            EffectMgr.Ins.PlayEffect(killEffectName[musicIndex], m_jishaEffectParent.transform);
        }

        if (killMusic[musicIndex].Length != 0)
        {
            audioMgr.Play2D(killMusic[musicIndex]);
        }
    }

    /// <summary>
    /// Maps the killer's total kills to a tier index: 2 or fewer give 0, 3 to 9 give num-2, and 10
    /// or more give m_totalKillInRow.Length-2. For example, 5 kills give index 3. The same index
    /// selects the row widget, the effect and the sound.
    /// </summary>
    void ShowTotalKill(KillInfos killInfo)
    {
        m_totalKillInRowObj.SetActive(true);
        m_killInRowObj.SetActive(false);


        Player diePlayer = battle.GetPlayer(killInfo.diePlayerId);
        Player killPlayer = battle.GetPlayer(killInfo.killPlayerId);

        SetLabelText(txt_killPlayerName, killPlayer.Name);
        SetLabelText(txt_diePlayerName, diePlayer.Name);

        HideAllKillPic();

        int num = killInfo.killNum;
        int musicIndex = num;
        if (num <= 2)
        {
            musicIndex = 0;
        }
        else if (num >= 10)
        {
            musicIndex = m_totalKillInRow.Length - 2;
        }
        else
        {
            musicIndex = num - 2;
        }

        for (int i = 0; i < m_totalKillInRow.Length; i++)
        {
            m_totalKillInRow[i].SetActive(i == musicIndex);
        }

        if (totalKillEffectName[musicIndex].Length != 0)
        {
            EffectMgr.Ins.PlayEffect(totalKillEffectName[musicIndex], m_jishaEffectParent.transform);
        }

        if (totalMusic[musicIndex].Length != 0)
        {
            audioMgr.Play2D(totalMusic[musicIndex]);
        }
    }

    /// <summary>
    /// Called every 0.5 s from Update. It starts the next queued announcement only when none is
    /// showing, so announcements play one at a time, at least 2 s apart.
    /// </summary>
    void DisplayNextKillPic()
    {
        if (battle.BattleEnded)
        {
            return;
        }

        if (killInfoList.Count > 0 && null == displayKillCoroutine)
        {
            displayKillCoroutine = StartCoroutine(ShowKill(killInfoList.Dequeue()));
        }
    }

    void HideAllKillPic()
    {
        foreach (var item in m_totalKillInRow)
        {
            item.SetActive(false);
        }

        foreach (var item in m_killInRow)
        {
            item.SetActive(false);
        }
    }

    void OnLifeMaxChange(Player p)
    {

    }

    /// <summary>
    /// Re-initialises the joystick, which OnSelfDie stopped, before asking Battle to revive the
    /// player and restoring the main HUD.
    /// </summary>
    void OnClickRelive(GameObject go)
    {
        this.mjJoystick.Init();
        battle.Relive();
        m_diePanel.SetActive(false);
        m_main.SetActive(true);
    }

    /// <summary>
    /// Ignored once the battle has ended. Otherwise the joystick stops and the die text and head
    /// are filled: a killer id of -1 uses the player's own head with strings 207+202, and any other
    /// id uses the killer's name and head. The player's own streak is reset, so a kill after
    /// reviving starts at 1.
    /// </summary>
    private void OnSelfDie(long killMePlayerId)
    {
        if (battle.BattleEnded)
        {
            return;
        }

        this.mjJoystick.Stop();

        if (killMePlayerId == -1)
        {
            SetLabelText(txt_killMePlayerDes, Utils.GetString(207) + Utils.GetString(202));
            View.SetHeadSprite(this.m_killMePlayerHead, battle.SelfPlayer.Info.roleId, battle.SelfPlayer.Info.headId, battle.SelfPlayer.Info.photoSerial);
        }
        else
        {
            Player killMePlayer = battle.GetPlayer(killMePlayerId);
            SetLabelText(txt_killMePlayerDes, Utils.GetString(209, killMePlayer.Name) + Utils.GetString(210));
            View.SetHeadSprite(this.m_killMePlayerHead, killMePlayer.Info.roleId, killMePlayer.Info.headId, killMePlayer.Info.photoSerial);
        }

        _roleId2LastKillPlayerTime[battle.SelfPlayerId] = -1f;
        _roleId2OneByOneKillNum[battle.SelfPlayerId] = 0;

        m_changePhoto.gameObject.SetActive(false);

        if (battle.BattleMode != Battle.Mode.WatchBattle)
        {
            ShowDiePanel();
        }
        else
        {
            // In WatchBattle no die panel is shown. Pending and running announcements are dropped
            // instead, because SelfPlayer now refers to the watched player, whose announcements
            // would otherwise continue.
            killInfoList.Clear();
            if (displayKillCoroutine != null)
            {
                StopCoroutine(displayKillCoroutine);
                m_jisha.SetActive(false);
                displayKillCoroutine = null;
            }
        }
    }

    /// <summary>
    /// Fills the die panel with the kill count and the area share: HomeCellNum/3600 as a
    /// percentage, so 1800 cells show "50.00 %".
    /// </summary>
    void ShowDiePanel()
    {
        if (battle.BattleMode == Battle.Mode.WatchBattle)
        {
            return;
        }

        m_diePanel.SetActive(true);
        m_main.SetActive(false);

        SetLabelText(txt_onDieKillNum, battle.SelfPlayer.KillNum);
        SetLabelText(txt_onDieArea, string.Format("{0:N2} ", (battle.SelfPlayer.HomeCellNum / 3600f) * 100) + "%");
    }

    /// <summary>
    /// Reacts only when the local player's home grows and holds more than 9 cells; shrinking or
    /// small homes just update lastHomeCellNum. changeNum, not the new total, drives the sound tier
    /// and the floating number.
    /// </summary>
    void OnChangeHomeCellNum(int changeNum)
    {
        int newHomeCellNum = battle.SelfPlayer.HomeCellNum;
        if (lastHomeCellNum < newHomeCellNum && newHomeCellNum > 9)
        {
            QuandiAudio(changeNum);
            PlayHomeCellChangeAnim(changeNum);
        }
        lastHomeCellNum = newHomeCellNum;

    }

    /// <summary>
    /// The base sound always plays, and a second sound is added in bands of 15 cells: 15–29, 30–44,
    /// 45–59, 60–74 and 75 or more. For example, a gain of 32 plays the base sound plus "great"; a
    /// gain below 15 plays only the base sound.
    /// </summary>
    void QuandiAudio(int num)
    {
        audioMgr.Play2D("quandichenggong");

        if (num >= 15 && num < 30)
        {
            audioMgr.Play2D("good");
        }
        else if (num >= 30 && num < 45)
        {
            audioMgr.Play2D("great");
        }
        else if (num >= 45 && num < 60)
        {
            audioMgr.Play2D("amazing");
        }
        else if (num >= 60 && num < 75)
        {
            audioMgr.Play2D("excellent");
        }
        else if (num >= 75)
        {
            audioMgr.Play2D("unbelievable");
        }
    }

    /// <summary>
    /// Resets position, colour, scale and visibility first, because the previous tween left the
    /// text faded and moved. Gains below 30 rise for 0.35 s and then fade for 0.3 s with plain
    /// styling. Larger gains start at 2.5× scale with outline and gradient, rise for 0.2 s, shrink
    /// for 0.2 s and fade for 0.3 s in sequence; both versions end hidden.
    /// </summary>
    void PlayHomeCellChangeAnim(int num)
    {
        txt_homeNumChange.transform.localPosition = new Vector2(0, 113);
        _cacheHomeChangeText.color = new Color32(255, 255, 255, 255);
        txt_homeNumChange.transform.localScale = Vector2.one;
        txt_homeNumChange.SetActive(true);

        SetLabelText(txt_homeNumChange, "+" + num);

        if (num < 30)
        {
            _cacheOutLine.enabled = false;
            _cacheGradient.enabled = false;

            txt_homeNumChange.transform.DOLocalMoveY(210, 0.35f).OnComplete(() =>
            {
                _cacheHomeChangeText.DOFade(0, 0.3f).OnComplete(() => { txt_homeNumChange.SetActive(false);});
            });
        }
        else
        {
            Sequence sequence = DOTween.Sequence();
            sequence.Append(txt_homeNumChange.transform.DOLocalMoveY(210, 0.2f));
            // Scale is set directly before the appended DOScale tween runs, so the text starts
            // large and shrinks only after the rise finishes.
            txt_homeNumChange.transform.localScale = Vector3.one*2.5f;
            sequence.Append(txt_homeNumChange.transform.DOScale(Vector3.one, 0.2f));
            _cacheOutLine.enabled = true;
            _cacheGradient.enabled = true;
            sequence.Append(_cacheHomeChangeText.DOFade(0, 0.3f));
            sequence.OnComplete(() => { txt_homeNumChange.SetActive(false); });
        }
    }

    void OnUpJoystick()
    {
    }

    /// <summary>
    /// In NewPlayerBoot, touching the joystick sets the local player's speed to 230 directly; other
    /// modes ignore the down event.
    /// </summary>
    void OnDownJoystick()
    {
        if (battle.BattleMode == Battle.Mode.NewPlayerBoot)
        {
            Battle.Ins.SelfPlayer.SetSpeed(230);
        }
    }

    /// <summary>
    /// The NewPlayerBoot pause reset runs even after the battle has ended; movement does not.
    /// NewPlayerBoot and RobotXianshi steer the local player directly. Every other mode stamps
    /// CMove with the current TickNum and the normalised angle truncated to short, then sends it
    /// with SendTryUdp.
    /// </summary>
    void OnDragJoystick(float angle)
    {
        if (battle.BattleMode == Battle.Mode.NewPlayerBoot)
        {
            if (!ViewMgr.Ins.IsShow<NewPlayerBootPanel>())
            {
                battle.SelfPlayer.mPauseTime = 0;
            }
        }

        if (battle.BattleEnded)
        {
            return;
        }

        if (Battle.Ins.BattleMode == Battle.Mode.NewPlayerBoot || Battle.Ins.BattleMode == Battle.Mode.RobotXianshi)
        {
            if (Battle.Ins.BattleMode != Battle.Mode.WatchBattle)
            {
                Battle.Ins.SelfPlayer.SetTargetVelocity((float)MathUtils.NormalizeAngle(angle));
            }
        }
        else
        {
            cMove.frame = battle.TickNum;
            cMove.dir = (short) MathUtils.NormalizeAngle(angle);
            Client2Bs.Ins.SendTryUdp(cMove);
        }
    }

    /// <summary>
    /// Refreshes both kill labels. In WatchBattle it also recolours the minimap relative to
    /// whichever player SelfPlayer currently points at.
    /// </summary>
    void InitMyInfo()
    {
        if (Battle.Ins.SelfPlayer != null)
        {
            SetLabelText(txt_killNum, battle.SelfPlayer.KillNum);
            SetLabelText(this.txt_robatModelKillNum, battle.SelfPlayer.KillNum);

            if (battle.BattleMode == Battle.Mode.WatchBattle)
            {
                MiniMapChangePlayer();
            }
        }
    }


    /// <summary>
    /// Destroys the previous texture before creating a new one, so rebuilds and repeated shows do
    /// not leave textures behind. The texture is 60×60 RGBA32 without mipmaps, and point filtering
    /// keeps each cell a sharp square instead of blending neighbours.
    /// </summary>
    void InitMiniMap()
    {
        RawImage img = m_miniMap.GetComponent<RawImage>();
        if (mapTexture != null)
        {
            Destroy(mapTexture);
        }
        mapTexture = new Texture2D(60, 60, TextureFormat.RGBA32, false, false);
        mapTexture.filterMode = FilterMode.Point;
        img.texture = mapTexture;

        UpdateMiniMap();
    }

    /// <summary>
    /// Uploads the shared colour array, one Color32 per cell and 3600 entries for the 60×60
    /// texture, every 0.1 s. Apply(false) skips mipmap generation, which this texture does not
    /// have.
    /// </summary>
    void UpdateMiniMap()
    {
        if (Battle.Ins.BattleEnded)
        {
            return;
        }

        mapTexture.SetPixels32(battleMap.MiniMapcolor32Array, 0);
        mapTexture.Apply(false);
    }


    /// <summary>
    /// Repaints all 3600 cells relative to the current SelfPlayerId: the player's own cells are
    /// green, unowned cells (-1) black and other players' cells red. This array feeds
    /// UpdateMiniMap, and the change is uploaded there.
    /// </summary>
    void MiniMapChangePlayer()
    {
        for (int row = 0; row < 60; row++)
        {
            for (int col = 0; col < 60; col++)
            {
                MapCell mapCell = battle.Map.GetCell(row, col);
                long mapCellOwnerId = mapCell.OwnerId;
                int index = row * 60 + col;

                if (mapCellOwnerId == Battle.Ins.SelfPlayerId)
                {
                    Battle.Ins.Map.MiniMapcolor32Array[index] = BattleMap.green;
                }
                else if (mapCellOwnerId == -1)
                {
                    Battle.Ins.Map.MiniMapcolor32Array[index] = BattleMap.black;
                }
                else
                {
                    Battle.Ins.Map.MiniMapcolor32Array[index] = BattleMap.red;
                }
            }
        }
    }



    float minimapOffsetX;
    float minimapOffsetY;


    /// <summary>
    /// Converts the minimap's local position into unscaled units, so UpdateMyHeadInMiniMap can
    /// subtract it from the scaled world position.
    /// </summary>
    void SetMiniMapOffset()
    {
        RectTransform rtran = m_miniMap.GetComponent<RectTransform>();
        this.minimapOffsetX = rtran.localPosition.x / rtran.localScale.x;
        this.minimapOffsetY = rtran.localPosition.y / rtran.localScale.y;
    }

    /// <summary>
    /// A world position is divided by 46 to get minimap units and shifted by 60 plus the offset.
    /// For example, with zero offset, position (2760, 2760) gives 2760/46-60 = 0 on each axis.
    /// </summary>
    void UpdateMyHeadInMiniMap()
    {
        Vector2 curPos = battle.SelfPlayer.GetPos();

        miniHeadRect.anchoredPosition = new Vector2((curPos.x) / 46f - (60 + minimapOffsetX),
            (curPos.y) / 46f - (60 + minimapOffsetY)); //miniMap可见中心偏移到右上角
    }

    /// <summary>
    /// Plays the countdown sound once when the whole-second remaining time reaches 10 or less.
    /// isCountDown blocks repeats and is re-armed whenever the time is back above 10; the sound id
    /// is kept so OnBattleEnd can stop it.
    /// </summary>
    void UpdateRemainTime()
    {
        if (txt_time.activeSelf)
        {
            string str = Utils.GetNoHourTimeString((int)battle.RemainTime);
            SetLabelText(txt_time, str);
        }

        if ((int)battle.RemainTime > 10)
        {
            isCountDown = false;
        }

        if ((int)battle.RemainTime <= 10 && isCountDown == false)
        {
            countDownMusicID =  audioMgr.Play2D("daojishi");
            isCountDown = true;
        }
    }

    private bool isCountDown = false;
    private int countDownMusicID = 0;

    void StopCountDownMusic()
    {
        audioMgr.StopMusic(countDownMusicID);
    }

    /// <summary>
    /// Does nothing without a SelfPlayer. Otherwise it tints the player's own rank row with the
    /// player colour, caches the fill image UpdateMyBattleRank animates, and collects the fill
    /// images of the other rows.
    /// </summary>
    void InitRankPanel()
    {
        if (battle.SelfPlayer == null)
        {
            return;
        }

        gMyRankCell = m_myRankInfo.GetComponent<GBattlePlayerInfo>();
        gMyRankCell.m_headBgColor.GetComponent<Image>().color = battle.SelfPlayer.SelfColor; ;
        ((Image)(gMyRankCell.m_labelBgColor.GetComponent<Image>())).color = battle.SelfPlayer.SelfColor;
        _myLabelBgColorImage = gMyRankCell.m_labelBgColor.GetComponent<Image>();
        gMyRankCell.m_head.SetActive(false);

        InitRankColorImages();
    }


    private GBattlePlayerInfo gMyRankCell;
    private Image _myLabelBgColorImage;
    private List<Image> rankLabelColorImages = new List<Image>();
    /// <summary>
    /// Adds one fill Image per row in m_otherPlayerListlist order, so rankLabelColorImages[i]
    /// always belongs to row i in UpdateBattleRank.
    /// </summary>
    void InitRankColorImages()
    {
        foreach (GBattlePlayerInfo infoItem in m_otherPlayerListlist)
        {
            infoItem.m_headBgColor.SetActive(false);
            rankLabelColorImages.Add(infoItem.m_labelBgColor.GetComponent<Image>());
        }
    }

    /// <summary>
    /// Comparison for List.Sort that orders players by descending HomeCellNum, then by descending
    /// KillNum, because it subtracts p1 from p2. For example, 500 cells against 300 returns -200
    /// for (p1=500, p2=300), which puts p1 first; equal players return 0.
    /// </summary>
    public int CompareRank(Player p1, Player p2)
    {
        if (p2.HomeCellNum != p1.HomeCellNum)
        {
            return p2.HomeCellNum - p1.HomeCellNum;
        }

        if (p2.KillNum != p1.KillNum)
        {
            return p2.KillNum - p1.KillNum;
        }

        return 0;
    }

    /// <summary>
    /// Sorts AlivePlayerList in place, so every later reader (UpdateMyBattleRank,
    /// UpdatePlayerListWatchMode) sees the ranked order. Rows beyond the number of alive players
    /// are hidden; team members' names turn green only when the local player is in a team.
    /// </summary>
    void UpdateBattleRank()
    {
        battle.AlivePlayerList.Sort(CompareRank);


        for (int i = 0; i < m_otherPlayerList.Length; i++)
        {
            GBattlePlayerInfo infoItem = m_otherPlayerListlist[i];

            if (i < battle.AlivePlayerList.Count)
            {
                SetLabelColor(infoItem.txt_name, Color.white);

                Player p = battle.AlivePlayerList[i];
                SetLabelText(infoItem.txt_area, string.Format("{0:N2} ", (p.HomeCellNum / 3600f) * 100) + "%");
                SetLabelText(infoItem.txt_name, p.Name);

                View.SetHeadSprite(infoItem.m_head, p.Info.roleId, p.Info.headId, p.Info.photoSerial);

                rankLabelColorImages[i].color = p.SelfColor;
                // Each bar's fill is the player's share of the 3600 cells, so the bar length
                // matches the percentage text.
                rankLabelColorImages[i].fillAmount = p.HomeCellNum / 3600f;

                if (battle.SelfPlayer.IsTeamMember(p.Id) && battle.SelfPlayer.TeamId != -1)
                {
                    SetLabelColor(infoItem.txt_name, Color.green);
                }

                m_otherPlayerList[i].SetActive(true);


            }
            else
            {
                m_otherPlayerList[i].SetActive(false);
            }
        }

        UpdateMyBattleRank();
    }


    /// <summary>
    /// The player's rank is their 1-based position in the sorted alive list. If the player is not
    /// in that list, the rank label keeps its previous value, and a dead player's stored Rank is
    /// never overwritten.
    /// </summary>
    void UpdateMyBattleRank()
    {

        for (int i = 0, iEnd = battle.AlivePlayerList.Count; i < iEnd; i++)
        {
            if (battle.AlivePlayerList[i].Id == battle.SelfPlayerId)
            {
                SetLabelText(gMyRankCell.txt_rank, i + 1);

                if (!battle.SelfPlayer.Dead)
                {
                    battle.SelfPlayer.Rank = i + 1;
                }

                break;
            }
        }
        _myLabelBgColorImage.fillAmount = battle.SelfPlayer.HomeCellNum / 3600f;
        SetLabelText(gMyRankCell.txt_name, battle.SelfPlayer.Name);
        SetLabelText(gMyRankCell.txt_area, string.Format("{0:N2} ", (battle.SelfPlayer.HomeCellNum / 3600f) * 100) + "%");

        SetLabelText(this.txt_homeArea, string.Format("{0:N2} ", (battle.SelfPlayer.HomeCellNum / 3600f) * 100) + "%");
    }


    /// <summary>
    /// The mic level is polled only while the player's own 5 s talk countdown is visible.
    /// </summary>
    void UpdateVoicePic()
    {
        if (m_voiceCoolDown.activeSelf)
        {
            int voiceNum = SingletonMono<GVoiceMgr>.Ins.GetMicLevel();
            FillVoicePic(voiceNum);
        }
    }

    /// <summary>
    /// Maps mic levels 0..5 to fill steps of 0.2, so level 3 gives 0.6; any other value, including
    /// negative ones, gives an empty bar.
    /// </summary>
    void FillVoicePic(int voiceNum)
    {
        switch (voiceNum)
        {
            case 0:
                mVoiceLevelImage.fillAmount = 0;
                break;
            case 1:
                mVoiceLevelImage.fillAmount = 0.2f;
                break;
            case 2:
                mVoiceLevelImage.fillAmount = 0.4f;
                break;
            case 3:
                mVoiceLevelImage.fillAmount = 0.6f;
                break;
            case 4:
                mVoiceLevelImage.fillAmount = 0.8f;
                break;
            case 5:
                mVoiceLevelImage.fillAmount = 1.0f;
                break;
            default:
                mVoiceLevelImage.fillAmount = 0;
                break;
        }
    }

    private bool joinVoiceSuccess = false;
    /// <summary>
    /// Marks the voice room as joined, so the next CanSay uses the countdown path, and reports the
    /// voice member id to the battle server through the shared static message.
    /// </summary>
    void onJoinRoomSuccess(int memberId)
    {
        this.m_waitJoinVoiceRoom.SetActive(false);
        this.joinVoiceSuccess = true;
        cPlayerSpeakId.speakId = memberId;
        Client2Bs.Ins.Send(cPlayerSpeakId);
    }

    private Image _speedUpSlider;
    private Image _speedUpCd;
    private Image _flySlider;
    private Image _flyCd;

    /// <summary>
    /// A cooldown of 0 or less shows a full slider and plays the ready effect once. Otherwise the
    /// slider shows RemainSpeedupTime/5 while the cooldown is at least 5 and is empty below that.
    /// The ring shows cooldown/10 and the label shows whole seconds plus one; for example, a
    /// cooldown of 7.3 with 2.3 s remaining gives a 0.46 slider, a 0.73 ring and "8".
    /// </summary>
    void RefreshSpeedUpInfo()
    {
        if (battle.SelfPlayer.SpeedupCoolTime <= 0)
        {
            _speedUpSlider.fillAmount = 1;
            m_speedUpCd.SetActive(false);

            if (_canPlaySpeedUpFinishEffect)
            {
                EffectMgr.Ins.PlayEffect("effect/ui_jiasu_01.ab", btn_speedUp.transform);
                _canPlaySpeedUpFinishEffect = false;
            }
        }
        else
        {
            if (battle.SelfPlayer.SpeedupCoolTime < 5)
            {
                _speedUpSlider.fillAmount = 0;
                SetLabelText(txt_sppedTime, string.Empty);
            }
            else
            {
                _speedUpSlider.fillAmount = battle.SelfPlayer.RemainSpeedupTime / 5.0f;
                SetLabelText(txt_sppedTime, Math.Round(battle.SelfPlayer.RemainSpeedupTime, 2));
            }
            _speedUpCd.fillAmount = battle.SelfPlayer.SpeedupCoolTime / 10.0f;
            SetLabelText(this.txt_speedUpCd, 1 + (int)battle.SelfPlayer.SpeedupCoolTime);
            m_speedUpCd.SetActive(true);

            _canPlaySpeedUpFinishEffect = true;
        }

        // RefreshFlyInfo repeats this check, and Update calls it after this method, so both set
        // m_skillSlider the same way from the two remaining times.
        if (battle.SelfPlayer.RemainSpeedupTime > 0 || battle.SelfPlayer.RemainFangfeiTime > 0)
        {
            this.m_skillSlider.SetActive(true);
        }
        else
        {
            this.m_skillSlider.SetActive(false);
        }
    }

    /// <summary>
    /// Same pattern as RefreshSpeedUpInfo with a 30 s cooldown: remaining flight time is shown only
    /// while the cooldown is at least 25. For example, a cooldown of 27 with 3 s remaining gives a
    /// 0.6 slider, a 0.9 ring and "28".
    /// </summary>
    void RefreshFlyInfo()
    {
        if (battle.SelfPlayer.FangfeiCoolTime <= 0)
        {
            _flySlider.fillAmount = 1;
            m_flyCd.SetActive(false);

            if (_canPlayFangFeiFinishEffect)
            {
                EffectMgr.Ins.PlayEffect("effect/ui_fangfei_01.ab", btn_fly.transform);
                _canPlayFangFeiFinishEffect = false;
            }
        }
        else
        {
            if (battle.SelfPlayer.FangfeiCoolTime < 25)
            {
                _flySlider.fillAmount = 0;
                SetLabelText(txt_flyTime, string.Empty);
            }
            else
            {
                _flySlider.fillAmount = battle.SelfPlayer.RemainFangfeiTime / 5.0f;
                SetLabelText(txt_flyTime, Math.Round(battle.SelfPlayer.RemainFangfeiTime, 2));
            }
            _flyCd.fillAmount = battle.SelfPlayer.FangfeiCoolTime / 30.0f;
            SetLabelText(this.txt_flyCd, 1 + (int)battle.SelfPlayer.FangfeiCoolTime);
            m_flyCd.SetActive(true);
            _canPlayFangFeiFinishEffect = true;
        }

        if (battle.SelfPlayer.RemainSpeedupTime > 0 || battle.SelfPlayer.RemainFangfeiTime > 0)
        {
            this.m_skillSlider.SetActive(true);
        }
        else
        {
            this.m_skillSlider.SetActive(false);
        }
    }

    /// <summary>
    /// Shows or hides the watch-mode panel and always collapses the player list with its rows.
    /// </summary>
    void ShowWatchList(bool bShow)
    {
        this.m_watchbattle.SetActive(bShow);
        this.m_player_list.SetActive(false);
        for (var i = 0; i < this.m_all_players.Length; ++i)
        {
            this.m_all_players[i].SetActive(false);
        }
    }

    /// <summary>
    /// Toggles the watched-player list and refills it at once instead of waiting for the next 1 s
    /// tick.
    /// </summary>
    void OnClickWatchPlayerLabel(GameObject go)
    {
        if (this.m_player_list.activeSelf)
        {
            this.m_player_list.SetActive(false);
        }
        else
        {
            this.m_player_list.SetActive(true);
        }

        UpdatePlayerListWatchMode();
    }

    /// <summary>
    /// Fills as many rows as both the alive list and the widget list allow, in the order
    /// UpdateBattleRank sorted, with 1-based ranks, and hides the remaining rows.
    /// </summary>
    void UpdatePlayerListWatchMode()
    {
        int minCount = Math.Min(battle.AlivePlayerList.Count, m_all_playerslist.Count);

        for (int i = 0; i < minCount; ++i)
        {
            m_all_playerslist[i].gameObject.SetActive(true);
            FillPlayer(m_all_playerslist[i], battle.AlivePlayerList[i], i + 1);
        }

        for (int i = minCount, iEnd = m_all_playerslist.Count; i < iEnd; ++i)
        {
            m_all_playerslist[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Writes one watch-list row. Ranks 1–3 get gold, silver or bronze and other ranks none.
    /// Clicking the row makes that player the new SelfPlayer and camera target and recolours the
    /// minimap around them; a player who died since the row was filled is ignored.
    /// </summary>
    void FillPlayer(GWatchPlayerItem item, Player player, int rank)
    {
        SetLabelText(item.txt_role_name, player.Name);
        item.m_sex_male.SetActive(player.Info.sex == 1);
        item.m_sex_female.SetActive(player.Info.sex == 2);
        SetLabelText(item.txt_rank, rank);

        View.SetHeadSprite(item.m_image_head, player.Info.roleId, player.Info.headId, player.Info.photoSerial);

        if (rank == 1)
        {
            item.m_gold.SetActive(true);
            item.m_silver.SetActive(false);
            item.m_bronze.SetActive(false);
        }
        else if (rank == 2)
        {
            item.m_gold.SetActive(false);
            item.m_silver.SetActive(true);
            item.m_bronze.SetActive(false);
        }
        else if (rank == 3)
        {
            item.m_gold.SetActive(false);
            item.m_silver.SetActive(false);
            item.m_bronze.SetActive(true);
        }
        else
        {
            item.m_gold.SetActive(false);
            item.m_silver.SetActive(false);
            item.m_bronze.SetActive(false);
        }
        ClickListener.Get(item.gameObject).onClick = (GameObject o) =>
        {
            if (player.Dead)
            {
                return;
            }
            WatchBattlePanel.nWatchedRoleid = player.Id;
            battle.SetCameraFollow(player.Id);
            battle.SelfPlayer = battle.GetPlayer(player.Id);
            battle.SelfPlayerId = player.Id;
            MiniMapChangePlayer();
        }
       ;
    }

    /// <summary>
    /// Widget references resolved in Awake from GameObjectData by fixed index; the order of the
    /// entries there must not change without updating Awake.
    /// </summary>
    private GameObject m_littleYaoganParent;
    private GameObject m_littleYaogan;
    private GameObject m_YaoganBG;
    private GameObject m_YaoganArrow;
    private GameObject m_YaoganCircle;
    private GameObject txt_killNum;
    private GameObject[] m_otherPlayerList;
    private GameObject m_otherPlayerListObj;
    private GameObject txt_time;
    private GameObject m_miniMap;
    private GameObject m_diePanel;
    private GameObject txt_onDieArea;
    private GameObject txt_onDieKillNum;
    private GameObject btn_returnMainPanel;
    private GameObject btn_relive;
    private GameObject m_main;
    private GameObject m_voice;
    private GameObject m_miniHead;
    private GameObject m_jisha;
    private GameObject txt_killPlayerName;
    private GameObject m_jishaEffectParent;
    private GameObject[] m_totalKillInRow;
    private GameObject m_totalKillInRowObj;
    private GameObject[] m_killInRow;
    private GameObject m_killInRowObj;
    private GameObject txt_diePlayerName;
    private GameObject m_delay;
    private GameObject txt_delayNum;
    private GameObject m_delayPanel;
    private GameObject btn_voice;
    private GameObject txt_voiceTImeCoolDown;
    private GameObject m_voiceCoolDown;
    private GameObject m_voicePic;
    private GameObject m_otherPlayerVoice;
    private GameObject m_voicePlayerHead;
    private GameObject btn_addFriend;
    private GameObject btn_disListen;
    private GBattlePlayerInfo m_myRankInfo;
    private GameObject m_voiceLevel;
    private GameObject m_killMePlayerHead;
    private GameObject m_isMyFriendHeart;
    private GameObject m_teamLabels;
    private GameObject m_otherInviteMeTeam;
    private GameObject m_InviteOtherTeam;
    private GameObject[] m_gift;
    private GameObject m_giftObj;
    private GameObject btn_otherInviteMeAgree;
    private GameObject btn_otherInviteMeRefuse;
    private GameObject txt_otherInviteMeName;
    private GameObject btn_InviteOther;
    private GameObject btn_DisInviteOther;
    private GameObject txt_inviteOtherName;
    private GameObject m_sendGiftHead;
    private GameObject btn_;
    private GInfoBoard m_infoBoard;
    private GameObject txt_killMePlayerDes;
    private GameObject m_waitJoinVoiceRoom;
    private GameObject btn_speedUp;
    private GameObject txt_speedUpCd;
    private GameObject btn_fly;
    private GameObject txt_flyCd;
    private GameObject m_speedSlider;
    private GameObject m_flySlider;
    private GameObject m_speedUpCd;
    private GameObject m_flyCd;
    private GameObject m_skillSlider;
    private GameObject txt_sppedTime;
    private GameObject txt_flyTime;
    private GameObject m_changePhoto;
    private GameObject m_yaoganTrigger;
    private GameObject btn_changePhoto;
    private GameObject btn_disChangePhoto;
    private GameObject txt_homeNumChange;
    private GameObject txt_bestHomeArea;
    private GameObject txt_homeArea;
    private GameObject txt_robatModelKillNum;
    private GameObject m_robotGameInfo;
    private GameObject m_watchbattle;
    private GameObject btn_exit_watch;
    private GameObject txt_watch_title;
    private GameObject m_image_watch_arrow;
    private GameObject[] m_all_players;
    private GameObject m_all_playersObj;
    private GameObject btn_select_player;
    private GameObject m_player_list;
    private GameObject m_skills;
    private GameObject m_dieTop;
    private GameObject m_dieButtom;

    /// <summary>
    /// Runs before onInit and onShow. Each field is taken from objectData.GameObjects at a fixed
    /// position. List entries also get their row component attached, once, through
    /// AddComponentIfNotExist. The view registers itself with ViewMgr last, after every field is
    /// set.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        var objectData = gameObject.GetComponent<GameObjectData>();
        m_littleYaoganParent = objectData.GameObjects[0].gameObject;
        m_littleYaogan = objectData.GameObjects[1].gameObject;
        m_YaoganBG = objectData.GameObjects[2].gameObject;
        m_YaoganArrow = objectData.GameObjects[3].gameObject;
        m_YaoganCircle = objectData.GameObjects[4].gameObject;
        txt_killNum = objectData.GameObjects[5].gameObject;
        m_otherPlayerList = objectData.GameObjects[6].gameObject.GetComponent<UIGameObjectList>().objects;
        m_otherPlayerListObj = objectData.GameObjects[6].gameObject;
        // Row components are added in the same order as m_otherPlayerList, so index i refers to
        // the same row in both collections.
        for (var i = 0; i < this.m_otherPlayerList.Length; ++i)
        {
            this.m_otherPlayerListlist.Add(AddComponentIfNotExist<GBattlePlayerInfo>(this.m_otherPlayerList[i].gameObject));
        }
        txt_time = objectData.GameObjects[7].gameObject;
        m_miniMap = objectData.GameObjects[8].gameObject;
        m_diePanel = objectData.GameObjects[9].gameObject;
        txt_onDieArea = objectData.GameObjects[10].gameObject;
        txt_onDieKillNum = objectData.GameObjects[11].gameObject;
        btn_returnMainPanel = objectData.GameObjects[12].gameObject;
        btn_relive = objectData.GameObjects[13].gameObject;
        m_main = objectData.GameObjects[14].gameObject;
        m_voice = objectData.GameObjects[15].gameObject;
        m_miniHead = objectData.GameObjects[16].gameObject;
        m_jisha = objectData.GameObjects[17].gameObject;
        txt_killPlayerName = objectData.GameObjects[18].gameObject;
        m_jishaEffectParent = objectData.GameObjects[19].gameObject;
        m_totalKillInRow = objectData.GameObjects[20].gameObject.GetComponent<UIGameObjectList>().objects;
        m_totalKillInRowObj = objectData.GameObjects[20].gameObject;
        m_killInRow = objectData.GameObjects[21].gameObject.GetComponent<UIGameObjectList>().objects;
        m_killInRowObj = objectData.GameObjects[21].gameObject;
        txt_diePlayerName = objectData.GameObjects[22].gameObject;
        m_delay = objectData.GameObjects[23].gameObject;
        txt_delayNum = objectData.GameObjects[24].gameObject;
        m_delayPanel = objectData.GameObjects[25].gameObject;
        btn_voice = objectData.GameObjects[26].gameObject;
        txt_voiceTImeCoolDown = objectData.GameObjects[27].gameObject;
        m_voiceCoolDown = objectData.GameObjects[28].gameObject;
        m_voicePic = objectData.GameObjects[29].gameObject;
        m_otherPlayerVoice = objectData.GameObjects[30].gameObject;
        m_voicePlayerHead = objectData.GameObjects[31].gameObject;
        btn_addFriend = objectData.GameObjects[32].gameObject;
        btn_disListen = objectData.GameObjects[33].gameObject;
        m_myRankInfo = AddComponentIfNotExist<GBattlePlayerInfo>(objectData.GameObjects[34].gameObject);
        m_voiceLevel = objectData.GameObjects[35].gameObject;
        m_killMePlayerHead = objectData.GameObjects[36].gameObject;
        m_isMyFriendHeart = objectData.GameObjects[37].gameObject;
        m_teamLabels = objectData.GameObjects[38].gameObject;
        m_otherInviteMeTeam = objectData.GameObjects[39].gameObject;
        m_InviteOtherTeam = objectData.GameObjects[40].gameObject;
        m_gift = objectData.GameObjects[41].gameObject.GetComponent<UIGameObjectList>().objects;
        m_giftObj = objectData.GameObjects[41].gameObject;
        for (var i = 0; i < this.m_gift.Length; ++i)
        {
            this.m_giftlist.Add(AddComponentIfNotExist<GBattleGift>(this.m_gift[i].gameObject));
        }
        btn_otherInviteMeAgree = objectData.GameObjects[42].gameObject;
        btn_otherInviteMeRefuse = objectData.GameObjects[43].gameObject;
        txt_otherInviteMeName = objectData.GameObjects[44].gameObject;
        btn_InviteOther = objectData.GameObjects[45].gameObject;
        btn_DisInviteOther = objectData.GameObjects[46].gameObject;
        txt_inviteOtherName = objectData.GameObjects[47].gameObject;
        m_sendGiftHead = objectData.GameObjects[48].gameObject;
        btn_ = objectData.GameObjects[49].gameObject;
        m_infoBoard = AddComponentIfNotExist<GInfoBoard>(objectData.GameObjects[50].gameObject);
        txt_killMePlayerDes = objectData.GameObjects[51].gameObject;
        m_waitJoinVoiceRoom = objectData.GameObjects[52].gameObject;
        btn_speedUp = objectData.GameObjects[53].gameObject;
        txt_speedUpCd = objectData.GameObjects[54].gameObject;
        btn_fly = objectData.GameObjects[55].gameObject;
        txt_flyCd = objectData.GameObjects[56].gameObject;
        m_speedSlider = objectData.GameObjects[57].gameObject;
        m_flySlider = objectData.GameObjects[58].gameObject;
        m_speedUpCd = objectData.GameObjects[59].gameObject;
        m_flyCd = objectData.GameObjects[60].gameObject;
        m_skillSlider = objectData.GameObjects[61].gameObject;
        txt_sppedTime = objectData.GameObjects[62].gameObject;
        txt_flyTime = objectData.GameObjects[63].gameObject;
        m_changePhoto = objectData.GameObjects[64].gameObject;
        m_yaoganTrigger = objectData.GameObjects[65].gameObject;
        btn_changePhoto = objectData.GameObjects[66].gameObject;
        btn_disChangePhoto = objectData.GameObjects[67].gameObject;
        txt_homeNumChange = objectData.GameObjects[68].gameObject;
        txt_bestHomeArea = objectData.GameObjects[69].gameObject;
        txt_homeArea = objectData.GameObjects[70].gameObject;
        txt_robatModelKillNum = objectData.GameObjects[71].gameObject;
        m_robotGameInfo = objectData.GameObjects[72].gameObject;
        m_watchbattle = objectData.GameObjects[73].gameObject;
        btn_exit_watch = objectData.GameObjects[74].gameObject;
        txt_watch_title = objectData.GameObjects[75].gameObject;
        m_image_watch_arrow = objectData.GameObjects[76].gameObject;
        m_all_players = objectData.GameObjects[77].gameObject.GetComponent<UIGameObjectList>().objects;
        m_all_playersObj = objectData.GameObjects[77].gameObject;
        for (var i = 0; i < this.m_all_players.Length; ++i)
        {
            this.m_all_playerslist.Add(AddComponentIfNotExist<GWatchPlayerItem>(this.m_all_players[i].gameObject));
        }
        btn_select_player = objectData.GameObjects[78].gameObject;
        m_player_list = objectData.GameObjects[79].gameObject;
        m_skills = objectData.GameObjects[80].gameObject;
        m_dieTop = objectData.GameObjects[81].gameObject;
        m_dieButtom = objectData.GameObjects[82].gameObject;
        ViewMgr.Ins.addView(this);
    }
    /// <summary>
    /// Filled once in Awake and never replaced; readonly keeps the references fixed while the
    /// contents stay mutable.
    /// </summary>
    private readonly List<GBattlePlayerInfo> m_otherPlayerListlist = new List<GBattlePlayerInfo>();
    private readonly List<GBattleGift> m_giftlist = new List<GBattleGift>();
    private readonly List<GWatchPlayerItem> m_all_playerslist = new List<GWatchPlayerItem>();

    /// <summary>
    /// Role ids whose photo swap the player declined; CheckChangePhotoBtn checks it, and
    /// OnBattleEnd clears it.
    /// </summary>
    private HashSet<long> _refusePhotoRoleId = new HashSet<long>(); 
}
