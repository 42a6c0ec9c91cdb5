/*
 * Shows the player's charm summary and a scrolling list of every configured gift, with how many of
 * each the player holds. onShow takes a MyGift snapshot and fills the header from it. It then
 * resets the scroll panel, which calls InitHeadItemCallBack for each cell. The charm level is
 * drawn by setLevel as a row of star, moon, sun and crown icons, which are cached in _levelgos and
 * reused across openings.
 */
using System.Collections.Generic;
using cfg;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GiftPanel : View
{
    /// <summary>
    /// Data passed to onShow; gifts maps a gift id to the count held.
    /// </summary>
    public class MyGift
    {
        public int level;
        public int exp;
        public int rank;
        public Dictionary<int, int> gifts;
    }

    GameObject btn_return;
    GameObject scp_gift;
    GGitfItem m_cell;
    GameObject m_charm_level;
    GameObject txt_gift_num;
    GameObject txt_charm_exp;
    GameObject txt_rank;

    List<GiftCfg> _giftCfgs;

    readonly List<GameObject> _levelgos = new List<GameObject>();
    UIScrollPanel _charmScp;
    private MyGift _myGift;

    protected override void onInit()
    {
        UIEventListener.Get(btn_return).onClick = ReturnCallback;
        _charmScp = scp_gift.GetComponent<UIScrollPanel>();
		_giftCfgs = GiftCfg.GetAllList();
	}


	protected override void onShow(object param = null, string childView = null)
	{
	    _myGift = param as MyGift;


        SetGiftBaseInfo();

        _charmScp.Reset(_giftCfgs.Count, InitHeadItemCallBack);
	}

    private void SetGiftBaseInfo()
    {
        setLevel(m_charm_level, 40, _myGift.level, _levelgos, true);
        int gifts = 0;
        // The total adds up the counts for all ids, so an empty dictionary shows 0.
        foreach (var kv in _myGift.gifts)
        {
            gifts += kv.Value;
        }
        SetLabelText(txt_gift_num, gifts);

        var charmLevelCfg = CharmLevelCfg.Get(_myGift.level);
        SetLabelText(txt_charm_exp, Utils.GetString(48, _myGift.exp, charmLevelCfg.upLevelExp));
        // A rank of zero or below shows text 162 in place of a number.
        SetLabelText(txt_rank, _myGift.rank <= 0 ? Utils.GetString(162) : _myGift.rank.ToString());
    }


	private void InitHeadItemCallBack(GameObject cell, int index)
	{
	    var e = _giftCfgs[index];


	    var giftItem = cell.GetComponent<GGitfItem>();
	    if (e == null)
	    {
	        return;
	    }

        View.SetSpriteAsync(giftItem.m_icon, e.icon);
		int num = 0;
		// Leaves num at 0 for gifts the player doesn't hold.
		_myGift.gifts.TryGetValue (e.id, out num);
		View.SetLabelText(giftItem.txt_name, Utils.GetString(74, e.name, num));

		// This is reassigned each time a cell is filled, so a reused cell opens the gift it
		// currently shows.
		ClickListener.Get(cell).onClick = go => {
			ViewMgr.Ins.ShowView<GiftDescribePanel> (e);
		}; 
	}

    /// <summary>
    /// Splits level into base-4 units, largest first: crown 64, sun 16, moon 4, star 1. For
    /// example, level 21 is 16+4+1, giving sun, moon, star, and level 70 gives crown, moon, star,
    /// star. Extra icons are cloned from the hidden template under the same parent and kept in
    /// levelgos. Icons past the needed count are hidden.
    /// </summary>
    public static void setLevel(GameObject m_charm_level, int width, int level, List<GameObject> levelgos, bool isCenter = false)
	{
		m_charm_level.SetActive (false);
		int index = 0;
		int i = 64;
		while (i > 0) {
			int back = level - i;
			if (back >= 0) {
				level = back;
				GameObject go;
				if (index >= levelgos.Count) {
					go = Object.Instantiate (m_charm_level);
					go.transform.parent = m_charm_level.transform.parent;
					go.transform.localScale = Vector3.one;
					levelgos.Add (go);
				} else {
					go = levelgos [index];
				}
				setlevelIcon (go, i);
				index++;
			} else {
				i = i >> 2;
			}
		}
		float[] pos = new float[0];
		if (isCenter) {
			pos = GameConst.culcPos (index, width);
		}
		for (int j = 0; j < levelgos.Count; j++) {
			if (j < index) {
				if (isCenter) {
					levelgos [j].transform.localPosition = m_charm_level.transform.localPosition + new Vector3 (-pos [j], 0, 0);
				} else {
					levelgos [j].transform.localPosition = m_charm_level.transform.localPosition + new Vector3 (width * j, 0, 0);
				}
			}
			levelgos [j].SetActive (j < index);
		}
		for (; index < levelgos.Count; index++) {
			levelgos [index].SetActive (false);
		}
	}

	private static void setlevelIcon(GameObject go, int l)
	{
		switch (l) {
		case 1:
			View.SetSpriteAsync(go, Consts.CHARM_STAR);
			break;
		case 4:
			View.SetSpriteAsync(go, Consts.CHARM_MOON);
			break;
		case 16:
			View.SetSpriteAsync(go, Consts.CHARM_SUN);
			break;
		case 64:
			View.SetSpriteAsync(go, Consts.CHARM_CROWN);
			break;
		}
	}

	protected override void Awake()
	{
		base.Awake ();
		GameObjectData data = gameObject.GetComponent<GameObjectData> ();
		btn_return = data.GameObjects [0];
		scp_gift = data.GameObjects [1];
		m_cell = AddComponentIfNotExist<GGitfItem>(data.GameObjects [2]); 
		m_charm_level = data.GameObjects [3];
		txt_gift_num = data.GameObjects [4];
		txt_charm_exp = data.GameObjects [5];
		txt_rank = data.GameObjects [6];
		ViewMgr.Ins.addView (this);
	}

	void ReturnCallback(GameObject o)
	{
		Hide ();
	}
}
