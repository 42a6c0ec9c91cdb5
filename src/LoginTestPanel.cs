/*
 * Runs a login panel that shows either a test-server account form or an SDK login page, chosen
 * from GameConst.IsCheck each time it is shown. The account form sends a CBoundRole message
 * through Client2Gs. The SDK path either calls SdkMgr.Login, or authorizes with Social for the
 * WEIXIN platform, posts the result to the auth server and passes the reply to
 * RoleMgr.LoginPlatform. The server replies SBoundRole and SLoginFinished arrive through static
 * handlers that onShow subscribes and onHide removes, and either reply closes the panel.
 */
using cfg;
using gs.online.msg;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 登录界面
/// </summary>
public class LoginTestPanel : View
{
    private bool _isWeChat;
    private GameObject btn_return;
    private GameObject inp_passward;
    private GameObject inp_use_name;
    private GameObject btn_login;
    private GameObject btn_qq;
    private GameObject txt_visit_name;
    private GameObject m_login_test_page;
    private GameObject m_login_page;
    private GameObject m_head;
    private GameObject m_frame;
    private GameObject btn_return_sdk;
    /// <summary>
    /// Name taken from the WEIXIN authorization reply, kept until OnAuthResult passes it to
    /// RoleMgr.LoginPlatform.
    /// </summary>
    private string userName = string.Empty;

    protected override void onInit()
    {
        /// 返回
        UIEventListener.Get(btn_return).onClick = OnReturn;

        /// 返回
        UIEventListener.Get(btn_return_sdk).onClick = OnReturnSDKHandle;

        /// 查看检查服
        UIEventListener.Get(btn_login).onClick = OnLogin;

        /// qq 登录
        UIEventListener.Get(btn_qq).onClick = OnLoginQQ;
    }

    protected override void onShow(object param = null, string childView = null)
    {
        if (GameConst.IsCheck)
        {
            m_login_test_page.SetActive(true);
            m_login_page.SetActive(false);
        }
        else
        {
            m_login_page.SetActive(true);
            m_login_test_page.SetActive(false);
        }
        /// 长连接登录初始化
        SBoundRole.handler += SBoundRoleHandle;
        SLoginFinished.handler += SLoginFinishedHandle;

        SetData();

        // Both return buttons are hidden on every show, even though onInit bound their click
        // handlers.
        btn_return_sdk.SetActive(false);

        btn_return.SetActive(false);
    }

    protected override void onHide(string childView = null)
    {
        SBoundRole.handler -= SBoundRoleHandle;
        SLoginFinished.handler -= SLoginFinishedHandle;
    }

    void OnConnect()
    {
        // Sends only the account. An empty input shows alert 27 and sends nothing.
        var cmd = new CBoundRole();

        var account = GetInputText(inp_use_name);
        if (string.IsNullOrEmpty(account))
        {
            AlertBox.Show(27);
            return;
        }
        else
        {
            cmd.account = account;
        }
        Client2Gs.Ins.Send(cmd);
    }

    /// <summary>
    /// 仅内测专用
    /// </summary>
    void SBoundRoleHandle(SBoundRole s)
    {
        // Stores the account from the server reply, which replaces whatever OnLogin saved from the
        // input.
        PlayerPrefsData.Account = s.account;

        Singleton<RoleMgr>.Ins.IsVisitor = false;

        AlertBox.Show(10);
        Hide();
    }

    void SLoginFinishedHandle(SLoginFinished s)
    {
        Singleton<RoleMgr>.Ins.IsVisitor = false;

        AlertBox.Show(10);
        Hide();
    }

    /// <summary>
    /// 内测服专用登录
    /// </summary>
    void OnLogin(GameObject go)
    {
        // When offline, the button only calls Connect and reads no input.
        if (Singleton<RoleMgr>.Ins.IsOffLine)
        {
            Client2Gs.Ins.Connect();
            return;
        }

        string account = GetInputText(inp_use_name);
        // The account is saved before the empty check, so an empty input also overwrites the
        // stored account.
        PlayerPrefsData.Account = account;

        if (string.IsNullOrEmpty(account))
        {
            AlertBox.Show(27);
        }
        else
        {
            var cmd = new CBoundRole();
            cmd.account = account;
            cmd.sessionKey = GetInputText(inp_passward);
            // The version field carries the first two parts of GameConst.Version, or an empty
            // string.
            cmd.version = ReadyVeision();
            Client2Gs.Ins.Send(cmd);
        }
    }

