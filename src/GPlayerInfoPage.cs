/*
 * Shows a player's profile page (photo, base info, battle stats, received gifts, relation buttons)
 * and, on the own profile, lets the user pick, crop and upload a new photo. onInit wires the
 * clicks, onShow and onHide add and remove the same nine server-message and relation handlers, and
 * SetData caches the opened role space before filling buttons, photo, stats and base info. The
 * upload runs through PickImageCompletion, InitPhoto, pinch zoom in Update, OnTailorPhoto's
 * 460x460 crop, UpLoadPic and UpSucess; SUpLoadPhotoHandle then shows the kept texture. _texture
 * holds the displayed photo and is destroyed when replaced or hidden.
 */
using System;
using System.Collections.Generic;
using System.IO;
using cfg;
using gs.friends.msg;
using gs.role.msg;
using gs.rolespace.msg;
using gs.zhibo.msg;
using UnityEngine;
using UnityEngine.UI;

public class GPlayerInfoPage : MonoBehaviour
{
    /// <summary>
    /// True when the page shows the local player's own profile; chooses own-photo data, the own
    /// button row and whether distance and offline time are shown.
    /// </summary>
    private bool _isOwn;
    /// <summary>
    /// Whole server reply from SetData; kept for offlineTime and GPS, which SetBaseInfo reads for
    /// other players.
    /// </summary>
    private SOpenRoleSpace _sOpenRoleSpace;
    public GameObject btn_battle_level_info;
    public GameObject btn_black;
    public GameObject btn_cancel_black;
    public GameObject btn_care_player;
    public GameObject btn_cared_eachother;
    public GameObject btn_cared_player;
    public GameObject btn_change_info;
    public GameObject btn_change_photo;
    public GameObject btn_chat;
    public GameObject btn_give_gift;
    public GameObject btn_my_gift;
    public GameObject btn_photo_confirm;
    public GameObject btn_photo_return;
    public GameObject btn_upload_photo;
    public GameObject btn_watch_battle;

    /// <summary>
    /// Image picked from the album while the crop view is open; destroyed after cropping or on
    /// cancel.
    /// </summary>
    private Texture2D _choosetex;
    /// <summary>
    /// Cached role-space info; SChangeInfoHandle writes edits back into it so later reads see the
    /// new values.
    /// </summary>
    private RoleSpaceInfo _info;
    public GameObject m_battle_level_icon;
    public GameObject m_battle_level_root;
    public GameObject[] m_battle_level_stars;
    public GameObject m_battle_level_starsObj;
    public GameObject[] m_battle_level_stars_bg;
    public GameObject m_battle_level_stars_bgObj;
    public GameObject m_battle_level_txt;
    public GameObject m_btn_my;
    public GameObject m_btn_other;
    /// <summary>
    /// Reused by GiftPanel.setLevel on every SetBaseInfo call.
    /// </summary>
    private readonly List<GameObject> _levelgos = new List<GameObject>();
    public GameObject m_charm_level;
    public GameObject m_female;
    public GameObject[] m_gifts;
    public GameObject m_giftsObj;
    /// <summary>
    /// Filled in Awake with one GShowGiftItem per gift slot, in m_gifts order.
    /// </summary>
    public List<GShowGiftItem> m_giftslist = new List<GShowGiftItem>();
    public GameObject m_male;
    public GameObject m_man_row;
    public GameObject m_no_gift;
    public GameObject m_photo;
    public GameObject m_photo_frame;
    public GameObject m_photo_slide;

    public GameObject m_select;
    public GameObject m_tailor;
    public GameObject m_wait;
    public GameObject m_wait_icon;
    public GameObject m_woman_row;
    public GameObject txt_affective_state;
    public GameObject txt_all_battle_num;
    public GameObject txt_base_info;
    public GameObject txt_battle_level;
    public GameObject txt_care;
    public GameObject txt_fans;
    public GameObject txt_job;
    public GameObject txt_level;
    public GameObject txt_no_photo;
    public GameObject txt_photo_state;
    public GameObject txt_player_name;
    public GameObject txt_rank_first;
    public GameObject txt_rank_second;
    public GameObject txt_rank_third;
    public GameObject txt_region;
    public GameObject txt_remark_name;
    public GameObject txt_sex_orientation;
    public GameObject txt_wait;

    /// <summary>
    /// Both a UIEventListener and a ClickListener are used, depending on the button. The ScrollRect
    /// is fetched here because Update toggles it during pinch zoom.
    /// </summary>
    public void onInit()
    {
        UIEventListener.Get(btn_upload_photo).onClick = OnClickUploadPhoto;
        UIEventListener.Get(btn_change_photo).onClick = OnClickChangePhoto;
        UIEventListener.Get(btn_my_gift).onClick = OnClickShowMyGift;
        UIEventListener.Get(btn_change_info).onClick = OnClickChangeInfo;
        UIEventListener.Get(btn_care_player).onClick = OnClickCare;
        UIEventListener.Get(btn_cared_player).onClick = OnClickCancelCare;
        UIEventListener.Get(btn_cared_eachother).onClick = OnClickCancelCare;
        UIEventListener.Get(btn_chat).onClick = OnClickChat;
        UIEventListener.Get(btn_black).onClick = OnClickBlack;
        UIEventListener.Get(btn_cancel_black).onClick = OnClickCancelBlack;
        UIEventListener.Get(btn_give_gift).onClick = OnClickGiveGift;
        UIEventListener.Get(btn_photo_return).onClick = OnCancelPhoto;
        UIEventListener.Get(btn_photo_confirm).onClick = OnTailorPhoto;
        UIEventListener.Get(btn_battle_level_info).onClick = OnLookLevel;
        _photoScrollRect = m_photo_slide.GetComponent<ScrollRect>();
        View.SetLabelText(txt_remark_name, string.Empty);
        ClickListener.Get(btn_watch_battle).onClick = OnClickWatchBattle;
    }

