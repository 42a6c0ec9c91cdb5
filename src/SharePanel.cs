/*
 * Share panel that shows a result card as one of three pages and lets the player share a
 * screenshot of it. onShow takes a ShareItem, activates only its page, fills the player header and
 * page labels, and starts encoding GameLoadPath as a QR code, whose texture arrives through
 * OnQrEncodeFinished. The share buttons first capture a fixed region of the UI camera to a PNG in
 * persistent storage, which sets _path, and then pass that path to the share call. onHide removes
 * the handlers added in onShow and destroys the QR texture.
 */
using UnityEngine;
using System.IO;

public class SharePanel:View
{
    /// <summary>
    /// Data passed to onShow; which fields are read depends on SharePageType and the current battle
    /// mode.
    /// </summary>
    public class ShareItem
    {
        public SharePage SharePageType;
        public int Kill;
        /// <summary>
        /// Covered area on a 3600 scale, shown as a percentage with two decimals.
        /// </summary>
        public int Area;
        public Battle.Mode Mode;
        public int Rank;
        public string OverPeople;
        public Texture Tex1;
		/// <summary>
		/// The photo page shows Tex2 in the first slot and Tex1 in the second.
		/// </summary>
		public Texture Tex2;
    }

    public enum SharePage
    {
        Rank,Level,Photo
    }

    /// <summary>
    /// Path of the last captured PNG; CaptureCamera writes it and the share calls read it right
    /// after.
    /// </summary>
    string _path;
    /// <summary>
    /// Latest QR texture; the panel owns it and destroys it on hide.
    /// </summary>
    Texture2D _textemp;
    ShareItem _item;
    Camera _uiCamera;
    QRCodeEncodeController _eQrController;

    GameObject m_frame;
    GameObject btn_close;
    GameObject btn_share_qq;
    GameObject txt_role_name;
    GameObject m_head_frame;
    GameObject m_herd_icon;
    GameObject m_battle_level_root;
    GameObject[] m_star_icons;
    GameObject m_star_iconsObj;
    GameObject m_battle_level_icon;
    GameObject txt_battle_level;
    GameObject m_two_dimension_root;
    GameObject m_two_dimension;
    GameObject m_battle_rank_page;
    GameObject m_rank_normal;
    GameObject m_rank_challenge;
    GameObject txt_rank_area;
    GameObject txt_rank_kill;
    GameObject m_rank_gold;
    GameObject m_rank_slive;
    GameObject m_rank_copper;
    GameObject m_rank_bg;
    GameObject m_rank_other_num;
    GameObject m_rank_num;
    GameObject txt_rank_desc;
    GameObject m_battle_level_page;
    GameObject m_level_icon;
    GameObject txt_level_level_name;
    GameObject txt_level_des;
    GameObject m_level_level_root;
    GameObject[] m_level_level_stars;
    GameObject m_level_level_starsObj;
    GameObject txt_level_level;
    GameObject m_QRCodeEncodeController;
    GameObject[] m_star_icon_bg;
    GameObject m_star_icon_bgObj;
    GameObject m_player_robot;
    GameObject txt_over_num;
    GameObject txt_area_precent;
    GameObject m_player_player;
    GameObject m_photo_page;
    GameObject m_photo_1;
    GameObject m_photo_2;

    protected override void onInit()
    {
		UIEventListener.Get(btn_close).onClick = OnClose;
		UIEventListener.Get (btn_share_qq).onClick = OnbtnShareQQ;
        // The camera is found globally by the name UICamera; if no such object exists, this line
        // throws.
        _uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
        _eQrController = m_QRCodeEncodeController.GetComponent<QRCodeEncodeController>();
    }

    void OnbtnShareWechat(GameObject go) {
        // Only the written file is needed, so the returned texture is destroyed at once; the
        // capture must come first because it sets _path.
        GameObject.Destroy(CaptureCamera(_uiCamera, new Rect(0f, 0f, 0f, 0f)));
        Social.DirectShare(Platform.WEIXIN, "测试", _path, "分享测试", GameConst.GameLoadPath, ShareDelegate.shareDelegate);
    }
    void OnClose(GameObject go)
    {
        Hide();
    }
    void OnbtnShareQQ(GameObject go)
    {
        GameObject.Destroy(CaptureCamera(_uiCamera, new Rect(0f, 0f, 0f, 0f)));
        Platform[] platformArray = new Platform[] { Platform.WEIXIN, Platform.WEIXIN_CIRCLE };
        // Shares the just-captured file to both WeChat targets, passing an empty string where
        // MainSharePanel passes GameLoadPath.
        Social.OpenShareWithImagePath(platformArray, Utils.GetString(181), _path, Utils.GetString(180), string.Empty, ShareDelegate.shareDelegate);
    }
    void OnShareResult(bool sucess)
    {
    }
    protected override void onShow(object param = null, string childView = null)
    {
        // Without a param, nothing is shown or subscribed; the removals in onHide then do nothing.
        if (param == null)
        {
            return;
        }
        // A param that is not a ShareItem becomes null, and the next line throws.
        _item = param as ShareItem;
        ChangePage(_item.SharePageType);
        SetPlayerInfo();
        // Subscribes before Encode so that a finish event raised during Encode is not missed.
        _eQrController.onQREncodeFinished += OnQrEncodeFinished;
        Encode();
        ShareDelegate.OnShareResult += OnShareResult;
    }
    protected override void onHide(string childView = null)
    {
        _eQrController.onQREncodeFinished -= OnQrEncodeFinished;
        ShareDelegate.OnShareResult -= OnShareResult;
        if (_textemp != null)
        {
            DestroyImmediate(_textemp);
        }
    }
    void ChangePage(SharePage sharePage)
    {
        // Exactly one of the three pages is active for any SharePage value.
        m_battle_level_page.SetActive(sharePage == SharePage.Level);
        m_battle_rank_page.SetActive(sharePage == SharePage.Rank);
        m_photo_page.SetActive(sharePage == SharePage.Photo);
        if (sharePage == SharePage.Level)
        {
            SetBattleLevel();
        }
        else if (sharePage == SharePage.Rank)
        {
            SetBattleRank(sharePage);
        }
		else if (sharePage == SharePage.Photo)
		{
			SetPhoto ();
		}
    }
		

