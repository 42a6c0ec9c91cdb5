/*
 * Lets the player pick an avatar and an avatar frame, then sends both to the game server in one
 * CChangeHead message. Awake binds widgets from the prefab's GameObjectData list, and onInit loads
 * the head and frame config lists once and wires the buttons. Each onShow runs InitData, which
 * copies the current ids from RoleMgr and rebuilds both scroll lists. Item click handlers only
 * change selectHeadId or selectFrameId and ask the list to redraw, so list markers are recomputed
 * from those two fields. A server-side photo can stand in for a config head; its texture is
 * fetched asynchronously and destroyed when the panel hides.
 */
using gs.rolespace.msg;
using System;
using System.Collections.Generic;
using UnityEngine;

//修改头像界面
public class ChangeHeadPanel : View
{
    /// <summary>
    /// Which tab is showing. None is the starting value, so the first ChangePage(Head) call is
    /// never skipped by its same-tab check.
    /// </summary>
    private enum ChangeHeadType
    {
        None = 0,
        Head,
        Frame
    }

    private GameObject scp_system;
    private GHeadItem m_cell;
    private GameObject btn_return;
    private GameObject btn_head;
    private GameObject btn_head_frame;
    private GameObject m_head_page;
    private GameObject m_head_frame;
    private GameObject scp_head_frame;
    private GHeadFrameItem m_cell_0;
    private GameObject btn_resert;
    private GameObject btn_confirm;
    private GameObject m_platfom_head;
    private GameObject m_platform_photo;
    private GameObject m_platform_head_select;
    private GameObject m_server_photo;
    private GameObject m_server_photo_head;
    private GameObject m_server_photo_select;

    /// <summary>
    /// Pending selections, seeded from RoleMgr in InitData and sent unchanged by OnClickConfirm.
    /// selectHeadId may also hold HEAD_SERVER_PHOTO or HEAD_PLATFORM_PHOTO instead of a config id.
    /// </summary>
    private int selectHeadId = 0;//选中头像id
    private int selectFrameId = 0;//选中头像框id

    private List<cfg.HeadCfg> heads;
    private List<cfg.HeadFrameCfg> headFrames;

    private UIScrollPanel _headScp;//头像列表
    private UIScrollPanel _frameScp;//头像框列表

    /// <summary>
    /// Texture from the last server photo fetch, kept so onHide can free it.
    /// </summary>
    private Texture2D _texture2D;

    private ChangeHeadType _changeHeadType;

    protected override void onInit()
    {
        m_cell.gameObject.SetActive(false);
        m_cell_0.gameObject.SetActive(false);
        // Both scroll panels are driven by the item callbacks below, and the config lists loaded
        // here are reused on every show.
        _headScp = scp_system.GetComponent<UIScrollPanel>();
        _frameScp = scp_head_frame.GetComponent<UIScrollPanel>();

        heads = cfg.HeadCfg.GetAllList();
        headFrames = cfg.HeadFrameCfg.GetAllList();
        UIEventListener.Get(btn_return).onClick = OnClickReturn;
        UIEventListener.Get(btn_head).onClick = (GameObject o) => { ChangePage(ChangeHeadType.Head); };
        UIEventListener.Get(btn_head_frame).onClick = (GameObject o) => { ChangePage(ChangeHeadType.Frame); };
        UIEventListener.Get(m_server_photo).onClick = ChoosePhotoHead;
        UIEventListener.Get(btn_resert).onClick = OnClickResert;
        UIEventListener.Get(btn_confirm).onClick = OnClickConfirm;
    }

    protected override void onShow(object param = null, string childView = null)
    {
        InitData();
    }

    protected override void onHide(string childView = null)
    {
        // The texture is created by the photo fetch rather than loaded as an asset, so the panel
        // frees it itself when closing.
        if (_texture2D != null)
        {
            DestroyImmediate(_texture2D);
        }
    }

    /// <summary>
    /// 头像条目
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="index"></param>
    private void InitHeadItemCallBack(GameObject cell, int index)
    {
        GHeadItem cellInfo = cell.GetComponent<GHeadItem>();
        cfg.HeadCfg headCfg = heads[index];
        // A null config entry leaves the cell untouched.
        if (headCfg == null) { return; }
        ChangeHeadPanel.SetHeadSprite(cellInfo.m_head, headCfg.resPath);
        cellInfo.m_head_select.SetActive(headCfg.id == selectHeadId);
        // Selecting a config head clears both photo markers and redraws the list, so the select
        // marker follows selectHeadId.
        ClickListener.Get(cell).onClick = (GameObject o) =>
        {
            selectHeadId = headCfg.id;
            m_platform_head_select.SetActive(false);
            m_server_photo_select.SetActive(false);
            _headScp.ResetNoPos(heads.Count, InitHeadItemCallBack);
        };
    }

