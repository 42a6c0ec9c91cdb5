/*
 * Drives the friend-finding screen, which has two tabs: a search for a player by numeric role id,
 * and a paged list of nearby players from the GPS service. Awake binds the UI objects by index.
 * onInit wires the buttons and the handlers that last for the panel's lifetime, while onShow and
 * onHide add and remove the per-visit handlers and encode the player's own role id into a QR
 * image. A search sends CSearchByRoleId, and the reply fills one result cell. The nearby tab sends
 * CFindNearRole once per showing, and later pages are requested as the last row is filled. Care
 * and cancel-care replies refill the result cells so their care buttons match FriendsMgr.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using gs;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class FriendSearchPanel : View
{
    private UIScrollPanel searchResultPanel;
    private UIScrollPanel nearbyuserPanel;
    /// <summary>
    /// Holds at most one entry after a search reply, and is cleared on every committed search key
    /// so no stale result stays on screen.
    /// </summary>
    private List<gs.role.msg.BasicRoleInfo> searchResultList;
    /// <summary>
    /// Collects every page received for the nearby tab; it is cleared only when a fresh nearby
    /// query starts or through ReSetNearby.
    /// </summary>
    private List<gs.gps.msg.GPSRoleOne> nearbyUserList;
    /// <summary>
    /// True from onShow until the first nearby request is sent, so opening the nearby tab queries
    /// the server once per showing; later tab switches reuse the loaded list.
    /// </summary>
    private bool bSearchNewByuser;
    private QRCodeEncodeController e_qrController;
    private RawImage qrCodeImage;

    /// <summary>
    /// One request object is reused for every nearby page. Its startPoint serves as the paging
    /// cursor: 0 asks for the first page, a positive value asks for the next one, and zero or less
    /// blocks any further page request.
    /// </summary>
    private gs.gps.msg.CFindNearRole m_get_nearbyroles_msg;

    GameObject ckb_search;
    GameObject ckb_nearby_user;
    GameObject btn_close;
    GameObject btn_share_game;
    GameObject m_search;
    GameObject m_qrcode_image;
    GameObject txt_my_name;
    GameObject inp_search_key;
    GameObject m_search_type;
    GameObject btn_scan_qrcode;
    GameObject btn_addresslist;
    GameObject btn_radar;
    GameObject btn_shark;
    GNearbyUser m_cell;
    GameObject m_nearby;
    GameObject scp_nearby;
    GameObject scp_search_result;
    GameObject m_search_result;
    GameObject m_QRCodeEncodeController;
    GameObject btn_cancel_search;
    GameObject m_image_to_search;
    GameObject btn_nearby_filter;
    GSearchUser m_cell_0;
    protected override void onInit()
    {
        m_get_nearbyroles_msg = new gs.gps.msg.CFindNearRole();
        bSearchNewByuser = false;
        searchResultList = new List<gs.role.msg.BasicRoleInfo>();
        nearbyUserList = new List<gs.gps.msg.GPSRoleOne>();
        ClickListener.Get(btn_close).onClick = OnClose;
        ClickListener.Get(ckb_search).onClick = OnCkbSearchClick;
        // Passing true makes OnNearbyTab show the nearby page and possibly start a query; the
        // search tab's handler only swaps the two pages back.
        ClickListener.Get(ckb_nearby_user).onClick = (o) => { OnNearbyTab(true); };
        searchResultPanel = this.scp_search_result.GetComponent<UIScrollPanel>();
        nearbyuserPanel = this.scp_nearby.GetComponent<UIScrollPanel>();
        m_search.SetActive(true);
        m_nearby.SetActive(false);
        m_search_result.SetActive(false);
        m_cell.gameObject.SetActive(false);
        m_cell_0.gameObject.SetActive(false);
        btn_cancel_search.SetActive(false);
        InputField sInput = inp_search_key.GetComponent<InputField>();
        // The search runs when editing ends rather than on each keystroke, so each committed key
        // sends at most one request.
        sInput.onEndEdit.AddListener(OnSearchUsers);
        ClickListener.Get(btn_scan_qrcode).onClick = OnScanqrcodeAddFriend;
        qrCodeImage = m_qrcode_image.GetComponent<RawImage>();
        ClickListener.Get(btn_shark).onClick = (o) => { ViewMgr.Ins.ShowView<FriendShakePanel>(); };
        ClickListener.Get(btn_radar).onClick = (o) => { ViewMgr.Ins.ShowView<FriendRadarPanel>(); };
        ClickListener.Get(btn_addresslist).onClick = (o) => { ViewMgr.Ins.ShowView<FriendAddressListPanel>(); };
        // The filter panel receives the same request object that nearby paging later sends.
        ClickListener.Get(btn_nearby_filter).onClick = (o) => { ViewMgr.Ins.ShowView<FriendFiltratePanel>(m_get_nearbyroles_msg); };
        ClickListener.Get(btn_cancel_search).onClick = OnCancelSearchCare;
        ClickListener.Get(btn_share_game).onClick = (o) => { ViewMgr.Ins.ShowView<MainSharePanel>(); };
        // These two handlers stay subscribed from init to destroy rather than per showing, so
        // result cells are refilled on any care change.
        gs.friends.msg.SCare.handler += OnAddFriend;
        gs.friends.msg.SCareCancel.handler += OnDeleteFriend;
        // Lets other code clear the nearby list through FriendsEvent; onDestroy sets it back to
        // null.
        FriendsEvent.resetNearByList = ReSetNearby;
    }

    void OnCkbSearchClick(GameObject go)
    {
        m_search.SetActive(true);
        m_nearby.SetActive(false);
    }

    protected override void onDestroy()
    {
        gs.friends.msg.SCare.handler -= OnAddFriend;
        gs.friends.msg.SCareCancel.handler -= OnDeleteFriend;
        FriendsEvent.resetNearByList = null;
    }


    protected override void onShow(object param = null, string childView = null)
    {
        bSearchNewByuser = true;
        // Paired with the removals in onHide, so each show and hide cycle adds and removes one
        // subscription.
        gs.friends.msg.SSearchByRoleId.handler += OnSearchByRoleIdHandler;
        gs.gps.msg.SFindNearRole.handler += OnFindNearRoles;
        View.SetLabelText(this.txt_my_name, Singleton<RoleMgr>.Ins.RoleName);
        e_qrController = m_QRCodeEncodeController.GetComponent<QRCodeEncodeController>();
        // Without the encoder component, no QR is produced and the image keeps whatever texture it
        // had.
        if (e_qrController != null)
        {
            e_qrController.onQREncodeFinished += OnQrEncodeFinished;
            Encode();
        }
    }
    protected override void onHide(string childView = null)
    {
        gs.friends.msg.SSearchByRoleId.handler -= OnSearchByRoleIdHandler;
        e_qrController.onQREncodeFinished -= OnQrEncodeFinished;
        gs.gps.msg.SFindNearRole.handler -= OnFindNearRoles;
        bSearchNewByuser = false;
        base.StopAllCoroutines();
    }

    void OnClose(GameObject go)
    {
        Hide();
    }

    /// <summary>
    /// A null texture is ignored, which leaves the previous image in place.
    /// </summary>
    void OnQrEncodeFinished(Texture2D tex)
    {
        if (tex != null)
        {
            qrCodeImage.texture = tex;
        }
    }

    void Encode()
    {
        if (e_qrController != null)
        {
            // The QR payload is the player's role id as decimal text, the same form the search box
            // parses with long.TryParse.
            string msg = Singleton<RoleMgr>.Ins.RoleId.ToString();
            e_qrController.Encode(msg);
        }
    }

    public void ClearCode()
    {
        qrCodeImage.texture = null;
    }

    void OnSearchTab(bool bCheck)
    {
        m_search.SetActive(bCheck);
    }

    /// <summary>
    /// bCheck true shows nearby and hides search. On the first visit per showing, the list and rows
    /// are cleared before the request so the reply is not appended to an old list. The cursor is
    /// then reset to 0, the current position is set, and onlineTime is set to -1.
    /// </summary>
    void OnNearbyTab(bool bCheck)
    {
        m_search.SetActive(!bCheck);
        m_nearby.SetActive(bCheck);
        if (bCheck && bSearchNewByuser)
        {
            nearbyUserList.Clear();
            nearbyuserPanel.Clear();
            m_get_nearbyroles_msg.startPoint = 0;
            m_get_nearbyroles_msg.GPS = RoleMgr.Ins.pos;
            m_get_nearbyroles_msg.onlineTime = -1;
            Client2Gs.Ins.Send(m_get_nearbyroles_msg);
            Debug.Log("OnNearbyTab send req");
            bSearchNewByuser = false;
        }
    }
    /// <summary>
    /// Always clears the previous result first. An empty key restores the idle search view. For a
    /// key such as "abc", the result area is shown empty and nothing is sent. The player's own id
    /// shows a message box instead of sending a request.
    /// </summary>
    void OnSearchUsers(string strKey)
    {
        searchResultList.Clear();
        searchResultPanel.Reset(searchResultList.Count, FillSearchResult);
        if (strKey.Length == 0)
        {
            btn_cancel_search.SetActive(false);
            m_image_to_search.SetActive(true);
            m_search_result.SetActive(false);
            m_search_type.SetActive(true);
        }
        else
        {
            m_search_result.SetActive(true);
            m_search_type.SetActive(false);
            btn_cancel_search.SetActive(true);
            m_image_to_search.SetActive(false);
            long roleId;
            if (!long.TryParse(strKey, out roleId))
            {
                return;
            }
            if (roleId == Singleton<RoleMgr>.Ins.RoleId)
            {
                MessageBoxPanel.ShowConfirm(71, null);
                return;
            }
            gs.friends.msg.CSearchByRoleId msg = new gs.friends.msg.CSearchByRoleId();
            msg.roleId = roleId;
            Client2Gs.Ins.Send(msg);
            Debug.Log("[friends] search friend id:" + msg.roleId);
        }
    }

    /// <summary>
    /// Replaces rather than appends, because each reply carries a single roleInfo.
    /// </summary>
    void OnSearchByRoleIdHandler(gs.friends.msg.SSearchByRoleId info)
    {
        searchResultList.Clear();
        searchResultList.Add(info.roleInfo);   // when search, we only add one result
        searchResultPanel.Reset(searchResultList.Count, FillSearchResult);
    }

    /// <summary>
    /// Row callback for the search panel. sex 1 shows the male icon and any other value shows the
    /// female icon. The care button appears only when the role is not yet in FriendsMgr's care
    /// list.
    /// </summary>
    void FillSearchResult(GameObject cell, int index)
    {
        GSearchUser cellData = cell.GetComponent<GSearchUser>();
        gs.role.msg.BasicRoleInfo info = this.searchResultList[index];
        SetHeadSprite(cellData.m_image_head, info);
        SetHeadFrameSprite(cellData.m_head_frame, info.head_frame);
        if (info.sex == 1) { cellData.m_image_male.SetActive(true); cellData.m_image_female.SetActive(false); }
        else { cellData.m_image_male.SetActive(false); cellData.m_image_female.SetActive(true); }
        FriendsMgr.SetName(cellData.txt_role_name, info);

        if(Singleton<FriendsMgr>.Ins.IsInCareList(info.roleId))
        {
            cellData.btn_care.SetActive(false);
            cellData.txt_had_care.SetActive(true);
        }
        else
        {
            cellData.btn_care.SetActive(true);
            cellData.txt_had_care.SetActive(false);
        }
        // Assigning with '=' replaces the handler, so a refilled cell stays bound only to its
        // current row's role.
        ClickListener.Get(cellData.btn_care).onClick = (o) =>
        {
            Singleton<FriendsMgr>.Ins.ToCareFirend(info.roleId);
        };
        ClickListener.Get(cell).onClick = (o) =>
        {
            RoleMgr.OpenRoleSpace(info.roleId);
        };
    }

    void OnScanqrcodeAddFriend(GameObject go)
    {
        StartCoroutine(CamCon());
    }
    /// <summary>
    /// Waits for the webcam permission dialog and opens QRPanel only if permission was granted; a
    /// refusal ends silently.
    /// </summary>
    IEnumerator CamCon()
    {
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            ViewMgr.Ins.ShowView<QRPanel>();
        }
    }

    /// <summary>
    /// Refilling every visible cell flips the care button to the "had care" label once FriendsMgr
    /// reflects the change.
    /// </summary>
    void OnAddFriend(gs.friends.msg.SCare s)
    {
        searchResultPanel.UpdateAllCell(FillSearchResult);
    }

    void OnDeleteFriend(gs.friends.msg.SCareCancel s)
    {
        searchResultPanel.UpdateAllCell(FillSearchResult);
    }

    /// <summary>
    /// Appends the page, rebuilds the row count, and stores the server's cursor. For example, a
    /// first reply with 20 roles and nextStartPoint 20 leaves 20 rows and a cursor of 20.
    /// </summary>
    void OnFindNearRoles(gs.gps.msg.SFindNearRole s)
    {
        nearbyUserList.AddRange(s.roles);
        nearbyuserPanel.ResetNoPos(nearbyUserList.Count, FillNearbyUseInfo);

        m_get_nearbyroles_msg.startPoint = s.nextStartPoint;
    }

    void FillNearbyUseInfo(GameObject cell, int index)
    {
        // Filling the last row triggers the next page. With 20 rows, filling index 19 while the
        // cursor is 20 sends the request and sets the cursor to -1, so refills of row 19 send
        // nothing until OnFindNearRoles stores a new cursor. A returned cursor of 0 or less ends
        // paging.
        if (index == nearbyUserList.Count - 1)
        {
            if (m_get_nearbyroles_msg.startPoint > 0)
            {
                Client2Gs.Ins.Send(m_get_nearbyroles_msg);
                m_get_nearbyroles_msg.startPoint = -1;    //避免发出多次  滚到底部发出请求，但是数据库没有返回的话
            }
        }

        GNearbyUser cellData = cell.GetComponent<GNearbyUser>();
        gs.gps.msg.GPSRoleOne sInfo = this.nearbyUserList[index];
        SetHeadSprite(cellData.m_image_head, sInfo.info);
        SetHeadFrameSprite(cellData.m_head_frame, sInfo.info.head_frame);
        if (sInfo.info.sex == 1) { cellData.m_image_male.SetActive(true); cellData.m_image_female.SetActive(false); }
        else { cellData.m_image_male.SetActive(false); cellData.m_image_female.SetActive(true); }
        FriendsMgr.SetName(cellData.txt_role_name, sInfo.info);
        // Distance between this role's reported GPS and the player's own current position, passed
        // through Utils.FormatDistance for display.
        float distance = GameConst.GetDistance(sInfo.GPS.weiDu, sInfo.GPS.jingDu, RoleMgr.Ins.pos.weiDu, RoleMgr.Ins.pos.jingDu);
        View.SetLabelText(cellData.txt_distance, Utils.FormatDistance(distance));
        ClickListener.Get(cell).onClick = (o) =>
        {
            RoleMgr.OpenRoleSpace(sInfo.info.roleId);
        };
    }

    /// <summary>
    /// Clears the key and restores the same idle layout that an empty search key produces.
    /// </summary>
    void OnCancelSearchCare(GameObject go)
    {
        InputField tInput = inp_search_key.GetComponent<InputField>();
        tInput.text = string.Empty;
        btn_cancel_search.SetActive(false);
        m_image_to_search.SetActive(true);
        m_search_result.SetActive(false);
        m_search_type.SetActive(true);
    }

    /// <summary>
    /// Clears the data and rows only; bSearchNewByuser and the cursor are left as they are, and
    /// nothing is requested here.
    /// </summary>
    void ReSetNearby()
    {
        nearbyUserList.Clear();
        nearbyuserPanel.Clear();
    }

    /// <summary>
    /// Binds fields by their index in GameObjectData, so the order must match that list. Indices 13
    /// and 22 also get their row component added if it is missing. onInit and the handlers depend
    /// on these fields.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        GameObjectData tGameObjectData = base.gameObject.GetComponent<GameObjectData>();
        ckb_search = tGameObjectData.GameObjects[0].gameObject;
        ckb_nearby_user = tGameObjectData.GameObjects[1].gameObject;
        btn_close = tGameObjectData.GameObjects[2].gameObject;
        btn_share_game = tGameObjectData.GameObjects[3].gameObject;
        m_search = tGameObjectData.GameObjects[4].gameObject;
        m_qrcode_image = tGameObjectData.GameObjects[5].gameObject;
        txt_my_name = tGameObjectData.GameObjects[6].gameObject;
        inp_search_key = tGameObjectData.GameObjects[7].gameObject;
        m_search_type = tGameObjectData.GameObjects[8].gameObject;
        btn_scan_qrcode = tGameObjectData.GameObjects[9].gameObject;
        btn_addresslist = tGameObjectData.GameObjects[10].gameObject;
        btn_radar = tGameObjectData.GameObjects[11].gameObject;
        btn_shark = tGameObjectData.GameObjects[12].gameObject;
        m_cell = View.AddComponentIfNotExist<GNearbyUser>(tGameObjectData.GameObjects[13].gameObject);
        m_nearby = tGameObjectData.GameObjects[14].gameObject;
        scp_nearby = tGameObjectData.GameObjects[15].gameObject;
        scp_search_result = tGameObjectData.GameObjects[16].gameObject;
        m_search_result = tGameObjectData.GameObjects[17].gameObject;
        m_QRCodeEncodeController = tGameObjectData.GameObjects[18].gameObject;
        btn_cancel_search = tGameObjectData.GameObjects[19].gameObject;
        m_image_to_search = tGameObjectData.GameObjects[20].gameObject;
        btn_nearby_filter = tGameObjectData.GameObjects[21].gameObject;
        m_cell_0 = View.AddComponentIfNotExist<GSearchUser>(tGameObjectData.GameObjects[22].gameObject);
        ViewMgr.Ins.addView(this);
    }
}
