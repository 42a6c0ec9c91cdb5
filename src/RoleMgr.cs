/*
 * Keeps the client-side state of the logged-in role and moves it through connect, login, logout
 * and disconnect. Init subscribes every handler to server messages and connection events, and
 * those handlers copy message fields into the public fields, dictionaries and RoleInfo that other
 * code reads. OnConnect picks a device, visitor or saved-account auto-login, and a budget of
 * failed reconnect attempts is reset on each successful connect. The highest robot battle land is
 * kept as a running maximum, saved with the role id in player prefs and sent back to the server.
 * Clear resets the role to a logged-off state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using gs.rolespace.msg;
using gs.role.msg;
using gs.online.msg;
using gs.shop.msg;
using gs.battle.msg;

public class RoleMgr : Singleton<RoleMgr>
{
    private string _RoleName = string.Empty;
    public long RoleId;
    public string RoleName
    {
        get
        {
            // While the login status is off, the getter overwrites the backing field with
            // localized string 23, so any name set while logged off is replaced on the next read.
            if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_off)
            {
                _RoleName = Utils.GetString(23);
            }

            return _RoleName;
        }
        set
        {
            _RoleName = value;
        }
    }
    public int Age;
    public int Gender;
    public bool IsVisitor;
    public int Diamond; //钻石
    public int Gold; //金币
    /// <summary>
    /// 区域位置
    /// </summary>
    public string RegionProvince;
    /// <summary>
    /// 已领取的月卡天数
    /// </summary>
    public int CardPastTime;
    /// <summary>
    /// 月卡是否已领取
    /// </summary>
    public bool HaveCardAward;

    public bool IsOffLine = true;
    public HashSet<int> HaveHeadIds = new HashSet<int>();
    public HashSet<int> HaveHeadFrameIds = new HashSet<int>();
    public int HeadId; //头像
    public int HeadFrameId;
    public string PhotoVision;
    public string NewPhotoVision;
    public int NewPhotoCode;

    public Dictionary<int, int> UseResSuitDic = new Dictionary<int, int>();
    public Dictionary<int, int> UseRes = new Dictionary<int, int>();
    public Dictionary<int, int> RoleRes = new Dictionary<int, int>();
    public Dictionary<int, int> RoleSuit = new Dictionary<int, int>();
    public Dictionary<int, int> Fragment = new Dictionary<int, int>();

    public RoleSpaceInfo RoleInfo = new RoleSpaceInfo();

    public gs.role.msg.GPS pos = new gs.role.msg.GPS();
    public Dictionary<int, gs.rolespace.msg.Interests> InterestsDic = new Dictionary<int, gs.rolespace.msg.Interests>();

    public int headSkin
    {
        get
        {
            // Key 8 of UseResSuitDic holds a flag id that is looked up in RoleSuit to get a suit
            // config. A positive headSkin on that suit overrides the single item in key 0, which
            // is looked up in RoleRes. The result is -1 when neither applies.
            if (UseResSuitDic.ContainsKey(8) && UseResSuitDic[8] > 0)
            {
                int suitId = RoleSuit[UseResSuitDic[8]];
                cfg.ResSuitCfg suitCfg = cfg.ResSuitCfg.Get(suitId);
                if (suitCfg.headSkin > 0)
                    return suitCfg.headSkin;
            }
            if (UseResSuitDic.ContainsKey(0) && UseResSuitDic[0] > 0)
                return RoleRes[UseResSuitDic[0]];
            return -1;
        }
    }

    public int TuoWei
    {
        get
        {
            // Same lookup as headSkin: a suit in key 8 with a positive tuoWei wins, otherwise key
            // 1 resolved through RoleRes, otherwise -1.
            if (UseResSuitDic.ContainsKey(8) && UseResSuitDic[8] > 0)
            {
                int suitId = RoleSuit[UseResSuitDic[8]];
                cfg.ResSuitCfg suitCfg = cfg.ResSuitCfg.Get(suitId);
                if (suitCfg.tuoWei > 0)
                    return suitCfg.tuoWei;
            }
            if (UseResSuitDic.ContainsKey(1) && UseResSuitDic[1] > 0)
                return RoleRes[UseResSuitDic[1]];
            return -1;
        }
    }

    public int Effect
    {
        get
        {
            // Same lookup as headSkin: a suit in key 8 with a positive effect wins, otherwise key
            // 2 resolved through RoleRes, otherwise -1.
            if (UseResSuitDic.ContainsKey(8) && UseResSuitDic[8] > 0)
            {
                int suitId = RoleSuit[UseResSuitDic[8]];
                cfg.ResSuitCfg suitCfg = cfg.ResSuitCfg.Get(suitId);
                if (suitCfg.effect > 0)
                    return suitCfg.effect;
            }
            if (UseResSuitDic.ContainsKey(2) && UseResSuitDic[2] > 0)
                return RoleRes[UseResSuitDic[2]];
            return -1;
        }
    }

    public int waterMark
    {
        get
        {
            // Same lookup as headSkin: a suit in key 8 with a positive watermark wins, otherwise
            // key 3 resolved through RoleRes, otherwise -1.
            if (UseResSuitDic.ContainsKey(8) && UseResSuitDic[8] > 0)
            {
                int suitId = RoleSuit[UseResSuitDic[8]];
                cfg.ResSuitCfg suitCfg = cfg.ResSuitCfg.Get(suitId);
                if (suitCfg.watermark > 0)
                    return suitCfg.watermark;
            }
            if (UseResSuitDic.ContainsKey(3) && UseResSuitDic[3] > 0)
                return RoleRes[UseResSuitDic[3]];
            return -1;
        }
    }

    public void Init()
    {
        // The stored value is read before any role info arrives, so RoleId is still 0 here and
        // GetRobotBattleLand accepts whatever role id is saved.
        _robotBattleLand = GetRobotBattleLand();

        // Each call adds the handlers again, so Init is expected to run once per singleton.
        SRoleInfo.handler += SRoleInfoHandle;
        SLoginFinished.handler += SLoginFinishedHandle;
        SLoginError.handler += SLoginErrorHandle;
        SDiamondChange.handler += SDiamondChangeHandle;
        SGoldChange.handler += SGoldChangeHandle;

        SShopInfo.handler += SShopInfoHandle;
        SUseShop.handler += SUseShopHandle;
        SRoleResChange.handler += SRoleShopChangeHandle;
        SRoleSuitChange.handler += SRoleSuitChangeHandle;
        SFragmentChange.handler += SFragmentChangeHandle;
        SCardTimeChange.handler += SCardTimeChangeHandle;

        SChangeError.handler += SChangeErrorHandle;
        SChangeRoleInfo.handler += SChangeRoleInfoHandle;
        SHeadChange.handler += SHeadChangeHandle;
        SHaveHeadIdChange.handler += SHaveHeadIdChangeHandle;
        SBoundRole.handler += SBoundRoleHandle;
        SBuyItem.handler += SBuyItemHandle;

        SGetCardAward.handler += SGetCardAwardHandle;

        SUpLoadPhoto.handler += SUpLoadPhotoHandle;
        SPhotoCheckStatus.handler += SPhotoCheckStatusHandle;

        SChangeInfo.handler += SChangeInfoHandle;
        SOpenRoleSpace.handler += SOpenRoleSpaceHandle;
        SRoleServerInfo.handler += SRoleServerInfoHandle;
        SIsCreateRole.handler += SIsCreateRoleHandle;
        SMyRoleSpace.handler += SMyRoleSpaceHandle;
        SChangeInterest.handler += SChangeInteresthandle;
        SChangeHead.handler += SChangeHeadHandle;

        OnlineEvent.onConnectedGs += OnConnect;
        OnlineEvent.onConnectGsFailed += OnConnectGsFailed;
        OnlineEvent.onAutoConnectGsFailed += OnAutoConnectGsFailed;
        OnlineEvent.onDisconnectedGs += OnDisconnected;
        SLevelChange.handler += SLevelChangeHandle;
        SShareGame.handler += SShareGameHandle;

        KeepLive.handler += KeepLiveHandle;
        SReceiveGift.handler += SReceiveGiftHandle;

        SRobotBattleLandChange.handler += SRobotBattleLandChangeHandle;
        SCharmChange.handler += SCharmChangeHandle;
        STotalBattleNumChange.handler += STotalBattleNumChangeHandle;

        SettingEvent.OnLogOff += OnLogOff;
        Messager.Ins.OnLogOutDelegate += OnLogOutDelegate;
    }

    private void OnLogOutDelegate()
    {
        // The server is told first, then the saved account is wiped before OnLogOff fires.
        // RoleMgr's own OnLogOff subscriber then clears state and closes the connection.
        CLogoffAcount data = new CLogoffAcount();
        Client2Gs.Ins.Send(data);

        PlayerPrefsData.Account = string.Empty;

        if (SettingEvent.OnLogOff != null)
            SettingEvent.OnLogOff(RoleId);
    }

    private void OnAutoConnectGsFailed()
    {
        // _connectCount is reset to 20 in OnConnect, so at most 20 retries are scheduled between
        // successful connects. OnConnectGsFailed draws on the same budget.
        if (_connectCount <= 0)
            return;

        // The retry is deferred through a countdown named AutoConnect with a value of 1 rather
        // than reconnecting inside the failure callback.
        TimeManager.RegisterCountDown("AutoConnect", 1, Client2Gs.Ins.AutoConnect);
        _connectCount--;
    }

    void OnonDisconnectedGs()
    {
    }

    void STotalBattleNumChangeHandle(STotalBattleNumChange msg)
    {
        RoleInfo.totalBattleNum = msg.totalNum;
        RoleInfo.rank_first_num = msg.rankFirst;
        RoleInfo.rank_second_num = msg.rankSecond;
        RoleInfo.rank_third_num = msg.rankThird;
    }

    void SCharmChangeHandle(SCharmChange msg)
    {
        RoleInfo.charm_exp = msg.exp;
        RoleInfo.charm_level = msg.level;
    }

    void SReceiveGiftHandle(SReceiveGift msg)
    {
        RoleInfo.giftGiveList.Add(msg.info);
    }

    /// <summary>
    /// Callback for Locations.GetLocationByPos. Only a successful lookup is uploaded as province,
    /// city and county, and a failure sends nothing.
    /// </summary>
    void GetLocationHandle(bool success, string strprovince, string strcity, string strdistrict)
    {
        if (success)
        {
            CUploadArea c = new CUploadArea();
            c.province = strprovince;
            c.city = strcity;
            c.county = strdistrict;
            Client2Gs.Ins.Send(c);
        }

    }

    #region 用于记录打机器人最高地块，考虑到顶号等情况用于防止脚本刷金币
    /// <summary>
    /// _robotBattleLand is the highest land seen this session. temprobotBattleLand holds the
    /// server's value from SRoleInfo until SLoginFinished applies it.
    /// </summary>
    int _robotBattleLand;
    int temprobotBattleLand;
    public int RobotBattleLand
    {
        get
        {
            return _robotBattleLand;
        }

        set
        {
            // The setter does not assign directly: SetRobotBattleLand keeps the larger value,
            // saves it and sends it to the server.
            SetRobotBattleLand(value);
        }
    }

    int GetRobotBattleLand()
    {
        //robotBattleLand 格式:   角色ID;值
        string [] strlist = PlayerPrefsData.RobotBattleLand.Split(';');
        // An empty or malformed prefs string splits into fewer than two parts and yields 0.
        if (strlist.Length < 2)
            return 0;

        // The saved value counts when it was saved without a role id, when no role is known yet,
        // or when it belongs to this role. Example: saved "1001;7" returns 7 for RoleId 0 or 1001
        // and returns 0 for RoleId 2002.
        if (long.Parse(strlist[0])==0 || RoleId == 0 || RoleId == long.Parse(strlist[0]))
            return int.Parse(strlist[1]);

        return 0;
    }

    void SetRobotBattleLand(int robotBattleLand)
    {
        // The value only rises: with 5 stored, a call with 3 keeps 5 and still saves and sends 5.
        _robotBattleLand = Mathf.Max(_robotBattleLand, robotBattleLand);
        // Saved in the "roleId;value" form that GetRobotBattleLand parses back.
        PlayerPrefsData.RobotBattleLand = RoleId + ";" + _robotBattleLand;

        CRobotQuandiMax send = new CRobotQuandiMax();
        send.land = _robotBattleLand;
        Client2Gs.Ins.Send(send);
    }

    void SRobotBattleLandChangeHandle(SRobotBattleLandChange msg)
    {
        SetRobotBattleLand(msg.robotBattleLand);
    }

    #endregion

    public int Level;
    private readonly KeepLive _live = new KeepLive();
    void KeepLiveHandle(KeepLive s)
    {
        // The same KeepLive instance is reused and echoed back for every keep-alive received.
        Client2Gs.Ins.Send(_live);
    }

    void SShareGameHandle(SShareGame msg)
    {
        //分享新玩法奖励
        if (msg.code == 2)
            Singleton<GainMgr>.Ins.Add(msg.dropDetail);
    }

    public int BattleLevel;
    void SLevelChangeHandle(SLevelChange msg)
    {
        BattleLevel = msg.level;
        RoleInfo.battleLevel = msg.level;
    }

    void SRoleSuitChangeHandle(SRoleSuitChange msg)
    {
        // Upsert keyed by flag id to the suit config id. ChooseUseRes is not rerun here, so UseRes
        // refreshes only on SUseShop or SShopInfo.
        if (Singleton<RoleMgr>.Ins.RoleSuit.ContainsKey(msg.flagId))
        {
            Singleton<RoleMgr>.Ins.RoleSuit[msg.flagId] = msg.cfgId;
        }
        else
        {
            Singleton<RoleMgr>.Ins.RoleSuit.Add(msg.flagId, msg.cfgId);
        }
    }

    void SRoleShopChangeHandle(SRoleResChange msg)
    {
        // Same upsert as SRoleSuitChangeHandle, for single resource items in RoleRes.
        if (Singleton<RoleMgr>.Ins.RoleRes.ContainsKey(msg.flagId))
        {
            Singleton<RoleMgr>.Ins.RoleRes[msg.flagId] = msg.cfgId;
        }
        else
        {
            Singleton<RoleMgr>.Ins.RoleRes.Add(msg.flagId, msg.cfgId);
        }
    }

    void SUseShopHandle(SUseShop msg)
    {
        // The message's dictionary replaces the field, then UseRes is rebuilt from it.
        UseResSuitDic = msg.useResSuit;
        ChooseUseRes();
    }

    /// <summary>
    /// Rebuilds UseRes from scratch by resolving each slot's flag id through RoleRes and RoleSuit
    /// into a config id. Example: UseResSuitDic {1:42} with RoleRes {42:3001} gives UseRes
    /// {1:3001}. Slots whose flag id is in neither dictionary are left out.
    /// </summary>
    void ChooseUseRes()
    {
        UseRes.Clear();
        foreach (var item in UseResSuitDic)
        {
            if (RoleRes.ContainsKey(item.Value))
                UseRes.Add(item.Key, RoleRes[item.Value]);
            if (RoleSuit.ContainsKey(item.Value))
                UseRes.Add(item.Key, RoleSuit[item.Value]);
        }
    }

    void SFragmentChangeHandle(SFragmentChange msg)
    {
        if (Fragment.ContainsKey(msg.id))
        {
            Fragment[msg.id] = msg.num;
        }
        else
        {
            Fragment.Add(msg.id, msg.num);
        }
    }

    void SRoleInfoHandle(SRoleInfo s)
    {
        // RoleId is set before GetRobotBattleLand runs further down, so the saved value is matched
        // against this role.
        RoleId = s.basicInfo.roleId;
        RoleName = s.basicInfo.name;
        IsVisitor = s.isVisitor;
        LoginMgr.Ins.m_nLoginStatus = s.isVisitor ? LoginMgr.LoginStatus.Status_guest : LoginMgr.LoginStatus.Status_account;
        Diamond = s.diamond;
        Gold = s.gold;
        HaveHeadIds = s.haveHeadIds;
        HaveHeadFrameIds = s.haveHeadFrameIds;
        HeadId = s.basicInfo.headId;
        HeadFrameId = s.basicInfo.head_frame;
        Age = s.age;
        Gender = s.basicInfo.sex;
		AppID = s.appID;
		AppKey = s.appKey;
		// The voice callback fires only here, so its subscriber must be assigned before role info
		// arrives to receive the app id and key.
		if (voiceDelegate != null) {
			voiceDelegate (AppID,AppKey);
		}

        PlayerPrefsData.Account = s.account;

        // The locally saved maximum is applied now through the setter. The server's value is
        // parked and applied in SLoginFinishedHandle, after the SDK has been told of the login.
        RobotBattleLand = GetRobotBattleLand(); temprobotBattleLand = s.robotBattleLand;
        IsGm = s.isGM;
        GVoiceMgr.Ins.bServerAllowUserVoice = s.openVoice;
    }

    public delegate void VoiceDelegate(string appID,string appKey);
    public VoiceDelegate voiceDelegate;
    public string AppID;
    public string AppKey;
    public string ServerId;
    public string CreatTime;
    public bool IsNewCreat;
    void SLoginFinishedHandle(SLoginFinished s)
    {
        // Location is not requested when GameConst.IsCheck is set.
        if (!GameConst.IsCheck)
        {
            // 定位服务  gps;
            Utils.StartConroutine(StartGPS(PositionCallBack));
        }

        // Reports the login to the SDK using ServerId and CreatTime from SRoleServerInfo and
        // IsNewCreat from SIsCreateRole, so those values are whatever has arrived by now.
        Singleton<SdkMgr>.Ins.OnLoginRole(ServerId, "Server" + ServerId, PlayerPrefsData.Account, RoleName, RoleId.ToString(), Diamond.ToString(), 0, 0, CreatTime, IsNewCreat);

        SetRobotBattleLand(temprobotBattleLand);
    }

    void PositionCallBack(object arg)
    {
        // The GPS is uploaded even when it is 0,0. That case then stops before reverse geocoding.
        pos = arg as GPS;
        CUploadGPS c = new CUploadGPS();
        c.GPS = pos;
        Client2Gs.Ins.Send(c);
        if (pos.jingDu == 0 && pos.weiDu == 0)
            return;

        // Reverse geocoding runs only when no province is known yet, for example from SMyRoleSpace
        // or SChangeInfo.
        if (string.IsNullOrEmpty(RegionProvince))
        {
            Locations.GetLocationByPos(pos.jingDu, pos.weiDu, GetLocationHandle, "YOUR_MAP_API_KEY");
        }

    }

    public IEnumerator StartGPS(Utils.ObjectDelegate CallBack)
    {

        // When location is disabled by the user, the coroutine ends without calling back, so
        // nothing is uploaded.
        if (!Input.location.isEnabledByUser)
            yield break;
        Input.location.Start();
        // 最大等待20秒
        int maxWait = 20;
        // Polls once per second for up to 20 seconds while the service initializes.
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            yield return new WaitForSeconds(1);
            maxWait--;
        }
        //超时
        if (maxWait < 1)
        {
            Debug.LogError("Init GPS service time out");
            Input.location.Stop();
            yield break;
        }

        //连接失败
        if (Input.location.status == LocationServiceStatus.Failed)
        {
            Input.location.Stop();
            Debug.LogError("Unable to determine device location");
            yield break;
        }
        pos = new GPS();
        // Coordinates are scaled by 1000 and truncated to int. Example: latitude 31.2304 is stored
        // as 31230.
        pos.weiDu = (int)(Input.location.lastData.latitude * 1000);
        pos.jingDu = (int)(Input.location.lastData.longitude * 1000);

        if (CallBack != null)
            CallBack(pos);
        Input.location.Stop();
    }

    void SLoginErrorHandle(SLoginError s)
    {
        // The saved account is wiped on every login error, whatever the code.
        PlayerPrefsData.Account = string.Empty;
        if (s.code == 1)
        {
            // The retry goes through OnConnect with an empty account, so under SDK login it falls
            // back to visitor login on the device id.
            OnConnect();
        }
        if (s.code == 5)
        {
            int id = 177;
            // Codes 5 and 6 show a confirm box whose action quits the application. The delegate is
            // created once and cached in quit.
            if (quit == null)
                quit = Application.Quit;
            MessageBoxPanel.ShowConfirm(id, quit);
        }
        if (s.code == 6)
        {
            string str = Utils.GetString(192, Utils.GetSurplusTimeString(s.param));
            if (quit == null)
                quit = Application.Quit;
            MessageBoxPanel.ShowConfirm(str, quit);
        }
    }
    Utils.VoidDelegate quit;
    void SDiamondChangeHandle(SDiamondChange s)
    {
        Diamond = s.curMoney;
        // Listeners are raised only after Diamond holds the new amount, so they can read it.
        if (RoleEvnet.DiamondChangeDelegate != null)
        {
            RoleEvnet.DiamondChangeDelegate();
        }
    }

    void SGoldChangeHandle(SGoldChange s)
    {
        Gold = s.curMoney;
        if (RoleEvnet.CoinChangeDelegate != null)
        {
            RoleEvnet.CoinChangeDelegate();
        }
    }

    void SBuyItemHandle(SBuyItem s)
    {
    }

    void SGetCardAwardHandle(SGetCardAward s)
    {
        // Claiming the card award clears the flag. SCardTimeChange or SShopInfo can set it again.
        HaveCardAward = false;
    }

    void SUpLoadPhotoHandle(SUpLoadPhoto s)
    {
        NewPhotoVision = s.photo_vision;
        // A new upload is marked with code 1 and is not shown as PhotoVision until a check reports
        // code 0.
        NewPhotoCode = 1;
    }

    void SPhotoCheckStatusHandle(SPhotoCheckStatus s)
    {
        NewPhotoCode = s.code;
        // Only code 0 promotes the uploaded photo to PhotoVision. Other codes leave the previous
        // photo in place.
        if (NewPhotoCode == 0)
            PhotoVision = NewPhotoVision;
    }

    void SShopInfoHandle(SShopInfo s)
    {
        CardPastTime = s.cardPastTime;
        HaveCardAward = s.haveCardAward;
        // All owned-item dictionaries are replaced by the message's, then UseRes is recomputed
        // against them.
        UseResSuitDic = s.useResSuit;
        RoleRes = s.roleRes;
        RoleSuit = s.roleSuit;
        Fragment = s.fragment;
        ChooseUseRes();
    }

    void SCardTimeChangeHandle(SCardTimeChange s)
    {
        CardPastTime = s.cardPastTime;
        HaveCardAward = s.haveCardAward;
    }
    void SChangeErrorHandle(SChangeError s)
    {
        // Maps error codes 1 to 5 to alert strings. Any other code shows nothing.
        switch (s.code)
        {
            case 1:
                {
                    AlertBox.Show(16);
                    break;
                }

            case 2:
                {
                    AlertBox.Show(12);
                    break;
                }

            case 3:
                {
                    AlertBox.Show(13);
                    break;
                }

            case 4:
                {
                    AlertBox.Show(14);
                    break;
                }

            case 5:
                {
                    AlertBox.Show(15);
                    break;
                }
        }
    }

    void SChangeRoleInfoHandle(SChangeRoleInfo s)
    {
        // Both the top-level fields and RoleInfo are updated, so either can be read afterward.
        Age = s.age;
        Gender = s.sex;

        RoleInfo.age = s.age;
        RoleInfo.basicInfo.sex = s.sex;
    }

    void SHeadChangeHandle(SHeadChange s)
    {
        HeadId = s.headId;

        RoleInfo.basicInfo.headId = s.headId;
    }

    void SHaveHeadIdChangeHandle(SHaveHeadIdChange s)
    {
        HaveHeadIds = s.headIds;
    }

    void SBoundRoleHandle(SBoundRole s)
    {
        // Credentials are saved before the code check, so the reconnect for code 2 logs in with
        // them through OnConnect.
        PlayerPrefsData.Account = s.account;
        PlayerPrefsData.SessionKey = s.sessionKey;
        PlayerPrefsData.Name = s.name;
        if (s.code == 2)
        {
            Client2Gs.Ins.Connect();
            return;
        }

        // Any code other than 2 converts the guest into an account role in place, without
        // reconnecting.
        IsVisitor = false;
        GameConst.FirstSdk = false;
        LoginMgr.Ins.m_nLoginStatus = LoginMgr.LoginStatus.Status_account;
        RoleName = s.name;
    }

    void OnConnect()
    {
        // Refills the reconnect budget and marks the role online before choosing a login request.
        _connectCount = 20;
        IsOffLine = false;

        string account = PlayerPrefsData.Account;
        // Without SDK login, the device id becomes the account and "-1" is sent as the session
        // key.
        if (!GameConst.IsSdkLogin)
        {
            var vis = new CAutoLoginRole();
            vis.account = SystemInfo.deviceUniqueIdentifier;
            vis.sessionKey = "-1";
            vis.version = ReadyVeision();
            Client2Gs.Ins.Send(vis);
            return;
        }

        // Under SDK login, having no saved account means visitor login; otherwise the saved
        // account, session key and name are replayed.
        if (string.IsNullOrEmpty(account))
        {
            var vis = new CAutoLoginVisitor();
            vis.phoneID = SystemInfo.deviceUniqueIdentifier;
            vis.version = ReadyVeision();
            Client2Gs.Ins.Send(vis);
        }
        else
        {
            var autoLogin = new CAutoLoginRole();
            autoLogin.account = PlayerPrefsData.Account;
            autoLogin.sessionKey = PlayerPrefsData.SessionKey;
            autoLogin.name = PlayerPrefsData.Name;
            autoLogin.version = ReadyVeision();
            Client2Gs.Ins.Send(autoLogin);
        }
    }

    void OnDisconnected()
    {
        // With a saved account, role state is kept on disconnect so a reconnect can resume it.
        // Only accountless sessions are cleared and marked offline.
        if (!string.IsNullOrEmpty(PlayerPrefsData.Account))
            return;

        Clear();
        IsOffLine = true;
    }

    void OnLogOff(long id)
    {
        Clear();
        Client2Gs.Ins.Close();
    }

    void OnConnectGsFailed()
    {
        // Shows the alert, then uses the same limited retry as an auto-connect failure.
        AlertBox.Show(20);
        OnAutoConnectGsFailed();
    }

    private void Clear()
    {
        RoleId = 0;
        // Sets the status to off just after this, so later RoleName reads keep returning this
        // localized string.
        RoleName = Utils.GetString(23);
        IsVisitor = true;
        LoginMgr.Ins.m_nLoginStatus = LoginMgr.LoginStatus.Status_off;

        Diamond = 0;
        // Diamond listeners are raised after Diamond is zeroed so displays can refresh.
        if (RoleEvnet.DiamondChangeDelegate != null)
        {
            RoleEvnet.DiamondChangeDelegate();
        }
        Gold = 0;

        HaveHeadIds.Clear();
        // The head falls back to id 1 rather than 0.
        HeadId = 1;

        UseResSuitDic.Clear(); 
        UseRes.Clear();
        RoleSuit.Clear();
        RoleRes.Clear(); 
        Fragment.Clear();
        // Emptying the account means the next OnConnect under SDK login sends a visitor login.
        PlayerPrefsData.Account = string.Empty;
    }

    void SChangeInfoHandle(SChangeInfo s)
    {
        RoleName = s.name;
        Age = s.age;
        Gender = s.sex;
        // The area object must be non-null; its province also gates reverse geocoding in
        // PositionCallBack.
        RegionProvince = s.area.province;

        RoleInfo.basicInfo.name = s.name;
        RoleInfo.basicInfo.age = s.age;
        RoleInfo.basicInfo.sex = s.sex;
        RoleInfo.constellation = s.constellation;
        RoleInfo.habby = s.habby;
        RoleInfo.affective_state = s.affective_state;
        RoleInfo.job = s.job;
        RoleInfo.area = s.area;
    }

    void SOpenRoleSpaceHandle(SOpenRoleSpace s)
    {
        // A visitor's space can be opened only when it is this role's own.
        if (s.info.basicInfo.isVisitor && s.info.basicInfo.roleId != RoleId)
        {
            AlertBox.Show(66);
            return;
        }
        // In check mode an account role sees RoleTwoInfo instead of InfoPanel.
        if (GameConst.IsCheck && LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_account)
        {
            ViewMgr.Ins.ShowView<RoleTwoInfo>(s);
            return;
        }

        // InfoPanel is shown only when not already open, so a second reply does not reopen it.
        if (!ViewMgr.Ins.IsShow<InfoPanel>())
        {
            ViewMgr.Ins.ShowView<InfoPanel>(s);
        }
    }

    void SRoleServerInfoHandle(SRoleServerInfo s)
    {
        ServerId = s.serverId.ToString();
        CreatTime = s.createTime.ToString();
    }

    void SIsCreateRoleHandle(SIsCreateRole s)
    {
        IsNewCreat=s.isNewRole;
    }

    void SMyRoleSpaceHandle(SMyRoleSpace s)
    {
        // RoleInfo is replaced by the message's object, so later handlers that write RoleInfo
        // fields change this instance.
        RoleInfo = s.info;
        InterestsDic = s.insAll;
        BattleLevel = s.info.battleLevel;
        Level = s.info.level;
        RegionProvince = s.info.area.province;
        PhotoVision = s.info.basicInfo.photo_vision;
        NewPhotoVision = s.new_photo_vision;
        NewPhotoCode = s.new_photo_code;
    }

    void SChangeInteresthandle(SChangeInterest s)
    {
        Interests ins;
        // Creates an Interests entry for a type seen for the first time, then sets its value in
        // both cases.
        if (!InterestsDic.TryGetValue(s.insType, out ins))
        {
            ins = new Interests();
            InterestsDic.Add(s.insType, ins);
        }
        ins.ins = s.ins;
    }

    void SChangeHeadHandle(SChangeHead s)
    {
        Singleton<RoleMgr>.Ins.HeadId = s.headId;
        Singleton<RoleMgr>.Ins.HeadFrameId = s.frameId;
        RoleInfo.basicInfo.headId = s.headId;
        RoleInfo.basicInfo.head_frame = s.frameId;
    }

    /// <summary>
    /// This role's space is built locally, with fan and follow counts taken from FriendsMgr. Any
    /// other role is requested from the server, and the reply goes through SOpenRoleSpaceHandle.
    /// </summary>
    public static void OpenRoleSpace(long roleid)
    {
        if (GameConst.IsCheck && LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_account)
        {
            ViewMgr.Ins.ShowView<RoleTwoInfo>(new SOpenRoleSpace { info = Singleton<RoleMgr>.Ins.RoleInfo });
            return;
        }

        // Guests and logged-off users get an alert instead of a role space.
        if (LoginMgr.Ins.m_nLoginStatus != LoginMgr.LoginStatus.Status_account)
        {
            AlertBox.Show(156);
            return;
        }

        if (roleid == Singleton<RoleMgr>.Ins.RoleId)
        {
            SOpenRoleSpace s = new SOpenRoleSpace();
            Singleton<RoleMgr>.Ins.RoleInfo.fansNum = Singleton<FriendsMgr>.Ins.fansList.Count;
            Singleton<RoleMgr>.Ins.RoleInfo.careNum = Singleton<FriendsMgr>.Ins.careList.Count;
            s.info = Singleton<RoleMgr>.Ins.RoleInfo;
            ViewMgr.Ins.ShowView<InfoPanel>(s);
        }
        else
        {
            COpenRoleSpace s = new COpenRoleSpace();
            s.roleId = roleid;
            Client2Gs.Ins.Send(s);
        }
    }

    public static void LoginPlatform(string account, string sessionKey, string name)
    {
        // A guest binds the platform account to the current role, and the reply arrives in
        // SBoundRoleHandle. Otherwise the credentials are saved and a fresh connect lets OnConnect
        // send them.
        if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_guest)
        {
            CBoundRole s = new CBoundRole();
            s.account = account;
            s.sessionKey = sessionKey;
            s.name = name;
            s.version = ReadyVeision();
            Client2Gs.Ins.Send(s);
        }
        else
        {
            PlayerPrefsData.Account = account;
            PlayerPrefsData.SessionKey = sessionKey;
            PlayerPrefsData.Name = name;
            Client2Gs.Ins.Connect();
        }
    }

    static string ReadyVeision()
    {
        string[] s = GameConst.Version.Split('.');
        if (s.Length == 4)
        {
            string v = s[0] + '.' + s[1];
            return v;
        }
        return string.Empty;
    }
    
    public static void SetOwnHead(GameObject go)
    {
        // Passes this role's id, head id and approved photo version so the sprite reflects the
        // current profile.
        View.SetHeadSprite(go, Singleton<RoleMgr>.Ins.RoleId, Singleton<RoleMgr>.Ins.HeadId, Singleton<RoleMgr>.Ins.PhotoVision);
    }

    public bool IsGm;
    public bool IsHasPlatformHead;
    int _connectCount = 20;
   
}
/// <summary>
/// Static hooks raised after the diamond or gold amount changes. Clear raises the diamond hook when
/// it resets.
/// </summary>
public class RoleEvnet
{
    public static Utils.VoidDelegate DiamondChangeDelegate;
    public static Utils.VoidDelegate CoinChangeDelegate;
}