    /// <summary>
    /// 头像框条目
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="index"></param>
    private void InitHeadFrameItemCallBack(GameObject cell, int index)
    {
        GHeadFrameItem cellInfo = cell.GetComponent<GHeadFrameItem>();
        cfg.HeadFrameCfg headFrameCfg = headFrames[index];
        if (headFrameCfg == null) { return; }
        View.SetSpriteAsync(cellInfo.m_head_frame, headFrameCfg.resPath);
        View.SetLabelText(cellInfo.txt_frame, headFrameCfg.name);
        cellInfo.m_frame_select.SetActive(headFrameCfg.id == selectFrameId);
        // Only frames the role owns can be selected. Other frames are drawn at half alpha, and
        // clicking one opens HeadFrameInfoPanel with its config.
        if (Singleton<RoleMgr>.Ins.HaveHeadFrameIds.Contains(headFrameCfg.id))
        {
            SetSpriteAlpha(cellInfo.m_head_frame, 1);
            ClickListener.Get(cell).onClick = (GameObject o) =>
            {
                // Clicking the frame that is already selected does nothing, which avoids a redraw.
                if (selectFrameId == headFrameCfg.id) { return; }
                selectFrameId = headFrameCfg.id;                
                _frameScp.ResetNoPos(headFrames.Count, InitHeadFrameItemCallBack);
            };
        }
        else
        {
            SetSpriteAlpha(cellInfo.m_head_frame, 0.5f);
            ClickListener.Get(cell).onClick = (GameObject o) =>
            {
                ViewMgr.Ins.ShowView<HeadFrameInfoPanel>(headFrameCfg, false);
            };
        }
    }

    /// <summary>
    /// 选择相册
    /// </summary>
    private void ChoosePhoto(GameObject go)
    {
        // If there is no photo version, alert 46 is shown. A negative current HeadId stops early.
        // Otherwise the head selection is set to -1 and the server photo marker is hidden.
        int vision = GameConst.GetVision(Singleton<RoleMgr>.Ins.PhotoVision);
        if (vision <= 0)
        {
            AlertBox.Show(46);
            return;
        }

        if (Singleton<RoleMgr>.Ins.HeadId < 0) 
        {
            return;
        }
        selectHeadId = -1;
        m_server_photo_select.SetActive(false);
    }

    private void ChoosePhotoHead(GameObject go)
    {
        // GetVision turns the stored photo version into a number. Zero or less is treated as no
        // server photo, the same test InitData uses to hide this button, so alert 153 is shown and
        // the selection is left alone.
        int vision = GameConst.GetVision(Singleton<RoleMgr>.Ins.PhotoVision);

        if (vision <= 0)
        {
            AlertBox.Show(153);
            return;
        }

        // The photo is selected through a reserved id rather than a config id. The list then
        // redraws so its markers are compared against the new id.
        selectHeadId = cfg.Consts.HEAD_SERVER_PHOTO;
        m_server_photo_select.SetActive(true);
        m_platform_head_select.SetActive(false);
        _headScp.ResetNoPos(heads.Count, InitHeadItemCallBack);
    }

    private void ChangePage(ChangeHeadType type)
    {
        // Skips the work when the tab is unchanged. Both pages are toggled together, so exactly
        // one of them is visible.
        if (_changeHeadType == type)
        {
            return;
        }
        _changeHeadType = type;
        m_head_page.SetActive(_changeHeadType == ChangeHeadType.Head);
        m_head_frame.SetActive(_changeHeadType == ChangeHeadType.Frame);
    }

