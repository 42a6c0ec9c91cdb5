/*
 * Shows live rooms that players can spectate, as a popular list or a top-player list, filtered by
 * solo or team battle type. Awake binds the prefab slots once, and onInit wires the buttons and
 * subscribes to the static server-reply handlers, which onDestroy removes. onShow requests both
 * lists; each reply is cached in its own field and drawn only while its tab is selected. Every
 * list request sends the shared battleType, and tapping a room records its host and sends a watch
 * request.
 */
using System.Collections.Generic;
using UnityEngine;
using gs;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using gs.zhibo.msg;

public class WatchBattlePanel : View {

	/// <summary>
	/// Static, so it outlives the panel; it is set to the host's roleId just before a watch request
	/// is sent.
	/// </summary>
	public static long nWatchedRoleid = 0;
	GameObject btn_close;

	private BattleType battleType = BattleType.battletype_simple;

	List<ZhiboRoom> manitoList;
	//热门直播列表
	List<ZhiboRoom> popularList;

	private bool bShowPopularList = false;  //true为热门列表，false为大神列表

	private GameObject btn_battle_simple;
	private GameObject btn_battle_team;

	private GameObject btn_select_type;
	private GameObject txt_battle_type;

	private GameObject m_image_select_arraw;

	private GameObject btn_next_batch;

	//底部菜单
	private GameObject btn_popular;
	private GameObject btn_manito;

	//战场分类
	private GameObject m_types;

	//观战玩家列表
	private GameObject[] m_battle_room_list;
    private GameObject m_battle_room_listObj;
    /// <summary>
    /// Runs parallel to m_battle_room_list: entry i is the GWatchItem on slot i, so both lists are
    /// indexed together when rows are filled.
    /// </summary>
    private List<GWatchItem> m_battle_room_listlist = new List<GWatchItem>();

	protected override void Awake ()
    {
        base.Awake();

        // The slots in GameObjectData are read by fixed index, so their order in the prefab must
        // match these assignments.
        GameObjectData data = this.gameObject.GetComponent<GameObjectData>();
		btn_close = data.GameObjects[0].gameObject;

		m_types = data.GameObjects[1].gameObject;
		btn_battle_simple = data.GameObjects[2].gameObject;
		btn_battle_team = data.GameObjects[3].gameObject;
		btn_select_type = data.GameObjects [4].gameObject;
		txt_battle_type = data.GameObjects [5].gameObject;
		m_image_select_arraw = data.GameObjects [6].gameObject;

		btn_next_batch = data.GameObjects[7].gameObject;
		btn_popular = data.GameObjects[8].gameObject;
		btn_manito = data.GameObjects[9].gameObject;

		// Slot 10 holds the room rows, and each row gets a GWatchItem added if it has none.
		m_battle_room_list = data.GameObjects [10].gameObject.GetComponent<UIGameObjectList> ().objects;
        m_battle_room_listObj = data.GameObjects[10].gameObject;

		for (int i = 0; i < m_battle_room_list.Length; i++) {
			m_battle_room_listlist.Add (View.AddComponentIfNotExist<GWatchItem> (m_battle_room_list [i].gameObject));
		}

		ViewMgr.Ins.addView (this);
	}
		
	protected override void onInit(){
		battleType = BattleType.battletype_simple;
		SetLabelText (txt_battle_type, Utils.GetString (198));
		manitoList = new List<ZhiboRoom> ();
		popularList = new List<ZhiboRoom> ();

		ClickListener.Get (btn_close).onClick = onCancle;

		RadioButton btnPopular = btn_popular.GetComponent<RadioButton> ();
		RadioButton btnManito = btn_manito.GetComponent<RadioButton> ();
		btnManito.isChecked = false;
		// The popular tab starts selected, so a tap on it is ignored and only a tap on the
		// top-player tab switches.
		bShowPopularList = true;
		ClickListener.Get (btn_popular).onClick = OnGetListByPopular;
		ClickListener.Get (btn_manito).onClick = OnGetListByManito;

		ClickListener.Get (btn_battle_simple).onClick = OnSelectBattleSimple;
		ClickListener.Get (btn_battle_team).onClick = OnSelectBattleTeam;
		ClickListener.Get (btn_next_batch).onClick = OnGetNextBatch;
		ClickListener.Get (btn_select_type).onClick = OnChangeBattleType;

		//获得推荐列表
		SManitoZhibo.handler += OnRecvManitoList;
		//获得热门列表
		SPopularZhibo.handler += OnRecvPopularList;

		//直播错误
		SWatchError.handler += OnSWatchError;
	}

	protected override void onShow( object param = null , string childView = null)
    {
		for (int i = 0; i < m_battle_room_list.Length; i++) {
			m_battle_room_list [i].SetActive (false);
		}
		m_types.SetActive(false);

		// Both lists are requested so that the other tab already has data cached when the player
		// switches to it.
		CManitoZhibo send = new CManitoZhibo ();
		send.battleType = (int)battleType;
		Client2Gs.Ins.Send (send);

		CPopularZhibo send2 = new CPopularZhibo ();
		send2.battleType = (int)battleType;
		Client2Gs.Ins.Send (send2);
	}

	protected override void onHide(string childView = null){
	}

	protected override void onDestroy(){
		base.onDestroy ();

		// The handlers are static events, so without this the destroyed panel would keep being
		// called for later replies.
		SManitoZhibo.handler -= OnRecvManitoList;
		SPopularZhibo.handler -= OnRecvPopularList;
		SWatchError.handler -= OnSWatchError;
	}

