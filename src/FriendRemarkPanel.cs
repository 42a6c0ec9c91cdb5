/*
 * Edits the remark name of a followed player. The CareRoleInfo passed to Show fills the input, and
 * confirming sends a change request only when the text differs.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using gs.friends.msg;

public class FriendRemarkPanel : View
{
    private CareRoleInfo roleinfo = null;
    private GameObject btn_confirm;
    private GameObject inp_remark;
    private GameObject btn_close;

    protected override void onInit()
    {
        UIEventListener.Get(btn_confirm).onClick = OnChangeRemark;
        UIEventListener.Get(btn_close).onClick = (o) => Hide();
        
    }

    protected override void onShow(object param = null, string childView = null)
    {
        // A parameter that is not a CareRoleInfo leaves roleinfo null and the input unchanged.
        roleinfo = param as CareRoleInfo;
        if (null != roleinfo)
        {
            View.SetInputText(inp_remark, roleinfo.rename);
        }
    }

    void OnChangeRemark(GameObject go)
    {
        var remark = View.GetInputText(inp_remark);
        // An unchanged remark sends no request; the panel closes either way.
        if (remark.CompareTo(roleinfo.rename) != 0)
        {
            Singleton<FriendsMgr>.Ins.ToChangeRemark(roleinfo.roleInfo.roleId, remark);
        }
		Hide();

    }
    protected override void Awake()
    {
        base.Awake();
        GameObjectData _data = gameObject.GetComponent<GameObjectData>();
        // The indices must match the GameObjectData order on the prefab.
        btn_confirm = _data.GameObjects[0].gameObject;
        inp_remark = _data.GameObjects[1].gameObject;
        btn_close = _data.GameObjects[2].gameObject;
        ViewMgr.Ins.addView(this);
    }
}
