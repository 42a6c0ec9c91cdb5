/*
 * Drives the settings panel. Awake binds the widgets from a GameObjectData list by fixed index.
 * onInit restores the saved audio, voice, photo and chest-message choices into toggles and wires
 * their handlers, and onShow/onHide attach the chat filter toggles and the log-off subscription
 * for each visible period. Toggle changes go to PlayerPrefsData, to AudioManager, out through
 * SettingEvent, or to the game server as a chat setting. Logging out raises SettingEvent.OnLogOff,
 * which this panel also listens to while shown, so that it hides.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class SettingPanel : View
{
    //音乐Id
    private int nPlayMusicId = 0;

   //音乐开关
    private GameObject ckb_music = null;
    //音效开关
    private GameObject ckb_sound_ffect = null;

    //关闭按钮
    private GameObject btn_close = null;
    private GameObject m_gBgImage = null;
    private GameObject m_account = null;
    private GameObject txt_login_plat = null;
    private GameObject btn_quit = null;
    private GameObject btn_toLogin = null;

	//语音开启
	private GameObject ckb_voice_open = null;
	//语音关闭
	private GameObject ckb_voice_close = null;
	//语音wifi下开启
	private GameObject ckb_voice_only_wifi = null;


	//图片开启
	private GameObject ckb_photo_open = null;
	//图片关闭
	private GameObject ckb_photo_close = null;
	//图片wifi下开启
	private GameObject ckb_photo_only_wifi = null;

    private GameObject txt_role_id = null;

    //聊天设置
    private GameObject ckb_chat_only_eachother = null;
    private GameObject ckb_chat_all = null;

    //宝箱分享
    private GameObject ckb_box_send_msg = null;

    protected override void onInit()
    {
        UIEventListener.Get(btn_close).onClick = OnClickClose;

        UIEventListener.Get(btn_toLogin).onClick = ToLogin;

        //音乐开关监听
        Toggle tog_music = ckb_music.GetComponent<Toggle>();
        // The listener is attached before isOn is restored. If the saved value differs from the
        // toggle's current state, Unity raises onValueChanged and OnMusicChange pushes the saved
        // flag into AudioManager; if they match, nothing fires.
        tog_music.onValueChanged.AddListener(OnMusicChange);
        tog_music.isOn = PlayerPrefsData.bMusic;

        //音效开关监听
        Toggle tog_sound = ckb_sound_ffect.GetComponent<Toggle>();
        tog_sound.onValueChanged.AddListener(OnSoundffect);
        tog_sound.isOn = PlayerPrefsData.bSoundEffect;

        // Order: the server gets the log-off message, then the saved account is cleared, then
        // OnLogOff subscribers get the role id, and only then does the SDK logout run. While the
        // panel is shown it is one of those subscribers, so it hides itself.
        UIEventListener.Get(btn_quit).onClick = (UIEventListener.VoidDelegate)((GameObject go) =>
        {
            gs.online.msg.CLogoffAcount csLogoOff = new gs.online.msg.CLogoffAcount();
            Client2Gs.Ins.Send(csLogoOff);

            PlayerPrefsData.Account = string.Empty;
            if (SettingEvent.OnLogOff != null)
            {
                SettingEvent.OnLogOff(Singleton<RoleMgr>.Ins.RoleId);
            }

            Singleton<SdkMgr>.Ins.Logout();
        });

		Toggle tog_voice_open = ckb_voice_open.GetComponent<Toggle>();
		Toggle tog_voice_close = ckb_voice_close.GetComponent<Toggle>();
		Toggle tog_voice_only_wifi = ckb_voice_only_wifi.GetComponent<Toggle>();
		// isOn is restored before any voice listener is attached, so showing the saved choice
		// never calls VoicechangeHandle or raises VoiceSetChange. A value matching none of the
		// three cases leaves all three toggles as they are.
		switch (PlayerPrefsData.VoiceOpencondition)
		{
			case PlayerPrefsData.OpenCondition.Voice_open_all:
				tog_voice_open.isOn = true;
				break;

			case PlayerPrefsData.OpenCondition.Voice_close:
            tog_voice_close.isOn = true;
				break;

			case PlayerPrefsData.OpenCondition.Voice_open_only_wifi:
            tog_voice_only_wifi.isOn = true;
				break;
		}
		tog_voice_open.onValueChanged.AddListener(OnVoiceOpen);
		tog_voice_close.onValueChanged.AddListener(OnVoiceClose);
		tog_voice_only_wifi.onValueChanged.AddListener(OnVoiceOpenOnlyWifi);

		Toggle tog_photo_open = ckb_photo_open.GetComponent<Toggle>();
		Toggle tog_photo_close = ckb_photo_close.GetComponent<Toggle>();
		Toggle tog_photo_only_wifi = ckb_photo_only_wifi.GetComponent<Toggle>();
		// Same restore-then-listen order as the voice toggles, so restoring never raises
		// PhotoSetChange.
		switch (PlayerPrefsData.PhotoOpencondition)
		{
			case PlayerPrefsData.OpenCondition.Photo_open_all:
				tog_photo_open.isOn = true;
				break;

			case PlayerPrefsData.OpenCondition.Photo_close:
            tog_photo_close.isOn = true;
				break;

			case PlayerPrefsData.OpenCondition.Photo_open_only_wifi:
            tog_photo_only_wifi.isOn = true;
				break;
		}
		tog_photo_open.onValueChanged.AddListener(OnPhotoOpen);
		tog_photo_close.onValueChanged.AddListener(OnPhotoClose);
		tog_photo_only_wifi.onValueChanged.AddListener(OnPhotoOpenOnlyWifi);

        // Restored before its listener is added, so only a player's change writes
        // bSendMsgWhenBoxOpen back.
        Toggle tog_box_send_msg = ckb_box_send_msg.GetComponent<Toggle>();
        tog_box_send_msg.isOn = PlayerPrefsData.bSendMsgWhenBoxOpen;
        tog_box_send_msg.onValueChanged.AddListener((v) =>
        {
            PlayerPrefsData.bSendMsgWhenBoxOpen = v;
        });        
    }

    /// <summary>
    /// Runs on every show, so the chat listeners added here must be removed in onHide. Otherwise
    /// each reopen would stack another handler and send one CSetChat per copy.
    /// </summary>
    protected override void onShow(object param = null, string childView = null)
    {
		//(incoming chat message display setting)
		Toggle tog_chat = ckb_chat_all.GetComponent<Toggle>();
		// Only switches a toggle on, never off. The toggle is set before its listener is attached,
		// so opening the panel sends no chat setting to the server.
		if (PlayerPrefsData.recvChatMsgCondition == PlayerPrefsData.RecvChatMessageCondition.RecvChatMsg_all)
		{
			tog_chat.isOn = true;
		}
        tog_chat.onValueChanged.AddListener(OnRecvAllMsg);

		tog_chat = ckb_chat_only_eachother.GetComponent<Toggle>();
		if (PlayerPrefsData.recvChatMsgCondition == PlayerPrefsData.RecvChatMessageCondition.RecvChatMsg_only_eachother)
		{
			tog_chat.isOn = true;
		}
        tog_chat.onValueChanged.AddListener(OnRecvOnlyEachother);
    

        // Paired with the removal in onHide, so a log-off hides the panel only while it is shown.
        SettingEvent.OnLogOff += OnDisconnected;

        // An account login shows the quit button and label text 179; any other status shows the
        // go-to-login button and text 26.
        if (LoginMgr.Ins.m_nLoginStatus == LoginMgr.LoginStatus.Status_account)
        {
            btn_quit.SetActive(true);
            btn_toLogin.SetActive(false);
            
            txt_login_plat.SetLabelText(Utils.GetString(179));
        }
        else
        {
            btn_quit.SetActive(false);
            btn_toLogin.SetActive(true);

            txt_login_plat.SetLabelText(Utils.GetString(26));
        }

        txt_role_id.SetLabelText(Singleton<RoleMgr>.Ins.RoleId);

        // Checked after the login-status branch, so without SDK login the quit button stays hidden
        // even for an account login.
        if (!GameConst.IsSdkLogin)
        {
            btn_quit.SetActive(false);
        }
    }
        
    protected override void onHide(string childView = null)
    {
        SettingEvent.OnLogOff -= OnDisconnected;
        
		Toggle tog_chat = ckb_chat_all.GetComponent<Toggle>();
		tog_chat.onValueChanged.RemoveListener(OnRecvAllMsg);

		tog_chat = ckb_chat_only_eachother.GetComponent<Toggle>();
		tog_chat.onValueChanged.RemoveListener(OnRecvOnlyEachother);
    }

    /// <summary>
    /// Ignores the role id passed by OnLogOff; any log-off hides the panel.
    /// </summary>
    private void OnDisconnected(long id)
    {
        Hide();
    }

    private void OnClickClose(GameObject go)
    {
        Hide();
    }

    private void OnMusicChange(Boolean bCheck)
    {
        PlayerPrefsData.bMusic = bCheck;
        SingletonMono<AudioManager>.Ins.EnableBgAudio = bCheck;
    }

    private void OnSoundffect(Boolean bCheck)
    {
        PlayerPrefsData.bSoundEffect = bCheck;
        SingletonMono<AudioManager>.Ins.EnableEffectAudio = bCheck;
    }

	/// <summary>
	/// Acts only on a true value, so switching a toggle off does nothing. The stored condition
	/// changes only when one of the three toggles is switched on.
	/// </summary>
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
            VoicechangeHandle(PlayerPrefsData.OpenCondition.Voice_close);;
		}
	}

	private void OnVoiceOpenOnlyWifi(Boolean bCheck)
	{
		if (bCheck)
		{
            VoicechangeHandle(PlayerPrefsData.OpenCondition.Voice_open_only_wifi);
		}
	}
    /// <summary>
    /// Saves the condition before raising VoiceSetChange, so subscribers that read PlayerPrefsData
    /// see the new value.
    /// </summary>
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
    /// <summary>
    /// Same save-then-notify order as VoicechangeHandle, here for PhotoSetChange.
    /// </summary>
    private void PhotochangeHandle(PlayerPrefsData.OpenCondition type)
    {
        PlayerPrefsData.PhotoOpencondition = type;

        if (SettingEvent.PhotoSetChange != null)
        {
            SettingEvent.PhotoSetChange(type);
        }
    }

    /// <summary>
    /// Stores the filter locally and then sends onlyFriendChat false; OnRecvOnlyEachother does the
    /// same with true.
    /// </summary>
    private void OnRecvAllMsg(Boolean bCheck)
    {
        if (bCheck)
        {
            PlayerPrefsData.recvChatMsgCondition = PlayerPrefsData.RecvChatMessageCondition.RecvChatMsg_all;
            SendsetChatMsg(false);
        }
    }

    private void OnRecvOnlyEachother(Boolean bCheck)
    {
        if (bCheck)
        {
            PlayerPrefsData.recvChatMsgCondition = PlayerPrefsData.RecvChatMessageCondition.RecvChatMsg_only_eachother;
            SendsetChatMsg(true);
        }
    }

    /// <summary>
    /// Sends the flag as given; the caller has already stored the local filter before this runs.
    /// </summary>
    private void SendsetChatMsg(Boolean bOnlyEachOther)
    {
        gs.setting.msg.CSetChat setchat = new gs.setting.msg.CSetChat();
        setchat.onlyFriendChat = bOnlyEachOther;
        Client2Gs.Ins.Send(setchat);
    }

    protected override void Awake()
    {
        base.Awake();

        // Indexes 0 to 17 map to fields by position. The GameObjectData list on this object must
        // hold at least 18 entries in exactly this order; if it is reordered, the wrong widgets
        // are bound.
        var data = this.gameObject.GetComponent<GameObjectData>();
        ckb_music = data.GameObjects[0].gameObject;
        ckb_sound_ffect = data.GameObjects[1].gameObject;
        btn_close = data.GameObjects[2].gameObject;
        m_gBgImage = data.GameObjects[3].gameObject;
        m_account = data.GameObjects[4].gameObject;
        txt_login_plat = data.GameObjects[5].gameObject;
        btn_quit = data.GameObjects[6].gameObject;
        btn_toLogin = data.GameObjects[7].gameObject;
		ckb_voice_open = data.GameObjects[8].gameObject;
		ckb_voice_close = data.GameObjects[9].gameObject;
		ckb_voice_only_wifi = data.GameObjects[10].gameObject;
		ckb_photo_open = data.GameObjects[11].gameObject;
		ckb_photo_close = data.GameObjects[12].gameObject;
		ckb_photo_only_wifi = data.GameObjects[13].gameObject;
        txt_role_id = data.GameObjects[14].gameObject;
        ckb_chat_only_eachother = data.GameObjects[15].gameObject;
        ckb_chat_all = data.GameObjects[16].gameObject;
        ckb_box_send_msg = data.GameObjects[17].gameObject;
        
        ViewMgr.Ins.addView(this);
    }
    /// <summary>
    /// Hides this panel before showing the login panel.
    /// </summary>
    void ToLogin(GameObject o) {
        Hide();
        ViewMgr.Ins.ShowView<LoginTestPanel>();
    }
}