	void SetPhoto()
	{
		View.SetTexture (m_photo_1, _item.Tex2);
		View.SetTexture (m_photo_2,_item.Tex1);
	}
    void SetPlayerInfo()
    {
        View.SetLabelText(txt_role_name, Singleton<RoleMgr>.Ins.RoleName);
        View.SetHeadSprite(m_herd_icon, Singleton<RoleMgr>.Ins.HeadId);
        View.SetHeadFrameSprite(m_head_frame, Singleton<RoleMgr>.Ins.HeadFrameId);
        GameConst.SetBattleLevel(Singleton<RoleMgr>.Ins.BattleLevel, txt_battle_level, m_star_icons, m_battle_level_icon, m_battle_level_root, null, null, false, m_star_icon_bg);
    }
    void SetBattleLevel()
    {
        GameConst.SetBattleLevel(Singleton<RoleMgr>.Ins.BattleLevel, txt_level_level, m_level_level_stars, m_level_icon, m_level_level_root, txt_level_level, txt_level_level_name, true, null);
        // The int form of Random.Range excludes the upper bound, so one of strings 140 to 149 is
        // picked each time.
        View.SetLabelText(txt_level_des, Utils.GetString(UnityEngine.Random.Range(140, 150)));
    }
    void SetBattleRank(SharePage sharePage)
    {
        // Both player roots are hidden in any mode other than these two.
        m_player_robot.SetActive(Singleton<Battle>.Ins.BattleMode == Battle.Mode.RobotXianshi);
        m_player_player.SetActive(Singleton<Battle>.Ins.BattleMode == Battle.Mode.Xianshi);
        // Area 900 gives 900*100/3600 = 25, formatted as 25.00; N2 follows the current culture's
        // separators.
        string precent = string.Format("{0:N2}", _item.Area * 100f / 3600f);
        View.SetLabelText(txt_rank_area, Utils.GetString(134, precent));
        View.SetLabelText(txt_rank_kill, Utils.GetString(135, _item.Kill));
        if (Singleton<Battle>.Ins.BattleMode == Battle.Mode.Xianshi)
        {
            // Ranks 1-3 show a medal and ranks above 3 show the background; a Rank of 0 or less
            // shows none.
            m_rank_gold.SetActive(_item.Rank == 1);
            m_rank_slive.SetActive(_item.Rank == 2);
            m_rank_copper.SetActive(_item.Rank == 3);
            m_rank_bg.SetActive(_item.Rank > 3);
            View.SetLabelText(m_rank_other_num, _item.Rank);
            View.SetLabelText(m_rank_num, Utils.GetString(133, GameConst.FigureChinese(_item.Rank)));
            // Description id: rank 1 gives 136, rank 2 gives 137, rank 3 gives 138, and any higher
            // rank gives 139.
            View.SetLabelText(txt_rank_desc, Utils.GetString((_item.Rank > 3) ? 139 : (135 + _item.Rank)));
        }
        else if (Singleton<Battle>.Ins.BattleMode == Battle.Mode.RobotXianshi)
        {
            // Robot mode shows the same percentage plus the OverPeople text.
            View.SetLabelText(txt_area_precent, Utils.GetString(28, precent));
            View.SetLabelText(txt_over_num, Utils.GetString(218, _item.OverPeople));
        }
    }
    void Encode()
    {
        if (_eQrController != null)
        {
            _eQrController.Encode(GameConst.GameLoadPath);
        }
    }
    void OnQrEncodeFinished(Texture2D tex)
    {
        // A null texture is ignored, keeping any earlier QR image.
        if (tex != null)
        {
            _textemp = tex;
            View.SetTexture(m_two_dimension, _textemp);
        }
    }
    Texture2D CaptureCamera(Camera camera, Rect rect)
    {
        // Renders the camera once into a 1334x750 target and reads a 964x462 region starting at
        // (185,128), which fits inside since 185+964 = 1149 and 128+462 = 590.
        RenderTexture rt = new RenderTexture(1334,750, 0);
        camera.targetTexture = rt;
        rt.anisoLevel = 16;
        rt.format = RenderTextureFormat.ARGB32;
        camera.Render();
        RenderTexture.active = rt;
        Texture2D screenShot = new Texture2D(964, 462, TextureFormat.ARGB32, false);
        screenShot.ReadPixels(new Rect(185, 128, 964, 462), 0, 0);
        screenShot.Apply();
        // The camera target and the active render texture are both reset so the camera renders to
        // the screen again.
        camera.targetTexture = null;
        RenderTexture.active = null;
        GameObject.Destroy(rt);
        byte[] bytes = screenShot.EncodeToPNG();
        System.DateTime now = System.DateTime.Now;
        // The name is the local time's parts joined without separators, so two captures in the
        // same second write the same file.
        string filename = now.Year + "" + now.Month + now.Day + now.Hour + now.Minute + now.Second;
        _path = Application.persistentDataPath + "/" + filename + ".png";
        File.WriteAllBytes(_path, bytes);
        // The caller owns the returned texture and must destroy it.
        return screenShot;
    }
    protected override void Awake()
    {
        base.Awake();
        // Slot indices must match the GameObjectData list on the prefab; slots 7, 29 and 32 hold
        // UIGameObjectList objects whose arrays supply the star icons.
        var dataGo = gameObject.GetComponent<GameObjectData>();
        m_frame = dataGo.GameObjects[0].gameObject;
        btn_close = dataGo.GameObjects[1].gameObject;
        btn_share_qq = dataGo.GameObjects[2].gameObject;
        txt_role_name = dataGo.GameObjects[3].gameObject;
        m_head_frame = dataGo.GameObjects[4].gameObject;
        m_herd_icon = dataGo.GameObjects[5].gameObject;
        m_battle_level_root = dataGo.GameObjects[6].gameObject;
        m_star_icons = dataGo.GameObjects[7].gameObject.GetComponent<UIGameObjectList>().objects;
        m_star_iconsObj = dataGo.GameObjects[7].gameObject;
        m_battle_level_icon = dataGo.GameObjects[8].gameObject;
        txt_battle_level = dataGo.GameObjects[9].gameObject;
        m_two_dimension_root = dataGo.GameObjects[10].gameObject;
        m_two_dimension = dataGo.GameObjects[11].gameObject;
        m_battle_rank_page = dataGo.GameObjects[12].gameObject;
        m_rank_normal = dataGo.GameObjects[13].gameObject;
        m_rank_challenge = dataGo.GameObjects[14].gameObject;
        txt_rank_area = dataGo.GameObjects[15].gameObject;
        txt_rank_kill = dataGo.GameObjects[16].gameObject;
        m_rank_gold = dataGo.GameObjects[17].gameObject;
        m_rank_slive = dataGo.GameObjects[18].gameObject;
        m_rank_copper = dataGo.GameObjects[19].gameObject;
        m_rank_bg = dataGo.GameObjects[20].gameObject;
        m_rank_other_num = dataGo.GameObjects[21].gameObject;
        m_rank_num = dataGo.GameObjects[22].gameObject;
        txt_rank_desc = dataGo.GameObjects[23].gameObject;
        m_battle_level_page = dataGo.GameObjects[24].gameObject;
        m_level_icon = dataGo.GameObjects[25].gameObject;
        txt_level_level_name = dataGo.GameObjects[26].gameObject;
        txt_level_des = dataGo.GameObjects[27].gameObject;
        m_level_level_root = dataGo.GameObjects[28].gameObject;
        m_level_level_stars = dataGo.GameObjects[29].gameObject.GetComponent<UIGameObjectList>().objects;
        m_level_level_starsObj = dataGo.GameObjects[29].gameObject;
        txt_level_level = dataGo.GameObjects[30].gameObject;
        m_QRCodeEncodeController = dataGo.GameObjects[31].gameObject;
        m_star_icon_bg = dataGo.GameObjects[32].gameObject.GetComponent<UIGameObjectList>().objects;
        m_star_icon_bgObj = dataGo.GameObjects[32].gameObject;
        m_player_robot = dataGo.GameObjects[33].gameObject;
        txt_over_num = dataGo.GameObjects[34].gameObject;
        txt_area_precent = dataGo.GameObjects[35].gameObject;
        m_player_player = dataGo.GameObjects[36].gameObject;
        m_photo_page = dataGo.GameObjects[37].gameObject;
        m_photo_1 = dataGo.GameObjects[38].gameObject;
        m_photo_2 = dataGo.GameObjects[39].gameObject;
        // Registers with ViewMgr only after every reference is bound.
        ViewMgr.Ins.addView(this);
    }
}