	void OnGetListByManito( GameObject go ){
		if (bShowPopularList == false)
			return;
		bShowPopularList = false;

		// Draws the cached list at once, then asks the server for a fresh one; the reply redraws
		// it if this tab is still selected.
		ShowManitoList ();

		CManitoZhibo send = new CManitoZhibo ();
		send.battleType = (int)battleType;
		Client2Gs.Ins.Send( send );
	}

	void OnGetListByPopular( GameObject go ){
		if (bShowPopularList == true)
			return;
		bShowPopularList = true;

		ShowPopularList ();

		CPopularZhibo send = new CPopularZhibo ();
		send.battleType = (int)battleType;
		Client2Gs.Ins.Send ( send );
	}

	void OnSelectBattleTeam( GameObject go ){
		SetLabelText (txt_battle_type, Utils.GetString (199));
		m_types.SetActive (false);

		if (battleType == BattleType.battletype_team)
			return;

		// Only the stored type changes here; the new type takes effect with the next list request,
		// from next batch, a tab switch or onShow.
		battleType = BattleType.battletype_team;
	}

	void OnSelectBattleSimple( GameObject go ){
		SetLabelText (txt_battle_type, Utils.GetString (198));
		m_types.SetActive (false);

		if (battleType == BattleType.battletype_simple)
			return;

		battleType = BattleType.battletype_simple;
	}

	void OnChangeBattleType( GameObject go ){
		m_types.SetActive (!m_types.activeSelf);
	}

	void OnGetNextBatch(GameObject go){
		if (bShowPopularList) {
			CPopularZhibo send = new CPopularZhibo ();
			send.battleType = (int)battleType;
			Client2Gs.Ins.Send (send);
		}else {
			CManitoZhibo send = new CManitoZhibo ();
			send.battleType = (int)battleType;
			Client2Gs.Ins.Send (send);
		}
	}

	//热门
	void OnRecvPopularList( SPopularZhibo msg ){
		// The reply's list replaces the cache outright; it is drawn only while the popular tab is
		// selected, otherwise it is kept for later.
		popularList = msg.info;
		if (bShowPopularList)
			ShowPopularList ();
	}

	//大神
	void OnRecvManitoList( SManitoZhibo msg ){
		manitoList = msg.info;
		if (!bShowPopularList)
			ShowManitoList ();
	}


	void ShowPopularList(){
		// At most five rows are shown: with 3 rooms, slots 0 to 2 are filled and slots 3 and 4 are
		// hidden; with 8 rooms only the first five appear.
		int nShowCount = popularList.Count;
		if (nShowCount > 5)
			nShowCount = 5;
		for (int i = 0; i < nShowCount; i++) {
			m_battle_room_list [i].SetActive (true);

			GWatchItem item = m_battle_room_listlist [i];
			FillWatchItem (item, popularList [i]);
		}
		for (int i = nShowCount; i < 5; i++) {
			m_battle_room_list [i].SetActive (false);
		}
	}

	void ShowManitoList(){
		int nShowCount = manitoList.Count;
		if (nShowCount > 5)
			nShowCount = 5;
		for (int i = 0; i < nShowCount; i++) {
			m_battle_room_list [i].SetActive (true);

			GWatchItem item = m_battle_room_listlist [i];
			FillWatchItem (item, manitoList [i]);
		}
		for (int i = nShowCount; i < 5; i++) {
			m_battle_room_list [i].SetActive (false);
		}
	}

	void FillWatchItem( GWatchItem item, ZhiboRoom room ){
		SetLabelText (item.txt_name, room.name);
		// Sex 1 shows the male icon; any other value shows the female icon.
		item.m_sex_male.SetActive (room.sex == 1);
		item.m_sex_female.SetActive (room.sex != 1);

		SetHeadSprite (item.m_head, 0, room.headId, room.photo_vision);
		SetHeadFrameSprite (item.m_head_frame, room.head_frame);

		SetLabelText (item.txt_watcher_num, Utils.GetString (200, room.number));

		GameConst.SetBattleLevel (room.maxLevel, item.txt_battle_level, item.m_star_icons, item.m_battle_level_icon, item.m_battle_level_root, null, null, false, item.m_star_icon_bg);
		// Assigning replaces the earlier handler on the reused row, so a tap always watches the
		// room last filled into it, which the lambda captures.
		ClickListener.Get (item.btn_watch).onClickLimit1s = (GameObject o) => {
			nWatchedRoleid = room.roleId;

			CWatchRoom msgCWatchRoom=new CWatchRoom();
			msgCWatchRoom.roomId=room.roomId;
			Client2Gs.Ins.Send(msgCWatchRoom);
		};
	}

	void OnSWatchError( SWatchError msg ){
		// Codes 1, 2 and 3 map to strings 402, 403 and 404; any other code, for example 7, falls
		// back to 402.
		int strId = 402;
		switch (msg.code) {
		case 1:
			strId = 402;
			break;
		case 2:
			strId = 403;
			break;
		case 3:
			strId = 404;
			break;
		default:
			break;
		}
		MessageBoxPanel.ShowConfirm (strId, null);
	}

	private enum BattleType
	{
		/// <summary>
		/// These numeric values are sent to the server as the battleType int in list requests.
		/// </summary>
		battletype_simple = 1,
		battletype_team = 2
	}
		
	void onCancle( GameObject o ){
		Hide ();
	}
}
