/*
 * Runs the login view through three sub-panels: typed account entry, a start panel that shows the
 * chosen server, and a server list. Awake fetches every widget from GameObjectData by fixed index
 * and registers the view. onInit then wires the buttons and subscribes to the game-server connect
 * and disconnect events, which onDestroy removes. onShow hides the list and start panels, starts
 * the login music and sets a default host. A valid account opens the start panel. Picking a
 * server, from the list or a recent button, sets the label and the Client2Gs host, then returns to
 * the start panel.
 */
using UnityEngine;
using UnityEngine.UI;
using gs.battle.msg;
using Share;
using UniGif;

public class LoginPanel : View
{
    /// <summary>
    /// In seconds, compared against Time.time.
    /// </summary>
    private const float CONNECT_GS_TIME = 2.0f; //连接Gs的间隔时间,用来防止玩家啪啪啪的点击

    private string ccount;
    private string password;

    /// <summary>
    /// Time.time before which further Enter Game clicks are ignored; starting at 0 lets the first
    /// click through.
    /// </summary>
    private float nextConnectGs = 0.0f;

    private GameObject m_ServerPanel;
    private GameObject m_StartGamePanel;
    private GameObject btn_ServerList;
    private GameObject txt_ServerList;
    private GameObject btn_EnterGame;
    private GameObject btn_Switch;
    private GameObject m_ServerListPanel;
    private GameObject btn_OldLeftServer;
    private GameObject txt_recent1;
    private GameObject btn_OldMiddleServer;
    private GameObject txt_recent2;
    private GameObject scp_heros;
    private GServerSelectCell m_cell;
    private GameObject m_PlatformLoginPanel;
    private GameObject inp_username;
    private GameObject inp_password;
    private GameObject btn_ok;

    public LoginPanel()
    {
    }
    //需要清空的数据
    private const string DefaultUserName = "";
    private const string DefaultPassword = "";

