/*
 * Receives login, logout, log and WEIXIN login strings as a MonoBehaviour on a GameObject named
 * SdkMessager. It turns login data into a CPlatformLogin request and posts it over HTTP to
 * AUTH_ADDRESS. When the reply has code 0, it passes the user id, session and stored username to
 * RoleMgr.LoginPlatform. Ins finds or creates the SdkMessager object on first use and caches the
 * component.
 */
using auth.msg;
using System;
using UnityEngine;
using Share;

public class Messager : MonoBehaviour
{
    private static Messager MessageInstance;

    public static readonly string AUTH_ADDRESS = "http://203.0.113.10:9000/login";

    public Utils.VoidDelegate OnLogOutDelegate;

    private String username = String.Empty;

    /// <summary>
    /// Reuses an existing SdkMessager object, adding the component if the object lacks one. It
    /// builds a new object only when none exists, so the returned instance is not null.
    /// </summary>
    public static Messager Ins
    {
        get
        {
            if (MessageInstance == null)
            {
                GameObject messagerObject = GameObject.Find("SdkMessager");
                if (messagerObject != null)
                {
                    MessageInstance = messagerObject.GetComponent<Messager>();
                    if (MessageInstance == null)
                    {
                        MessageInstance = messagerObject.AddComponent<Messager>();
                    }
                }
                if (MessageInstance == null)
                {
                    MessageInstance = new GameObject("SdkMessager", typeof(Messager)).GetComponent<Messager>();
                }

            }
            return MessageInstance;
        }
    }

    public void Init()
    {
    }

    void Start()
    {
        // DontDestroyOnLoad applies only to root objects, so a parented instance is left to unload
        // with its scene.
        if (this.transform.parent == null)
        {
            DontDestroyOnLoad(this.gameObject);
        }
    }

    public void OnLoginSuccess(string str)
    {
        try
        {
            //登录成功
            string[] tokenArray = str.Split(',');

            Debug.LogError("UID=" + tokenArray[0]);//对应的是UID
            Debug.LogError("USERNAME=" + tokenArray[1]);//对应的是USERNAME
            Debug.LogError("ChanelType=" + tokenArray[3]);//对应的是渠道类型

            username = tokenArray[1];

            CPlatformLogin login = new CPlatformLogin();
            login.platform = 1;
            // Platform 1 data is a false flag followed by parts 0, 2 and 3. Part 1 is kept as
            // username instead.
            login.data.push(false);
            login.data.push(tokenArray[0]);
            login.data.push(tokenArray[2]);
            login.data.push(tokenArray[3]);
            Octets octets = new Octets();
            login.marshal(octets);
            HttpUtil.Post(AUTH_ADDRESS, octets.getBytes(),OnAuthResult);
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.Message);
        }
    }

    public void OnLogOut(string str)
    {
        // Only the delegate's current subscribers run. With none set, the method just logs.
        if (OnLogOutDelegate!=null)
        {
            OnLogOutDelegate();
        }
        Debug.LogError("OnLogOut");
    }

    public void OnPrintLog(string str)
    {
        Debug.LogError(str);
    }

    void OnAuthResult(byte[] response)
    {
        if (response != null)
        {
            auth.msg.SPlatformLogin sPlatformLogin = new auth.msg.SPlatformLogin();
            Share.Octets octets = new Share.Octets(response, response.Length);
            sPlatformLogin.unmarshal(octets);
            if (sPlatformLogin.code == 0)
            {
                Debug.LogError("UserId = " + sPlatformLogin.userId + " UserName = " + username);
                RoleMgr.LoginPlatform(sPlatformLogin.userId, sPlatformLogin.session, username);
            }
        }
        else
        {
            Debug.LogError("Http Auth Error");
        }
    }

    public void OnWeChatLogin(string str)
    {
        try
        {
            //微信登录返回
            CPlatformLogin login = new CPlatformLogin();
            // Platform 2 sends the received string as its single data entry.
            login.platform = 2;
            login.data.push(str);
            Octets octets = new Octets();
            login.marshal(octets);
            HttpUtil.Post(AUTH_ADDRESS, octets.getBytes(), OnAuthResult);
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex.Message);
        }
    }
}