    /// <summary>
    /// The watch-battle button is shown only when RoleMgr.IsGm is true. The wait and crop overlays
    /// start hidden on every show.
    /// </summary>
    public void onShow()
    {
        SGiveGift.handler += SGiveGiftHandle;
        SChangeInfo.handler += SChangeInfoHandle;
        SUpLoadPhoto.handler += SUpLoadPhotoHandle;
        SLookMyGift.handler += SLookMyGiftHandle;
        FriendsEvent.relationchangeHandle += RelationchangeHandle;
        SPhotoCheckStatus.handler += SPhotoCheckStatusHandle;
        SBlack.handler += OnSBlack;
        SBlackDelete.handler += OnSBlackDelete;
        m_wait.SetActive(false);
        m_tailor.SetActive(false);
        SWatchError.handler += OnSWatchError;
        btn_watch_battle.SetActive(Singleton<RoleMgr>.Ins.IsGm);
    }

    /// <summary>
    /// Only toggles visibility; the label text is set by SetState.
    /// </summary>
    private void SPhotoCheckStatusHandle(SPhotoCheckStatus msg)
    {
        txt_photo_state.SetActive(_isOwn && Singleton<RoleMgr>.Ins.NewPhotoCode != 0);
    }

    /// <summary>
    /// Removes every handler onShow added, so a hidden page keeps no subscriptions to the static
    /// events. Destroys the displayed photo texture as well.
    /// </summary>
    public void onHide()
    {
        SChangeInfo.handler -= SChangeInfoHandle;
        SGiveGift.handler -= SGiveGiftHandle;
        SUpLoadPhoto.handler -= SUpLoadPhotoHandle;
        SLookMyGift.handler -= SLookMyGiftHandle;
        FriendsEvent.relationchangeHandle -= RelationchangeHandle;
        SPhotoCheckStatus.handler -= SPhotoCheckStatusHandle;
        SBlack.handler -= OnSBlack;
        SBlackDelete.handler -= OnSBlackDelete;
        if (_texture != null)
            DestroyImmediate(_texture);
        SWatchError.handler -= OnSWatchError;
    }

    /// <summary>
    /// The fields must be set before the four fill steps, since each of them reads _isOwn or _info.
    /// </summary>
    public void SetData(bool isOwn, SOpenRoleSpace info)
    {
        _isOwn = isOwn;
        _sOpenRoleSpace = info;
        _info = info.info;
        SetBtnsData();
        SetPhotoData();
        SetInfoData();
        SetBaseInfo();
    }

    /// <summary>
    /// The own profile reads RoleMgr's NewPhotoVision, others read the version from the role info.
    /// With a positive version, the gender placeholder row stays visible until SetPhoto receives
    /// the downloaded texture and hides it.
    /// </summary>
    private void SetPhotoData()
    {
        string photoVision = _isOwn ? Singleton<RoleMgr>.Ins.NewPhotoVision : _info.basicInfo.photo_vision;
        int vision = GameConst.GetVision(photoVision);
        // "No photo" text is only for other players; the own profile gets the upload button
        // instead.
        txt_no_photo.SetActive(vision <= 0 && !_isOwn);
        if (vision > 0)
        {
            m_man_row.SetActive(_info.basicInfo.sex == 1);
            m_woman_row.SetActive(_info.basicInfo.sex != 1);
            ResMgr.Ins.GetTextureFromServer(_info.basicInfo.roleId, photoVision, SetPhoto);
        }

        else
        {
            m_man_row.SetActive(false);
            m_woman_row.SetActive(false);
        }

        btn_upload_photo.SetActive(_isOwn && !(vision > 0));
        btn_change_photo.SetActive(_isOwn && vision > 0);
        SetState();
    }

    /// <summary>
    /// NewPhotoCode 0 hides the label. Codes 1 and 2 pick between two strings. Any other nonzero
    /// code leaves the label visible with its previous text.
    /// </summary>
    private void SetState()
    {
        txt_photo_state.SetActive(_isOwn && Singleton<RoleMgr>.Ins.NewPhotoCode != 0);
        if (_isOwn)
        {
            if (Singleton<RoleMgr>.Ins.NewPhotoCode == 1)
                View.SetLabelText(txt_photo_state, Utils.GetString(172));
            else if (Singleton<RoleMgr>.Ins.NewPhotoCode == 2)
                View.SetLabelText(txt_photo_state, Utils.GetString(173));
        }
    }