    /// <summary>
    /// Uses widgets that Awake looked up, so it depends on Awake having run first.
    /// </summary>
    protected override void onInit()
    {
        UIEventListener.Get(btn_ok).onClick = OnClickLogin;
        UIEventListener.Get(btn_EnterGame).onClick = OnclickEnterGame;
        UIEventListener.Get(btn_Switch).onClick = OnClickSwitch;
        UIEventListener.Get(btn_ServerList).onClick = OnClickServerList;
        UIEventListener.Get(btn_OldLeftServer).onClick = OnClickRecent1Server;
        UIEventListener.Get(btn_OldMiddleServer).onClick = OnClickRecent2Server;
        UIContext.Attach(btn_OldMiddleServer, 1);
        SetInputText(inp_username, string.Empty);//清空账号信息
        SetInputText(inp_password, string.Empty);//清空密码信息

        OnlineEvent.onConnectedGs += OnConnect;
        OnlineEvent.onDisconnectedGs += OnDisconnected;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F2))
        {
        }
    }

    protected override void onShow(object param = null, string childView = null)
    {
        m_ServerListPanel.SetActive(false);
        m_StartGamePanel.SetActive(false);

        LoginMgr.Ins.bgAudioId = SingletonMono<AudioManager>.Ins.Play("login", true);
        // Gives Client2Gs a host before any server is picked; ChooseServerFinish replaces it when
        // the player chooses one.
        Client2Gs.Ins.SetHost("10.0.13.18", 8002);

        SetLabelText(txt_ServerList, "体验服");
    }

    private void OnClickSwitch(GameObject go)
    {
        m_StartGamePanel.SetActive(false);
        DoEnterSaleAnim(m_PlatformLoginPanel);
    }

    private void OnConnect()
    {
        Debug.Log("[LoginPanel]OnConnect() ...");
    }

    private void OnClickLogin(GameObject go)
    {
        ccount = View.GetInputText(inp_username);
        password = View.GetInputText(inp_password);

        Debug.Log("ccount="+ccount);

        SingletonMono<AudioManager>.Ins.PlayButtonClick("buttonclick");

        // An empty account stops here with no message shown; the password is never checked.
        if (ccount.Length == 0)
        {
            //错误提示：账号不能为空
            return;
        }

        if(!checkUser(ccount))
            return;
            
        m_PlatformLoginPanel.SetActive(false);
        DoRightToLeftAnim(m_StartGamePanel);
    }

    /// <summary>
    /// Accepts only character codes 33 through 127: "player1" passes, "a b" fails on the space
    /// (32), and any non-ASCII character fails. An empty string returns true, which is why
    /// OnClickLogin tests the length first.
    /// </summary>
    private bool checkUser(string str)
    {
        for (int n = 0; n < str.Length; n++)
        {
            var ch = str[n];
            if (ch < 33 || ch > 127)
                return false;
        }
        return true;
    }

    private void OnclickEnterGame(GameObject go)
    {
        SingletonMono<AudioManager>.Ins.PlayButtonClick("buttonclick");

        // Example: a click at 10.0 sets nextConnectGs to 12.0; a click at 11.5 returns early
        // without moving the window; a click at 12.0 is accepted.
        float curTime = UnityEngine.Time.time;
        if (curTime < nextConnectGs)
        {
            return;
        }

        nextConnectGs = curTime + CONNECT_GS_TIME;

        Hide();
        if (GameConst.IsCheck)
            ViewMgr.Ins.ShowView<MainTwoPanel>();
        else
            ViewMgr.Ins.ShowView<MainPanel>();
    }

    #region 单击选择服务器
    /// <summary>
    /// OnClickServerList ,,单击进入服务器列表.
    /// </summary>
    /// <param name="go"></param>
    private void OnClickServerList(GameObject go)
    {
        UIScrollPanel panelscroll = scp_heros.GetComponent<UIScrollPanel>();
        // The count 4 matches the four indices handled in InitServerCallBack and
        // ChooseServerFinish; adding a server means changing all three together.
        panelscroll.Reset(4, InitServerCallBack, null);
        m_StartGamePanel.SetActive(false);
        DoEnterSaleAnim(m_ServerListPanel);
    }

    #endregion

    private void InitServerCallBack(GameObject cell, int index)
    {
        GServerSelectCell item = cell.GetComponent<GServerSelectCell>();

        if (index == 0)
        {
            SetLabelText(item.txt_serverName, "pt服");
        }
        else if(index == 1)
        {
            SetLabelText(item.txt_serverName, "体验服");
        }
        else if(index == 2)
        {
            SetLabelText(item.txt_serverName, "王小明Eclipse");
        }
        else if(index == 3)
        {
            SetLabelText(item.txt_serverName, "王小明JDK ");
        }

        // Stores the index on the button so that ChooseServerFinish can read it back with
        // UIContext.Get<int>.
        UIContext.Attach(item.btn_serverBtn, index);
        ClickListener.Get(item.btn_serverBtn).onClick = ChooseServerFinish;
    }

    #region 选择服务器
    private void OnClickRecent2Server(GameObject go)
    {
        ChooseServerFinish(go);
        // Runs after ChooseServerFinish, so the recent entry's text replaces the label it wrote,
        // while the host still comes from the index UIContext holds for go.
        SetLabelText(txt_ServerList, txt_recent2.GetComponent<Text>().text);
    }

    private void ChooseServerFinish(GameObject go)
    {

        // An index outside 0–3 changes neither label nor host, but the list still closes below.
        if (UIContext.Get<int>(go) == 0)
        {
            SetLabelText(txt_ServerList, "pt服");
            Client2Gs.Ins.SetHost("10.5.32.136", 9002);
        }
        else if(UIContext.Get<int>(go) == 1)
        {
            SetLabelText(txt_ServerList, "体验服");
            Client2Gs.Ins.SetHost("203.0.113.10", 8080);
        }
        else if(UIContext.Get<int>(go) == 2)
        {
            SetLabelText(txt_ServerList, "王小明Eclipse");
            Client2Gs.Ins.SetHost("10.5.32.138", 8002);
        }
        else if(UIContext.Get<int>(go) == 3)
        {
            SetLabelText(txt_ServerList, "王小明JDK ");
            Client2Gs.Ins.SetHost("10.5.32.138", 9002);
        }
        m_ServerListPanel.SetActive(false);
        m_StartGamePanel.SetActive(true);
    }

    private void OnClickRecent1Server(GameObject go)
    {
        ChooseServerFinish(go);
        SetLabelText(txt_ServerList, txt_recent1.GetComponent<Text>().text);
    }
    #endregion

    private void OnDisconnected()
    {
        UnityEngine.Debug.Log("Disconnected");
    }

    #region 关闭面板


    protected override void onHide(string childView = null)
    {
    }

    protected override void onDestroy()
    {
        // Removes the same handlers onInit added, so the static events stop calling into a
        // destroyed panel.
        OnlineEvent.onConnectedGs -= OnConnect;
        OnlineEvent.onDisconnectedGs -= OnDisconnected;
    }
    #endregion

    protected override void Awake()
    {
        base.Awake();
        // The order of GameObjects in GameObjectData must match these indices; reordering the list
        // on the object rebinds every widget.
        GameObjectData data = this.gameObject.GetComponent<GameObjectData>();
        m_ServerPanel = data.GameObjects[0].gameObject;
        m_StartGamePanel = data.GameObjects[1].gameObject;
        btn_ServerList = data.GameObjects[2].gameObject;
        txt_ServerList = data.GameObjects[3].gameObject;
        btn_EnterGame = data.GameObjects[4].gameObject;
        btn_Switch = data.GameObjects[5].gameObject;
        m_ServerListPanel = data.GameObjects[6].gameObject;
        btn_OldLeftServer = data.GameObjects[7].gameObject;
        txt_recent1 = data.GameObjects[8].gameObject;
        btn_OldMiddleServer = data.GameObjects[9].gameObject;
        txt_recent2 = data.GameObjects[10].gameObject;
        scp_heros = data.GameObjects[11].gameObject;
        m_cell = View.AddComponentIfNotExist<GServerSelectCell>(data.GameObjects[12].gameObject);
        m_PlatformLoginPanel = data.GameObjects[13].gameObject;
        inp_username = data.GameObjects[14].gameObject;
        inp_password = data.GameObjects[15].gameObject;
        btn_ok = data.GameObjects[16].gameObject;


        // Registers the view with ViewMgr after all widgets are bound.
        ViewMgr.Ins.addView(this);
    }
}
