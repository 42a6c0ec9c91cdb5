/*
 * Results screen after a robot battle. It shows the player's final area, kill count and stored
 * best, plays an entrance animation, and offers sharing, replay or a return to the main screen. A
 * random percentile string is built once in onShow and reused by the share button. The game world
 * is hidden while the panel is visible and shown again on hide.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using cfg;
public class RobotBattleEndPanel : View
{
    #region 组件
	private GameObject btn_share;
	private GameObject btn_returnMain;
	private GameObject btn_playAgain;
	private GameObject txt_surpass;
	private GameObject m_newRecord;
	private GameObject txt_homeArea;
	private GameObject txt_best;
    private GameObject txt_killNum;
    private GameObject m_best;
    private GameObject m_kill;
    private GameObject m_btns;

    #endregion

    /// <summary>
    /// Percentile text that onShow fills in and the share handler reads later.
    /// </summary>
    private string _surpass = "0.00%";


    #region 初始化
    protected override void onInit()
    {  
        ClickListener.Get(btn_returnMain).onClick = OnClickReturnMainPanel;
        // Replay closes the current battle and its panel before starting a new one in RobotXianshi
        // mode.
        ClickListener.Get(btn_playAgain).onClick = go => { 
			Singleton<Battle>.Ins.Close(); 
			ViewMgr.Ins.HideView<BattlePanel>(); 
			Singleton<Battle>.Ins.Start(Battle.Mode.RobotXianshi); }; 
        ClickListener.Get(btn_share).onClick = go => {
            SharePanel.ShareItem item = new SharePanel.ShareItem();
            item.SharePageType = SharePanel.SharePage.Rank;
            item.OverPeople = _surpass;
            item.Area = Singleton<Battle>.Ins.SelfPlayer.HomeCellNum;
            item.Kill = Singleton<Battle>.Ins.SelfPlayer.KillNum;

            ViewMgr.Ins.ShowView<SharePanel>(item);
        };
    }

    protected override void onShow(object param = null, string childView = null)
    {
		Player player = Singleton<Battle>.Ins.SelfPlayer;

        // The area shows HomeCellNum / 3600 as a percentage with two decimals, so 900 cells gives
        // "25.00 %".
        View.SetLabelText(txt_homeArea, string.Format("{0:N2} ", player.HomeCellNum / 3600f * 100) +"%");

        // The best and kill panels start off-screen and the buttons start at zero scale. The area
        // label shrinks from 2x over 0.3 s, then best and kill slide to x 0 over 0.4 s, and the
        // buttons grow once best arrives.
        Extensions.SetLocalPositionX(m_best.transform, -1000);
        Extensions.SetLocalPositionX(m_kill.transform, 1000);
        m_btns.transform.localScale = Vector3.zero;

        txt_homeArea.transform.localScale = new Vector3(2, 2, 2); 

        txt_homeArea.transform.DOScale(Vector3.one, 0.3f).OnComplete(()=> {
            m_best.transform.DOLocalMoveX(0, 0.4f).OnComplete(() => {
                m_btns.transform.DOScale(Vector3.one, 0.3f);
            });
            m_kill.transform.DOLocalMoveX(0, 0.4f);
        });

        // The score row is HomeCellNum / 10 using integer division, or 1 for 10 cells or fewer, so
        // 57 cells uses row 5.
        int level = 1;
        if (player.HomeCellNum <= 10)
        {
            level = 1;
        }
        else
        {
            level = player.HomeCellNum / 10;
        }
        BestScoreCfg cfg = BestScoreCfg.Get(level);
        _surpass = "0.00" + "%";
        // Rank 0 draws from Next(0, 3) and other ranks from Next(rank - 3, rank + 3). The draw is
        // multiplied by 0.01 and given a percent sign, so a draw of 47 shows as 0.47%.
        if (cfg.rank == 0)
        {
            _surpass = Singleton<Battle>.Ins.Rand.Next(0, cfg.rank + 3) * 0.01 + "%";
        }
        else
        {
            _surpass = Singleton<Battle>.Ins.Rand.Next(cfg.rank - 3, cfg.rank + 3) * 0.01 + "%";
        }
        SetLabelText(txt_surpass, Utils.GetString(218, _surpass));

        View.SetLabelText(txt_best, string.Format("{0:N2} ", Singleton<RoleMgr>.Ins.RobotBattleLand / 3600f * 100) + "%");
        View.SetLabelText(txt_killNum, player.KillNum);

        if (Singleton<Battle>.Ins.NewRecord)
        {
            m_newRecord.SetActive(true);
        }
        else {
            m_newRecord.SetActive(false);
        }
        
        // The world stays hidden while this panel shows, and onHide turns it back on.
        WorldData.Ins.WorldParent.gameObject.SetActive(false);
    }

    protected override void onHide(string childView = null)
    {
        
        WorldData.Ins.WorldParent.gameObject.SetActive(true);
    }

    protected override void onDestroy()
    {
        
    }
    #endregion

    #region 界面交互
    void OnClickReturnMainPanel(GameObject go)
    {
		// The battle is closed before the jump. GameConst.IsCheck chooses MainTwoPanel over
		// MainPanel.
		Singleton<Battle>.Ins.Close ();
		if (GameConst.IsCheck) {
			ViewMgr.Ins.JumpToView<MainTwoPanel>(null, true);
		} else {
			ViewMgr.Ins.JumpToView<MainPanel>(null, true);
		}
    }
    

    #endregion

    protected override void Awake()
    {
        base.Awake();
        // Widgets are bound by position in GameObjectData, so this order must match the prefab's
        // list.
        GameObjectData data = this.gameObject.GetComponent<GameObjectData>();
        this.btn_share = data.GameObjects[0].gameObject;
		this.btn_returnMain = data.GameObjects[1].gameObject;
		this.btn_playAgain = data.GameObjects[2].gameObject;
		this.txt_surpass = data.GameObjects[3].gameObject;
		this.m_newRecord = data.GameObjects[4].gameObject;
		this.txt_homeArea = data.GameObjects[5].gameObject;
		this.txt_best = data.GameObjects[6].gameObject;
        this.txt_killNum = data.GameObjects[7].gameObject;
        this.m_best = data.GameObjects[8].gameObject;
        this.m_kill = data.GameObjects[9].gameObject;
        this.m_btns = data.GameObjects[10].gameObject;
        ViewMgr.Ins.addView(this);
    }
}
