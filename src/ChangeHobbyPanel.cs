/*
 * Edits the set of interests for one interest type and sends it to the game server as
 * CChangeInterest. onShow filters the InterestCfg entries by the requested type and starts an
 * incremental layout. Update then calls SetItem each frame for up to 15 entries, flowing items
 * left to right into rows 750 units wide. Item clicks toggle ids in the caller's HashSet, capped
 * at 10, and recolor the item directly. Item objects are pooled in txts and reused across shows,
 * and extra ones are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using gscfg = cfg;


public class ChangeHobbyPanel : View
{
	/// <summary>
	/// Required onShow parameter. type selects which InterestCfg entries appear, and hobbys is the
	/// current selection, which the panel edits in place rather than copying.
	/// </summary>
	public class HobbyParam
	{
		public int type;
		public HashSet<int> hobbys;
	}

	private GameObject scp_hobby;
	private GameObject m_cell_root;
	private GHobbyItem m_cell;
	private GameObject btn_return;
	private GameObject btn_resert;
	private GameObject btn_confirm;
    private GameObject txt_title;

    private List<gscfg.InterestCfg> _interestCfgList = new List<gscfg.InterestCfg>();

	private UIScrollPanel _hobbyScp;
	private int _hobbyType;
	private RectTransform _contentRect;

	//爱好
	List<GHobbyItem> txts = new List<GHobbyItem>();

	/// <summary>
	/// start is the content's position at init and is restored on hide. x and y are the layout
	/// cursor (y counts rows), c is the next index to lay out, count is the batch size, and
	/// countTemp is the number of entries still to place; it goes negative once layout is done.
	/// </summary>
	private Vector3 start;
	private HashSet<int> _hobbySet;
	float y = 0.0f;
	float x = 0.0f;
	int count = 15;
	int c = 0;
	int countTemp = 0;

	protected override void onInit()
	{
		m_cell.gameObject.SetActive(false);
		_contentRect = m_cell_root.GetComponent<RectTransform> ();
		start = _contentRect.transform.localPosition;
		UIEventListener.Get(btn_return).onClick = OnClickReturn;
		UIEventListener.Get(btn_resert).onClick = OnClickResert;
		UIEventListener.Get(btn_confirm).onClick = OnClickConfirm;
	}

	protected override void onShow(object param = null, string childView = null)
	{
		// clear resets the layout cursor before the new list is built. countTemp is set last, so
		// Update begins laying out on the next frame.
		clear ();
		HobbyParam ps = param as HobbyParam;
		_hobbyType = ps.type;
		_hobbySet = ps.hobbys;
		List<gscfg.InterestCfg> tmpInterestCfgList = cfg.InterestCfg.GetAllList();

		for (int i = 0, cnt = tmpInterestCfgList.Count; i < cnt; ++i)
		{
			if (tmpInterestCfgList[i].insType == ps.type) {
				_interestCfgList.Add (tmpInterestCfgList [i]);
			}
		}

        View.SetLabelText(txt_title, gscfg.InterestType.Get(_hobbyType).typeName);
		countTemp = _interestCfgList.Count;
	}

	protected override void onHide(string childView = null)
	{
		_interestCfgList.Clear();
		// Moves the content back to its initial position so the next show starts there.
		_contentRect.transform.localPosition = start;
	}

	private void InitItemCallBack(GameObject cell, int index)
	{
		GHobbyItem cellInfo = cell.GetComponent<GHobbyItem>();
		gscfg.InterestCfg InterestCfg = _interestCfgList[index];
		View.SetLabelText (cellInfo.txt_name, InterestCfg.name);
		cellInfo.m_select.SetActive (_hobbySet.Contains (InterestCfg.id));
        ClickListener.Get(cell).onClick = (GameObject o) =>
        { 
            if (_hobbySet.Contains(InterestCfg.id))
            {
                _hobbySet.Remove(InterestCfg.id);
            }
            else
            {
                // At most 10 interests may be chosen; further additions are ignored without
                // feedback.
                if (_hobbySet.Count >= 10)
                {
                    return;
                }
                _hobbySet.Add(InterestCfg.id);
            }
            _hobbyScp.ResetNoPos(_interestCfgList.Count, InitItemCallBack);
        };
	}

	private void OnClickReturn(GameObject go)
    {
        Hide();
    }

	private void OnClickConfirm(GameObject go)
	{
		gs.rolespace.msg.CChangeInterest recomData = new gs.rolespace.msg.CChangeInterest();
		recomData.insType = _hobbyType;
		// The set itself is sent, since every toggle has already been applied to it.
		recomData.ins = _hobbySet;
		Client2Gs.Ins.Send(recomData);
		Hide ();
	}

    private void OnClickResert(GameObject go)
    {
		// Clearing the set and re-arming countTemp makes Update lay out every item again from
		// index 0, all drawn in the unselected color.
		clear ();
		_hobbySet.Clear();
		countTemp = _interestCfgList.Count;
    }

	private void clear(){
		y = 0.0f;
		x = 0.0f;
		c = 0;
		count = 15;
		countTemp = 0;
	}
	/// <summary>
	/// Lays out entries i through i+num-1, clamped to the list end. Pooled items are reused, or new
	/// ones are instantiated from the template. Pooled items past the last placed index are then
	/// hidden, and the content is sized to the rows used.
	/// </summary>
	public void SetItem(int i, int num){
		int x2 = num + i;
		if (x2 > _interestCfgList.Count) {
			x2 = _interestCfgList.Count;
		}
		for (; i < x2; i++) {
			GHobbyItem tmpl;
			gscfg.InterestCfg InterestCfg = _interestCfgList [i];
			if (i >= txts.Count) {
				tmpl = Instantiate (m_cell).GetComponent<GHobbyItem> ();
				tmpl.transform.parent = m_cell_root.transform;
				tmpl.transform.localScale = Vector3.one;
				txts.Add (tmpl);
			} else {
				tmpl = txts [i];
			}
			tmpl.gameObject.SetActive (true);
			View.SetLabelText (tmpl.txt_name, InterestCfg.name);
			View.SetImageColor (tmpl.m_select, this._hobbySet.Contains (InterestCfg.id) ? GameConst.HobbySelect : GameConst.HobbyBg);
			// Width is the text width plus 85 of padding, and an item wraps to a new 70-unit row
			// when it would pass 750. For example, widths 300, 300 and 200 are placed at x 0 and
			// 300; then 600+200 is more than 750, so the third wraps to (0, -70), leaving x at 200
			// and a content height of 140.
			float w = View.GetTextWidth (tmpl.txt_name.transform) + 85.0f;
			if (x + w > 750.0f) {
				y += 1;
				x = 0.0f;
			}
			tmpl.transform.localPosition = new Vector3 (x, -70.0f * y, 0);
			// The handler recolors this item directly instead of laying the list out again, since
			// the text and width do not change.
			ClickListener.Get(tmpl.gameObject).onClick = (GameObject o) => { 
				if (_hobbySet.Contains(InterestCfg.id))
				{
					_hobbySet.Remove(InterestCfg.id);
					View.SetImageColor (tmpl.m_select, GameConst.HobbyBg);
				}
				else
				{
					if (_hobbySet.Count >= 10)
					{
						return;
					}
					_hobbySet.Add(InterestCfg.id);
					View.SetImageColor (tmpl.m_select, GameConst.HobbySelect);
				}
			};
			x += w;
		}
		for (; i < txts.Count; i++) {
			txts [i].gameObject.SetActive (false);
		}

		_contentRect.sizeDelta = new Vector2 (_contentRect.sizeDelta.x, y * 70.0f + 70);
	}
		
	void Update(){
		// Runs one batch every frame until countTemp goes negative. For example, with 30 entries,
		// frame one places 0 to 14 and frame two places 15 to 29. Frame three calls SetItem(30,
		// 0), which only hides leftovers and sets the size; countTemp then becomes -15 and layout
		// stops.
		if (countTemp < 0) {
			return;
		}

		if (countTemp - count > 0) {
			SetItem (c, count);
		} else {
			SetItem (c, countTemp);
		}
		c += count;
		countTemp -= count;
	}

    protected override void Awake()
	{
		base.Awake();
		// Widgets are bound by index from the prefab's GameObjectData list, so this order must
		// match the prefab.
		GameObjectData data = gameObject.GetComponent<GameObjectData>();
		scp_hobby = data.GameObjects[0].gameObject;
		m_cell_root = data.GameObjects[1].gameObject;
        m_cell = View.AddComponentIfNotExist<GHobbyItem>(data.GameObjects[2].gameObject);
		btn_return = data.GameObjects[3].gameObject;
		btn_resert = data.GameObjects[4].gameObject;
		btn_confirm = data.GameObjects[5].gameObject;
        txt_title = data.GameObjects[6].gameObject;
        ViewMgr.Ins.addView(this);
	}
}
