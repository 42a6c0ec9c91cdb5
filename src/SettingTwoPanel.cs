/*
 * Drives a smaller settings panel with only music, sound effect, login label, role id, log-off and
 * go-to-login controls. Awake binds the widgets by fixed index, and onInit wires the audio toggles
 * and the buttons. Each time the panel opens, onShow/onHide manage the OnLogOff subscription and
 * the label text. Audio changes are both saved to PlayerPrefsData and applied to AudioManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class SettingTwoPanel : View
{
    //音乐Id
    private int nPlayMusicId = 0;

    private GameObject m_gBgImage = null;
    private GameObject m_rawImage = null;

    //音乐开关
    private GameObject ckb_music = null;
    //音效开关
    private GameObject ckb_sound_ffect = null;
    //账号
    private GameObject m_account = null;
    //账号绑定开关
    private GameObject txt_login_plat = null;
    private GameObject txt_role_id = null;
    //退出登录按钮
    private GameObject btn_quit = null;

    GameObject btn_toLogin;

     //关闭按钮
    private GameObject btn_close = null;
    protected override void onInit()
    {
        // The platform label is hidden once here; onShow keeps writing its text but never
        // reactivates it.
        txt_login_plat.SetActive(false);
        UIEventListener.Get(btn_close).onClick = OnClickClose;
        UIEventListener.Get(btn_toLogin).onClick = ToLogin;
        //音乐开关监听
        Toggle tog_music = ckb_music.GetComponent<Toggle>();
        tog_music.onValueChanged.AddListener(OnMusicChange);
        // Only a saved true is applied. Because the listener is already attached, switching the
        // toggle on fires OnMusicChange and starts the music. A saved false never touches the
        // toggle, so its prefab state stands.
        if (PlayerPrefsData.bMusic)
        {
            tog_music.isOn = true;
        }

        //音效开关监听
        Toggle tog_sound = ckb_sound_ffect.GetComponent<Toggle>();
        tog_sound.onValueChanged.AddListener(OnSoundffect);
        if (PlayerPrefsData.bSoundEffect)
        {
            tog_sound.isOn = true;
        }

        // Unlike SettingPanel, OnLogOff is raised before the server log-off is sent, and no SDK
        // logout follows.
        UIEventListener.Get(btn_quit).onClick = (UIEventListener.VoidDelegate)((GameObject go) =>
        {
            PlayerPrefsData.Account = string.Empty;
            if (SettingEvent.OnLogOff != null)
            {
                SettingEvent.OnLogOff(Singleton<RoleMgr>.Ins.RoleId);
            }

            gs.online.msg.CLogoffAcount csLogoOff = new gs.online.msg.CLogoffAcount();
            Client2Gs.Ins.Send(csLogoOff);

        });
    }

    protected override void onShow(object param = null, string childView = null)
    {

       
        SettingEvent.OnLogOff += OnDisconnected;

        if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_account)
        {
            btn_quit.SetActive(true);
            btn_toLogin.SetActive(false);
            // Only the QQ and Weixin channels set a label; any other channel with account status
            // leaves the label as it was.
            if (LoginMgr.Ins.m_nLoginChannel == LoginMgr.LoginChannel.Login_QQ)
            {
                txt_login_plat.SetLabelText(Utils.GetString(24));
            }
            else if (LoginMgr.Ins.m_nLoginChannel == LoginMgr.LoginChannel.Login_Weixin)
            {
                txt_login_plat.SetLabelText(Utils.GetString(25));
            }
        }
        else
        {
            btn_quit.SetActive(false);
            btn_toLogin.SetActive(true);
            txt_login_plat.SetLabelText(Utils.GetString(26));
        }
        txt_role_id.SetLabelText(Singleton<RoleMgr>.Ins.RoleId);
    }

    protected override void onHide(string childView = null)
    {
       
        SettingEvent.OnLogOff -= OnDisconnected;

    }

    /// <summary>
    /// Subscribed only between onShow and onHide, so a log-off hides the panel just while it is
    /// shown.
    /// </summary>
    private void OnDisconnected(long id)
    {
        Hide();
    }

    private void OnClickClose(GameObject go)
    {
        Hide();
    }



    /// <summary>
    /// Persists the choice and applies it. It then starts the named background track on true or
    /// stops the current one on false.
    /// </summary>
    private void OnMusicChange(Boolean bCheck)
    {
        PlayerPrefsData.bMusic = bCheck;
        SingletonMono<AudioManager>.Ins.EnableBgAudio = bCheck;

        if (bCheck)
            SingletonMono<AudioManager>.Ins.PlayMusicBg("youxiwaibgm");
        else
            SingletonMono<AudioManager>.Ins.StopMusicBg();
    }

    /// <summary>
    /// Persists and applies the effect flag; no sound is started or stopped here.
    /// </summary>
    private void OnSoundffect(Boolean bCheck)
    {
        PlayerPrefsData.bSoundEffect = bCheck;
        SingletonMono<AudioManager>.Ins.EnableEffectAudio = bCheck;
    }
    private void OnVoiceOpen(Boolean bCheck)
    {
        if (bCheck)
        {
            VoicechangeHandle(PlayerPrefsData.OpenCondition.Voice_open_all);
        }
    }

    private void OnVoiceClose(Boolean bCheck)
    {
        if (bCheck)
        {
            VoicechangeHandle(PlayerPrefsData.OpenCondition.Voice_close); ;
        }
    }

    private void OnVoiceOpenOnlyWifi(Boolean bCheck)
    {
        if (bCheck)
        {
            VoicechangeHandle(PlayerPrefsData.OpenCondition.Voice_open_only_wifi);
        }
    }
    private void VoicechangeHandle(PlayerPrefsData.OpenCondition type)
    {
        PlayerPrefsData.VoiceOpencondition = type;

        if (SettingEvent.VoiceSetChange != null)
        {
            SettingEvent.VoiceSetChange(type);
        }
    }

    private void OnPhotoOpen(Boolean bCheck)
    {
        if (bCheck)
        {
            PhotochangeHandle(PlayerPrefsData.OpenCondition.Photo_open_all);
        }
    }

    private void OnPhotoClose(Boolean bCheck)
    {
        if (bCheck)
        {
            PhotochangeHandle(PlayerPrefsData.OpenCondition.Photo_close); ;
        }
    }

    private void OnPhotoOpenOnlyWifi(Boolean bCheck)
    {
        if (bCheck)
        {
            PhotochangeHandle(PlayerPrefsData.OpenCondition.Photo_open_only_wifi);
        }
    }
    private void PhotochangeHandle(PlayerPrefsData.OpenCondition type)
    {
        PlayerPrefsData.PhotoOpencondition = type;

        if (SettingEvent.PhotoSetChange != null)
        {
            SettingEvent.PhotoSetChange(type);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Indexes 0 to 9 map to fields by position, so the GameObjectData list must hold at least
        // 10 entries in this order.
        var data = this.gameObject.GetComponent<GameObjectData>();
        m_gBgImage = data.GameObjects[0].gameObject;
        m_rawImage = data.GameObjects[1].gameObject;
        ckb_music = data.GameObjects[2].gameObject;
        ckb_sound_ffect = data.GameObjects[3].gameObject;
        m_account = data.GameObjects[4].gameObject;
        txt_login_plat = data.GameObjects[5].gameObject;
        txt_role_id = data.GameObjects[6].gameObject;
        btn_quit = data.GameObjects[7].gameObject;
        btn_toLogin = data.GameObjects[8].gameObject;
        btn_close = data.GameObjects[9].gameObject;
        
        ViewMgr.Ins.addView(this);
    }
    /// <summary>
    /// Shows the login panel before hiding this one, the reverse of SettingPanel.ToLogin.
    /// </summary>
    void ToLogin(GameObject o)
    {
        ViewMgr.Ins.ShowView<LoginTestPanel>();
        Hide();
    }
}