    /// <summary>
    /// qq登录
    /// </summary>
    void OnLoginQQ(GameObject go)
    {
        // Without SDK login, this button falls back to Client2Gs.Connect, as OnLogin does when
        // offline.
        if (!GameConst.IsSdkLogin)
        {
            Client2Gs.Ins.Connect();
            return;
        }
        GameConst.FirstSdk = true;

        if (_isWeChat)
        {
            Social.Authorize(Platform.WEIXIN, AuthCallback);
        }
        else
        {
            ///组合各平台的登录请求
            Singleton<SdkMgr>.Ins.Login();
        }
    }

    void OnLoginweChat(GameObject go)
    {
        m_login_test_page.SetActive(true);
        m_login_page.SetActive(false);
    }

    void SetData()
    {
        View.SetHeadSprite(m_head, Singleton<RoleMgr>.Ins.HeadId);
        View.SetHeadFrameSprite(m_frame, Singleton<RoleMgr>.Ins.HeadFrameId);
    }

    void AuthCallback(Platform platform, int stCode, Dictionary<string, string> message)
    {
        // Only status 200 is handled, and other codes are dropped without a log. message must
        // contain a name key, because that lookup sits outside the try block and would throw
        // KeyNotFoundException.
        if (stCode == 200)
        {
            userName = message["name"];
            foreach (var item in message)
            {
                Debug.LogError("key = " + item.Key);
            }
            if (platform == Platform.WEIXIN)
            {
                try
                {
                    auth.msg.CPlatformLogin loign = new auth.msg.CPlatformLogin();
                    loign.platform = 2;
                    // uid takes priority over openid when both exist. If neither exists, the
                    // request is posted with empty data.
                    if (message.ContainsKey("uid"))
                    {
                        loign.data.push(message["uid"]);
                    }
                    else if (message.ContainsKey("openid"))
                    {
                        loign.data.push(message["openid"]);
                    }
                    Share.Octets octets = new Share.Octets();
                    // The request is marshalled into an Octets buffer and its bytes are posted.
                    // OnAuthResult decodes the reply.
                    loign.marshal(octets);
                    HttpUtil.Post(Messager.AUTH_ADDRESS, octets.getBytes(), OnAuthResult);
                }
                catch (System.Exception ex)
                {
                    Debug.LogError(ex.Message);
                }
            }
        }
    }

    private static string ReadyVeision()
    {
        var versionArray = GameConst.Version.Split('.');
        if (versionArray.Length == 4)
        {
            return versionArray[0] + '.' + versionArray[1];
        }
        return string.Empty;
    }

    void OnAuthResult(byte[] response)
    {
        if (response != null)
        {
            auth.msg.SPlatformLogin sPlatformLogin = new auth.msg.SPlatformLogin();
            Share.Octets octets = new Share.Octets(response, response.Length);
            sPlatformLogin.unmarshal(octets);
            // Only code 0 logs the player in. Any other code is ignored without a message.
            if (sPlatformLogin.code == 0)
            {
                Debug.LogError("UserId = " + sPlatformLogin.userId + " UserName = " + userName);
                RoleMgr.LoginPlatform(sPlatformLogin.userId, sPlatformLogin.session, userName);
            }
        }
        else
        {
            Debug.LogError("Http Auth Error");
        }
    }

    #region UI
    protected override void Awake()
    {
        base.Awake();

        GameObjectData gameObjectComponent = gameObject.GetComponent<GameObjectData>();

        // GameObjectData slots are read by fixed index, so the prefab's list order must match
        // indices 0 to 10 here.
        btn_return = gameObjectComponent.GameObjects[0].gameObject;
        inp_passward = gameObjectComponent.GameObjects[1].gameObject;
        inp_use_name = gameObjectComponent.GameObjects[2].gameObject;
        btn_login = gameObjectComponent.GameObjects[3].gameObject;
        btn_qq = gameObjectComponent.GameObjects[4].gameObject;
        txt_visit_name = gameObjectComponent.GameObjects[5].gameObject;
        m_login_test_page = gameObjectComponent.GameObjects[6].gameObject;
        m_login_page = gameObjectComponent.GameObjects[7].gameObject;
        m_head = gameObjectComponent.GameObjects[8].gameObject;
        m_frame = gameObjectComponent.GameObjects[9].gameObject;
        btn_return_sdk = gameObjectComponent.GameObjects[10].gameObject;

        ViewMgr.Ins.addView(this);
    }

    /// <summary>
    /// 返回
    /// </summary>
    void OnReturn(GameObject o)
    {
        Hide();
    }

    /// <summary>
    /// 返回
    /// </summary>
    void OnReturnSDKHandle(GameObject o)
    {
        Hide();
    }
    #endregion
}
