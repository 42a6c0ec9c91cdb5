/*
 * Signs a player in through a social platform and hands the result to RoleMgr. OnLoginQQ either
 * asks Social to authorize or passes the login to SdkMgr. AuthCallback keeps the returned name and
 * posts the platform's user id to the auth server. OnAuthResult decodes the reply and passes user
 * id, session and the kept name to RoleMgr.LoginPlatform. The static userName carries the name
 * between the two callbacks, so each auth reply pairs with the latest authorization. Init only
 * creates two folders under the persistent path.
 */
using UnityEngine;
using System.IO;
using gs.battle.msg;
using Share;
using System;
using System.Collections.Generic;
using auth.msg;

public class LoginMgr
{
    //控制登陆方式
    public static LoginMgr Ins = new LoginMgr();
    /// <summary>
    /// Chooses the route in OnLoginQQ: true goes through Social.Authorize, false through SdkMgr.
    /// </summary>
    public static bool IsWeChat = true;
    public enum LoginChannel
    {
        Login_QQ = 1,
        Login_Weixin = 2,       
    }
    public LoginChannel m_nLoginChannel;

    public int audioId;
    public int bgAudioId;
    public enum LoginStatus
    {
        Status_off = 1,//没登陆
        Status_guest = 2,//游客登陆
        Status_account = 3,//账号登陆
    }

    public LoginStatus m_nLoginStatus = LoginStatus.Status_off;

    public void Init()
    {
        //创建新的文件夹
        CreatPath("photofile");
        CreatPath("headfile");
    }

    /// <summary>
    /// The folder is created only when absent, so calling Init again leaves existing folders and
    /// their files untouched.
    /// </summary>
    public void CreatPath(string directory)
    {
        string persistPath = Utils.GetPersistentPath(directory);

        if (!Directory.Exists(persistPath))
        {
            Directory.CreateDirectory(persistPath);
        }
    }

    private static string userName = string.Empty;
    private static Social.AuthDelegate qc;
    public static void OnLoginQQ()
    {
        GameConst.FirstSdk = true;
        if (IsWeChat == true)
        {
            int platform = 1;
            // The delegate is created on first use and reused, so every authorization reports to
            // the same AuthCallback.
            if (qc == null)
                qc = AuthCallback;
            Social.Authorize((Platform)platform, qc);
        }
        else
        {
            Singleton<SdkMgr>.Ins.Login();
        }
    }

    private static void AuthCallback(Platform platform, int stCode, Dictionary<string, string> message)
    {
        // Only status 200 goes on; any other code ends the flow here with nothing logged.
        if (stCode == 200)
        {
            // 循环遍历出它的返回参数
            userName = message["name"];
            foreach (KeyValuePair<string, string> kv in message)
            {
                Debug.LogError("key = " + kv.Key);
            }

            // Only a WEIXIN reply is posted to the auth server; replies from other platforms stop
            // after the name is stored.
            if (platform == Platform.WEIXIN)
            {             
                try
                {
                    //3.向服务端发送唯一ID和登陆账号
                    CPlatformLogin req = new CPlatformLogin();
                    req.platform = 2;
                    // "uid" wins over "openid"; when neither key exists the request is still sent
                    // with no id.
                    if (message.ContainsKey("uid"))
                        req.data.push(message["uid"]);
                    else if (message.ContainsKey("openid"))
                        req.data.push(message["openid"]);
                    Octets octs = new Octets();
                    req.marshal(octs);
                    string url = Messager.AUTH_ADDRESS;
                    byte[] data = octs.getBytes();
                    if (qd == null)
                    {
                        qd = OnAuthResult;
                    }                    
                    HttpUtil.Post(url, data, qd);
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.Message);
                }
            }
        }
    }
    private static HttpUtil.OnHttpRequestDone qd;
    private static void OnAuthResult(byte[] response)
    {
        // A null response means the HTTP request failed; a reply with a non-zero code is dropped
        // without a log.
        if (response != null)
        {
            SPlatformLogin res = new SPlatformLogin();
            Octets Re_octets = new Octets(response, response.Length);
            res.unmarshal(Re_octets);

            if (res.code == 0)
            {
                Debug.LogError("UserId = " + res.userId + " UserName = " + userName);
                // userName is the value stored by the most recent successful AuthCallback.
                RoleMgr.LoginPlatform(res.userId, res.session, userName);
            }
        }
        else
        {
            Debug.LogError("Http Auth Error");
        }
    }
}
