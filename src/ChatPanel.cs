/*
 * Runs a private-chat window with a contact list on one side and the selected contact's message
 * record on the other, plus text, emoji and voice input. onShow subscribes to the server chat
 * messages and GVoiceEvent callbacks, picks the current contact and calls Refresh; onHide removes
 * the same handlers and resets state through Clear, so the two must stay paired. The selected
 * contact lives in ChatMgr._currentId and _currentOtherInfo, and both scroll panels rebuild from
 * ClientChatRecord through their cell callbacks. Voice messages take two steps: press and release
 * on the record button, then an upload callback that stores and sends the message.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using gs.chat.msg;
using System.Text.RegularExpressions;

public class ChatPanel : View
{
    /// <summary>
    /// Anchored at both ends, so it matches only a message that is exactly a percent sign followed
    /// by digits, such as "%7"; text with anything else around the tag never matches and is shown
    /// as ordinary text.
    /// </summary>
    private static readonly Regex m_spriteTagRegex = new Regex(@"^%(\d+)$", RegexOptions.IgnoreCase);
    private ChatMgr _chatMgr;
    /// <summary>
    /// The message list of the selected contact; SetChatRecordCallBack indexes into it, so it must
    /// be assigned before the record panel is reset.
    /// </summary>
    private List<ClientRoleChatOne> _currentChat;
    private string _countext;
    private int _time;
    private ChatRoleInfo _currentOtherInfo;
    private UIScrollPanel _roleScp;
    private UIScrollPanel _chatRecordScp;
    private UIScrollPanel _emojiScp;
    /// <summary>
    /// Contact id captured when the record button is released; OnUpdateVoiceFileSuccess sends the
    /// uploaded voice to this id, and the failure handlers set it back to zero.
    /// </summary>
    private long _currentVoiceId;
    private string _currentPlayVoice;
    private bool _isVoiceRecording;

    protected override void onInit()
    {
        // These are template cells for the scroll panels, so they start hidden.
        m_cell.gameObject.SetActive(false);
        m_cell_0.gameObject.SetActive(false);
        m_cell_1.gameObject.SetActive(false);
        m_chat_setting.SetActive(false);
        m_voice_tip.SetActive(false);
        m_inp_voice.SetActive(false);

        m_emoji_page.SetActive(false);

        _chatMgr = Singleton<ChatMgr>.Ins;
        _chatRecordScp = scp_content.GetComponent<UIScrollPanel>();
        _roleScp = scp_chat_players.GetComponent<UIScrollPanel>();
        _emojiScp = scp_emoji.GetComponent<UIScrollPanel>();

        UIEventListener.Get(btn_setting).onClick = ShowSetting;
        UIEventListener.Get(btn_setting_return).onClick = HideSetting;
        UIEventListener.Get(m_chat_setting_bg).onClick = HideSetting;

        UIEventListener.Get(m_mute).onClick = SetMute;
        UIEventListener.Get(m_stick).onClick = SetStick;
        UIEventListener.Get(btn_del_all).onClick = DelChat;
        UIEventListener.Get(btn_del).onClick = ClearRecord;
        UIEventListener.Get(btn_change_text).onClick = OnChangeText;
        UIEventListener.Get(btn_change_voice).onClick = OnChangeVoice;
        UIEventListener.Get(btn_send).onClick = OnSendText;
        UIEventListener.Get(btn_record).onDown = OnVoiceDown;
        UIEventListener.Get(btn_record).onUp = OnVoiceUp;
        UIEventListener.Get(btn_return).onClick = OnClose;
        UIEventListener.Get(btn_emoji).onClick = OnEmoji;

        // Tapping the emoji page's background closes the page.
        ClickListener.Get(m_emoji_image_bg).onClick = (GameObject o) =>
        {
            m_emoji_page.SetActive(false);
        };

        SetEmojiData();
    }

    void OnEmoji(GameObject go)
    {
        m_emoji_page.SetActive(!m_emoji_page.activeSelf);
    }
    
    protected override void onShow(object param = null, string childView = null)
    {
        // The flag is raised while the panel is visible and lowered in onHide.
        Singleton<ChatMgr>.Ins.bChatpanelShowing = true;
        SReceiveChat.handler += SReceiveChatHandle;
        SSendMsg.handler += SSendMsgHandle;
        SQueryInfo.handler += SQueryInfoHandle;
        SChatError.handler += SChatErrorHandle;

        GVoiceEvent.onUpdateVoiceFileSuccess += OnUpdateVoiceFileSuccess;
        GVoiceEvent.onUpdateVoiceFileFail += OnUpdateVoiceFileFail;
        GVoiceEvent.onDownloadVoiceFileSuccess += OnDownloadVoiceFileSuccess;
        GVoiceEvent.onDownloadVoiceFileFail += OnDownloadVoiceFileFail;
        GVoiceEvent.onPlayVoiceFileEnd += OnPlayVoiceFileEnd;

        // Chooses the contact to open: the id already held by ChatMgr comes first, then the first
        // entry of ChatOtherIds, and otherwise no contact is selected and Refresh shows the empty
        // state.
        if (_chatMgr._currentId != 0)
        {
            SetCurrent(_chatMgr._currentId);
        }
        else if (Singleton<ClientChatRecord>.Ins.ChatOtherIds.Count > 0)
        {
            SetCurrent(Singleton<ClientChatRecord>.Ins.ChatOtherIds[0]);
        }
        Refresh();
    }

    protected override void onHide(string childView = null)
    {
        Singleton<ChatMgr>.Ins.bChatpanelShowing = false;
        SReceiveChat.handler -= SReceiveChatHandle;
        SSendMsg.handler -= SSendMsgHandle;
        SQueryInfo.handler -= SQueryInfoHandle;
        SChatError.handler -= SChatErrorHandle;
        GVoiceEvent.onUpdateVoiceFileSuccess -= OnUpdateVoiceFileSuccess;
        GVoiceEvent.onUpdateVoiceFileFail -= OnUpdateVoiceFileFail;
        GVoiceEvent.onDownloadVoiceFileSuccess -= OnDownloadVoiceFileSuccess;
        GVoiceEvent.onDownloadVoiceFileFail -= OnDownloadVoiceFileFail;
        GVoiceEvent.onPlayVoiceFileEnd -= OnPlayVoiceFileEnd;
        // Clear sets _currentId back to zero, so the next onShow chooses again unless something
        // sets an id before it.
        Clear();
    }

    private void SQueryInfoHandle(SQueryInfo s)
    {
        Refresh();
    }

    private void SChatErrorHandle(SChatError s)
    {
        Refresh();
    }

    private void SReceiveChatHandle(SReceiveChat s)
    {
        SetRoles();
        // For a voice message only the contact list is redrawn here; the record itself is redrawn
        // when OnDownloadVoiceFileSuccess fires.
        if (s.voiceTime > 0)
        {//语音类型在当个地方提示
            return;
        }
        else if (s.roleId == _chatMgr._currentId)
        {
            SetChatRecord();
        }
    }

    private void SSendMsgHandle(SSendMsg s)
    {
        SetRoles();
    }

    private void SetRoles()
    {
        // Clear followed by Reset rebuilds the list from ChatOtherIds. SetNoPosRoles calls
        // ResetNoPos instead, which the mute toggle and the cell click handler use.
        _roleScp.Clear();
        _roleScp.Reset(Singleton<ClientChatRecord>.Ins.ChatOtherIds.Count, SetRoleCallBack);
        // Fills in _currentOtherInfo when an id is selected but its info was never looked up, for
        // example after DelChat cleared the info.
        if (_chatMgr._currentId != 0 && _currentOtherInfo == null)
        {
            SetCurrent(_chatMgr._currentId);
        }
        btn_setting.SetActive(Singleton<ClientChatRecord>.Ins.ChatOtherIds.Count > 0);
        // The contact area and the no-contacts text depend on whether a contact is selected, not
        // on how long the list is; the settings button depends on the list.
        m_have_contacts.SetActive(!(_chatMgr._currentId == 0));
        txt_no_contacts.SetActive((_chatMgr._currentId == 0));
    }

    private void SetNoPosRoles()
    {
        _roleScp.ResetNoPos(Singleton<ClientChatRecord>.Ins.ChatOtherIds.Count, SetRoleCallBack);
    }

    private void SetRoleCallBack(GameObject cell, int index)
    {
        // Each cell is bound by position in ChatOtherIds. A role missing from ChatPlayerDic leaves
        // its cell unchanged.
        var roleid = Singleton<ClientChatRecord>.Ins.ChatOtherIds[index];
        ChatRoleInfo info;
        if (_chatMgr.ChatPlayerDic.TryGetValue(roleid, out info))
        {
            var item = cell.GetComponent<GChatPlayerItem>();

            SetHeadSprite(item.m_player_head, info.info.roleId, info.info.headId, info.info.photo_vision);
            SetHeadFrameSprite(item.m_head_frame, info.info.head_frame);
            item.m_image_male.SetActive(info.info.sex == 1);
            item.m_image_female.SetActive(info.info.sex != 1);
            item.m_eachother_care.SetActive(Singleton<FriendsMgr>.Ins.GetRoleRelation(roleid) == FriendsMgr.RelationType.relation_eachothercare);
            item.m_select.SetActive(_chatMgr._currentId == roleid);
            item.m_stick_icon.SetActive(Singleton<ClientChatRecord>.Ins.stickIds.Contains(roleid));
            item.m_mute_icon.SetActive(Singleton<ClientChatRecord>.Ins.muteIds.Contains(roleid));

            var chat = Singleton<ClientChatRecord>.Ins.GetRoleChatRecord(roleid);
            if (chat != null && chat.getMsgs().Count > 0)
            {
                // The preview shows only the last message. A voice message shows string 97 instead
                // of any text.
                if (chat.getMsgs()[chat.getMsgs().Count - 1].voiceTime > 0)
                {
                    SetLabelText(item.txt_content, Utils.GetString(97));
                }
                else
                {
                    var text = chat.getMsgs()[chat.getMsgs().Count - 1].text;

                    int emojiindex = -1;
                    // The value Replace returns is thrown away; the lambda runs only to read the
                    // emoji index out of an exact tag. With "%7", m.Length is 2, so "7" is parsed
                    // to 7; with "%12", m.Length is 3, so "1" and "2" are joined to 12.
                    m_spriteTagRegex.Replace(text, m =>
                    {
                        if (m.Length > 2)
                        {//10个以上的emoji表情
                            emojiindex = int.Parse(m.Value[1].ToString() + m.Value[2]);
                        }
                        else
                        {
                            emojiindex = int.Parse(m.Value[1].ToString());
                        }
                        return string.Empty;
                    });
                    if (emojiindex >= 0)
                    {
                        // The preview uses the emoji's name from cfg.Emoji, whereas the record
                        // draws its sprite from RichLable._sprites. An index with no config entry
                        // leaves the raw tag text in place.
                        var emoji = cfg.Emoji.Get(emojiindex);
                        if (emoji != null)
                        {
                            text = emoji.name;
                        }
                    }
                    SetLabelText(item.txt_content, text);
                }
                // Opening a contact's chat counts its messages as read, so the open contact never
                // shows a badge.
                if (_chatMgr._currentId == info.info.roleId)
                {
                    chat.newNum = 0;
                }
                // The red badge shows only for unread messages from a contact that is not open and
                // not muted.
                item.m_chat_red.SetActive(chat.newNum > 0 && _chatMgr._currentId != roleid && !Singleton<ClientChatRecord>.Ins.muteIds.Contains(roleid));
                SetLabelText(item.m_chat_red_num, chat.newNum);
                // A lastTime of int.MaxValue is treated as having no time, so the date label is
                // left empty.
                SetLabelText(item.txt_date, chat.lastTime == int.MaxValue ? string.Empty : Utils.ConvertChatJavaTime(chat.lastTime));
            }
            else
            {
                SetLabelText(item.txt_content, string.Empty);
                item.m_chat_red.SetActive(false);
                SetLabelText(item.txt_date, string.Empty);
            }
            var remark = Singleton<FriendsMgr>.Ins.GetRemarkName(info.info.roleId);
            // Shows the friend remark when one is set, and the role's own name when the remark is
            // an empty string.
            SetLabelText(item.txt_remark, remark == string.Empty ? info.info.name : remark);

            // The handler is assigned with "=", not "+=", so a reused cell keeps only the handler
            // for the role it holds now. It captures roleid, info and chat from this binding.
            UIEventListener.Get(cell).onClick = o =>
            {
                _chatMgr._currentId = roleid;
                _currentOtherInfo = info;
                if (chat != null)
                {
                    chat.newNum = 0;
                }
                // ResetNoPos redraws the list so that the selection marker and badges update.
                _roleScp.ResetNoPos(Singleton<ClientChatRecord>.Ins.ChatOtherIds.Count, SetRoleCallBack);
                SetChatRecord();
                m_emoji_page.SetActive(false);
            };
        }
    }

    private void SetChatRecord()
    {
        // Looks up the record by _chatMgr._currentId; if there is no record, the panel is cleared
        // and stays empty, although the name label is still set.
        var cr = Singleton<ClientChatRecord>.Ins.GetRoleChatRecord(_chatMgr._currentId);
        if (_currentOtherInfo != null && _currentOtherInfo.info != null)
        {
            var remark = Singleton<FriendsMgr>.Ins.GetRemarkName(_currentOtherInfo.info.roleId);
            SetLabelText(txt_right_name, remark == string.Empty ? _currentOtherInfo.info.name : remark);
        }
        else
        {
            SetLabelText(txt_right_name, string.Empty);
        }
        _chatRecordScp.Clear();
        if (cr != null)
        {
            _currentChat = cr.getMsgs();
            _chatRecordScp.Reset(_currentChat.Count, SetChatRecordCallBack);
            // ResetEnd is called only when there are more than six entries; six or fewer are laid
            // out with Reset alone.
            if (_currentChat.Count > 6)
            {
                _chatRecordScp.ResetEnd();
            }
        }
    }

    private void SetChatRecordCallBack(GameObject cell, int index)
    {
        var item = cell.GetComponent<GChatItem>();
        var clientRoleChatOne = _currentChat[index];
        // The time row shows only for tip_time entries and the system row only for tip_sys
        // entries. The own and other rows are hidden first and then turned back on only by their
        // own cases; tip_sys has no case, so nothing is written into its row.
        item.m_time.SetActive(clientRoleChatOne.type == (int)ChatTipEnum.tip_time);
        item.m_own.SetActive(false);
        item.m_other.SetActive(false);
        item.m_system.SetActive(clientRoleChatOne.type == (int)ChatTipEnum.tip_sys);
        switch (clientRoleChatOne.type)
        {
            case (int)ChatTipEnum.tip_toOther:
                item.m_other.SetActive(true);
                // This draws the head from _currentOtherInfo, so a record holding tip_toOther
                // entries needs that info to be set.
                SetHeadSprite(item.m_other_head, _currentOtherInfo.info.roleId, _currentOtherInfo.info.headId, _currentOtherInfo.info.photo_vision);
                SetHeadFrameSprite(item.m_other_head_frame, _currentOtherInfo.info.head_frame);
                if (clientRoleChatOne.isVoice)
                {
                    item.m_other_text.SetActive(false);
                    item.m_other_voice.SetActive(true);
                    SetLabelText(item.txt_other_time, clientRoleChatOne.voiceTime);
                    UIEventListener.Get(item.m_other_voice).onClick = o =>
                    {
                        // Playback resolves the stored voiceName through GetPersistentPath and
                        // turns the background music down to 0.2. OnPlayVoiceFileEnd, OnVoiceUp
                        // and OnClose set it back to 1.0.
                        _currentPlayVoice = clientRoleChatOne.voiceName;
                        SingletonMono<GVoiceMgr>.Ins.StartPlayRecord(Utils.GetPersistentPath(clientRoleChatOne.voiceName));
                        SingletonMono<AudioManager>.Ins.BGVolume = 0.2f;
                    };
                }
                else
                {
                    item.m_other_voice.SetActive(false);
                    int emojiindex = -1;
                    m_spriteTagRegex.Replace(clientRoleChatOne.text, m =>
                    {
                        if (m.Length > 2)
                        {//10个以上的emoji表情
                            emojiindex = int.Parse(m.Value[1].ToString() + m.Value[2]);
                        }
                        else
                        {
                            emojiindex = int.Parse(m.Value[1].ToString());
                        }
                        return string.Empty;
                    });
                    // An index past the end of RichLable._sprites falls back to -1, so a tag such
                    // as "%99" is shown as text instead of indexing past the array.
                    if (emojiindex >= RichLable._sprites.Length)
                    {
                        emojiindex = -1;
                    }
                    if (emojiindex >= 0)
                    {
                        SetSprite(item.m_other_emoji, RichLable._sprites[emojiindex]);
                    }
                    item.m_other_emoji_root.SetActive(emojiindex >= 0);
                    item.m_other_text.SetActive(emojiindex < 0);

                    // The text is set even when an emoji is shown; its label is simply hidden.
                    RichLable.setValue(item.txt_other_text, clientRoleChatOne.text);
                }
                break;
            case (int)ChatTipEnum.tip_mybom:
                item.m_own.SetActive(true);
                RoleMgr.SetOwnHead(item.m_own_head);
                SetHeadFrameSprite(item.m_own_head_frame, Singleton<RoleMgr>.Ins.HeadFrameId);
                if (clientRoleChatOne.isVoice)
                {
                    item.m_own_text.SetActive(false);
                    // The emoji root is hidden for voice messages, so a reused cell that last
                    // showed an emoji does not keep it.
                    item.m_own_emoji_root.SetActive(false);
                    item.m_own_voice.SetActive(true);
                    SetLabelText(item.txt_own_time, clientRoleChatOne.voiceTime);
                    UIEventListener.Get(item.m_own_voice).onClick = o =>
                    {
                        _currentPlayVoice = clientRoleChatOne.voiceName;
                        SingletonMono<GVoiceMgr>.Ins.StartPlayRecord(Utils.GetPersistentPath(clientRoleChatOne.voiceName));
                        SingletonMono<AudioManager>.Ins.BGVolume = 0.2f;
                    };
                }
                else
                {
                    item.m_own_voice.SetActive(false);
                    int emojiindex = -1;
                    m_spriteTagRegex.Replace(clientRoleChatOne.text, m =>
                    {
                        if (m.Length > 2)
                        {//10个以上的emoji表情
                            emojiindex = int.Parse(m.Value[1].ToString() + m.Value[2]);
                        }
                        else
                        {
                            emojiindex = int.Parse(m.Value[1].ToString());
                        }
                        return string.Empty;
                    });
                    if (emojiindex >= RichLable._sprites.Length)
                    {
                        emojiindex = -1;
                    }
                    if (emojiindex >= 0)
                    {
                        SetSprite(item.m_own_emoji, RichLable._sprites[emojiindex]);
                    }
                    item.m_own_emoji_root.SetActive(emojiindex >= 0);
                    item.m_own_text.SetActive(emojiindex < 0);
                    RichLable.setValue(item.txt_own_text, clientRoleChatOne.text);
                }
                break;
            case (int)ChatTipEnum.tip_time:
                var time = Utils.ConvertChatJavaTime(clientRoleChatOne.sendTime);
                SetLabelText(item.txt_time, time);
                break;
        }
    }

    private void ShowSetting(GameObject go)
    {
        // The settings page opens only when a contact is selected and its info is loaded, because
        // every field below reads _currentOtherInfo.info.
        if (_chatMgr._currentId == 0)
        {
            return;
        }
        if (_currentOtherInfo == null || _currentOtherInfo.info == null)
        {
            return;
        }
        m_chat_setting.SetActive(true);
        SetHeadSprite(m_setting_head, _currentOtherInfo.info.roleId, _currentOtherInfo.info.headId, _currentOtherInfo.info.photo_vision);
        SetHeadFrameSprite(m_setting_frame, _currentOtherInfo.info.head_frame);
        m_setting_male.SetActive(_currentOtherInfo.info.sex == 1);
        m_setting_female.SetActive(_currentOtherInfo.info.sex != 1);
        var remark = Singleton<FriendsMgr>.Ins.GetRemarkName(_currentOtherInfo.info.roleId);
        SetLabelText(txt_role_name, remark == string.Empty ? _currentOtherInfo.info.name : remark);
        SetCheckbox(m_stick, Singleton<ClientChatRecord>.Ins.stickIds.Contains(_chatMgr._currentId));
        SetCheckbox(m_mute, Singleton<ClientChatRecord>.Ins.muteIds.Contains(_chatMgr._currentId));
        m_eachother_care.SetActive(Singleton<FriendsMgr>.Ins.GetRoleRelation(_chatMgr._currentId) == FriendsMgr.RelationType.relation_eachothercare);
    }

    private void HideSetting(GameObject go)
    {
        m_chat_setting.SetActive(false);
    }
    private void SetStick(GameObject go)
    {
        // ChatMgr.SetStick returns the new pinned state, which drives the checkbox. The list is
        // then fully rebuilt through SetRoles, while mute uses the lighter SetNoPosRoles.
        SetCheckbox(m_stick, _chatMgr.SetStick());
        SetRoles();
    }
    private void SetMute(GameObject go)
    {
        SetCheckbox(m_mute, _chatMgr.SetMute());
        SetNoPosRoles();
    }
    private void DelChat(GameObject go)
    {
        _chatMgr.DelChat(_chatMgr._currentId);
        // Clears the cached info and closes the settings page before Refresh redraws both panels.
        _currentOtherInfo = null;
        m_chat_setting.SetActive(false);
        Refresh();
    }

    private void ClearRecord(GameObject go)
    {
        _chatMgr.ClearRecord(_chatMgr._currentId);
        Refresh();
    }

    private void Refresh()
    {
        SetRoles();
        SetChatRecord();
    }

    private void Clear()
    {
        // Resets the selection and the input state so that the next show starts in text mode with
        // every popup closed.
        _chatMgr._currentId = 0;
        _currentOtherInfo = null;
        _countext = string.Empty;
        m_chat_setting.SetActive(false);
        m_voice_tip.SetActive(false);
        m_inp_voice.SetActive(false);
        m_emoji_page.SetActive(false);
        m_inp_text.SetActive(true);
    }

    private void SetCurrent(long id)
    {
        _chatMgr._currentId = id;
        // The dictionary indexer throws KeyNotFoundException when id is not a key, so callers must
        // pass an id that ChatPlayerDic holds.
        _currentOtherInfo = _chatMgr.ChatPlayerDic[id];
    }

    private void OnChangeVoice(GameObject go)
    {
        m_inp_text.SetActive(false);
        m_inp_voice.SetActive(true);
        m_emoji_page.SetActive(false);

        // Switching to voice input also closes the emoji page and empties the text field.
        SetInput(inp_text, string.Empty);//打开语音聊天时清空文本
    }

    private void OnChangeText(GameObject go)
    {
        m_inp_text.SetActive(true);
        m_inp_voice.SetActive(false);
    }

    private void OnSendText(GameObject go)
    {
        // Empty input does nothing. Otherwise the text goes through replaceSensitiveWord before it
        // is sent, and the field is cleared even when no contact is selected.
        if (GetInputText(inp_text) == string.Empty)
        {
            return;
        }
        if (_chatMgr._currentId != 0)
        {
            var cro = new ClientRoleChatOne();
            cro.isVoice = false;
            cro.text = Singleton<SensitiveWordMgr>.Ins.replaceSensitiveWord(GetInputText(inp_text)); ;
            cro.type = (int)ChatTipEnum.tip_mybom;
            _chatMgr.Send(_chatMgr._currentId, cro);
            SetChatRecord();
        }
        SetInput(inp_text, string.Empty);
    }
    /// <summary>
    /// Sends an emoji tag string such as "%5" as a normal text message, without the sensitive-word
    /// filter.
    /// </summary>
    private void SentEmoji(string str)
    {
        if (_chatMgr._currentId != 0)
        {
            var cro = new ClientRoleChatOne();
            cro.isVoice = false;
            cro.text = str;
            cro.type = (int)ChatTipEnum.tip_mybom;
            _chatMgr.Send(_chatMgr._currentId, cro);
            SetChatRecord();
        }
    }

    private void OnVoiceDown(GameObject go)
    {
        if (_chatMgr._currentId == 0)
        {
            return;
        }
        // Voice recording also needs the server permission flag; without it, alert 401 is shown
        // and nothing is recorded.
        if (!SingletonMono<GVoiceMgr>.Ins.bServerAllowUserVoice)
        {
            AlertBox.Show(401);//暂时无法使用语音聊天功能
            return;
        }
        _isVoiceRecording = true;
        m_voice_tip.SetActive(_isVoiceRecording);
        var now = System.DateTime.Now;
        // Joins year, month, day, hour, minute and second with no separators and no zero padding,
        // and GetChatVoicePath uses the result as the name part of the file path.
        var str = "" + now.Year + "" + now.Month + now.Day + now.Hour + now.Minute + now.Second;
        var path = ChatMgr.GetChatVoicePath(_chatMgr._currentId, str);
        SingletonMono<GVoiceMgr>.Ins.StartRecord(path);

        // Starts the countdown that Update uses to stop recording automatically at the configured
        // maximum length.
        recordtime = cfg.Consts.CHAT_VOICE_MAX_TIME;
        SingletonMono<AudioManager>.Ins.BGVolume = 0.2f;
    }

    private Rect GetGameobjectScreenRect(GameObject go)
    {
        var pos = ViewMgr.Ins.UICamera.WorldToScreenPoint(go.transform.position);
        var trans = go.transform as RectTransform;
        Rect rect = new Rect(trans.rect);
        rect.x = pos.x - rect.width * trans.pivot.x;
        rect.y = pos.y - rect.height * trans.pivot.y;
        return rect;
    }

    void OnVoiceUp(GameObject go)
    {
        if (_chatMgr._currentId == 0)
        {
            return;
        }
        // Stops recording and restores the background music. The contact id is captured here
        // because OnUpdateVoiceFileSuccess sends the upload to _currentVoiceId, not to whoever is
        // selected when the callback arrives.
        SingletonMono<GVoiceMgr>.Ins.StopRecord();
        _isVoiceRecording = false;
        m_voice_tip.SetActive(_isVoiceRecording);

        _currentVoiceId = _chatMgr._currentId;
        SingletonMono<AudioManager>.Ins.BGVolume = 1.0f;
    }

    private void OnClose(GameObject go)
    {
        // The chat record is saved before the view hides, and the music volume is set back in case
        // no voice callback has restored it.
        Singleton<ClientChatRecord>.Ins.Save();
        SingletonMono<AudioManager>.Ins.BGVolume = 1.0f;//不保险强制改回音量
        Hide();
    }

    /// <summary>
    /// Seconds of recording left; it is set in OnVoiceDown and counted down each frame while
    /// recording.
    /// </summary>
    float recordtime = 0;
    void Update()
    {
        if (_isVoiceRecording)
        {
            // The microphone level drives the recording animation bar.
            SetProgressBar(m_voice_ani, SingletonMono<GVoiceMgr>.Ins.GetMicValue());
            recordtime -= Time.deltaTime;
            if (recordtime <= 0)
            {
                // Passing null is fine because OnVoiceUp never reads its argument.
                OnVoiceUp(null);
            }
        }
    }

    private void OnUpdateVoiceFileSuccess(string filepath, string id, float time)
    {
        // Recordings shorter than one second show alert 96 and are neither stored nor sent.
        if (time < 1f)
        {
            AlertBox.Show(96);
            return;
        }
        var cro = new ClientRoleChatOne();
        cro.isVoice = true;
        cro.type = (int)ChatTipEnum.tip_mybom;
        cro.voiceTime = (int)time;
        // Keeps the part of the file path that starts at the player's own role id; this shorter
        // path is stored as voiceName and later resolved with GetPersistentPath for playback.
        var start = filepath.IndexOf(Singleton<RoleMgr>.Ins.RoleId.ToString());
        filepath = filepath.Substring(start);
        cro.voiceName = filepath;
        // Seconds since 1970-01-01, computed from the current UTC time and cast to int for
        // sendTime.
        var seconds = System.DateTime.Now.ToUniversalTime().Subtract(System.DateTime.Parse("1970-1-1")).TotalSeconds;
        cro.sendTime = (int)seconds;
        // The message goes into the local record and is drawn before the server message is sent.
        var chat = _chatMgr.GetClientRoleChat(_chatMgr._currentId);
        chat.AddMsg(cro);
        SetChatRecord();
        var msg = new CSendMsg();
        msg.otherId = _currentVoiceId;
        // The server message carries the uploaded file id as its text and the length as whole
        // seconds; a 3.7-second clip is sent as 3.
        msg.text = id;
        msg.voiceTime = (int)time;
        Client2Gs.Ins.Send(msg);
        _currentVoiceId = 0;
    }

    private void OnUpdateVoiceFileFail(string id)
    {
        _currentVoiceId = 0;
    }

    private void OnDownloadVoiceFileFail(string name, string fileid)
    {
        _currentVoiceId = 0;
    }

    private void OnPlayVoiceFileEnd(string id)
    {
        SingletonMono<AudioManager>.Ins.BGVolume = 1.0f;
    }

    /// <summary>
    /// A downloaded voice file redraws both panels; this is where received voice messages first
    /// appear in the record.
    /// </summary>
    private void OnDownloadVoiceFileSuccess(string id, string time)
    {
        SetChatRecord();
        SetRoles();
    }

    /// <summary>
    /// Bound by index in Awake.
    /// </summary>
    private GameObject btn_return, btn_send, btn_emoji, m_inp_text, btn_change_voice, inp_text, m_inp_voice, btn_record, btn_change_text, scp_content,
        m_voice_tip, m_voice_ani, scp_chat_players, m_chat_setting, m_setting_male, m_setting_female, m_setting_head, m_setting_frame, m_eachother_care, txt_role_name, txt_info, m_stick, m_mute, btn_setting_return, btn_del_all, btn_setting, txt_right_name, btn_del, m_emoji_page, scp_emoji, m_chat_setting_bg, m_emoji_image_bg, txt_no_contacts, m_have_contacts;
    private GChatItem m_cell;
    private GChatPlayerItem m_cell_0;
    private GameObject m_cell_1;
    protected override void Awake()
    {
        base.Awake();
        // The indices into GameObjects must match the prefab's list order. Indices 10 and 14 are
        // also given GChatItem and GChatPlayerItem components if they lack them.
        GameObjectData gameObjectData = base.gameObject.GetComponent<GameObjectData>();
        btn_return = gameObjectData.GameObjects[0].gameObject;
        btn_send = gameObjectData.GameObjects[1].gameObject;
        btn_emoji = gameObjectData.GameObjects[2].gameObject;
        m_inp_text = gameObjectData.GameObjects[3].gameObject;
        btn_change_voice = gameObjectData.GameObjects[4].gameObject;
        inp_text = gameObjectData.GameObjects[5].gameObject;
        m_inp_voice = gameObjectData.GameObjects[6].gameObject;
        btn_record = gameObjectData.GameObjects[7].gameObject;
        btn_change_text = gameObjectData.GameObjects[8].gameObject;
        scp_content = gameObjectData.GameObjects[9].gameObject;
        m_cell = AddComponentIfNotExist<GChatItem>(gameObjectData.GameObjects[10].gameObject);
        m_voice_tip = gameObjectData.GameObjects[11].gameObject;
        m_voice_ani = gameObjectData.GameObjects[12].gameObject;
        scp_chat_players = gameObjectData.GameObjects[13].gameObject;
        m_cell_0 = AddComponentIfNotExist<GChatPlayerItem>(gameObjectData.GameObjects[14].gameObject);
        m_chat_setting = gameObjectData.GameObjects[15].gameObject;
        m_setting_male = gameObjectData.GameObjects[16].gameObject;
        m_setting_female = gameObjectData.GameObjects[17].gameObject;
        m_setting_head = gameObjectData.GameObjects[18].gameObject;
        m_setting_frame = gameObjectData.GameObjects[19].gameObject;
        m_eachother_care = gameObjectData.GameObjects[20].gameObject;
        txt_role_name = gameObjectData.GameObjects[21].gameObject;
        txt_info = gameObjectData.GameObjects[22].gameObject;
        m_stick = gameObjectData.GameObjects[23].gameObject;
        m_mute = gameObjectData.GameObjects[24].gameObject;
        btn_setting_return = gameObjectData.GameObjects[25].gameObject;
        btn_del_all = gameObjectData.GameObjects[26].gameObject;
        btn_setting = gameObjectData.GameObjects[27].gameObject;
        txt_right_name = gameObjectData.GameObjects[28].gameObject;
        btn_del = gameObjectData.GameObjects[29].gameObject;
        m_emoji_page = gameObjectData.GameObjects[30].gameObject;
        scp_emoji = gameObjectData.GameObjects[31].gameObject;
        m_cell_1 = gameObjectData.GameObjects[32].gameObject;
        m_chat_setting_bg = gameObjectData.GameObjects[33].gameObject;
        m_emoji_image_bg = gameObjectData.GameObjects[34].gameObject;
        txt_no_contacts = gameObjectData.GameObjects[35].gameObject;
        m_have_contacts = gameObjectData.GameObjects[36].gameObject;
        // Registers the view with ViewMgr once its references are bound.
        ViewMgr.Ins.addView(this);
    }

    private void SetEmojiData()
    {
        // Creates one emoji cell for each sprite in RichLable._sprites.
        _emojiScp.Reset(RichLable._sprites.Length, SetChatEmojiCallBack);
    }
    //聊天表情
    private void SetChatEmojiCallBack(GameObject cell, int index)
    {
        SetSprite(cell, RichLable._sprites[index]);
        ClickListener.Get(cell).onClick = o =>
        {
            // Adding a char to a string gives a string, so index 5 becomes "%5" and index 12
            // becomes "%12", which the tag regex turns back into 5 and 12 when the message is
            // drawn.
            string str = '%' + index.ToString();
            SentEmoji(str);
            m_emoji_page.SetActive(false);
        };
    }
}
