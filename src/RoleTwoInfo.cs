/*
 * Shows another player's profile from an SOpenRoleSpace message: name, head, head frame, total
 * battle count, and the counts of first, second and third ranks. The message arrives as the show
 * parameter, and the close button only hides the panel.
 */
using gs.online.msg;
using gs.rolespace.msg;
using UnityEngine;
using UnityEngine.UI;
using cfg;

/// <summary>
/// 好友资料查看（个人空间）
/// </summary>
public class RoleTwoInfo : View
{
    private SOpenRoleSpace sOpenRoleSpace;
    private GameObject btn_return_sdk;
    private GameObject m_head;
    private GameObject m_frame;
    private GameObject txt_visit_name;
    private GameObject txt_rank_first;
    private GameObject txt_rank_second;
    private GameObject txt_rank_third;
    private GameObject txt_all_battle_num;

    protected override void onInit()
    {
        /// 关闭
        UIEventListener.Get(btn_return_sdk).onClick = OnReturn;
    }

    protected override void onShow(object param = null, string childView = null)
    {
        // The as cast yields null for a null or differently typed param, and the next line then
        // throws NullReferenceException. Callers must therefore pass an SOpenRoleSpace.
        sOpenRoleSpace = (param as SOpenRoleSpace);        
        View.SetLabelText(txt_visit_name, sOpenRoleSpace.info.basicInfo.name);
        View.SetHeadSprite(m_head, sOpenRoleSpace.info.basicInfo.headId);
        View.SetHeadFrameSprite(m_frame, sOpenRoleSpace.info.basicInfo.head_frame);
        View.SetLabelText(txt_all_battle_num, sOpenRoleSpace.info.totalBattleNum);
        View.SetLabelText(txt_rank_first, sOpenRoleSpace.info.rank_first_num);
        View.SetLabelText(txt_rank_second, sOpenRoleSpace.info.rank_second_num);
        View.SetLabelText(txt_rank_third, sOpenRoleSpace.info.rank_third_num);
    }

    #region UI
    protected override void Awake()
    {
        base.Awake();

        GameObjectData gameObjectComponent = gameObject.GetComponent<GameObjectData>();

        // Slots are read by fixed index 0 to 7, so the prefab's GameObjectData order must match
        // these assignments.
        btn_return_sdk = gameObjectComponent.GameObjects[0].gameObject;
        m_head = gameObjectComponent.GameObjects[1].gameObject;
        m_frame = gameObjectComponent.GameObjects[2].gameObject;
        txt_visit_name = gameObjectComponent.GameObjects[3].gameObject;
        txt_rank_first = gameObjectComponent.GameObjects[4].gameObject;
        txt_rank_second = gameObjectComponent.GameObjects[5].gameObject;
        txt_rank_third = gameObjectComponent.GameObjects[6].gameObject;
        txt_all_battle_num = gameObjectComponent.GameObjects[7].gameObject;

        ViewMgr.Ins.addView(this);
    }

    /// <summary>
    /// 关闭
    /// </summary>
    void OnReturn(GameObject go)
    {
        Hide();
    }
    #endregion
}