    /// <summary>
    /// The previous photo texture is destroyed before a new one is stored, so only one downloaded
    /// or cropped texture is held.
    /// </summary>
    private void SetPhoto(Texture2D tex)
    {
        if (_texture != null)
            DestroyImmediate(_texture);
        if (tex != null)
        {
            _texture = tex;
            View.SetTexture(m_photo, _texture);
            m_man_row.SetActive(false);
            m_woman_row.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the stats and up to m_gifts.Length gift slots. For example, with 4 slots and 2 entries
    /// in giftGiveList, slots 0 and 1 are filled and slots 2 and 3 are hidden. A slot is also
    /// hidden when its gift id has no GiftCfg.
    /// </summary>
    private void SetInfoData()
    {
        View.SetLabelText(txt_all_battle_num, _info.totalBattleNum);
        View.SetLabelText(txt_rank_first, Utils.GetString(55, _info.rank_first_num));
        View.SetLabelText(txt_rank_second, Utils.GetString(55, _info.rank_second_num));
        View.SetLabelText(txt_rank_third, Utils.GetString(55, _info.rank_third_num));
        View.SetLabelText(txt_level, _info.level);
        View.SetLabelText(txt_care, _info.careNum);
        View.SetLabelText(txt_fans, _info.fansNum);
        GameConst.SetBattleLevel(_info.battleLevel, txt_battle_level, m_battle_level_stars, m_battle_level_icon, m_battle_level_root, m_battle_level_txt, null, false, m_battle_level_stars_bg);
        for (int i = 0; i < m_gifts.Length; i++)
            if (i < _info.giftGiveList.Count)
            {
                // A new holder on each pass gives each click closure its own config; capturing the
                // shared loop index i would make every closure see its final value.
                var showGiftItem = new GPlayerInfoPageShowGiftItem();

                m_gifts[i].SetActive(true);
                showGiftItem.giftCfg = GiftCfg.Get(_info.giftGiveList[i].geftId);
                if (showGiftItem.giftCfg == null)
                {
                    m_gifts[i].SetActive(false);
                    continue;
                }

                GShowGiftItem item = m_gifts[i].GetComponent< GShowGiftItem>();
                ClickListener.Get(m_gifts[i]).onClick = delegate
                {
                    ViewMgr.Ins.ShowView<GiftDescribePanel>(showGiftItem.giftCfg);
                };
                View.SetSpriteAsync(item.m_icon, showGiftItem.giftCfg.icon);
                // An anonymous gift shows a fixed string in place of the giver's name.
                View.SetLabelText(item.txt_role_name,
                    Utils.GetString(72,
                        _info.giftGiveList[i].isAnonym ? Utils.GetString(122) : _info.giftGiveList[i].giveName));
                View.SetLabelText(item.txt_num,
                    Utils.GetString(74, showGiftItem.giftCfg.name, _info.giftGiveList[i].giftNum));
            }

            else
                m_gifts[i].SetActive(false);
        // Depends on the list count, not on how many slots were shown, so entries with missing
        // configs still hide the "no gift" mark.
        m_no_gift.SetActive(_info.giftGiveList.Count <= 0);
    }

    /// <summary>
    /// Care and black-list buttons are only refreshed for other players, because the own profile
    /// hides that row.
    /// </summary>
    private void SetBtnsData()
    {
        m_btn_my.SetActive(_isOwn);
        m_btn_other.SetActive(!_isOwn);
        if (!_isOwn)
        {
            SetCareBtnsData();
            SetBlackBtnsData();
        }
    }

    /// <summary>
    /// Mutual care shows the mutual button. Fan or no relation shows the care button. One-way care
    /// shows the cared button. Any other relation hides all three.
    /// </summary>
    private void SetCareBtnsData()
    {
        FriendsMgr.RelationType Enum = Singleton<FriendsMgr>.Ins.GetRoleRelation(_info.basicInfo.roleId);
        btn_cared_eachother.SetActive(Enum == FriendsMgr.RelationType.relation_eachothercare);
        btn_care_player.SetActive(Enum == FriendsMgr.RelationType.relation_fan ||
                                  Enum == FriendsMgr.RelationType.relation_none);
        btn_cared_player.SetActive(Enum == FriendsMgr.RelationType.relation_care);
    }

    /// <summary>
    /// Exactly one of the black-list and cancel buttons is visible, chosen by FriendsMgr's current
    /// list.
    /// </summary>
    private void SetBlackBtnsData()
    {
        if (Singleton<FriendsMgr>.Ins.IsInBlackList(_info.basicInfo.roleId))
        {
            btn_cancel_black.SetActive(true);
            btn_black.SetActive(false);
        }

        else
        {
            btn_black.SetActive(true);
            btn_cancel_black.SetActive(false);
        }
    }

    /// <summary>
    /// The wait overlay stays up until the picker calls PickImageCompletion.
    /// </summary>
    private void OnClickUploadPhoto(GameObject go)
    {
        m_wait.SetActive(true);
        View.SetLabelText(txt_wait, Utils.GetString(184));
         Utils.PickImageFromAlbum(PickImageCompletion);
    }

    /// <summary>
    /// A cancelled pick or a null image only closes the wait overlay; otherwise the crop view opens
    /// with the image.
    /// </summary>
    public void PickImageCompletion(VoxelBusters.NativePlugins.ePickImageFinishReason _reason, Texture2D _image)
    {
        m_wait.SetActive(false);
        if (_reason != VoxelBusters.NativePlugins.ePickImageFinishReason.SELECTED || _image == null)
            return;
        m_tailor.SetActive(true);
        InitPhoto(_image);
    }

    /// <summary>
    /// Finds the selection box's offset inside the frame's own units: half the frame size, minus
    /// the frame's local position, minus half the selection size. For example, a 750-wide frame at
    /// x 0 with a 460-wide selection gives endx = 375 - 0 - 230 = 145. The crop is uploaded before
    /// the picked source texture is destroyed.
    /// </summary>
    public void OnTailorPhoto(GameObject go)
    {
        var rectTransform = m_photo_frame.GetComponent<RectTransform>();
        var startx = m_photo_frame.transform.localPosition.x;
        var endx = rectTransform.sizeDelta.x / 2 - startx - m_select.GetComponent<RectTransform>().sizeDelta.x / 2;
        var starty = m_photo_frame.transform.localPosition.y;
        var endy = rectTransform.sizeDelta.y / 2 - starty - m_select.GetComponent<RectTransform>().sizeDelta.y / 2;
        var img = ScaleTexture(_choosetex, rectTransform.sizeDelta.x, rectTransform.sizeDelta.y, 460, 460, endx, endy);
        UpLoadPic(img);
        DestroyImmediate(_choosetex);
    }

    public void OnLookLevel(GameObject go)
    {
        ViewMgr.Ins.ShowView<BattleLevelInfoPanel>(_info.battleLevel); //打开战力值界面
    }

    public void OnCancelPhoto(GameObject go)
    {
        DestroyImmediate(_choosetex);
        m_tailor.SetActive(false);
    }

    /// <summary>
    /// The new file name uses the current photo version plus one. With a current version of 3, the
    /// name becomes RoleId_4.jpg. The file is written under the persistent "photofile/" folder,
    /// with FileMode.Create replacing any earlier file, and then uploaded. The version is kept in a
    /// field for UpSucess.
    /// </summary>
    public void UpLoadPic(Texture2D tex)
    {
        var bytes = tex.EncodeToJPG();
        vision = GameConst.GetVision(Singleton<RoleMgr>.Ins.NewPhotoVision);
        vision++;
        var uploadpath = Singleton<RoleMgr>.Ins.RoleId + "_" + vision + ".jpg";
        var path = Utils.GetPersistentPath("photofile/" + uploadpath);
        var fileStream = new FileStream(path, FileMode.Create);
        var bw = new BinaryWriter(fileStream);
        bw.Write(bytes);
        bw.Close();
        fileStream.Close();
        if (_texture != null)
            DestroyImmediate(_texture);
        // The cropped texture is kept but not shown yet; SUpLoadPhotoHandle shows it once the
        // server accepts the upload.
        _texture = tex;
        m_tailor.SetActive(false);
        m_wait.SetActive(true);
        View.SetLabelText(txt_wait, Utils.GetString(183));
        ResMgr.Ins.UpLoadPic(uploadpath, bytes, UpSucess, UpFail);
    }

    private void UpFail()
    {
        AlertBox.Show(182);
        m_wait.SetActive(false);
    }

    /// <summary>
    /// Reports the uploaded photo by its version name without the ".jpg" extension, built from the
    /// same vision field UpLoadPic incremented.
    /// </summary>
    private void UpSucess()
    {
        m_wait.SetActive(false);
        var msg = new CUpLoadPhoto
        {
            photo_vision = _info.basicInfo.roleId + "_" + vision
        };
        Client2Gs.Ins.Send(msg);
    }

    private void OnClickChangePhoto(GameObject go)
    {
        m_wait.SetActive(true);
         Utils.PickImageFromAlbum(PickImageCompletion);
    }

    private void OnClickShowMyGift(GameObject go)
    {
        var msg = new CLookMyGift();
        Client2Gs.Ins.Send(msg);
    }

    private void OnClickChangeInfo(GameObject go)
    {
        ViewMgr.Ins.ShowView<ChangeInfoPanel>(_info);
    }

    private void OnClickCare(GameObject go)
    {
        Singleton<FriendsMgr>.Ins.ToCareFirend(_info.basicInfo.roleId);
    }

    private void OnClickCancelCare(GameObject go)
    {
        // Asks for confirmation first; CancelCare only runs if the dialog invokes it.
        MessageBoxPanel.Show(64, CancelCare);
    }

    private void CancelCare()
    {
        Singleton<FriendsMgr>.Ins.ToCancelCare(_info.basicInfo.roleId);
    }

    private void OnClickChat(GameObject go)
    {
        Singleton<ChatMgr>.Ins.ShowChat(_info.basicInfo);
    }

    private void OnClickBlack(GameObject go)
    {
        Singleton<FriendsMgr>.Ins.ToAddBlack(_info.basicInfo.roleId);
    }

    private void OnClickCancelBlack(GameObject go)
    {
        Singleton<FriendsMgr>.Ins.ToDeleteBlack(_info.basicInfo.roleId);
    }

    private void OnClickGiveGift(GameObject go)
    {
        ViewMgr.Ins.ShowView<GiveGiftPanel>(_info.basicInfo.roleId);
    }

    private void SGiveGiftHandle(SGiveGift s)
    {
    }

    /// <summary>
    /// Copies the edited fields into the cached info so later reads such as ChangeInfoPanel and
    /// SetBaseInfo stay current, then refreshes the labels. Distance and offline time are not added
    /// here.
    /// </summary>
    private void SChangeInfoHandle(SChangeInfo s)
    {
        _info.basicInfo.name = s.name;
        _info.basicInfo.sex = s.sex;
        _info.constellation = s.constellation;
        _info.age = s.age;
        _info.habby = s.habby;
        _info.job = s.job;
        _info.affective_state = s.affective_state;
        _info.area = s.area;
        View.SetLabelText(txt_player_name, s.name);
        var constellationName = string.Empty;
        // Constellation ids of 0 and 1 show no name; only values above 1 are looked up.
        if (_info.constellation > 1)
        {
            var configConstel = ConstellationCfg.Get(s.constellation);
            constellationName = configConstel == null ? string.Empty : configConstel.name;
        }

        var baseInfo = Utils.GetString(60, s.age) + "  " + constellationName;
        // The base-info label is hidden when no constellation is set.
        txt_base_info.SetActive(s.constellation > 0);
        View.SetLabelText(txt_base_info, baseInfo);
        m_male.SetActive(s.sex == 1);
        m_female.SetActive(s.sex != 1);
        var sexCfg = SexHabbyCfg.Get(s.habby);
        View.SetLabelText(txt_sex_orientation, Utils.GetString(52, sexCfg == null ? string.Empty : sexCfg.name));
        AffectiveStateCfg cfg = AffectiveStateCfg.Get(s.affective_state);
        View.SetLabelText(txt_affective_state, Utils.GetString(53, cfg == null ? string.Empty : cfg.name));
        JobCfg jobCfg = JobCfg.Get(s.job);
        View.SetLabelText(txt_job, Utils.GetString(54, jobCfg == null ? string.Empty : jobCfg.name));
        // Region parts are joined with no separator; an empty province clears the label.
        if (string.IsNullOrEmpty(s.area.province))
            View.SetLabelText(txt_region, string.Empty);
        else
            View.SetLabelText(txt_region, s.area.province + s.area.city + s.area.county);
    }

    /// <summary>
    /// A non-empty remark name from the friend list replaces the player's own name. For other
    /// players the line also gets the distance from the local player and the offline time.
    /// </summary>
    private void SetBaseInfo()
    {
        var info = _info.basicInfo;
        var remarkName = Singleton<FriendsMgr>.Ins.GetRemarkName(info.roleId);
        View.SetLabelText(txt_player_name, remarkName == string.Empty ? info.name : remarkName);
        var constellationName = string.Empty;
        if (_info.constellation > 1)
        {
            var configConstel = ConstellationCfg.Get(_info.constellation);
            constellationName = configConstel == null ? string.Empty : configConstel.name;
        }

        var desc = Utils.GetString(60, _info.age) + "  " + constellationName; //年龄 星座
        if (!_isOwn)
        {
            var time = Utils.GetOffTimeString(_sOpenRoleSpace.offlineTime);
            desc += "  " + Utils.FormatDistance(GetDistance(_sOpenRoleSpace.GPS)) + "  " + time; //距离 最后在线时间
        }

        m_male.SetActive(info.sex == 1);
        m_female.SetActive(info.sex != 1);
        View.SetLabelText(txt_base_info, desc);
        // A zero id for orientation, affective state or job is looked up as 1, so an unset value
        // shows the first config entry. A missing config gives an empty name.
        var sexCfg = SexHabbyCfg.Get(_info.habby == 0 ? _info.habby + 1 : _info.habby);
        View.SetLabelText(txt_sex_orientation, Utils.GetString(52, sexCfg == null ? string.Empty : sexCfg.name));
        var cfg = AffectiveStateCfg.Get(_info.affective_state == 0 ? _info.affective_state + 1 : _info.affective_state);
        View.SetLabelText(txt_affective_state, Utils.GetString(53, cfg == null ? string.Empty : cfg.name));
        var jobCfg = JobCfg.Get(_info.job == 0 ? _info.job + 1 : _info.job);
        View.SetLabelText(txt_job, Utils.GetString(54, jobCfg == null ? string.Empty : jobCfg.name));
        GiftPanel.setLevel(m_charm_level, 42, _info.charm_level, _levelgos);
        if (string.IsNullOrEmpty(_info.area.province))
            View.SetLabelText(txt_region, string.Empty);
        else
            View.SetLabelText(txt_region, _info.area.province + _info.area.city + _info.area.county);
    }

    /// <summary>
    /// Runs after UpSucess's message is acknowledged. The texture kept by UpLoadPic becomes
    /// visible, the upload button turns into the change button, and the review-state label is
    /// refreshed.
    /// </summary>
    private void SUpLoadPhotoHandle(SUpLoadPhoto s)
    {
        if (_texture != null)
            View.SetTexture(m_photo, _texture);
        btn_upload_photo.SetActive(false);
        btn_change_photo.SetActive(true);
        SetState();
    }

    /// <summary>
    /// Combines the server's gift list and charm rank with the charm level and exp cached from
    /// SetData.
    /// </summary>
    private void SLookMyGiftHandle(SLookMyGift s)
    {
        var gift = new GiftPanel.MyGift
        {
            level = _info.charm_level,
            exp = _info.charm_exp,
            gifts = s.info,
            rank = s.charmRank
        };
        ViewMgr.Ins.ShowView<GiftPanel>(gift);
    }

    /// <summary>
    /// Ignores the id and re-checks the relation to the player on this page.
    /// </summary>
    private void RelationchangeHandle(long id)
    {
        SetCareBtnsData();
    }

    /// <summary>
    /// Refreshes both the care and black-list buttons, since either list change can alter them.
    /// </summary>
    private void OnSBlack(SBlack id)
    {
        SetBtnsData();
    }

    private void OnSBlackDelete(SBlackDelete id)
    {
        SetBtnsData();
    }


    /// <summary>
    /// Passes RoleMgr's own position first and the target's GPS second.
    /// </summary>
    private float GetDistance(GPS gps)
    {
        return GameConst.GetDistance(Singleton<RoleMgr>.Ins.pos.weiDu, Singleton<RoleMgr>.Ins.pos.jingDu, gps.weiDu,
            gps.jingDu);
    }

    /// <summary>
    /// Builds a target-sized texture by bilinear sampling. Output pixel j reads source UV (scale*j
    /// + indexX) / sourceWidth, where scale = frame / targetWidth, so 460 output pixels span 750
    /// frame units. For example, j = 0 with indexX 145 and sourceWidth 750 samples u = 145/750,
    /// about 0.19. Apply uploads the pixels before return.
    /// </summary>
    private Texture2D ScaleTexture(Texture2D source, float sourceWidth, float sourceHeight, float targetWidth,
        float targetHeight, float indexX, float indexY)
    {
        var result = new Texture2D((int)targetWidth, (int)targetHeight, source.format, false);
        var scale = frame / targetWidth;
        var Xscale = 1 / targetWidth;
        var Yscale = 1 / targetHeight;
        for (var i = 0; i < result.height; ++i)
        for (var j = 0; j < result.width; ++j)
        {
            var newColor = source.GetPixelBilinear((scale * j + indexX) / sourceWidth,
                (scale * i + indexY) / sourceHeight);
            result.SetPixel(j, i, newColor);
        }

        result.Apply();
        return result;
    }

    /// <summary>
    /// Sizes the crop frame so its shorter side is 750. A 1000x2000 portrait image has scale 2 and
    /// gets 750x1500. A 2000x1000 landscape image gets 1500x750. minWid seeds the zoom width used
    /// by Update.
    /// </summary>
    private void InitPhoto(Texture2D tex)
    {
        _choosetex = tex;
        rect = m_photo_frame.GetComponent<RectTransform>();
        m_photo_frame.GetComponent<RawImage>().texture = _choosetex;
        width = tex.width;
        length = tex.height;
        scale = length / width;
        flag = width > length ? 0 : 1;
        mix = flag == 0 ? width : length;
        if (scale > 1)
        {
            var f = frame * scale;
            rect.sizeDelta = new Vector2(frame, f);
            minWid = frame;
        }

        else
        {
            var f = frame / length * width;
            rect.sizeDelta = new Vector2(f, frame);
            minWid = f;
        }

        _widthfix = minWid;
    }

    /// <summary>
    /// Photo version used to name the upload; set in UpLoadPic and read in UpSucess.
    /// </summary>
    private int vision;
    private float length;
    private float width;
    private float mix;
    private RectTransform rect;
    private int flag;
    /// <summary>
    /// Height-to-width ratio of the picked image; Update keeps the frame at this ratio while
    /// zooming.
    /// </summary>
    private float scale;
    /// <summary>
    /// Base frame size for the short side of the crop view and the lower limit for zoom width.
    /// </summary>
    private float frame = 750;
    private float minWid;
    /// <summary>
    /// Current zoomed frame width, clamped by Update between frame (750) and 1334.
    /// </summary>
    private float _widthfix;
    /// <summary>
    /// Tracks whether the ScrollRect is enabled, so it is toggled once per change and not every
    /// frame.
    /// </summary>
    private bool IsOpenSlider;
    private float _update01s;
    /// <summary>
    /// Displayed photo texture owned by this page; destroyed on replacement and in onHide.
    /// </summary>
    private Texture2D _texture;

    /// <summary>
    /// Spins the wait icon by 45 degrees about every 0.1 seconds. Also handles pinch zoom of the
    /// crop frame.
    /// </summary>
    private void Update()
    {
        _update01s += Time.deltaTime;
        if (_update01s > .1f)
        {
            m_wait_icon.transform.Rotate(new Vector3(0, 0, 45));
            _update01s = 0;
        }

        // Two or more touches turn off the ScrollRect so dragging does not fight the pinch. A
        // single touch changes nothing.
        if (Input.touchCount > 1)
        {
            if (IsOpenSlider)
            {
                IsOpenSlider = false;
                _photoScrollRect.enabled = false;
            }

            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                var curPos1 = Input.GetTouch(0).position;
                var curPos2 = Input.GetTouch(1).position;
                // The squared-distance change is scaled by 0.0005. For example, fingers moving
                // from 200 to 220 pixels apart give (48400 - 40000) * 0.0005 = 4.2 more units of
                // width.
                var delta = GetDistance(curPos1, curPos2) * 0.0005f;
                _widthfix = _widthfix += delta;
                if (_widthfix > 1334)
                    _widthfix = 1334;
                else if (_widthfix < frame)
                    _widthfix = frame;
                // Height follows scale times width, keeping the image's aspect ratio.
                rect.sizeDelta = new Vector2(_widthfix, scale * _widthfix);
                lastTouchPos1 = Input.GetTouch(0).position;
                lastTouchPos2 = Input.GetTouch(1).position;
            }

            else
            {
                // Clearing the last positions makes the next pinch sample return 0, so a fresh
                // pinch does not jump.
                lastTouchPos1 = Vector2.zero;
                lastTouchPos2 = Vector2.zero;
            }
        }

        else
        {
            // Only when every finger is lifted is scrolling turned back on and the pinch history
            // reset.
            if (Input.touchCount == 0)
                if (IsOpenSlider == false)
                {
                    IsOpenSlider = true;
                    _photoScrollRect.enabled = true;
                    lastTouchPos1 = Vector2.zero;
                    lastTouchPos2 = Vector2.zero;
                }
        }
    }

    public float ZoomSpeed = 500;
    private ScrollRect _photoScrollRect;
    Vector2 lastTouchPos1 = Vector2.zero;
    Vector2 lastTouchPos2 = Vector2.zero;

    /// <summary>
    /// Returns how much the squared finger distance changed since the last sample, or 0 when no
    /// previous sample is stored.
    /// </summary>
    private float GetDistance(Vector2 pos1, Vector2 pos2)
    {
        if (lastTouchPos1 == Vector2.zero && lastTouchPos2 == Vector2.zero)
            return 0;
        return (pos2 - pos1).sqrMagnitude - (lastTouchPos2 - lastTouchPos1).sqrMagnitude;
    }
    
    /// <summary>
    /// Maps the server's error code to a message id. Unknown codes fall back to the room-finished
    /// message, id 402.
    /// </summary>
    private void OnSWatchError(SWatchError msg)
    {
        int id = 402;
        switch (msg.code)
         {
                 case SWatchError.Room_Is_Finished:
                     id = 402;
                     break;
                 case SWatchError.Role_NOt_In_Battle:
                     id = 403;
                     break;
                 case SWatchError.Is_Oneself_Battle:
                     id = 404;
                     break;
                 default:
                     break;
         }
        MessageBoxPanel.ShowConfirm(id);
    }

    #region Awake

    /// <summary>
    /// Resolves every view reference by its path under this transform. Transform.Find returns null
    /// for a missing path, and the following .gameObject then throws, so the prefab's paths must
    /// match these strings.
    /// </summary>
    private void Awake()
    {
        btn_battle_level_info =
            ((Component)base.transform.Find("GameObject (1)/m_battle_level_root/btn_battle_level_info"))
            .gameObject;
        btn_black = ((Component)base.transform.Find("m_btn_other/btn_black")).gameObject;
        btn_cancel_black = ((Component)base.transform.Find("m_btn_other/btn_cancel_black")).gameObject;
        btn_care_player = ((Component)base.transform.Find("m_btn_other/btn_care_player")).gameObject;
        btn_cared_eachother = ((Component)base.transform.Find("m_btn_other/btn_cared_eachother")).gameObject;
        btn_cared_player = ((Component)base.transform.Find("m_btn_other/btn_cared_player")).gameObject;
        btn_change_info = ((Component)base.transform.Find("m_btn_my/btn_change_info")).gameObject;
        btn_change_photo = ((Component)base.transform.Find("GameObject (3)/m_photo/btn_change_photo")).gameObject;
        btn_chat = ((Component)base.transform.Find("m_btn_other/btn_chat")).gameObject;
        btn_give_gift = ((Component)base.transform.Find("m_btn_other/btn_give_gift")).gameObject;
        btn_my_gift = ((Component)base.transform.Find("m_btn_my/btn_my_gift")).gameObject;
        btn_photo_confirm = ((Component)base.transform.Find("m_tailor/btn_photo_confirm")).gameObject;
        btn_photo_return = ((Component)base.transform.Find("m_tailor/btn_photo_return")).gameObject;
        btn_upload_photo = ((Component)base.transform.Find("GameObject (3)/m_photo/btn_upload_photo")).gameObject;
        btn_watch_battle = ((Component) base.transform.Find("m_btn_other/btn_watch_battle")).gameObject;
        m_battle_level_icon = ((Component) base.transform.Find("GameObject (1)/m_battle_level_root/m_battle_level_icon")).gameObject;
        m_battle_level_root = ((Component)base.transform.Find("GameObject (1)/m_battle_level_root")).gameObject;
        m_battle_level_stars = ((Component)base.transform.Find("GameObject (1)/m_battle_level_root/m_battle_level_stars")).gameObject.GetComponent<UIGameObjectList>().objects;
        m_battle_level_starsObj = ((Component)base.transform.Find("GameObject (1)/m_battle_level_root/m_battle_level_stars")).gameObject;
        m_battle_level_stars_bg = ((Component)base.transform.Find("GameObject (1)/m_battle_level_root/m_battle_level_stars_bg")).gameObject.GetComponent<UIGameObjectList>().objects;
        m_battle_level_stars_bgObj = ((Component)base.transform.Find("GameObject (1)/m_battle_level_root/m_battle_level_stars_bg")).gameObject;
        m_battle_level_txt = ((Component)base.transform.Find("GameObject (1)/m_battle_level_root/m_battle_level_txt")).gameObject;
        m_btn_my = ((Component)base.transform.Find("m_btn_my")).gameObject;
        m_btn_other = ((Component)base.transform.Find("m_btn_other")).gameObject;
        m_charm_level = ((Component)base.transform.Find("GameObject/Image (2)/Text (3)/m_charm_level")).gameObject;
        m_female = ((Component)base.transform.Find("GameObject (3)/m_photo/gender/m_female")).gameObject;
        m_gifts = ((Component)base.transform.Find("GameObject (2)/m_gifts")).gameObject.GetComponent<UIGameObjectList>().objects;
        m_giftsObj = ((Component)base.transform.Find("GameObject (2)/m_gifts")).gameObject;
        // Adds a GShowGiftItem to each gift slot that lacks one, keeping m_giftslist aligned with
        // m_gifts.
        for (int i = 0; i < m_gifts.Length; i++)
        {
            m_giftslist.Add(View.AddComponentIfNotExist<GShowGiftItem>(m_gifts[i].gameObject));
        }
        m_male = ((Component)base.transform.Find("GameObject (3)/m_photo/gender/m_male")).gameObject;
        m_man_row = ((Component)base.transform.Find("GameObject (3)/m_photo/m_man_row")).gameObject;
        m_no_gift = ((Component)base.transform.Find("GameObject (2)/m_no_gift")).gameObject;
        m_photo = ((Component)base.transform.Find("GameObject (3)/m_photo")).gameObject;
        m_photo_frame = ((Component)base.transform.Find("m_tailor/m_photo_slide/m_photo_frame")).gameObject;
        m_photo_slide = ((Component)base.transform.Find("m_tailor/m_photo_slide")).gameObject;
        m_select = ((Component)base.transform.Find("m_tailor/m_select")).gameObject;
        m_tailor = ((Component)base.transform.Find("m_tailor")).gameObject;
        m_wait = ((Component)base.transform.Find("m_wait")).gameObject;
        m_wait_icon = ((Component)base.transform.Find("m_wait/m_wait_icon")).gameObject;
        m_woman_row = ((Component)base.transform.Find("GameObject (3)/m_photo/m_woman_row")).gameObject;
        txt_affective_state = ((Component)base.transform.Find("GameObject/txt_affective_state")).gameObject;
        txt_all_battle_num = ((Component)base.transform.Find("GameObject (1)/Text (1)/txt_all_battle_num")).gameObject;
        txt_base_info = ((Component)base.transform.Find("GameObject (3)/m_photo/txt_base_info")).gameObject;
        txt_battle_level =
            ((Component) base.transform.Find("GameObject (1)/m_battle_level_root/m_battle_level_txt/txt_battle_level"))
                .gameObject;
        txt_care = ((Component)base.transform.Find("GameObject (4)/Image/txt_care")).gameObject;
        txt_fans = ((Component)base.transform.Find("GameObject (4)/Image (1)/txt_fans")).gameObject;
        txt_job = ((Component)base.transform.Find("GameObject/txt_job")).gameObject;
        txt_level = ((Component)base.transform.Find("GameObject/Text (2)/txt_level")).gameObject;
        txt_no_photo = ((Component)base.transform.Find("GameObject (3)/m_photo/txt_no_photo")).gameObject;
        txt_photo_state = ((Component)base.transform.Find("GameObject (3)/m_photo/txt_photo_state")).gameObject;
        txt_player_name = ((Component)base.transform.Find("GameObject (3)/m_photo/txt_player_name")).gameObject;
        txt_rank_first =
            ((Component)base.transform.Find("GameObject (1)/GameObject/Image (4)/txt_rank_first")).gameObject;
        txt_rank_second =
            ((Component)base.transform.Find("GameObject (1)/GameObject/Image (3)/txt_rank_second")).gameObject;
        txt_rank_third =
            ((Component)base.transform.Find("GameObject (1)/GameObject/Image (2)/txt_rank_third")).gameObject;
        txt_region = ((Component)base.transform.Find("GameObject/Image (1)/Text (4)/txt_region")).gameObject;
        txt_remark_name = ((Component)base.transform.Find("GameObject (3)/m_photo/txt_remark_name")).gameObject;
        txt_sex_orientation = ((Component)base.transform.Find("GameObject/Image/txt_sex_orientation")).gameObject;
        txt_wait = ((Component)base.transform.Find("m_wait/txt_wait")).gameObject;
    }
    #endregion
        
    /// <summary>
    /// Stores the watched role id in WatchBattlePanel's static field before sending the request.
    /// Failures come back through OnSWatchError.
    /// </summary>
    void OnClickWatchBattle(GameObject o)
    {
        WatchBattlePanel.nWatchedRoleid = _info.basicInfo.roleId;
        CWatchRoom msg = new CWatchRoom();
        msg.otherId = _info.basicInfo.roleId;
        Client2Gs.Ins.Send(msg);
    }


    /// <summary>
    /// Per-slot holder so each gift click closure keeps the config of its own slot.
    /// </summary>
    private class GPlayerInfoPageShowGiftItem
    {
        public GiftCfg giftCfg;
    }
}
