/*
 * Reward screen built from one DropDetail passed to onShow. Each entry of its currency, item and
 * fragment dictionaries becomes a copy of a hidden template row showing the entry's count. Items
 * and fragments also get a name and icon from their config tables, and currency gets only an icon.
 * Rows are destroyed whenever the screen is shown again or hidden. OK hides the screen and then
 * hands the same drop back to GainMgr.
 */
using System.Collections.Generic;
using cfg;
using gs.drop.msg;
using UnityEngine;

/// <summary>
/// 获得奖励界面：列出一次掉落里的金币钻石、物品和碎片
/// 由GainMgr依次显示，关闭后显示队列里的下一个掉落
/// </summary>
public class GainPanel : View
{
    private DropDetail _drop;

    private GameObject btn_ok;
    private GameObject m_itemRoot;
    private GGainitem m_item;

    private readonly List<GGainitem> _items = new List<GGainitem>();

    protected override void onInit()
    {
        ClickListener.Get(btn_ok).onClick = OnClickOk;
        // The template stays inactive so only its copies appear; AddItem activates each copy.
        m_item.gameObject.SetActive(false);
    }

    protected override void onShow(object param = null, string childView = null)
    {
        // Clearing first means a second drop shown without a hide in between does not pile its
        // rows onto the last drop's rows.
        ClearItems();
        _drop = param as DropDetail;
        if (_drop == null)
            return;

        //金币、钻石
        foreach (var pair in _drop.dropProp)
        {
            GGainitem item = AddItem(pair.Value);
            // Any key other than Diamond, including Gold, gets the gold icon.
            SetCommonSprite(item.m_icon, pair.Key == DropType.Diamond ? Consts.DIAMOND_ICON : Consts.GOLD_ICON);
        }

        //物品
        foreach (var pair in _drop.dropItem)
        {
            GGainitem item = AddItem(pair.Value);
            RoleResCfg config = RoleResCfg.Get(pair.Key);
            if (config != null)
            {
                SetLabelText(item.txt_name, config.name);
                SetProductSprite(item.m_icon, config.icon, false);
            }
        }

        //碎片
        foreach (var pair in _drop.dropFrag)
        {
            GGainitem item = AddItem(pair.Value);
            FragmentCfg config = FragmentCfg.Get(pair.Key);
            if (config != null)
            {
                SetLabelText(item.txt_name, config.name);
                SetFragSprite(item.m_icon, config.icon);
            }
        }
    }

    protected override void onHide(string childView = null)
    {
        ClearItems();
    }

    private GGainitem AddItem(int num)
    {
        GGainitem item = Object.Instantiate(m_item);
        item.transform.SetParent(m_itemRoot.transform, false);
        item.gameObject.SetActive(true);
        // The name starts empty, so an item or fragment with no config row shows only its count
        // and a currency row never shows a name.
        SetLabelText(item.txt_name, "");
        SetLabelText(item.txt_num, num);
        _items.Add(item);
        return item;
    }

    private void ClearItems()
    {
        foreach (var item in _items)
        {
            Object.Destroy(item.gameObject);
        }
        _items.Clear();
    }

    private void OnClickOk(GameObject go)
    {
        Hide();
        // Hide runs first, so onHide has already destroyed the rows before GainMgr receives the
        // finished drop.
        Singleton<GainMgr>.Ins.ClosePanel(_drop);
    }

    protected override void Awake()
    {
        base.Awake();
        GameObjectData data = gameObject.GetComponent<GameObjectData>();
        btn_ok = data.GameObjects[0].gameObject;
        m_itemRoot = data.GameObjects[1].gameObject;
        m_item = AddComponentIfNotExist<GGainitem>(data.GameObjects[2].gameObject);
        ViewMgr.Ins.addView(this);
    }
}