    private void InitData()
    {
        selectHeadId = Singleton<RoleMgr>.Ins.HeadId;
        selectFrameId = Singleton<RoleMgr>.Ins.HeadFrameId;
        // The head tab is checked on every show, matching the ChangePage(Head) call at the end.
        btn_head.GetComponent<RadioButton>().isChecked = true;
        btn_head_frame.GetComponent<RadioButton>().isChecked = false;

        int vision = GameConst.GetVision(Singleton<RoleMgr>.Ins.PhotoVision);
        // The server photo slot appears only when a photo version exists, and only then is its
        // texture requested.
        if (vision > 0)
        {
            m_server_photo.SetActive(true);
            SetPhotoHead();
        }
        else
        {
            m_server_photo.SetActive(false);
        }

        m_platfom_head.SetActive(Singleton<RoleMgr>.Ins.IsHasPlatformHead);

        // Without a platform head, the server photo button moves into the hidden platform slot's
        // position.
        if (!Singleton<RoleMgr>.Ins.IsHasPlatformHead)
        {
            m_server_photo.transform.localPosition = m_platfom_head.transform.localPosition;
        }

        // A full Reset is used here to rebuild both lists for the fresh ids; the click handlers
        // use ResetNoPos instead.
        _headScp.Reset(heads.Count, InitHeadItemCallBack);
        _frameScp.Reset(headFrames.Count, InitHeadFrameItemCallBack);

        // Photo markers are set from the reserved ids. For example, a role whose HeadId equals
        // HEAD_SERVER_PHOTO opens with the server photo marked and no platform marker.
        m_platform_head_select.SetActive(selectHeadId == cfg.Consts.HEAD_PLATFORM_PHOTO);
        m_server_photo_select.SetActive(selectHeadId == cfg.Consts.HEAD_SERVER_PHOTO);

        ChangePage(ChangeHeadType.Head);
    }

    private void SetPhotoHead()
    {
        ResMgr.Ins.GetHeadFromServer(Singleton<RoleMgr>.Ins.RoleId, Singleton<RoleMgr>.Ins.PhotoVision, (Texture2D texture2D) =>
        {
            this._texture2D = texture2D;
            // The sprite covers a fixed 100 by 100 pixel rect from the texture's bottom-left
            // corner, with its pivot at bottom-left (Vector2.zero).
            Sprite sp = Sprite.Create(_texture2D, new Rect(0, 0, 100, 100), Vector2.zero);
            SetSprite(m_server_photo_head, sp);
        });
    }

    private void OnClickReturn(GameObject go)
    {
        Hide();
    }

    private void OnClickConfirm(GameObject go)
    {
        // Both ids go out in one message and the panel closes at once. RoleMgr is not updated
        // here; ChangeInfoPanel, for one, redraws its head only when SChangeHead arrives.
        CChangeHead cChangeHead = new CChangeHead();
        cChangeHead.headId = selectHeadId;
        cChangeHead.frameId = selectFrameId;
        Client2Gs.Ins.Send(cChangeHead);
        Hide();
    }

    private void OnClickResert(GameObject go)
    {
        // Reset only touches the active tab. On the head tab, selectHeadId becomes 1 and the photo
        // markers clear. On the frame tab, selectFrameId becomes 1 and the frame list is rebuilt.
        // The other tab's pending choice is kept.
        if (_changeHeadType == ChangeHeadType.Head)
        {
            selectHeadId = 1;
            m_platform_head_select.SetActive(false);
            m_server_photo_select.SetActive(false);
            _headScp.ResetNoPos(heads.Count, InitHeadItemCallBack);
        }
        else
        {
            selectFrameId = 1;
            _frameScp.Reset(headFrames.Count, InitHeadFrameItemCallBack);
        }
    }

    protected override void Awake()
    {
        base.Awake();
		// Widgets are bound by index from the prefab's GameObjectData list, so this order must
		// match the prefab. The template cells get their item components added if they are absent.
		GameObjectData data = gameObject.GetComponent<GameObjectData>();
		scp_system = data.GameObjects[0].gameObject;
        m_cell = View.AddComponentIfNotExist<GHeadItem>(data.GameObjects[1].gameObject);
        btn_return = data.GameObjects[2].gameObject;
        btn_head = data.GameObjects[3].gameObject;
        btn_head_frame = data.GameObjects[4].gameObject;
        m_head_page = data.GameObjects[5].gameObject;
        m_head_frame = data.GameObjects[6].gameObject;
        scp_head_frame = data.GameObjects[7].gameObject;
        m_cell_0 = View.AddComponentIfNotExist<GHeadFrameItem>(data.GameObjects[8].gameObject);
        btn_resert = data.GameObjects[9].gameObject;
        btn_confirm = data.GameObjects[10].gameObject;
        m_platfom_head = data.GameObjects[11].gameObject;
        m_platform_photo = data.GameObjects[12].gameObject;
        m_platform_head_select = data.GameObjects[13].gameObject;
        m_server_photo = data.GameObjects[14].gameObject;
        m_server_photo_head = data.GameObjects[15].gameObject;
        m_server_photo_select = data.GameObjects[16].gameObject;
		// Registers with ViewMgr only after every field is bound.
		ViewMgr.Ins.addView(this);
	}
}
