/*
 * Runs the shake-to-meet screen. While the panel is shown, a ShakePhone component calls OnShake,
 * which hides any previous card and sends CShake. An SShake reply with a positive role id fills a
 * card with the role's head, name, sex icon and distance, then shows the relation button that
 * matches FriendsMgr. m_roleid holds the shown role and is shared by the button handlers and the
 * relation refresh. Care and cancel-care go through FriendsMgr, and relationchangeHandle events
 * re-pick the button.
 */
using UnityEngine;
using gs;

public class FriendShakePanel : View
{
    /// <summary>
    /// Fetched or added on each show, enabled only while shown, and disabled in onHide.
    /// </summary>
    ShakePhone shake;
    GameObject btn_close;
    GameObject m_image_role;
    GameObject m_head;
    GameObject txt_role_name;
    GameObject txt_distance;
    GameObject btn_care;
    GameObject txt_care;
    GameObject m_shake;
    GameObject m_image_female;
    GameObject m_image_male;
    GameObject btn_eachothercare;
    GameObject btn_had_care;
    GameObject m_relation;
    GameObject btn_close_info;
    GameObject m_head_frame;
    GameObject txt_care_0;
    GameObject txt_care_1;

    protected override void onInit()
    {
        UIEventListener.Get(btn_close).onClick = OnClickClose;
        // These lambdas read m_roleid at click time, so they act on the most recent shake result.
        UIEventListener.Get(m_image_role).onClick = (o) => { RoleMgr.OpenRoleSpace(m_roleid); };
        UIEventListener.Get(btn_care).onClick = (o) => { Singleton<FriendsMgr>.Ins.ToCareFirend(m_roleid); };
        // Both the one-way and the mutual care buttons cancel care.
        UIEventListener.Get(btn_had_care).onClick = (o) => { Singleton<FriendsMgr>.Ins.ToCancelCare(m_roleid); };
        UIEventListener.Get(btn_eachothercare).onClick = (o) => { Singleton<FriendsMgr>.Ins.ToCancelCare(m_roleid); };
        UIEventListener.Get(btn_close_info).onClick = (o) => { m_image_role.SetActive(false); btn_close_info.SetActive(false);  m_relation.SetActive(false); };
        // Stays subscribed for the panel's lifetime; OnRelationChange ignores roles other than the
        // one shown.
        FriendsEvent.relationchangeHandle += OnRelationChange;
    }

    protected override void onDestroy()
    {
        FriendsEvent.relationchangeHandle -= OnRelationChange;
        base.onDestroy();
    }

    protected override void onShow(object param = null, string childView = null)
    {
        m_image_role.SetActive(false);
        btn_close_info.SetActive(false);
        m_relation.SetActive(false);
        shake = m_shake.GetComponent<ShakePhone>();
        if (shake == null)
        {
            shake = m_shake.AddComponent<ShakePhone>();
        }
        shake.enabled = true;
        // Assigning with '=' replaces any earlier callback on the reused component.
        shake.shakeEvent = OnShake;
        gs.gps.msg.SShake.handler += OnSShakehandler;
    }

    protected override void onHide(string childView = null)
    {
        shake.enabled = false;
        gs.gps.msg.SShake.handler -= OnSShakehandler;
    }

    void OnClickClose(GameObject go)
    {
        this.Hide();
    }

    /// <summary>
    /// Hides the previous card before the new request, so a reply with no match leaves nothing
    /// shown.
    /// </summary>
    void OnShake ()
    {
        m_image_role.SetActive(false);
        btn_close_info.SetActive(false);
        m_relation.SetActive(false);
        gs.gps.msg.CShake m_shake = new gs.gps.msg.CShake();
        Client2Gs.Ins.Send(m_shake);
    }

    /// <summary>
    /// Role id from the latest reply; it is read by the button lambdas and compared in
    /// OnRelationChange.
    /// </summary>
    long m_roleid;
    void OnSShakehandler(gs.gps.msg.SShake info)
    {
        m_roleid = info.info.info.roleId;
        // A role id of zero or less means no match, and the card stays hidden because OnShake
        // already hid it.
        if (m_roleid <= 0)
            return;

        m_image_role.SetActive(true);
        SetHeadSprite(m_head, info.info.info);
        SetHeadFrameSprite(m_head_frame, info.info.info.head_frame);
        FriendsMgr.SetName(txt_role_name, info.info.info);
        if (info.info.info.sex == 1)
        {
            m_image_female.SetActive(false);
            m_image_male.SetActive(true);
        }
        else
        {
            m_image_female.SetActive(true);
            m_image_male.SetActive(false);
        }
        float distance = GameConst.GetDistance(info.info.GPS.weiDu, info.info.GPS.jingDu, RoleMgr.Ins.pos.weiDu, RoleMgr.Ins.pos.jingDu);
        SetLabelText(txt_distance, Utils.FormatDistance( distance));
        m_relation.SetActive(true);
        // Called directly so the relation button is chosen now instead of waiting for a relation
        // event.
        OnRelationChange(m_roleid);
        btn_close_info.SetActive(true);
    }

    /// <summary>
    /// Hides all three buttons, then shows one of them. For example, relation_care shows only
    /// btn_had_care, relation_eachothercare shows btn_eachothercare, and any other relation shows
    /// btn_care.
    /// </summary>
    void OnRelationChange(long roleid)
    {
        if (m_roleid == roleid)
        {
            btn_eachothercare.SetActive(false);
            btn_care.SetActive(false);
            btn_had_care.SetActive(false);
            var realtion = Singleton<FriendsMgr>.Ins.GetRoleRelation(roleid);
            if (realtion == FriendsMgr.RelationType.relation_care) btn_had_care.SetActive(true);
            else if (realtion == FriendsMgr.RelationType.relation_eachothercare) btn_eachothercare.SetActive(true);
            else btn_care.SetActive(true);
        }
    }

    /// <summary>
    /// Binds fields by their index in GameObjectData, so the order must match that list.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        GameObjectData tGameObjectData = base.gameObject.GetComponent<GameObjectData>();
        btn_close = tGameObjectData.GameObjects[0].gameObject;
        m_image_role = tGameObjectData.GameObjects[1].gameObject;
        m_head = tGameObjectData.GameObjects[2].gameObject;
        txt_role_name = tGameObjectData.GameObjects[3].gameObject;
        txt_distance = tGameObjectData.GameObjects[4].gameObject;
        btn_care = tGameObjectData.GameObjects[5].gameObject;
        txt_care = tGameObjectData.GameObjects[6].gameObject;
        m_shake = tGameObjectData.GameObjects[7].gameObject;
        m_image_female = tGameObjectData.GameObjects[8].gameObject;
        m_image_male = tGameObjectData.GameObjects[9].gameObject;
        btn_eachothercare = tGameObjectData.GameObjects[10].gameObject;
        btn_had_care = tGameObjectData.GameObjects[11].gameObject;
        m_relation = tGameObjectData.GameObjects[12].gameObject;
        btn_close_info = tGameObjectData.GameObjects[13].gameObject;
        m_head_frame = tGameObjectData.GameObjects[14].gameObject;
        txt_care_0 = tGameObjectData.GameObjects[15].gameObject;
        txt_care_1 = tGameObjectData.GameObjects[16].gameObject;
        ViewMgr.Ins.addView(this);
    }
}
