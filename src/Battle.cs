/*
 * Runs one battle session as a singleton: it sets up players, the map, the camera and the pools,
 * and drives a fixed 50 ms logic tick in one of four modes. Tutorial and robot modes tick by
 * themselves from accumulated frame time and use an unseeded Random. Networked modes connect to
 * the battle server and receive numbered BattleFrames; each frame's commands go through the
 * handler table before its tick runs, and missing frames are requested. On reconnection a history
 * stream is replayed with IsRebuilding set before live frames resume. Start must come before any
 * ticking, Clear resets all shared state, and Close reports the result and tears everything down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Share;
using System;
using cfg;
using gs.battle.msg;
using bs.battle.msg;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using Net;
using gs.stat.msg;
using System.Linq;
using Random = System.Random;

/// <summary>
/// 战斗的核心类
/// </summary>
public sealed class Battle : Singleton<Battle>
{
    /// <summary>
    /// 战斗模式
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// 机器人闲逛
        /// </summary>
        RobotXianshi = 1,
        /// <summary>
        /// 正式战斗
        /// </summary>
        Xianshi = 2,
        /// <summary>
        /// 新手引导
        /// </summary>
        NewPlayerBoot = 3,
        /// <summary>
        /// 观战
        /// </summary>
        WatchBattle = 4,
    }

    /// <summary>
    /// 逻辑更新和游戏更新的回调
    /// </summary>
    /// <param name="time"></param>
    /// <param name="isRebuid"></param>
    public delegate void TickFunc(float time, bool isRebuid);

    /// <summary>
    /// Number of home colour slots tracked in mColorUseMark; AllocOneColor hands out 0 to 9 in
    /// random order first, then 10 to 18 in order.
    /// </summary>
    public const int MarkColorNum = 19;

    public const bool PrintLogSwitch = false;

    /// <summary>
    /// 战斗的逻辑 Tick 间隔：50ms一次，与服务器同频
    /// </summary>
    public const float TickPeriod = 0.05f;

    /// <summary>
    /// True marks a colour index as taken; ResetUsedColors frees all of them when Clear runs.
    /// </summary>
    private readonly bool[] mColorUseMark = new bool[MarkColorNum];

    /// <summary>
    /// 战斗每次逻辑更新时触发的函数
    /// </summary>
    public TickFunc OnLogicTick;

    /// <summary>
    /// 游戏每次更新时触发的函数
    /// </summary>
    public TickFunc OnGameTick;

    /// <summary>
    /// 战斗是否已经结束了
    /// 也是表征战斗管理器没有初始化和销毁的标志位
    /// </summary>
    private bool mBattleEnded = true;
    /// <summary>
    /// 下一个AI的机器人ID
    /// </summary>
    private long mNextRobotId = -2;
    /// <summary>
    /// 地图管理器
    /// </summary>
    private readonly BattleMap mMap;
    /// <summary>
    /// 战斗的摄像机
    /// </summary>
    private readonly BattleCamera mCamera;
    /// <summary>
    /// 战斗用的随机数发生器
    /// </summary>
    private System.Random mRand;
    /// <summary>
    /// 战斗的剩余时间，以及同步剩余时间时的时间点
    /// </summary>
    private float mRemainTime = 300;
    /// <summary>
    /// Time.realtimeSinceStartup captured when mRemainTime was last set; RemainTime subtracts the
    /// time elapsed since then, and Close also uses it to report how long the battle ran.
    /// </summary>
    private float mSyncTime;
    
    /// <summary>
    /// 当前有可能正在读取的资源
    /// 读取成功后应该从字典里移除
    /// </summary>
    private readonly Dictionary<string, HashSet<Utils.UnityObjectDelegate>> mResWaittingDic;
    /// <summary>
    /// 机器人的信息列表
    /// 在开局的时候，服务器会把机器人信息一次性发下来
    /// 在需要加机器人的时候，会从这里取
    /// </summary>
    private readonly List<PlayerInfo> mRobotInfos;
    /// <summary>
    /// 定义当前战斗里所有可用的机器人配置
    /// </summary>
    private List<Robot2Cfg> robot2Cfg;
    /// <summary>
    /// 机器人玩家已经上场用过的配置
    /// 结束时，把它们放回配置列表里
    /// </summary>
    private List<Robot2Cfg> usedCfg = new List<Robot2Cfg>();

    #region ------------------------------功能变量
    /// <summary>
    /// key为被自己击杀的玩家Id，value为击杀该玩家的次数
    /// </summary>
    public Dictionary<long, int> PlayerId2PhotosOutNum = new Dictionary<long, int>();
    /// <summary>
    /// Set by ReportBattleResult in robot mode when this battle's land count beats the stored
    /// RobotBattleLand.
    /// </summary>
    public bool NewRecord;

    /// <summary>
    /// Taken from the last SClickBattle; OnStartBattle uses it to choose WatchBattle or Xianshi,
    /// and the reconnect path through OnSLoginConnectBattle does not change it.
    /// </summary>
    private bool _isWatchBattle;
    #endregion-------------------------------

    /// <summary>
    /// 是否正在重建战斗
    /// 只在处理历史命令（断线重连）的时候会有这个阶段。
    /// </summary>
    public bool IsRebuilding { get; private set; }
    /// <summary>
    /// 摄像机跟随的玩家ID
    /// </summary>
    public long CameraFollowPlayerId = -1;
    /// <summary>
    /// 个人的ID
    /// </summary>
    public long SelfPlayerId { get; set; }
    /// <summary>
    /// 个人的玩家对象
    /// 如果是观战模式，为被观战的玩家
    /// </summary>
    public Player SelfPlayer { get; set; }
    /// <summary>
    /// 当前战斗模式
    /// </summary>
    public Mode BattleMode { get; set; }
    /// <summary>
    /// 观众观战的目标ID
    /// </summary>
    public long WantWatchId = -1;
    /// <summary>
    /// 战斗聊天室的ID
    /// </summary>
    public string BattleChatRoomId { get; set; }
    /// <summary>
    /// 玩家上一次所在的排位层
    /// </summary>
    public int LastLevel { get; set; }
    /// <summary>
    /// 玩家比赛Id
    /// </summary>
    public long RoomId { get; set; }

    /// <summary>
    /// 足迹/路线对象池，其它对象池都是挂在WorldData上管理的
    /// </summary>
    public ObjectPool<Footprint> FootprintPool { get; private set; }

    /// <summary>
    /// 命令处理函数
    /// </summary>
    private readonly Dictionary<int, CommandHandler> mCommandHandlers;
    /// <summary>
    /// 下一次更新时要执行的事件
    /// </summary>
    private readonly List<Utils.VoidDelegate> mEvents = new List<Utils.VoidDelegate>();

    /// <summary>
    /// Assigned from WorldData.Ins in the constructor; the image pool factory reads it for PoolRoot
    /// each time it runs.
    /// </summary>
    private readonly WorldData Data;
    /// <summary>
    /// UI图片的对象池，图片创建后挂在PoolRoot下
    /// </summary>
    private readonly ObjectPool<GameObject> mImagePool;

    /// <summary>
    /// 进入战斗房间时使用的校验码
    /// </summary>
    public long SecretCode = 0;

    /// <summary>
    /// 玩家自己的速度数据
    /// </summary>
    public Move SelfMove = null;

    /// <summary>
    /// 测试ai战斗时的轮盘
    /// </summary>
    public Joystick Joystick;

    /// <summary>
    /// Alive players by id, kept in step with mPlayerList by AddPlayer and RemovePlayer so that
    /// lookups and ordered iteration agree.
    /// </summary>
    private readonly Dictionary<long, Player> mPlayers;
    /// <summary>
    /// Alive players in insertion order; ReportBattleResult sorts it in place, and RandAlivePlayer
    /// and FindNearestAlivePlayer scan it.
    /// </summary>
    private readonly List<Player> mPlayerList;
    /// <summary>
    /// Dead players by id; GetPlayer falls back to it, and OnRebirth only revives players found
    /// here.
    /// </summary>
    private readonly Dictionary<long, Player> mDeadPlayers;
    /// <summary>
    /// Dead players paired with mDeadPlayers; TickAddRobots scans it for a robot to revive, and
    /// ReportBattleResult appends it after the sorted alive list.
    /// </summary>
    private readonly List<Player> mDeadPlayerList;
    /// <summary>
    /// Voice member id to player, filled from the speak-id messages and read when the voice service
    /// reports someone speaking.
    /// </summary>
    private readonly Dictionary<int, Player> mSpeakId2Player;
    /// <summary>
    /// Loaded assets by path; once a path has an entry, PrepareRes never loads it again and SetRes
    /// answers immediately.
    /// </summary>
    private readonly Dictionary<string, UnityEngine.Object> mResCache;
    /// <summary>
    /// Handle of the AddRobotAi coroutine, so that Clear can stop it if the battle ends while
    /// robots are still being created.
    /// </summary>
    private Coroutine _addRobotCoroutine;

    /// <summary>
    /// 供测试代码调用
    /// 不同的值会产生不同的ai逻辑
    /// </summary>
    public int TestAiLevel = 10;

    /// <summary>
    /// Builds the long-lived collections and pools and registers the server message and event
    /// handlers; Start fills in the per-session state later. Field initializers such as
    /// mCommandPools run before this body, which is why InitCommandPools can already add to it
    /// here.
    /// </summary>
    public Battle()
    {
        mPlayers = new Dictionary<long, Player>();
        mPlayerList = new List<Player>();
        mDeadPlayers = new Dictionary<long, Player>();
        mDeadPlayerList = new List<Player>();
        mSpeakId2Player = new Dictionary<int, Player>();
        mResCache = new Dictionary<string, UnityEngine.Object>();

        mResWaittingDic = new Dictionary<string, HashSet<Utils.UnityObjectDelegate>>();

        mRobotInfos = new List<PlayerInfo>();

        mReceivedFrames = new Dictionary<int, BattleFrame>();

        // Frames are pooled because one arrives every tick; RecycleBattleFrame returns each frame
        // after its commands have run.
        mBattleFramePool = new ObjectPool<BattleFrame>(100, () => new BattleFrame(), (o) => { });

        // This Tick object is reused by OnSHistoryScripts for every Tick record it parses.
        tick = new Tick();
        cRequestTickData = new CRequestTickData();

        mMap = new BattleMap();
        mCommandHandlers = new Dictionary<int, CommandHandler>();
        InitCommandPools();

        //对象池
        mImagePool = new ObjectPool<GameObject>(500, () =>
        {
            // Each pooled image is a RectTransform under PoolRoot with a centred pivot and both
            // anchors at the parent's bottom-left corner, so its anchoredPosition is measured from
            // that corner.
            GameObject go = new GameObject();
            RectTransform rt = go.AddComponent<RectTransform>();
            rt.SetParent(Data.PoolRoot);
            rt.pivot = new Vector2(.5f, .5f);
            rt.anchorMin = rt.anchorMax = Vector2.zero;

            UnityEngine.UI.Image image1 = go.AddComponent<UnityEngine.UI.Image>();
            image1.type = UnityEngine.UI.Image.Type.Simple;

            return go;
        }, UnityEngine.Object.Destroy);

        FootprintPool = new ObjectPool<Footprint>(1000, () => new Footprint(), (fp) => { });

        Data = WorldData.Ins;

        // PoolRoot is deactivated so that pooled objects parented under it stay hidden until they
        // are taken out.
        Data.PoolRoot.gameObject.SetActive(false);

        mCamera = new BattleCamera(mMap, Data.BattleCamera.transform);

        BorderImage.Init(60, 60, 46f, 3f, Vector2.zero);

        #region Net
        // Handlers are registered once for the singleton's lifetime; neither Clear nor Close
        // unregisters them.
        RegisCommandHandlers();
        OnlineEvent.onConnectedBs += OnConnectedBs;
        GVoiceEvent.onMemberVoice += OnPlayerSpeakBegin;
        GVoiceEvent.onNoMemberVoice += OnPlayerSpeakEnd;
        SEnterRoom.handler = OnSEnterRoom;
        SEnterRoomError.handler = OnSEnterRoomError;
        SBattleInfo.handler = OnSBattleInfo;
        SHistoryScripts.handler = OnSHistoryScripts;
        SHistoryScriptFinish.handler = OnHistoryScriptFinish;
        SClickBattle.handler = OnSClickBattle;
        SLoginConnectBattle.handler = OnSLoginConnectBattle;
        SPlayerSpeakId.handler = OnSPlayerSpeakId;
        SPlayerSpeakIds.handler = OnSPlayerSpeakIds;
        BattleEvent.onKill += OnKill;
        #endregion
    }

    /// <summary>
    /// debug
    /// </summary>
    public void Init()
    {

    }

    /// <summary>
    /// 开始一个指定模式的战斗
    /// </summary>
    /// <param name="battleMode"></param>
    public void Start(Mode battleMode)
    {
        // The battle-server connection is closed before anything else; the networked branch
        // reopens it at the end through Connect.
        Client2Bs.Ins.Close(true);
        WorldData.Ins.WorldParent.gameObject.SetActive(true);

        BattleMode = battleMode;

        // Clear sets mBattleEnded to true, so it must run before the flag is lowered below.
        Clear();

        mBattleEnded = false;
        IsRebuilding = false;

        // Tutorial and robot modes tick locally: mTickSwitch is raised at once and mRand is
        // unseeded. Networked modes instead wait for OnHistoryScriptFinish to enable ticking and
        // for OnBattleStart to seed mRand.
        if (BattleMode == Mode.NewPlayerBoot)
        {
            //在战斗要读取之前就要准备好时间了，作为上次更新的时间点
            mTickSwitch = true;
            mRand = new Random();
            // In the local modes the player is always id 1 and the camera follows that id.
            Singleton<Battle>.Ins.CameraFollowPlayerId = 1;
            SelfPlayerId = 1;

            PlayerInfo info = new PlayerInfo();
            info.roleId = SelfPlayerId;
            info.roleskin = Singleton<RoleMgr>.Ins.headSkin;
            info.name = Singleton<RoleMgr>.Ins.RoleName;
            SelfPlayer = new NewPlayer(info);
            SelfPlayer.Birth();

            ViewMgr.Ins.ShowView<BattlePanel>();
        }
        else if (battleMode == Mode.RobotXianshi)
        {
            //在战斗要读取之前就要准备好时间了，作为上次更新的时间点
            mTickSwitch = true;
            mRand = new Random();

            Singleton<Battle>.Ins.CameraFollowPlayerId = 1;
            SelfPlayerId = 1;

            PlayerInfo info = new PlayerInfo();
            info.roleId = SelfPlayerId;
            info.roleskin = Singleton<RoleMgr>.Ins.headSkin;
            info.name = Singleton<RoleMgr>.Ins.RoleName;
            info.tailEffect = Singleton<RoleMgr>.Ins.Effect;
            info.homeskin = Singleton<RoleMgr>.Ins.waterMark;
            SelfPlayer = new Player(info);
            SelfPlayer.Birth();

            if (battleMode == Mode.RobotXianshi)
            {
                // Robot mode counts down from a fixed length, and mSyncTime anchors RemainTime to
                // the current time.
                mRemainTime = Consts.RobotXianshiTime;
                mSyncTime = Time.realtimeSinceStartup;
            }

            // LastLevel selects the LevelCfg whose robot list AddRobotAi spawns.
            LastLevel = RoleMgr.Ins.BattleLevel;
            _addRobotCoroutine = Utils.StartConroutine(AddRobotAi());

            ViewMgr.Ins.JumpToView<BattlePanel>();
        }
        else 
            Client2Bs.Ins.Connect();

        Singleton<SdkMgr>.Ins.OnStartBattle((int)battleMode);
    }

    /// <summary>
    /// 停止当前战斗
    /// </summary>
    public void Close()
    {
        // Stats are sent to the SDK before Clear, because Clear nulls SelfPlayer and zeroes
        // mSyncTime. Land is sent as HomeCellNum out of 3600 times 100, so 900 cells gives 25.
        if (SelfPlayer != null)
        {
            Singleton<SdkMgr>.Ins.OnEndBattle((int)BattleMode, SelfPlayer.Rank, SelfPlayer.KillNum,
                (int) (SelfPlayer.HomeCellNum/3600f*100f), (int) (Time.realtimeSinceStartup - mSyncTime));
        }
        Clear();
        // ResetRobotCfg checks BattleMode, which Clear leaves unchanged, so it can still tell that
        // this was a robot battle.
        ResetRobotCfg();
        Client2Bs.Ins.Close(true);
        Application.targetFrameRate = 30;
    }

    /// <summary>
    /// 正式战斗中向服务器请求重生
    /// 其它模式（观战除外）直接让自己重生
    /// </summary>
    public void Relive()
    {
        if (BattleEnded)
            return;

        // In ranked battle the request goes to the server instead of reviving locally, and
        // incoming Rebirth commands are applied by OnRebirth. Watch mode revives nobody, and the
        // other modes revive the local player immediately.
        if (BattleMode == Mode.Xianshi)
        {
            Client2Bs.Ins.Send(cPlayerRebirth);
        }
        else if (BattleMode != Mode.WatchBattle)
        {
            SelfPlayer.Birth();
        }
    }

    /// <summary>
    /// 将cfg里的robot存储信息置回初始状态
    /// </summary>
    private void ResetRobotCfg()
    {
        // Only robot battles take configs out of robot2Cfg. Returned configs are appended after
        // any configs that were never used.
        if (BattleMode != Mode.RobotXianshi)
            return;

        foreach (Robot2Cfg cfg in usedCfg)
        {
            robot2Cfg.Add(cfg);
        }
        usedCfg.Clear();
    }

    /// <summary>
    /// 快速销毁场景里的Player预制体
    /// </summary>
    private void DestoryPlayerPrefab()
    {
        // Calls Destroy on every alive and dead player, then removes any child left under
        // PlayerRoot. Unity defers Object.Destroy to the end of the frame, so childCount does not
        // shrink while the loop runs.
        for (int i = 0, iMax = mPlayerList.Count; i < iMax; i++)
        {
            mPlayerList[i].Destroy();
        }

        foreach (KeyValuePair<long, Player> current in this.mDeadPlayers)
        {
            current.Value.Destroy();
        }


        for (int j = 0; j < WorldData.Ins.PlayerRoot.childCount; j++)
        {
            UnityEngine.GameObject.Destroy((WorldData.Ins.PlayerRoot.GetChild(j) as UnityEngine.Component).gameObject);
        }
    }

    /// <summary>
    /// 战斗结束时，把所有的东西都清理掉
    /// </summary>
    private void Clear()
    {
        // Marks the battle ended, which makes Update and OnCommand return early until Start lowers
        // the flag again.
        mBattleEnded = true;
        mCamera.Reset();
        mMap.Reset();
        DestoryPlayerPrefab();

        // Stops robot creation if AddRobotAi is still yielding between config entries.
        Utils.StopConroutine(_addRobotCoroutine);

        SingletonMono<GVoiceMgr>.Ins.QuitRoom(BattleChatRoomId, 10000);

        // Robot ids restart at -2 for the next battle.
        mNextRobotId = -2;
        IsRebuilding = false;
        mRemainTime = mSyncTime = 0;
        CameraFollowPlayerId = -1;
        // OnLogicTick subscribers from this session are dropped so that the next battle does not
        // call them; OnGameTick is left as it is.
        OnLogicTick = null;
        mRand = null;
        mPlayers.Clear();
        mPlayerList.Clear();
        mDeadPlayers.Clear();
        mDeadPlayerList.Clear();
        mEvents.Clear();

        SelfPlayerId = -1;
        SelfPlayer = null;
        
        mResWaittingDic.Clear();
        ResetUsedColors();

        mMap.ResetMiniMapColor32Array();
        mSpeakId2Player.Clear();
        // ResetTickData puts mCurrentTick back to -1, which OnSHistoryScripts requires before it
        // will replay history.
        ResetTickData();
        mRobotInfos.Clear();
        remainAddTickCount = 0;
        ClearPhotoCacheDic();
        ClearSteps();
        mRequestNum = 0;

        ViewMgr.Ins.HideView<BattlePanel>();
    }

    /// <summary>
    /// 主动释放图片所占的内存
    /// </summary>
    private void ClearPhotoCacheDic() {
	    // Downloaded photo textures are destroyed explicitly before the cache is emptied.
	    foreach (UnityEngine.Texture t in PhotoCacheDic.Values) {
            UnityEngine.Object.Destroy(t);
        }
        PhotoCacheDic.Clear();
    }

    /// <summary>
    /// 清除指令相关的对象
    /// </summary>
    private void ClearSteps()
    {
        // The same deferred-Destroy behaviour as in DestoryPlayerPrefab applies to the StepRoot
        // children.
        for (int i = 0; i < WorldData.Ins.StepRoot.childCount; i++)
        {
            UnityEngine.GameObject.Destroy((WorldData.Ins.StepRoot.GetChild(i) as UnityEngine.Component).gameObject);
        }
    }

    /// <summary>
    /// 机器人ai调度
    /// 按关卡配置依次创建机器人，每类机器人创建后等待一帧
    /// </summary>
    /// <returns></returns>
    IEnumerator AddRobotAi()
    {
        // Works on a fresh copy of the full Robot2Cfg list on each run. Each RobotInfo entry
        // creates robotLevel robots, and each robot takes the first remaining config and records
        // it in usedCfg. For example, entries with robotLevel 3 and 2 use configs 0 to 2 on one
        // frame and configs 3 to 4 on the next.
        LevelCfg lvCfg = LevelCfg.Get(LastLevel);
        robot2Cfg = new List<Robot2Cfg>(Robot2Cfg.GetAllList());
        List<RobotInfo> robotInfos = lvCfg.robot;
        foreach (RobotInfo info in lvCfg.robot)
        {
            for (int i = 0; i < info.robotLevel; i++)
            {
                Robot2Cfg cfg = robot2Cfg[0];
                robot2Cfg.RemoveAt(0);
                usedCfg.Add(cfg);
                //进入战斗就创建玩家
                RobotPlayer robot = new RobotPlayer(cfg);
                robot.AutoBirth = false;
                robot.Birth();

                robot.aiControl.SetAiType((PlayerType) info.robotType);
                robot.aiControl.SetAiLevel(AiLevel.Hard);
                if (BattleEvent.OnAddPlayer != null)
                    BattleEvent.OnAddPlayer(robot);
            }

            // Yields one frame after each RobotInfo entry so that spawning is spread across
            // frames.
            yield return null;
        }

        yield break;
    }

    /// <summary>
    /// 调用服务器接口用于各种记录
    /// </summary>
    private void ReportBattleResult()
    {
        switch (BattleMode)
        {
            case Mode.RobotXianshi:
                // Robot battles report to the game server. NewRecord compares this battle's land
                // count with the previously stored RobotBattleLand, and the stored value is then
                // replaced by this battle's count.
                cRobotXianShiBattleEndData.kill = SelfPlayer.KillNum;
                cRobotXianShiBattleEndData.occupyLand = SelfPlayer.HomeCellNum;
                cRobotXianShiBattleEndData.rank = SelfPlayer.Rank;
                Client2Gs.Ins.Send(cRobotXianShiBattleEndData);
                if (SelfPlayer.HomeCellNum > RoleMgr.Ins.RobotBattleLand)
                    NewRecord = true;
                else
                    NewRecord = false;
                RoleMgr.Ins.RobotBattleLand = SelfPlayer.HomeCellNum;
                break;
            case Mode.Xianshi:
                // The message object is static and reused, so its record list is emptied first.
                cBattleEndData.records.Clear();
                // 活着的按结算界面的排名（领地，再击杀）上报
                mPlayerList.Sort((p1, p2) => p2.HomeCellNum != p1.HomeCellNum ? p2.HomeCellNum - p1.HomeCellNum : p2.KillNum - p1.KillNum);

                for (int i = 0, iMax = mPlayerList.Count; i < iMax; i++)
                {
                    Player player = mPlayerList[i];
                    BattleRecord record = new BattleRecord();
                    record.roleId = player.Id;
                    record.kill = player.KillNum;
                    record.occupyLand = player.HomeCellNum;
                    cBattleEndData.records.Add(record);
                }

                // Dead players are appended after the alive ones, unsorted, in mDeadPlayerList
                // order.
                for (int i = 0, iMax = mDeadPlayerList.Count; i < iMax; i++)
                {
                    Player player = mDeadPlayerList[i];
                    BattleRecord record = new BattleRecord();
                    record.roleId = player.Id;
                    record.kill = player.KillNum;
                    record.occupyLand = player.HomeCellNum;
                    cBattleEndData.records.Add(record);
                }

                Client2Bs.Ins.Send(cBattleEndData);

                // Per-victim kill counts gathered by OnKill are sent only when at least one
                // exists.
                if (PlayerId2PhotosOutNum.Count > 0)
                {
                    CBattlePhoto photoMsg = new CBattlePhoto();
                    photoMsg.photos = PlayerId2PhotosOutNum;
                    Client2Gs.Ins.Send(photoMsg);
                }
                break;
        }
    }

    /// <summary>
    /// 设置资源，资源读取完成后回调
    /// </summary>
    /// <param name="resPath"></param>
    /// <param name="setFunc"></param>
    public void SetRes(string resPath, Utils.UnityObjectDelegate setFunc)
    {
        // A cached asset is handed to setFunc synchronously, before SetRes returns.
        UnityEngine.Object res = null;
        if (mResCache.TryGetValue(resPath, out res))
        {
            //从缓存里读取成功，直接给
            setFunc(res);
            return;
        }

        //从缓存里没读取到，先把请求放到waiting队列里面
        //如果waiting队列重复了，直接丢弃
        //如果waiting队列里不存在，加入，然后去实际加载
        HashSet<Utils.UnityObjectDelegate> waitingQueue;
        // There is one waiting set per path; because it is a HashSet, registering the same
        // delegate twice produces a single callback.
        if (!mResWaittingDic.TryGetValue(resPath, out waitingQueue))
        {
            waitingQueue = new HashSet<Utils.UnityObjectDelegate>();
            mResWaittingDic.Add(resPath, waitingQueue);
        }

        waitingQueue.Add(setFunc);
        // PrepareRes starts the load. A second request for the same path while a load is in flight
        // starts another load, and the ContainsKey guard in that load's callback ignores its
        // result.
        PrepareRes(resPath);
    }

    /// <summary>
    /// 取消设置资源的请求
    /// 防止有可能把资源给到不相关的对象上面去
    /// </summary>
    /// <param name="resPath"></param>
    /// <param name="setFunc"></param>
    public void CancelSetRes(string resPath, Utils.UnityObjectDelegate setFunc)
    {
        HashSet<Utils.UnityObjectDelegate> waitingQueue;
        // Delegates compare equal by target and method, so an equivalent delegate removes the
        // request. Once the asset has arrived the set is already empty, and this call does
        // nothing.
        if (!mResWaittingDic.TryGetValue(resPath, out waitingQueue))
            return;

        waitingQueue.Remove(setFunc);
    }

    /// <summary>
    /// 预先准备资源，如果已经读取过了，就什么都不做了
    /// </summary>
    public void PrepareRes(string resPath)
    {
        if (mResCache.ContainsKey(resPath))
            return;

        ResMgr.Ins.LoadAssetFromAB(resPath, null, null, o =>
        {
            // Guards against a second load of the same path finishing after the first, because
            // Dictionary.Add would throw on the duplicate key.
            if (mResCache.ContainsKey(resPath))
            {
                return;
            }

            //缓存加载的资源
            mResCache.Add(resPath, o);

            //检查是否有正在等待这个资源的请求
            HashSet<Utils.UnityObjectDelegate> waitingQueue;
            if (!mResWaittingDic.TryGetValue(resPath, out waitingQueue))
                return;

            // Every waiting callback receives the same asset object. The set is then emptied but
            // left in mResWaittingDic for later requests.
            foreach (Utils.UnityObjectDelegate func in waitingQueue)
            {
                func(o);
            }

            //记得要清
            waitingQueue.Clear();
        });
    }

    /// <summary>
    /// 设置摄像机跟随具体的玩家
    /// 传的玩家不存在的时候，找到任意存活着的玩家
    /// </summary>
    /// <param name="playerId"></param>
    public void SetCameraFollow(long playerId)
    {
        // -1 means follow nobody. If the id is not alive, the camera jumps once to a random live
        // player, but CameraFollowPlayerId keeps the requested id. Update then follows that id
        // through GetPlayer, which also finds dead players.
        CameraFollowPlayerId = playerId;
        if (playerId != -1)
        {
            Player player = GetAlivePlayer(playerId);
            if (player != null)
            {
                mCamera.SetPos(player.ViewPos);
            }
            else
            {
                player = RandAlivePlayer();
                if (player != null)
                {
                    mCamera.SetPos(player.ViewPos);
                }
            }
        }
    }

    /// <summary>
    /// 添加下一次更新需要执行的功能
    /// 如果正在重建中，则忽略
    /// </summary>
    /// <param name="func"></param>
    public void AddEvent(Utils.VoidDelegate func)
    {
        // Events queued during history replay are dropped; ForceAddEvent below keeps them.
        if (this.IsRebuilding)
            return;

        mEvents.Add(func);
    }

    /// <summary>
    /// 强制添加处理的功能，不论是否在重建中，都会缓存
    /// </summary>
    /// <param name="func"></param>
    public void ForceAddEvent(Utils.VoidDelegate func)
    {
        mEvents.Add(func);
    }

    #region 外部接口

    /// <summary>
    /// 取得战斗的剩余时间，单位秒
    /// 以最近一次同步的剩余时间减去之后经过的时间
    /// </summary>
    public float RemainTime
    {
        get
        {
            // Example: mRemainTime 300 synced at 100 s returns 240 at 160 s, and from 400 s on the
            // value is clamped to 0.
            float time = this.mRemainTime - (Time.realtimeSinceStartup - mSyncTime);
            return time < 0 ? 0 : time;
        }
    }
    /// <summary>
    /// 返回战斗是否已经结束，true：结束，false：没有结束
    /// </summary>
    public bool BattleEnded
    {
        get { return this.mBattleEnded; }
    }
    #endregion------------------------------

    /// <summary>
    /// 接受战斗剩余时间的广播
    /// </summary>
    /// <param name="msg"></param>
    private void OnSBattleInfo(SBattleInfo msg)
    {
        // timeLeft is in milliseconds, so 90000 becomes 90 seconds counted from this moment.
        this.mRemainTime = (float) msg.timeLeft*0.001f;
        this.mSyncTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// 进入房间成功后建立udp通信
    /// </summary>
    /// <param name="msg"></param>
    private void OnSEnterRoom(SEnterRoom msg)
    {
        Debug.LogError("[battle] OnSEnterRoom");
        // The battle room id is also used as the voice chat room id given to GVoiceMgr.
        BattleChatRoomId = msg.roomId.ToString();
        if (this.BattleMode != Mode.WatchBattle)
        {
            // In watch mode SelfPlayerId is set later, by OnEnterPlayer, when the watched role
            // enters.
            this.SelfPlayerId = Singleton<RoleMgr>.Ins.RoleId;
            this.CameraFollowPlayerId = this.SelfPlayerId;
        } 

        Client2Bs.Ins.InitUdp(msg.sessionId);
    }

    private void OnSEnterRoomError(SEnterRoomError msg)
    {
        Debug.LogError("[battle]OnSEnterRoomError Code:" + msg.code);

        // After the error message, the player returns to the main panel unless the watch panel is
        // already showing.
        MessageBoxPanel.ShowConfirm(206, () =>
        {
            if (!ViewMgr.Ins.IsShow<WatchBattlePanel>())
                ViewMgr.Ins.ShowView<MainPanel>();
        });
    }

    public void OnHistoryScriptFinish(SHistoryScriptFinish msg)
    {
        Debug.LogError("[battle] OnHistoryScriptFinish");
        // Tick time restarts from zero and live ticking is switched on; networked modes do not
        // tick in Update before this point.
        mTickTime = 0.0f;
        mTickSwitch = true;

        // A BattleEnd command met during replay leaves mBattleEnded set, so the player is sent to
        // a main panel instead of the battle.
        if (this.mBattleEnded)
        {
            ViewMgr.Ins.HideView<BattlePanel>();
            if (GameConst.IsCheck)
                ViewMgr.Ins.ShowView<MainTwoPanel>();
            else
                ViewMgr.Ins.ShowView<MainPanel>();
        }
        else
        {
            // If the local player is in the dead table after replay, a rebirth request is sent to
            // the server.
            if (SelfPlayer != null)
            {
                //自己已经死亡，请求重生
                if (BattleMode != Mode.WatchBattle && this.mDeadPlayers.ContainsKey(this.SelfPlayerId))
                {
                    Client2Bs.Ins.Send(cPlayerRebirth);
                }
                Utils.TriggerEvent(BattleEvent.onRebuildEnd);
                // OnEnterPlayer skipped opening the panel during replay, so it is opened here once
                // IsRebuilding has been cleared.
                if (!IsRebuilding && !ViewMgr.Ins.IsShow<BattlePanel>())
                    ViewMgr.Ins.JumpToView<BattlePanel>();
            }
        }
    }

    private void OnSClickBattle(SClickBattle msg)
    {
        this.RoomId = msg.roomId;
        _isWatchBattle = msg.isLookBattle;
        
        OnStartBattle(msg.battleType, msg.bsIP, msg.bsPort, msg.secretKey);  
    }

    private void OnStartBattle(int battleType, string bsIP, int bsPort, long secretKey)
    {
        // 只处理正常排位
        if (battleType != 1)
            return;

        // The server address and secret key are stored before Start, because Start's networked
        // branch connects and OnConnectedBs then sends SecretCode in CEnterRoom.
        Client2Bs.Ins.SetHost(bsIP, bsPort);
        this.SecretCode = secretKey;
        if (_isWatchBattle)
            this.Start(Mode.WatchBattle);
        else
            this.Start(Mode.Xianshi);
    }
    
    private void OnSLoginConnectBattle(SLoginConnectBattle msg)
    {
        // When a ranked battle is reported at login, the player is asked with message 205. On
        // confirm, the current session is closed and the battle is started again through
        // OnStartBattle.
        if (msg.battleType == 1)
        {
            RoomId = msg.roomId;
            MessageBoxPanel.Show(205, () =>
            {
                this.Close();
                this.OnStartBattle(msg.battleType, msg.bsIP, msg.bsPort, msg.secretKey);
            });
        }
    }

    /// <summary>
    /// 语音消息
    /// </summary>
    /// <param name="msg"></param>
    private void OnSPlayerSpeakId(SPlayerSpeakId msg)
    {
        // The speak id is ignored if the role is in neither player table.
        Player player = this.GetPlayer(msg.roleId);
        if (player == null)
        {
            Debug.LogError("[battle]player id " + msg.roleId + " not exist When OnSPlayerSpeakId");
            return;
        }

        SingletonMono<GVoiceMgr>.Ins.JoinVoiceRoom(BattleChatRoomId);

        // Removing before adding replaces any existing mapping for this speak id, since
        // Dictionary.Add throws on a duplicate key.
        this.mSpeakId2Player.Remove(msg.speakId);
        this.mSpeakId2Player.Add(msg.speakId, player);
        player.SpeakId = msg.speakId;
    }

    /// <summary>
    /// 批量设置玩家的语音id
    /// </summary>
    /// <param name="msg"></param>
    private void OnSPlayerSpeakIds(SPlayerSpeakIds msg)
    {
        SingletonMono<GVoiceMgr>.Ins.JoinVoiceRoom(BattleChatRoomId);
        // Each pair is replaced the same way; unknown roles are logged and skipped without
        // stopping the loop.
        foreach (var pair in msg.ids)
        {
            Player player = this.GetPlayer(pair.Key);
            if (player == null)
            {
                Debug.LogError("[battle]player id " + pair.Key + " not exist When OnSPlayerSpeakIds");
                continue;
            }

            this.mSpeakId2Player.Remove(pair.Value);
            this.mSpeakId2Player.Add(pair.Value, player);
            player.SpeakId = pair.Value;
        }
    }

    /// <summary>
    /// BS连接成功之后，发送进入房间的请求
    /// </summary>
    private void OnConnectedBs()
    {
        // opSerial is one past the last applied operation serial, so it is 0 on a fresh battle,
        // where mCurrentOpSerial is -1.
        CEnterRoom msg = new CEnterRoom();
        msg.roleId = Singleton<RoleMgr>.Ins.RoleId;
        msg.randCode = SecretCode;
        msg.opSerial = mCurrentOpSerial + 1;
        msg.roomId = this.RoomId;
        msg.isWatchRole = BattleMode == Mode.WatchBattle;
        Client2Bs.Ins.Send(msg);

        // The missing-frame counter restarts with the new connection.
        mRequestNum = 0;
    }

    /// <summary>
    /// 玩家说话开始
    /// </summary>
    /// <param name="memberId">玩家说话id</param>
    private void OnPlayerSpeakBegin(int memberId)
    {
        Player player;
        // Only members whose speak id was mapped by the speak-id messages are reported.
        if (!mSpeakId2Player.TryGetValue(memberId, out player))
        {
            Debug.LogError(string.Format("[battle]Member {0} not exist when OnPlayerSpeakBegin.", memberId));
            return;
        }

        if (BattleEvent.onPlayerSpeakBegin != null)
            BattleEvent.onPlayerSpeakBegin(player);
    }

    /// <summary>
    /// 玩家说话结束
    /// </summary>
    private void OnPlayerSpeakEnd()
    {
        if (BattleEvent.onPlayerSpeakEnd != null)
            BattleEvent.onPlayerSpeakEnd();
    }

    #region 命令处理相关

    public delegate void CommandHandler(Marshal script);

    /// <summary>
    /// 反序列化并取回一个命令
    /// </summary>
    /// <param name="scriptId"></param>
    /// <param name="oc"></param>
    /// <returns></returns>
    public Marshal UnmarshalScript(int scriptId, Octets oc)
    {
        // An id without a pool is logged and returns null. Otherwise a pooled object is taken
        // under a lock on its pool and then filled from the stream by Octets.pop; RecycleScript
        // returns it to the same pool.
        object pool;
        if (!mCommandPools.TryGetValue(scriptId, out pool))
        {
            Debug.LogError("[battle]unknown script id:" + scriptId);
            return null;
        }

        //得到一个池子
        ObjectPool<object> objPool = pool as ObjectPool<object>;
        // 读取数据
        Marshal script;
        lock (objPool)
        {
            script = objPool.Get() as Marshal;
        }

        oc.pop(script);

        return script;
    }

    public void RecycleScript(int scriptId, Marshal script)
    {
        // The pool is indexed directly, so an unknown id throws KeyNotFoundException.
        ObjectPool<object> pool = mCommandPools[scriptId] as ObjectPool<object>;
        lock (pool)
        {
            pool.Recycle(script);
        }
    }

    private void InitCommandPools()
    {
        // Ids 1 to 9 are the command type bytes in the battle stream. Id 4 is Tick, which
        // OnSHistoryScripts treats as a frame marker and which has no entry in
        // RegisCommandHandlers.
        this.mCommandPools.Add(1, new ObjectPool<object>(1, () => { return new BattleStart(); },
            t => (t as BattleStart).robots.Clear()));
        this.mCommandPools.Add(2, new ObjectPool<object>(10, () => { return new EnterPlayer(); }, t => { },
            o => (o as EnterPlayer).player = new PlayerInfo()));
        this.mCommandPools.Add(4,
            new ObjectPool<object>(100, () => { return new Tick(); }, t => { }));
        this.mCommandPools.Add(3, new ObjectPool<object>(100, () => { return new Move(); }, t => { }));
        this.mCommandPools.Add(5, new ObjectPool<object>(10, () => { return new Rebirth(); }, t => { }));
        this.mCommandPools.Add(6, new ObjectPool<object>(10, () => { return new JoinTeam(); }, t => { }));
        this.mCommandPools.Add(7, new ObjectPool<object>(20, () => { return new Operation(); }, t => { }));
        this.mCommandPools.Add(8, new ObjectPool<object>(1, () => { return new BattleEnd(); }, t => { }));
        this.mCommandPools.Add(9, new ObjectPool<object>(10, () => { return new ChangePhoto(); }, t => { }));
    }

    /// <summary>
    /// 注册各种命令的处理函数
    /// </summary>
    private void RegisCommandHandlers()
    {
        // These ids must match the pool ids in InitCommandPools; a command whose id has no handler
        // is logged and dropped by OnCommand.
        mCommandHandlers.Add(1, OnBattleStart);
        mCommandHandlers.Add(2, OnEnterPlayer);
        mCommandHandlers.Add(3, OnMove);
        mCommandHandlers.Add(5, OnRebirth);
        mCommandHandlers.Add(6, OnJoinTeam);
        mCommandHandlers.Add(7, OnOperation);
        mCommandHandlers.Add(8, OnBattleEnd);
        mCommandHandlers.Add(9, OnChangePhoto);
    }

    /// <summary>
    /// 处理命令
    /// </summary>
    /// <param name="id"></param>
    /// <param name="script"></param>
    private void OnCommand(int id, Marshal script)
    {
        //已经结束的话，就不要管了
        if (mBattleEnded)
            return;

        // Reached only while the battle is running; an unknown id is logged with the command's
        // type name.
        CommandHandler handlerFunc;
        if (!mCommandHandlers.TryGetValue(id, out handlerFunc))
        {
            // 未知命令
            Debug.LogError("[battle]command handler for " + script.GetType().Name + " not find.");
            return;
        }

        handlerFunc(script);
    }

    /// <summary>
    /// 战斗结束的处理
    /// </summary>
    /// <param name="script"></param>
    public void OnBattleEnd(Marshal script)
    {
        // The flag is set first so that later commands and ticks stop; the report then reads the
        // final player stats.
        mBattleEnded = true;
        ReportBattleResult();
        Utils.TriggerEvent(BattleEvent.onBattleEnd);
    }

    /// <summary>
    /// 更换玩家的照片
    /// 缓存里有就直接使用，否则从服务器下载后缓存
    /// </summary>
    /// <param name="script"></param>
    private void OnChangePhoto(Marshal script)
    {
        // Nothing happens unless the local player exists and SetCanUsePhoto allows a change.
        if (SelfPlayer == null)
            return;
        if (!SelfPlayer.SetCanUsePhoto())
            return;
        var changePhoto = script as ChangePhoto;
        Player tPlayer = Singleton<Battle>.Ins.GetPlayer(changePhoto.roleId);
        UnityEngine.Texture photoTexture = null;

        //获取玩家图片
        var photoInfo = this.Map.PhotoIndex2PhotoInfo[(int)changePhoto.photoIndex];

        // photoIndex selects a photo slot on the map, and the slot records the role now shown
        // there.
        photoInfo.RoleId = changePhoto.roleId;

        // A cached texture is applied at once. Otherwise, a version of 0 or less from photoSerial
        // means there is nothing to fetch; any other version starts a download whose result is
        // cached once per role and applied to the slot.
        if (PhotoCacheDic.ContainsKey(changePhoto.roleId)) {
            photoTexture = PhotoCacheDic[changePhoto.roleId];
            photoInfo.ChangePhoto(photoTexture, changePhoto.roleId);
        }
        else {
            int vision = GameConst.GetVision(tPlayer.Info.photoSerial);
            if (vision <= 0)
                return;
            if (PhotoCacheDic.ContainsKey(changePhoto.roleId)) {
                photoTexture = PhotoCacheDic[changePhoto.roleId];
                photoInfo.ChangePhoto(photoTexture, changePhoto.roleId);
            } else {
                // The callback captures photoInfo, so the texture lands on the slot chosen when
                // the command ran, even if the download finishes later.
                ResMgr.Ins.GetTextureFromServer(changePhoto.roleId, tPlayer.Info.photoSerial, (o) => {
                    photoTexture = o;
                    if (!PhotoCacheDic.ContainsKey(changePhoto.roleId))
                        PhotoCacheDic.Add(changePhoto.roleId, photoTexture);
                    photoInfo.ChangePhoto(photoTexture, changePhoto.roleId);
                });
            }
        }
    }

    private void OnRebirth(Marshal script)
    {
        var data = script as Rebirth;
        // Only dead players can be revived; a Rebirth for an alive or unknown id is only logged.
        Player player = GetDeadPlayer(data.roleId);
        if (player != null)
        {
            player.Birth();
        }
        else
        {
            Debug.LogError("[battle]Player not exsit when OnRebirth. id:" + data.roleId);
        }
    }

    /// <summary>
    /// 玩家加入队伍
    /// </summary>
    /// <param name="script"></param>
    private void OnJoinTeam(Marshal script)
    {
        var data = script as JoinTeam;
        Player player = GetPlayer(data.roleId);
        if (player == null)
        {
            Debug.LogError("[battle]Player not exsit when OnJoinTeam. id:" + data.roleId);
            return;
        }
        // The team id is set and the player's HomeRect spans 0 to 59 on both axes.
        player.SetTeamId(data.teamId);

        player.HomeRect.Bottom = 0;
        player.HomeRect.Top = 59;
        player.HomeRect.Left = 0;
        player.HomeRect.Right = 59;

        if (SelfPlayer != null && player != this.SelfPlayer)
        {
            if (data.teamId == this.SelfPlayer.TeamId)
                return;
        }

        if (player == this.SelfPlayer)
        {
            Player teamMate = null;
            //查找队友
            foreach (var pair in this.mPlayers)
            {
                if (pair.Value.TeamId == data.teamId)
                {
                    teamMate = pair.Value;
                    break;
                }
            }

            if (teamMate == null)
            {
                for (int i = 0, iMax = mDeadPlayerList.Count; i < iMax; i++)
                {
                    Player p = mDeadPlayerList[i];
                    if (p.TeamId == data.teamId)
                    {
                        teamMate = p;
                        break;
                    }
                }
            }

            if (teamMate == null)
                return;
        }
    }

    private void OnOperation(Marshal script)
    {
        var data = script as Operation;
        // Operations for dead or unknown players are dropped. opType 1 calls SpeedUp, 2 calls
        // StartFangfei, and any other value does nothing.
        Player player = GetAlivePlayer(data.roleId);
        if (player == null)
            return;

        switch (data.opType)
        {
            case 1:
                player.SpeedUp();
                break;
            case 2:
                player.StartFangfei();
                break;
        }
    }

    private void OnMove(Marshal script)
    {
        var moveData = script as Move;
        Player player = GetAlivePlayer(moveData.roleId);
        if (player == null)
            return;

        // direction is passed on as a float; moves for dead or unknown players are ignored above.
        player.SetTargetVelocity((float)moveData.direction);
    }

    private void OnEnterPlayer(Marshal script)
    {
        EnterPlayer epData = script as EnterPlayer;
        PlayerInfo info = epData.player;
        // Except in watch mode, the server's copy of the local player's cosmetics is overridden
        // with the current RoleMgr values.
        if (BattleMode != Mode.WatchBattle && info.roleId == SelfPlayerId)
        {
            info.roleskin = Singleton<RoleMgr>.Ins.headSkin;
            info.tailEffect = Singleton<RoleMgr>.Ins.Effect;
            info.homeskin = Singleton<RoleMgr>.Ins.waterMark;
            info.headFrameId = Singleton<RoleMgr>.Ins.HeadFrameId;
        }

        Player player = new Player(info);
        player.Birth();

        // When watching, the watched role becomes SelfPlayer and SelfPlayerId. In both branches
        // the battle panel is opened only outside replay, and after replay OnHistoryScriptFinish
        // opens it.
        if (BattleMode == Mode.WatchBattle)
        {
            if (info.roleId == WatchBattlePanel.nWatchedRoleid)
            {
                SelfPlayerId = info.roleId;
                SelfPlayer = player;
                if (!IsRebuilding && !ViewMgr.Ins.IsShow<BattlePanel>())
                    ViewMgr.Ins.JumpToView<BattlePanel>();
            }
        }
        else if (SelfPlayerId == info.roleId)
        {
            SelfPlayer = player;
            if ( !IsRebuilding && !ViewMgr.Ins.IsShow<BattlePanel>())
                ViewMgr.Ins.JumpToView<BattlePanel>();
        }

        if (BattleEvent.OnAddPlayer != null)
            BattleEvent.OnAddPlayer(player);

    }

    /// <summary>
    /// 战斗开始命令
    /// </summary>
    /// <param name="script"></param>
    private void OnBattleStart(Marshal script)
    {
        Debug.LogError("[battle] OnBattleStart");
        // 初始化随机数，方便复盘
        var data = script as BattleStart;
        // Seeding mRand from the server's seed gives every client the same sequence for the same
        // draws, which TickAddRobots, AllocOneColor and RandRoleSkin take from. The robot infos
        // are queued for TickAddRobots, which takes them from the end.
        mRand = new Random(data.seed);
        mRobotInfos.AddRange(data.robots);
    }

    #endregion------------------------------命令处理相关
    #region Tick相关---------------------

    public int TickNum { get { return mCurrentTick; } }

    public BattleFrame AllocateBattleFrame()
    {
        // The pool is locked for each Get and Recycle so that concurrent callers cannot interleave
        // on it.
        lock (mBattleFramePool)
        {
            return mBattleFramePool.Get();
        }
    }

    public void RecycleBattleFrame(BattleFrame bf)
    {
        // bf.Destroy runs before the frame re-enters the pool.
        bf.Destroy();

        lock (mBattleFramePool)
        {
            mBattleFramePool.Recycle(bf);
        }
    }

    public void OnReceiveBattleFrame(BattleFrame bf)
    {
        // Frames at or before mCurrentTick have already run and are dropped; for a duplicate
        // tickSerial, the first stored frame is kept.
        if (bf.tickSerial <= mCurrentTick)
            return;

        if (!mReceivedFrames.ContainsKey(bf.tickSerial))
            mReceivedFrames.Add(bf.tickSerial, bf);

        if (bf.tickSerial > mReceivedMaxTick)
            mReceivedMaxTick = bf.tickSerial;


        // 处理丢帧的情况，补齐中间没有操作的空帧
        BattleFrame lastFram = mReceivedFrames[mReceivedMaxTick];
        // Walks down from the newest frame to just above mCurrentTick. Each gap between two stored
        // frames is filled with empty frames when the serials show no missing operation: the same
        // opSerial, or a lower frame that had scripts with an upper frame exactly one higher.
        // Example: with current tick 10 and stored frames 12 and 15 both at opSerial 5, ticks 13
        // and 14 are created with opSerial 5.
        for (int i = mReceivedMaxTick - 1; i > mCurrentTick; i--)
        {
            BattleFrame f = null;
            if (!mReceivedFrames.TryGetValue(i, out f))
                continue;
            if (lastFram.opSerial == f.opSerial ||
                (f.scriptIds.Count > 0 && lastFram.opSerial == f.opSerial + 1))
            {
                for (int j = f.tickSerial + 1; j < lastFram.tickSerial; j++)
                {
                    BattleFrame frameJ = AllocateBattleFrame();
                    frameJ.tickSerial = j;
                    frameJ.opSerial = lastFram.opSerial;
                    // Every tick between two consecutive stored frames is absent, so this Add
                    // cannot hit an existing key.
                    mReceivedFrames.Add(frameJ.tickSerial, frameJ);
                }
            }
            lastFram = f;
        }
        //最后一帧
        if (lastFram.opSerial == this.mCurrentOpSerial ||
            (mCurrentHaveOp && lastFram.opSerial == this.mCurrentOpSerial + 1))
        {
            // The gap just above mCurrentTick is filled the same way, compared against the last
            // applied serial. In the example, if mCurrentOpSerial is 5, tick 11 is created as
            // well.
            for (int j = mCurrentTick + 1; j < lastFram.tickSerial; j++)
            {
                BattleFrame frameJ = AllocateBattleFrame();
                frameJ.tickSerial = j;
                frameJ.opSerial = lastFram.opSerial;
                mReceivedFrames.Add(frameJ.tickSerial, frameJ);
            }
        }
    }

    public void OnSHistoryScripts(SHistoryScripts msg)
    {
        // History is accepted only on a fresh tick state, where ResetTickData left mCurrentTick at
        // -1.
        if (mCurrentTick >= 0)
        {
            Debug.LogWarning("[battle]receive HistoryScripts. but mCurrentTick=" + mCurrentTick);
            return;
        }

        // While IsRebuilding is set, AddEvent drops events and OnEnterPlayer skips opening the
        // battle panel.
        IsRebuilding = true;

        Octets oct = msg.cmds;
        try
        {

            List<int> cmdIds = new List<int>();
            List<Marshal> cmds = new List<Marshal>();

            int curTick = 0;

            // The stream is a sequence of type bytes. Each type other than 4 is a command that is
            // unmarshalled and held, with its id in a parallel list, until the next type-4 Tick
            // record closes that tick.
            while (oct.Size > 0)
            {
                int type = oct.pop_byte();

                if (type == 4)
                {
                    oct.pop(tick);

                    mCurrentOpSerial = tick.opSerial;
                    mReceivedMaxTick = tick.tickSerial;

                    // Empty ticks run up to the marked tick, then its held commands run, then the
                    // marked tick itself. Example: with curTick 0 and a marker for tick 3 holding
                    // two commands, ticks 0 to 2 run empty, the commands apply, curTick becomes 4
                    // and tick 3 runs.
                    for (; curTick < tick.tickSerial; curTick++)
                        TriggerLogicTick(TickPeriod, true);

                    // mCurrentHaveOp and mCurrentOpSerial are kept current so that
                    // OnReceiveBattleFrame can fill gaps right after replay.
                    mCurrentHaveOp = cmdIds.Count > 0;

                    for (int i = 0, iMax = cmdIds.Count; i < iMax; i++)
                        OnCommand(cmdIds[i], cmds[i]);

                    cmdIds.Clear();
                    cmds.Clear();

                    curTick++;
                    // 处理Tick
                    TriggerLogicTick(TickPeriod, true);
                    continue;
                }

                // 获取命令
                Marshal cmd = Singleton<Battle>.Ins.UnmarshalScript(type, oct);

                // 暂时先保存起来
                cmdIds.Add(type);
                cmds.Add(cmd);
            }

            // Ticks after the last recorded one, up to currentFrame, run without operations.
            for (; curTick < msg.currentFrame; curTick++)
            {
                mCurrentHaveOp = false;
                TriggerLogicTick(TickPeriod, true);
            }

            // DoTick will next look for frame currentFrame.
            mCurrentTick = msg.currentFrame - 1;
        }
        catch (Exception e)
        {
            // A malformed stream is logged, and IsRebuilding is still cleared below.
            Debug.LogError("[battle]handle history scripts error.");
            Debug.LogException(e);
        }

        IsRebuilding = false;
    }

    /// <summary>
    /// Tick 累计时间
    /// </summary>
    private float mTickTime;

    public void ResetTickData()
    {
        // Every tick counter goes back to -1, meaning no tick has been applied, and ticking stops
        // until a mode switches it on.
        this.mTickSwitch = false;
        this.mTickTime = 0;

        mCurrentTick = -1;

        mReceivedMaxTick = -1;

        mCurrentOpSerial = -1;
        mCurrentHaveOp = false;
        mReceivedFrames.Clear();
    }

    public void Update()
    {
        if (!mTickSwitch || mBattleEnded)
            return;

        // Local modes step the logic at a fixed 50 ms from accumulated frame time: with
        // smoothDeltaTime at 0.12 s, two logic ticks run and 0.02 s carries over. Networked modes
        // step only as server frames arrive, through DoTick.
        if (Singleton<Battle>.Ins.BattleMode == Mode.NewPlayerBoot ||
            Singleton<Battle>.Ins.BattleMode == Mode.RobotXianshi)
        {
            mTickTime += Time.smoothDeltaTime;
            while (mTickTime >= TickPeriod)
            {
                mTickTime -= TickPeriod;
                TriggerLogicTick(TickPeriod, false);
            }

            TriggerGameTick(Time.smoothDeltaTime);
        }
        else
        {
            DoTick();
        }


        // 更新一次摄像机
        if (Singleton<Battle>.Ins.CameraFollowPlayerId != -1)
        {
            // Following uses GetPlayer, so the camera stays on a followed player after that player
            // dies.
            Player player = GetPlayer(CameraFollowPlayerId);
            if (player != null)
            {
                this.Camera.SetPos(player.ViewPos);
            }
        }

        // Queued events run after the ticks and the camera update. Each event has its own
        // try/catch so one failure does not skip the rest, and the list is emptied afterwards.
        for (int i = 0, iMax = mEvents.Count; i < iMax; i++)
        {
            try
            {
                mEvents[i]();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }

        mEvents.Clear();
    }

    private void TickAddRobots(float time, bool isRebuild)
    {
        // Nothing is added once 10 players are alive (robotTotal 9 plus one).
        var robotTotal = 9;
        if (mPlayers.Count >= robotTotal + 1)
        {
            return;
        }

        //实现机器人不定时的加入
        //1 计数为0时，随机一个间隔值（60~159）
        //2 每一次逻辑更新，都减少1
        //3 减到0时，加入一个机器人

        if (this.remainAddTickCount == 0)
        {
            // A countdown of 60 to 159 logic ticks is drawn from mRand. A draw of 40 gives 100, so
            // a robot is added on the 100th call, counting this one.
            this.remainAddTickCount = mRand.Next(100) + 60;
        }
        this.remainAddTickCount--;

        if (this.remainAddTickCount <= 0)
        {
            // The counter is zeroed so that the next call draws a new interval.
            this.remainAddTickCount = 0;

            //重用死亡的机器人
            for (int i = 0, iMax = mDeadPlayerList.Count; i < iMax; i++)
            {
                // A dead robot is revived before any new one is created, and only the first one
                // found is revived per countdown.
                var player = mDeadPlayerList[i];
                if (player is RobotPlayer)
                {
                    RobotPlayer rp = player as RobotPlayer;
                    rp.aiControl.Birth();
                    return;
                }
            }

            if (mRobotInfos.Count > 0)
            {
                // New robots come from the server's list, taken from the end. Once that list is
                // empty and no dead robot exists, nothing is added.
                RobotPlayer player = new RobotPlayer(mRobotInfos[mRobotInfos.Count - 1]);
                player.AutoBirth = false;

                //战斗开始时传来的机器人列表会用于机器人随机加入
                mRobotInfos.RemoveAt(mRobotInfos.Count - 1);

                player.Birth();
                player.aiControl.SetAiType((PlayerType) (mRand.Next(10) < 7 ? 0 : 0));
                player.aiControl.SetAiLevel(AiLevel.Hard);
                if (BattleEvent.OnAddPlayer != null)
                    BattleEvent.OnAddPlayer(player);
            }
        }
    }

    #region ---------------------------------战斗 tick-------------------------------

    private readonly ObjectPool<BattleFrame> mBattleFramePool;

    /// <summary>
    /// Stays false until a mode enables ticking, and Update does nothing while it is false.
    /// </summary>
    private bool mTickSwitch; // tick 开关

    /// <summary>
    /// 当前tick的序列号
    /// </summary>
    private int mCurrentTick = -1;

    /// <summary>
    /// 当前tick是否有操作
    /// </summary>
    private bool mCurrentHaveOp = false;

    /// <summary>
    /// 当前操作指令的序列号
    /// 断线重连时，用它请求之后的指令
    /// </summary>
    private int mCurrentOpSerial = -1;

    /// <summary>
    /// 已经接收到的最大的tick序号
    /// </summary>
    private int mReceivedMaxTick = -1;

    /// <summary>
    /// 已经接受到、还没有执行的帧
    /// </summary>
    private readonly Dictionary<int, BattleFrame> mReceivedFrames;

    /// <summary>
    /// 解析历史命令时复用的tick命令
    /// </summary>
    private readonly Tick tick;

    /// <summary>
    /// Reused request for a missing frame; DoTick overwrites its fields before each send.
    /// </summary>
    private readonly CRequestTickData cRequestTickData;

    /// <summary>
    /// 距离下次添加机器人还剩的tick数
    /// </summary>
    private int remainAddTickCount = 0;

    /// <summary>
    /// 连续等待缺失帧的次数
    /// </summary>
    private int mRequestNum = 0;
    
    private void DoTick()
    {
        // Each 50 ms of accumulated time uses frame mCurrentTick+1 if it has arrived. Its commands
        // run first, then the logic tick, and then the frame is recycled.
        mTickTime += Time.smoothDeltaTime;

        while (mTickTime >= TickPeriod)
        {
            BattleFrame bf;
            if (mReceivedFrames.TryGetValue(mCurrentTick + 1, out bf))
            {
                mRequestNum = 0;

                mTickTime -= TickPeriod;
                mCurrentTick++;
                mReceivedFrames.Remove(mCurrentTick);

                mCurrentOpSerial = bf.opSerial;
                mCurrentHaveOp = bf.scriptIds.Count > 0;

                for (int i = 0, iMax = bf.scriptIds.Count; i < iMax; i++)
                {
                    int cmdId = bf.scriptIds[i];
                    Marshal script = bf.scripts[i];
                    Singleton<Battle>.Ins.OnCommand(cmdId, script);
                }

                // 执行完命令后再处理Tick
                TriggerLogicTick(TickPeriod);
                RecycleBattleFrame(bf);
            }
            else
            {
                // When the next frame is missing, the accumulator is held at one period so the
                // frame runs on the first Update after it arrives. The request is sent only on the
                // first miss; after more than 200 consecutive misses the connection is closed and
                // the counter restarts.
                mTickTime = TickPeriod;

                mRequestNum++;
                // 请求下一条
                if (mRequestNum == 1)
                {
                    cRequestTickData.tickSerial = mCurrentTick + 1;
                    cRequestTickData.currentOpSerial = mCurrentOpSerial;

                    Client2Bs.Ins.Send(cRequestTickData);
                }
                else if (mRequestNum > 200)
                {
                    mRequestNum = 0;
                    Client2Bs.Ins.Close(false);
                    return;
                }

                break;
            }
        }

        #region 加速逻辑[谨慎修改，保证动画平滑]

        // When frames are queued beyond the next one, extra time equal to 20% of the backlog is
        // added on each update. With current tick 10 and max 20, 9 frames are waiting, which adds
        // 0.05 × 9 × 0.2 = 0.09 s, close to two more ticks.
        if (mReceivedMaxTick > mCurrentTick + 1)
        {
            mTickTime += TickPeriod * (mReceivedMaxTick - mCurrentTick - 1) * 0.2f;
        }

        #endregion

        TriggerGameTick(Time.smoothDeltaTime);
    }

    private void TriggerLogicTick(float deltaTime, bool isRebuilding = false)
    {
        // On every logic tick, including replayed ones, subscribers run first and robot spawning
        // runs after them.
        if (OnLogicTick != null)
            this.OnLogicTick(deltaTime, isRebuilding);

        TickAddRobots(deltaTime, isRebuilding);
    }

    private void TriggerGameTick(float deltaTime)
    {
        // Game ticks always pass false for rebuilding and are triggered only from Update, directly
        // or through DoTick.
        if (OnGameTick != null)
            OnGameTick(deltaTime, false);
    }

    #endregion----------------------战斗 tick-------------------------


    #endregion---------------------------


    #region 玩家管理

    /// <summary>
    /// 取得存活着的玩家对象
    /// 如果玩家已经阵亡了，返回null
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Player GetAlivePlayer(long id)
    {
        Player player = null;
        this.mPlayers.TryGetValue(id, out player);
        return player;
    }

    /// <summary>
    /// 取得玩家对象
    /// 如果参数Id对应的是死亡玩家，则返回死亡玩家
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Player GetPlayer(long id)
    {
        Player player;
        // Alive players take precedence; the dead table is checked only on a miss, and null is
        // returned if neither table has the id.
        if (mPlayers.TryGetValue(id, out player)) return player;
        mDeadPlayers.TryGetValue(id, out player);
        return player;
    }

    /// <summary>
    /// 获取死亡玩家
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Player GetDeadPlayer(long id)
    {
        Player player;
        mDeadPlayers.TryGetValue(id, out player);
        return player;
    }

    public Dictionary<long, Player> DeadPlayers {
        get { return this.mDeadPlayers; }
    }

    public List<Player> AlivePlayerList {
        get { return this.mPlayerList; }
    }

    public List<Player> DeadPlayerList {
        get { return this.mDeadPlayerList; } 
    }

    /// <summary>
    /// 随机取得一个还活着的对象的id
    /// </summary>
    /// <returns></returns>
    public long RandAlivePlayerId()
    {
        Player player = RandAlivePlayer();
        return player == null ? -1 : player.Id;
    }

    /// <summary>
    /// 随机取得一个还活着的对象
    /// </summary>
    /// <returns></returns>
    public Player RandAlivePlayer()
    {
        if (this.mPlayerList.Count == 0)
        {
            return null;
        }
        else
        {
            // Uses the shared Utils.mRandom rather than the battle's mRand, so these picks do not
            // shift the seeded sequence.
            return this.mPlayerList[Utils.mRandom.Next(mPlayerList.Count)];
        }
    }

    /// <summary>
    /// 查找当前还活着的与指定点最近的玩家
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Player FindNearestAlivePlayer(Vector2 pos)
    {
        // Compares squared distances, which keeps the same order as real distances without a
        // square root. The first of several equally near players wins, and an empty list yields
        // null.
        float minDis = float.MaxValue;
        Player bestPlayer = null;
        for (int i = 0, iMax = mPlayerList.Count; i < iMax; i++)
        {
            var player = mPlayerList[i];
            var dis = (pos - player.GetPos()).sqrMagnitude;
            if (dis < minDis)
            {
                bestPlayer = player;
                minDis = dis;
            }
        }

        return bestPlayer;
    }

    /// <summary>
    /// 查找当前还活着的与指定点最近的玩家id
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public long FindNearestAlivePlayerId(Vector2 pos)
    {
        Player player = FindNearestAlivePlayer(pos);
        return player == null ? -1 : player.Id;
    }

    /// <summary>
    /// 添加玩家
    /// </summary>
    /// <param name="id"></param>
    /// <param name="p"></param>
    public void AddPlayer(long id, Player p)
    {
        // A duplicate id is logged and ignored, which keeps mPlayers and mPlayerList the same
        // size.
        if (this.mPlayers.ContainsKey(id))
        {
            Debug.LogError("id exit :" + id);
        }
        else
        {
            this.mPlayers.Add(id, p);
            this.mPlayerList.Add(p);
        }
    }

    /// <summary>
    /// 移除玩家
    /// </summary>
    /// <param name="id"></param>
    public void RemovePlayer(long id)
    {
        Player p = null;
        if (!this.mPlayers.TryGetValue(id, out p))
        {
            Debug.LogError("[batte]Player not exist when RemovePlayer. id:" + id);
            return;
        }
        this.mPlayers.Remove(id);
        this.mPlayerList.Remove(p);
    }

    public void AddDeadPlayers(long id, Player p)
    {
        // Unlike AddPlayer, a duplicate id here makes Dictionary.Add throw.
        this.mDeadPlayers.Add(id, p);
        this.mDeadPlayerList.Add(p);
    }

    public void RemoveDeadPlayer(long id)
    {
        Player p = null;
        // Unknown ids are ignored without logging.
        if (!this.mDeadPlayers.TryGetValue(id, out p))
            return;
        this.mDeadPlayers.Remove(id);
        this.DeadPlayerList.Remove(p);
    }

    public void RemoveSpeaker(int speakId)
    {
        this.mSpeakId2Player.Remove(speakId);
    }

    /// <summary>
    /// 产生一个机器人Id
    /// </summary>
    /// <returns></returns>
    public long MakeRobotId()
    {
        // Ids run -2, -3, -4 and so on, and restart at -2 in Clear, so they never equal -1, the
        // value used for "none" by CameraFollowPlayerId and the id lookup helpers.
        return mNextRobotId--;
    }

    #endregion

    #region 外界接口功能
    /// <summary>
    /// 随机返回一个皮肤配置
    /// </summary>
    /// <returns></returns>
    public RoleResCfg RandRoleSkin()
    {
        List<RoleResCfg> infos = RoleResCfg.GetAllList();
        // Draws from the battle's mRand, which is null until Start or OnBattleStart sets it.
        return infos[mRand.Next(infos.Count)];
    }

    #endregion

    #region [camera]

    public BattleMap Map
    {
        get { return this.mMap; }
    }

    public BattleCamera Camera
    {
        get { return this.mCamera; }
    }

    #endregion

    /// <summary>
    /// 战斗用的随机数发生器
    /// </summary>
    public System.Random Rand
    {
        get { return this.mRand; }
    }

    /// <summary>
    /// UI图片的对象池
    /// </summary>
    public ObjectPool<UnityEngine.GameObject> ImagePool
    {
        get
        {
            return this.mImagePool;
        }
    }

    #region 颜色标记管理

    /// <summary>
    /// 取得第index个颜色的颜色描述
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Color32 GetColor(int index)
    {
        // Indexes SkinConsts.HomeColors; AllocOneColor returns indexes below MarkColorNum.
        return SkinConsts.HomeColors[index];
    }

    /// <summary>
    /// 分配一个颜色可用的序号
    /// </summary>
    /// <returns></returns>
    public int AllocOneColor()
    {
        // The first ten colours are tried from a random start with wrap-around; for example, a
        // start of 7 checks 7, 8, 9, 0 and on to 6. Indexes 10 to 18 are then tried in order. When
        // all 19 are taken, 0 is returned without being marked, so two players can share it.
        var firstTen = mRand.Next(10);
        for (int i = 0; i < 10; i++)
        {
            var mix = (firstTen + i) % 10;
            if (!mColorUseMark[mix])
            {
                mColorUseMark[mix] = true;
                return mix;
            }
        }
        for (int i = 10; i < MarkColorNum; i++)
        {
            if (!mColorUseMark[i])
            {
                mColorUseMark[i] = true;
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// 归还某个颜色序号
    /// </summary>
    /// <param name="index"></param>
    public void ReturnOneColor(int index)
    {
        // Frees the index for AllocOneColor without checking that it was taken.
        mColorUseMark[index] = false;
    }

    private void ResetUsedColors()
    {
        for (int i = 0; i < MarkColorNum; i++)
        {
            mColorUseMark[i] = false;
        }
    }

    #endregion

    /// <summary>
    /// 是否需要倒计时
    /// </summary>
    public bool NeedTiming
    {
        get
        {
            // Tutorial and watch modes have no countdown.
            return BattleMode == Mode.Xianshi || BattleMode == Mode.RobotXianshi;
        }
    }

    /// <summary>
    /// Static outgoing messages are reused for every send, and any fields they carry are
    /// overwritten before each use.
    /// </summary>
    private static readonly CRobotXianShiBattleEndData cRobotXianShiBattleEndData = new CRobotXianShiBattleEndData();
    private static readonly CBattleEndData cBattleEndData = new CBattleEndData();
    private static readonly CPlayerRebirth cPlayerRebirth = new CPlayerRebirth();

    /// <summary>
    /// 记录自己击杀各个玩家的次数
    /// </summary>
    /// <param name="killPlayerId"></param>
    /// <param name="diePlayerId"></param>
    private void OnKill(long killPlayerId, long diePlayerId)
    {
        // Only kills by the local player count, and each kill of the same victim adds one, so
        // three kills of one player store 3 under that player's id.
        if (killPlayerId != SelfPlayerId)
            return;

        int num = 0;
        PlayerId2PhotosOutNum.TryGetValue(diePlayerId, out num);
        num++;
        PlayerId2PhotosOutNum[diePlayerId] = num;
    }

    /// <summary>
    /// 命令对象池
    /// </summary>
    private readonly Dictionary<int, object> mCommandPools = new Dictionary<int, object>();
    /// <summary>
    /// 图片缓存
    /// 每个玩家的图片只需要缓存一份
    /// </summary>
    public Dictionary<long, UnityEngine.Texture> PhotoCacheDic = new Dictionary<long, UnityEngine.Texture>();
}
