/*
 * Shows a panel with three tabs: yesterday's flower ranking, a list of fame-flower entries with
 * dates, and today's ranking. Opening a tab with an empty list sends a request to the server. The
 * matching response handler stores the returned list and fills that tab's scroll panel, which
 * calls back once per cell. Handlers are attached only while the panel is shown, and hiding resets
 * the tab state and empties the lists, so data is fetched again on the next show. Downloaded
 * photos are cached by role and photo version across hides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using gs.rank.msg;

/// <summary>
/// Awake must run before onInit, because onInit reads the scroll-panel objects and cell templates
/// that Awake resolves.
/// </summary>
public class FirstFlowerPanel : View
{

	#region
	private UIScrollPanel _yesterdayScp;
	private UIScrollPanel _flowerScp;
	private UIScrollPanel _todayScp;

	private GameObject btn_return;
	private GameObject m_yesterday_page;
	private GameObject m_photo;
	private GameObject txt_player_name;
	private GameObject scp_yesterday;
	/// <summary>
	/// Template cells are hidden in onInit; the scroll panels render their rows from them.
	/// </summary>
	private GFlowerYesterDayItem m_cell;
	private GameObject m_flower_page;
	private GameObject scp_floaer;
	private GFlowerItem m_cell_0;
	private GameObject m_today_page;
	private GameObject scp_today;
	private GTodayItem m_cell_2;
	private GameObject btn_yesterday;
	private GameObject btn_flower;
	private GameObject btn_today;
	private GameObject m_showfirst;
	private GameObject m_nophoto_male;
	private GameObject m_nophoto_female;

	/// <summary>
	/// Starts at None so the first OnChangePage call is not skipped by the same-tab guard. Clear
	/// sets it back to None for the same reason.
	/// </summary>
	private PageType _currentPageType = PageType.None;
	private List<OneRankInfo> _todayList = new List<OneRankInfo>();
	private List<PlayerOne> _yesterdayList = new List<PlayerOne>();
	private List<FameFlower> _flowerList = new List<FameFlower>();

	/// <summary>
	/// Keyed by role id followed by the photo version string. Clear does not empty it, so cached
	/// textures outlive a hide.
	/// </summary>
	private readonly Dictionary<string, Texture2D> _textureDic = new Dictionary<string, Texture2D>();
	#endregion

	private enum PageType
	{
		Yesterday,
		Flower,
		Today,
		None
	}


	protected override void onInit()
	{
		_yesterdayScp = scp_yesterday.GetComponent<UIScrollPanel>();
		_flowerScp = scp_floaer.GetComponent<UIScrollPanel>();
		_todayScp = scp_today.GetComponent<UIScrollPanel>();

		m_cell.gameObject.SetActive(false);
		m_cell_0.gameObject.SetActive(false);
		m_cell_2.gameObject.SetActive(false);

		UIEventListener.Get(btn_flower).onClick = (o) => OnChangePage(PageType.Flower);
		UIEventListener.Get(btn_today).onClick = (o) => OnChangePage(PageType.Today);
		UIEventListener.Get(btn_yesterday).onClick = (o) => OnChangePage(PageType.Yesterday);
		UIEventListener.Get(btn_return).onClick = (go) => Hide();
	}

	protected override void onShow(object param = null, string childView = null)
	{
		// The handlers are static events, so they are detached in onHide; otherwise a hidden panel
		// would keep receiving and rendering responses.
		SRankList.handler += SRankListHandle;
		SFameFlower.handler += SFameFlowerHandle;
		SYesterFlower.handler += SYesterFlowerHandle;

		// Clear already reset the page type to None, so this always opens the yesterday tab and
		// loads it.
		OnChangePage(PageType.Yesterday);
	}

	void SYesterFlowerHandle(SYesterFlower s)
	{
		// Replaces the list with the one from the response rather than copying into it; the row
		// callbacks index this list directly.
		_yesterdayList = s.list;
		SetYesterdayData();
	}

	void SFameFlowerHandle(SFameFlower s)
	{
		_flowerList = s.list;
		SetFlowerData();
	}

	void SRankListHandle(SRankList s)
	{
		_todayList = s.list;
		SetTodayData();
	}

	protected override void onHide(string childView = null)
	{
		SRankList.handler -= SRankListHandle;
		SFameFlower.handler -= SFameFlowerHandle;
		SYesterFlower.handler -= SYesterFlowerHandle;

		// Also resets the radio buttons so the yesterday tab shows as checked when the panel
		// reopens, matching the page onShow selects.
		Clear();
	}

	//页面上标签切换
	void OnChangePage(PageType pageType)
	{
		// Clicking the tab that is already open does nothing, so its list is not re-rendered.
		if (_currentPageType == pageType)
		{
			return;
		}
		_currentPageType = pageType;
		// Loading happens before the pages are toggled. When a request is sent, the page becomes
		// visible first and is filled when the response arrives.
		ChooseList();
		OnChangePage();
	}

	void OnChangePage()
	{
		m_today_page.SetActive(_currentPageType==PageType.Today);
		m_yesterday_page.SetActive(_currentPageType==PageType.Yesterday);
		m_flower_page.SetActive(_currentPageType==PageType.Flower);
	}

	void Clear()
	{

		btn_yesterday.GetComponent<RadioButton>().isChecked = true;
		btn_flower.GetComponent<RadioButton>().isChecked = false;
		btn_today.GetComponent<RadioButton>().isChecked = false;

		_currentPageType = PageType.None;

		_todayList.Clear();
		_yesterdayList.Clear();
		_flowerList.Clear();

	}

	void ChooseList()
	{
		// An empty list means no data has arrived yet. A server reply with zero entries leaves the
		// list empty, so the request is sent again each time that tab is reopened. None matches no
		// case and does nothing.
		switch (_currentPageType)
		{
			case PageType.Flower:
				if (_flowerList.Count <= 0)
				{
					CFameFlower message = new CFameFlower();
					Client2Gs.Ins.Send(message);
				}
				else
				{
					SetFlowerData();
				}
				break;
			case PageType.Yesterday:
				if (_yesterdayList.Count <= 0)
				{
					CYesterFlower message = new CYesterFlower();
					Client2Gs.Ins.Send(message);
				}
				else
				{
					SetYesterdayData();
				}
				break;
			case PageType.Today:
				if (_todayList.Count <= 0)
				{
					CRankList message = new CRankList();
					// The today ranking is requested with these fixed rankType and timeType
					// values; the response arrives through SRankListHandle.
					message.rankType = 5;
					message.timeType = 1;
					Client2Gs.Ins.Send(message);
				}
				else
				{
					SetTodayData();
				}
				break;
		}
	}

	//昨天送花排行榜
	void SetYesterdayData()
	{
		// With no entries, both the first-place block and the list are hidden, and the first entry
		// is never read.
		if (_yesterdayList.Count <= 0)
		{
			m_showfirst.SetActive(false);
			scp_yesterday.SetActive(false);
			return;
		}
		m_showfirst.SetActive(true);
		scp_yesterday.SetActive(true);

		SetFirstData();
		SetOtherData();
	}

	void SetFirstData()
	{
		// Entry 0 is shown in its own first-place block; the scroll list holds only the remaining
		// entries.
		PlayerOne playerOne = _yesterdayList[0];

		var vision = GameConst.GetVision(playerOne.photo_vision);

		// The placeholder silhouette for the player's sex is shown only when the photo version is
		// not positive, meaning there is no uploaded photo.
		m_nophoto_male.SetActive(vision <= 0 && playerOne.sex == 1);
		m_nophoto_female.SetActive(vision <= 0 && playerOne.sex == 2);

		SetPhoto(playerOne.roleId, playerOne.photo_vision, m_photo);
		View.SetLabelText(txt_player_name, playerOne.name);
		ClickListener.Get(m_photo).onClick = (go) => RoleMgr.OpenRoleSpace(playerOne.roleId);
	}

	void SetOtherData()
	{
		// One cell fewer than the list holds, because entry 0 is already displayed above.
		_yesterdayScp.Reset(_yesterdayList.Count - 1, SetYesterdayItemDelegent, null);
	}

	void SetYesterdayItemDelegent(GameObject cell, int index)
	{
		GFlowerYesterDayItem item = cell.GetComponent<GFlowerYesterDayItem>();

		// Cell index is shifted by one to skip first place. For example, cell 0 reads entry 1 and
		// shows rank label 2 with the silver marker. Cell 1 reads entry 2, shows 3 with copper,
		// and cells from 2 onward use the plain background.
		var rank = index + 1;

		PlayerOne playerOne = _yesterdayList[rank];

		View.SetLabelText(item.txt_player_name, playerOne.name);
		View.SetLabelText(item.txt_rank, rank + 1);

		item.m_sliver.SetActive(index == 0);
		item.m_copper.SetActive(index == 1);
		item.m_other_rank_bg.SetActive(index>1);
		var vision = GameConst.GetVision(playerOne.photo_vision);

		item.m_male.SetActive(vision <= 0 && playerOne.sex == 1);
		item.m_female.SetActive(vision <= 0 && playerOne.sex == 2);

		SetPhoto(playerOne.roleId, playerOne.photo_vision, item.m_photo);

		// Each cell's click listener is reassigned every time the cell is filled, so a reused cell
		// opens the role it currently shows.
		ClickListener.Get(cell).onClick = (go) => RoleMgr.OpenRoleSpace(playerOne.roleId);
	}

	//花魁界面数据设置
	void SetFlowerData()
	{
		_flowerScp.Reset(_flowerList.Count, SetFlowerItemDelegent, null);
	}

	void SetFlowerItemDelegent(GameObject cell, int index)
	{
		FameFlower fameFlower = _flowerList[index];

		GFlowerItem item = cell.GetComponent<GFlowerItem>();

		View.SetLabelText(item.txt_player_name, fameFlower.info.name);
		SetPhoto(fameFlower.info.roleId, fameFlower.info.photo_vision, item.m_photo);
		var vision = GameConst.GetVision(fameFlower.info.photo_vision);
		item.m_male.SetActive(vision <= 0 && fameFlower.info.sex == 1);
		item.m_female.SetActive(vision <= 0 && fameFlower.info.sex == 2);

		// The date label is localized string 101, formatted with this entry's month and day.
		View.SetLabelText(item.txt_name, Utils.GetString(101, fameFlower.month, fameFlower.day));

		ClickListener.Get(cell).onClick = (go) => RoleMgr.OpenRoleSpace(fameFlower.info.roleId);
	}

	//今日排行界面数据设置
	void SetTodayData()
	{
		_todayScp.Reset(_todayList.Count, SetTodayItemDelegent, null);
	}

	void SetTodayItemDelegent(GameObject cell, int index)
	{
		GTodayItem item = cell.GetComponent<GTodayItem>();

		OneRankInfo info = _todayList[index];

		var rank = index + 1;

		// Only the top three ranks get a medal. Unlike the other tabs, the sex icons here do not
		// depend on the photo version.
		item.m_gold.SetActive(rank == 1);
		item.m_silver.SetActive(rank == 2);
		item.m_bronze.SetActive(rank == 3);


		item.m_male.SetActive(info.roleInfo.sex == 1);
		item.m_female.SetActive(info.roleInfo.sex == 2);

		View.SetLabelText(item.txt_rank, rank);
		string remarkName = Singleton<FriendsMgr>.Ins.GetRemarkName(info.roleInfo.roleId);
		// A friend remark name takes priority over the role name when the lookup returns a
		// non-empty string.
		View.SetLabelText(item.txt_playerName, remarkName == string.Empty ? info.roleInfo.name : remarkName);
		// A missing or empty province falls back to localized string 100.
		View.SetLabelText(item.txt_region, string.IsNullOrEmpty(info.roleInfo.province)?Utils.GetString(100):info.roleInfo.province);

		ClickListener.Get(cell).onClick = (o) => RoleMgr.OpenRoleSpace(info.roleInfo.roleId);

		View.SetLabelText(item.txt_charm_value, info.curBetter);
		View.SetHeadSprite(item.m_head, info.roleInfo.roleId, info.roleInfo.headId, info.roleInfo.photo_vision);
		View.SetHeadFrameSprite(item.m_head_frame, info.roleInfo.head_frame);
	}

	//加载照片
	void SetPhoto(long roleid, string photoVision, GameObject texGo)
	{
		Texture2D texture;
		// A cache hit sets the texture right away without checking the photo version.
		if (_textureDic.TryGetValue(roleid + string.Empty + photoVision, out texture))
		{
			View.SetTexture(texGo, texture);
		}
		else
		{
			var vision = GameConst.GetVision(photoVision);

			if (vision > 0)
			{
				ResMgr.Ins.GetTextureFromServer(roleid, photoVision, (o) =>
				{
					// Several cells can request the same photo before the first download returns.
					// This check keeps a later callback from adding a duplicate key, which would
					// throw.
					if (!_textureDic.ContainsKey(roleid + string.Empty + photoVision))
					{
						_textureDic.Add(roleid + string.Empty + photoVision, o);
					}
					View.SetTexture(texGo, o);
				} );
			}
			else
			{
				// Here the out variable still holds null from the failed lookup, so the target is
				// given no texture and the placeholder icons set by the caller show instead.
				View.SetTexture(texGo, texture);
			}
		}
	}


	protected override void Awake()
	{
		base.Awake();
		// The indices follow the fixed order of the GameObjectData list on this prefab; reordering
		// that list breaks every field below.
		GameObjectData _data = gameObject.GetComponent<GameObjectData>();
		btn_return = _data.GameObjects[0].gameObject;
		m_yesterday_page = _data.GameObjects[1].gameObject;
		m_photo = _data.GameObjects[2].gameObject;
		txt_player_name = _data.GameObjects[3].gameObject;
		scp_yesterday = _data.GameObjects[4].gameObject;
		m_cell = View.AddComponentIfNotExist<GFlowerYesterDayItem>(_data.GameObjects[5].gameObject);
		m_flower_page = _data.GameObjects[6].gameObject;
		scp_floaer = _data.GameObjects[7].gameObject;
		m_cell_0 = View.AddComponentIfNotExist<GFlowerItem>(_data.GameObjects[8].gameObject);
		m_today_page = _data.GameObjects[9].gameObject;
		scp_today = _data.GameObjects[10].gameObject;
		m_cell_2 = View.AddComponentIfNotExist<GTodayItem>(_data.GameObjects[11].gameObject);
		btn_yesterday = _data.GameObjects[12].gameObject;
		btn_flower = _data.GameObjects[13].gameObject;
		btn_today = _data.GameObjects[14].gameObject;
		m_showfirst = _data.GameObjects[15].gameObject;
		m_nophoto_male = _data.GameObjects[16].gameObject;
		m_nophoto_female = _data.GameObjects[17].gameObject;
		ViewMgr.Ins.addView(this);
	}
}
