/*
 * Runs a friend radar panel that asks the game server for nearby roles and places a clickable head
 * marker for each one on a rotating radar image. Showing the panel subscribes to SRadarAddRole and
 * sends CRadarOpen with the player's own position. Each reply is turned into a clone of the hidden
 * m_find_role template. Clicking a marker fills a detail card, whose care buttons act on the role
 * in m_roleid. Hiding the panel sends CRadarClose, unsubscribes, and destroys every clone.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using gs.gps.msg;

public class FriendRadarPanel : View
{
    /// <summary>
    /// Role shown in the detail card, set by ShowRoleInfo; the role-space and care buttons act on
    /// this id.
    /// </summary>
    long m_roleid;

    RectTransform radarRect;

    /// <summary>
    /// Area for roles whose scaled distance is under 100; RandomUserPos picks positions inside its
    /// width and height.
    /// </summary>
    RectTransform mynearbyRectLess100;

    RectTransform myheadRect;

    /// <summary>
    /// Kept in step with rolesGameObject: each accepted role adds one entry to both lists, and both
    /// are cleared in onHide.
    /// </summary>
    List<GPSRoleOne> radarRoleList = new List<GPSRoleOne>();
    List<GameObject> rolesGameObject = new List<GameObject>();

    /// <summary>
    /// Negative z rotation per second, so the sweep turns clockwise at 60 degrees per second.
    /// </summary>
    float speed = -60;

    protected override void onInit()
    {
        radarRect = m_image_radar.GetComponent<RectTransform>();

        myheadRect = m_image_myhead.GetComponent<RectTransform>();

        mynearbyRectLess100 = m_image_mynearby.GetComponent<RectTransform>();

        UIEventListener.Get(btn_close).onClick = OnClickClose;

        UIEventListener.Get(m_image_role).onClick = (GameObject o) =>{
            RoleMgr.OpenRoleSpace(m_roleid);
        };

        UIEventListener.Get(btn_care).onClick = (GameObject o) => {
            Singleton<FriendsMgr>.Ins.ToCareFirend(m_roleid);
        };

        UIEventListener.Get(btn_had_care).onClick = (GameObject o) => {
            Singleton<FriendsMgr>.Ins.ToCancelCare(m_roleid);
        };

        UIEventListener.Get(btn_eachothercare).onClick = (GameObject o) => {
            Singleton<FriendsMgr>.Ins.ToCancelCare(m_roleid);
        };

        UIEventListener.Get(btn_close_info).onClick = (GameObject o) => {
            AlertBox.Show(68);
        };

        UIEventListener.Get(btn_close_info).onClick = (GameObject o) => {
            m_show_result.SetActive(false);
        };

        // Removed again in onDestroy, so a destroyed panel no longer gets relation events.
        FriendsEvent.relationchangeHandle += OnRelationChange;
    }

    protected override void onDestroy()
    {
        FriendsEvent.relationchangeHandle -= OnRelationChange;

        base.onDestroy();
    }

    protected override void onShow(object param = null, string childView = null)
    {
        m_show_result.SetActive(false);
        m_find_role.SetActive(false);

        SetHeadSprite(m_image_myhead, Singleton<RoleMgr>.Ins.HeadId);

        radarRoleList.Clear();

        // Subscribed here and removed in onHide, so repeated show and hide cycles keep a single
        // handler.
        SRadarAddRole.handler += OnSRadarAddRolehandle;

        CRadarOpen c = new CRadarOpen();

        c.GPS = Singleton<RoleMgr>.Ins.pos;
        Client2Gs.Ins.Send(c);
    }

    protected override void onHide(string childView = null)
    {
        CRadarClose c = new CRadarClose();
        Client2Gs.Ins.Send(c);

        SRadarAddRole.handler -= OnSRadarAddRolehandle;

        // Clones are destroyed and both lists are cleared, so the next onShow starts with an empty
        // radar and roles can be added again.
        foreach(GameObject o in rolesGameObject)
        {
            GameObject.Destroy(o);
        }
        rolesGameObject.Clear();
        radarRoleList.Clear();
    }

    private void OnClickClose(GameObject go)
    {
        Hide();
    }

    private void OnRelationChange(long roleid)
    {
        // Only the role in the open card is redrawn, so changes to other roles do nothing. Exactly
        // one care button is left visible: relation_care shows btn_had_care,
        // relation_eachothercare shows btn_eachothercare, and any other relation shows btn_care.
        if (m_roleid == roleid)
        {
            btn_eachothercare.SetActive(false);
            btn_care.SetActive(false);
            btn_had_care.SetActive(false);

            FriendsMgr.RelationType t = Singleton<FriendsMgr>.Ins.GetRoleRelation(roleid);
            if (t == FriendsMgr.RelationType.relation_care)
            {
                btn_had_care.SetActive(true);
            }
            else if (t == FriendsMgr.RelationType.relation_eachothercare)
            {
                btn_eachothercare.SetActive(true);
            }
            else
            {
                btn_care.SetActive(true);
            }
        }
        
    }

    private void OnSRadarAddRolehandle(SRadarAddRole info)
    {
        // Duplicate replies for the same roleId are dropped, so a role gets at most one marker per
        // showing.
        foreach(GPSRoleOne o in radarRoleList)
        {
            if (o.info.roleId == info.info.info.roleId)
            {
                return;
            }
        }

        RectTransform roleTemp = m_find_role.GetComponent<RectTransform>();

        // The clone is parented beside the template with worldPositionStays false, so its
        // anchoredPosition is read in the template's layout space.
        GameObject go = GameObject.Instantiate(m_find_role);

        Transform t = go.transform.FindChild("btn_role_info");

        Transform rolehead = t.FindChild("m_image_rolehead");

        SetHeadSprite(rolehead.gameObject, info.info.info);

        UIEventListener.Get(t.gameObject).onClick = (GameObject o) =>
        {
            ShowRoleInfo(info.info);
        };

        RectTransform infoRect = go.GetComponent<RectTransform>();

        infoRect.transform.SetParent(roleTemp.transform.parent, false);

        Vector3 pos = infoRect.anchoredPosition;

        //calculate in which way
        float distance = GameConst.GetDistance(info.info.GPS.weiDu, info.info.GPS.jingDu, Singleton<RoleMgr>.Ins.pos.weiDu, Singleton<RoleMgr>.Ins.pos.jingDu);

        // When the distance times 1000 is below 100 (for example 0.05 gives 50), the marker is
        // scattered near the player. Otherwise it is placed by coordinate difference.
        if (distance *1000 < 100)
        {
            RandomUserPos(ref pos);
        }
        else
        {
            RectTransform rect = m_distribute_rect.GetComponent<RectTransform>();
            // Offsets scale so that a difference of 20 spans the full rect. For example, with a
            // width of 400, a jingDu difference of 2 gives x = 2 * 400 / 20 = 40.
            pos.x = (info.info.GPS.jingDu - Singleton<RoleMgr>.Ins.pos.jingDu) * rect.rect.width / 20;
            pos.y = (info.info.GPS.weiDu - Singleton<RoleMgr>.Ins.pos.weiDu) * rect.rect.height / 20;
        }
        
        infoRect.anchoredPosition = pos;

        go.SetActive(true);
        rolesGameObject.Add(go);
        radarRoleList.Add(info.info);
    }

    private void RandomUserPos(ref Vector3 vout)
    {
        bool isfind = false;

        float x = 0, y = 0;

        int count = 0;

        // Makes up to 50 random tries. A candidate is rejected if it lies within one head width of
        // the player's head or within the width of any existing marker. If all 50 tries fail, the
        // last candidate is still written out.
        while (isfind == false && count < 50)
        {
            count++;
            isfind = true;

            x = Random.Range(-mynearbyRectLess100.rect.width / 2, mynearbyRectLess100.rect.width / 2);
            y = Random.Range(-mynearbyRectLess100.rect.height / 2, mynearbyRectLess100.rect.height / 2);

            Vector2 pos = new Vector2(x, y);

            //self
            Vector2 vself = myheadRect.anchoredPosition;

            if (Vector2.Distance(vself, pos) < myheadRect.rect.width)
            {
                isfind = false;
                continue;
            }
            
            // Compares the candidate with each clone already placed; the marker being positioned
            // is not in the list yet.
            foreach(GameObject go in rolesGameObject)
            {
                RectTransform tr = go.GetComponent<RectTransform>();

                vself = tr.anchoredPosition;

                if (Vector2.Distance(vself, pos) < tr.rect.width)
                {
                    isfind = false;
                    break;
                }
            }
        }

        vout.x = x;
        vout.y = y;
    }

    private void ShowRoleInfo(GPSRoleOne info)
    {
        m_roleid = info.info.roleId;

        m_show_result.SetActive(true);

        m_image_role.SetActive(true);

        SetHeadSprite(m_head, info.info);

        SetHeadFrameSprite(m_head_frame, info.info.head_frame);

        FriendsMgr.SetName(txt_role_name, info.info);

        // A sex value of 1 shows the male icon, and any other value shows the female icon.
        if (info.info.sex == 1)
        {
            m_image_female.SetActive(false);
            m_image_male.SetActive(true);
        }
        else
        {
            m_image_female.SetActive(true);
            m_image_male.SetActive(false);
        }

        // Same distance call as in marker placement, but here the raw value is formatted for the
        // label.
        float distance = GameConst.GetDistance(info.GPS.weiDu, info.GPS.jingDu, Singleton<RoleMgr>.Ins.pos.weiDu, Singleton<RoleMgr>.Ins.pos.jingDu);

        SetLabelText(txt_distance, Utils.FormatDistance(distance));

        m_relation.SetActive(true);

        // Reuses the relation handler to set the care buttons for the newly selected role.
        OnRelationChange(m_roleid);

        btn_close_info.SetActive(true);
    }

    /// <summary>
    /// Rotates the radar by speed times the frame time. At 30 frames per second, each frame
    /// subtracts 2 degrees from z.
    /// </summary>
    void Update()
    {
        Vector3 v = radarRect.eulerAngles;

        v.z += speed * Time.deltaTime;

        radarRect.eulerAngles = v;

    }

    protected override void Awake()
    {
        base.Awake();

        GameObjectData param = gameObject.GetComponent<GameObjectData>();
        // Fills the widget fields by fixed index from GameObjectData, so the order of that list
        // must match these indices exactly. A shorter list throws here.
        m_image_radar = param.GameObjects[0].gameObject;
        m_image_myhead = param.GameObjects[1].gameObject;
        m_find_role = param.GameObjects[2].gameObject;
        btn_role_info = param.GameObjects[3].gameObject;
        m_image_rolehead = param.GameObjects[4].gameObject;
        btn_close = param.GameObjects[5].gameObject;
        m_show_result = param.GameObjects[6].gameObject;
        m_image_role = param.GameObjects[7].gameObject;
        m_head = param.GameObjects[8].gameObject;
        txt_role_name = param.GameObjects[9].gameObject;
        txt_distance = param.GameObjects[10].gameObject;
        m_image_female = param.GameObjects[11].gameObject;
        m_image_male = param.GameObjects[12].gameObject;
        m_relation = param.GameObjects[13].gameObject;
        btn_eachothercare = param.GameObjects[14].gameObject;
        txt_care = param.GameObjects[15].gameObject;
        btn_had_care = param.GameObjects[16].gameObject;
        btn_care = param.GameObjects[17].gameObject;
        m_radar_rect = param.GameObjects[18].gameObject;
        m_distribute_rect = param.GameObjects[19].gameObject;
        btn_close_info = param.GameObjects[20].gameObject;
        m_image_mynearby = param.GameObjects[21].gameObject;
        m_head_frame = param.GameObjects[22].gameObject;
        txt_care_0 = param.GameObjects[23].gameObject;
        txt_care_1 = param.GameObjects[24].gameObject;
        // Registers the panel with ViewMgr only after all widget fields are assigned.
        ViewMgr.Ins.addView(this);
    }
    GameObject m_image_radar;
    GameObject m_image_myhead;
    GameObject m_find_role;
    GameObject btn_role_info;
    GameObject m_image_rolehead;
    GameObject btn_close;
    GameObject m_show_result;
    GameObject m_image_role;
    GameObject m_head;
    GameObject txt_role_name;
    GameObject txt_distance;

    GameObject m_image_female;
    GameObject m_image_male;
    GameObject m_relation;
    GameObject btn_eachothercare;
    GameObject txt_care;
    GameObject btn_had_care;
    GameObject btn_care;
    GameObject m_radar_rect;
    GameObject m_distribute_rect;
    GameObject btn_close_info;
    GameObject m_image_mynearby;
    GameObject m_head_frame;
    GameObject txt_care_0;
    GameObject txt_care_1;
}
