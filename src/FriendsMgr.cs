/*
 * Keeps the client's copy of the player's social graph: roles the player cares about, fans,
 * blacklisted roles, the derived mutual-care list, new-fan ids and the enemy list. Requests go out
 * through the To* methods and Client2Gs, but local state changes only when a server message
 * reaches the matching handler registered in Init, which must run before any other call. Each
 * relation is held twice, a dictionary keyed by role id for lookups and a list in display order,
 * and each add or remove handler updates both. Changes reach the UI through the static delegates
 * in FriendsEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using gs.friends.msg;
using gs.stat.msg;
using gs.role.msg;

public class FriendsMgr : Singleton<FriendsMgr> 
{
	/// <summary>
	/// none (0) means no order applied yet; OnSFrindInfo sets it to force a re-sort, because
	/// SortCareList and SortFansList return early when asked for the current order.
	/// </summary>
	public enum ListOrderType
	{
			none = 0,
			CareOrderByOnlineStatus = 1,
			CareOrderByCareTimes = 2,
			CareOrderByRecentcontact = 3,
			FansorderByCareTimes = 4,
			FansOrderByFansCount = 5,
	}
	
	/// <summary>
	/// Mirrors careList keyed by roleId; Dictionary.Add throws on a duplicate key, so single-add
	/// handlers check ContainsKey first.
	/// </summary>
	Dictionary<long, CareRoleInfo> careDict;

	
	public List<CareRoleInfo> careList; // care role info list
	
	Dictionary<long, FansRoleInfo> fansDict;
	public List<FansRoleInfo> fansList;
	
	
	Dictionary<long, BlackRoleInfo> blackDict;
	public List<BlackRoleInfo> blackList;

	public ListOrderType CareOrderType 
	{
		get;
		set;
	}
	
	public ListOrderType FansOrderType
	{
			get;
			set;
	}
	
	/// <summary>
	/// Roles present in both careList and fansDict; holds the same CareRoleInfo objects as careList
	/// and is sorted with the care order.
	/// </summary>
	public List<CareRoleInfo> eachoterhcareList;
	public List<LookPhotoRole> enemyList;
	
	/// <summary>
	/// Role ids of fans flagged as new; its Count is what newfanslistChangeHandle reports.
	/// </summary>
	public HashSet<long> newFansSet;
	public int GetNewFansCount()
	{
			return newFansSet.Count;
	}
	/// <summary>
	/// Creates the collections and subscribes the server message handlers; each call subscribes
	/// every handler once more.
	/// </summary>
	public void Init()
	{
		careDict = new Dictionary<long, CareRoleInfo> ();
		fansDict = new Dictionary<long, FansRoleInfo> ();
		blackDict = new Dictionary<long, BlackRoleInfo> ();

		careList = new List<CareRoleInfo> ();
		fansList = new List<FansRoleInfo> ();
		blackList = new List<BlackRoleInfo> ();
		newFansSet = new HashSet<long> ();
		enemyList = new List<LookPhotoRole>();
		eachoterhcareList = new List<CareRoleInfo>();

		SFriendInfo.handler += OnSFrindInfo;
		SOnlineStatus.handler += OnSOnlineStatus;
		SCare.handler += OnSCare;	
		SCareCancel.handler += OnSCareCancel;
		SFansAdd.handler += OnSFansAdd;
		SFansCut.handler += OnSFansCut;
		SBlack.handler += OnSBlack;
		SBlackDelete.handler += OnSBlackDelete;
		SFriendError.handler += OnSFriendError;
		SChangeRename.handler += OnSChangeRename;
		SNewFans.handler += OnSNewFans;

		gs.stat.msg.SLookPhoto.handler += OnRecvEnemyList;

        gs.setting.msg.SSetingInfo.handler += OnRecvSetingInfoHandle;

		SettingEvent.OnLogOff += OnUserLogoff;
	}
	
	void testAddUsers()
	{
		
		for (int i = 10; i < 15; i++) {
			CareRoleInfo careinfo = new CareRoleInfo ();
			careinfo.onlineStatus = (i%2 == 0);
			careinfo.roleInfo.roleId = i;
			careinfo.roleInfo.name = "testname" + i;
			if(i%2==0)
			{
				careinfo.roleInfo.sex = 1;
			}
			else
			{
				careinfo.roleInfo.sex = 2;
			}
			careinfo.rename = "备注名" + i;
			int day = UnityEngine.Random.Range (-30, 30);
			System.DateTime d = new System.DateTime(1970, 1, 1) ;
			System.DateTime curTime = System.DateTime.Now.AddDays(day);
			System.TimeSpan t = curTime.Subtract(d);
			careinfo.careTime = (int)t.TotalSeconds;
			
			day = UnityEngine.Random.Range (-30, 30);
			curTime = System.DateTime.Now.AddDays(day);
			t = curTime.Subtract(d);
			careinfo.chatTime = (int)t.TotalSeconds;
			
			careinfo.roleInfo.headId = UnityEngine.Random.Range(0, 3);
			careinfo.roleInfo.head_frame = UnityEngine.Random.Range(1, 4);
			careList.Add(careinfo);
			careDict.Add((long)i, careinfo);
		}
		
		
		for (int i = 20; i < 40; i++) {
			FansRoleInfo fansinfo = new FansRoleInfo ();
			fansinfo.roleInfo.roleId = i;
			fansinfo.roleInfo.name = "fansname" + i;
			if(i%2==0)
			{
				fansinfo.roleInfo.sex = 1;
			}
			else
			{
				fansinfo.roleInfo.sex = 2;
			}
			fansinfo.fansNum = UnityEngine.Random.Range(0, 100);
			fansinfo.careNum = UnityEngine.Random.Range(0, 100);
			fansinfo.roleInfo.headId = UnityEngine.Random.Range(0, 3);
			fansinfo.roleInfo.head_frame = UnityEngine.Random.Range(1, 4);
			int day = UnityEngine.Random.Range (-30, 30);
			System.DateTime d = new System.DateTime(1970, 1, 1) ;
			System.DateTime curTime = System.DateTime.Now.AddDays(day);
			System.TimeSpan t = curTime.Subtract(d);
			fansinfo.fansTime = (int)t.TotalSeconds;
			fansList.Add(fansinfo);
			fansDict.Add((long)i, fansinfo);
		}
	
		for (int i = 50; i < 60; i++) {
			BlackRoleInfo blackRoleInfo = new BlackRoleInfo ();
			blackRoleInfo.roleInfo.roleId = i;
			blackRoleInfo.roleInfo.name = "blackname" + i;
			if(i%2==0)
			{
				blackRoleInfo.roleInfo.sex = 1;
			}
			else
			{
				blackRoleInfo.roleInfo.sex = 2;
			}
			blackRoleInfo.roleInfo.headId = UnityEngine.Random.Range(0, 3);
			blackRoleInfo.roleInfo.head_frame = UnityEngine.Random.Range(1, 4);
			int day = UnityEngine.Random.Range (-30, 30);
			System.DateTime d = new System.DateTime(1970, 1, 1) ;
			System.DateTime curTime = System.DateTime.Now.AddDays(System.Convert.ToDouble(day));
			System.TimeSpan t = curTime.Subtract(d);
			blackRoleInfo.blackTime = (int)t.TotalSeconds;

			blackList.Add(blackRoleInfo);
			blackDict.Add((long)i, blackRoleInfo);
		}


		newFansSet.Add(1000);
		if (FriendsEvent.newfanslistChangeHandle != null) {
			FriendsEvent.newfanslistChangeHandle(newFansSet.Count);
		}
		
		InitEachotherCareList ();
	}

	/// <summary>
	/// Rebuilds the mutual list from scratch, keeping each care entry whose role is also a fan in
	/// careList's order.
	/// </summary>
	void InitEachotherCareList()
	{
			eachoterhcareList.Clear ();
			foreach(CareRoleInfo info in careList)
			{
					if(IsCareInFansList(info.roleInfo.roleId))
					{
							eachoterhcareList.Add(info);
					}
			}
	}
	/// <summary>
	/// Replaces all state with the server's full snapshot: Clear empties the old collections, the
	/// message's lists become the live lists, and the dictionaries are rebuilt from them, so a role
	/// id repeated within one list would throw. Orders are reset to none first so both sorts
	/// actually run, then resetFriendList tells listeners to redraw.
	/// </summary>
	void OnSFrindInfo(SFriendInfo info)
	{
		Clear ();
		
		careList = info.cares;
		fansList = info.fans;
		blackList = info.blacks;
		
		foreach (CareRoleInfo careRole in careList) {
			careDict.Add(careRole.roleInfo.roleId, careRole);
		}
		
		foreach (FansRoleInfo fansRole in fansList) {
			fansDict.Add (fansRole.roleInfo.roleId, fansRole);
		}
		
		foreach (BlackRoleInfo blackRole in blackList) {
			blackDict.Add(blackRole.roleInfo.roleId, blackRole);
		}

		InitEachotherCareList ();


		CareOrderType = ListOrderType.none;
		SortCareList (ListOrderType.CareOrderByOnlineStatus);
		FansOrderType = ListOrderType.none;
		SortFansList(ListOrderType.FansorderByCareTimes);
		if (null != FriendsEvent.resetFriendList) {
			FriendsEvent.resetFriendList();
		}
		
	}
	
	// state updated
	void OnSOnlineStatus(SOnlineStatus info)
	{
		if (!careDict.ContainsKey (info.roleId)) {
			Debug.LogError("OnSOnlineStatus  roleid not exist :" +  info.roleId);
			return;
		}

		foreach (CareRoleInfo careInfo in careList) {
			if(careInfo.roleInfo.roleId == info.roleId)
			{
					careInfo.onlineStatus = info.status;
					break;
			}
		}

		// Only the online-status order depends on this flag, so other orders skip the re-sort.
		if (CareOrderType == ListOrderType.CareOrderByOnlineStatus) 
		{
				careList.Sort (new CareListItemCompare (CareOrderType));
				eachoterhcareList.Sort (new CareListItemCompare (CareOrderType));
		}

	}
	
	/// <summary>
	/// to care a person
	/// </summary>
	public void ToCareFirend(long roleid)
	{
		// Caring about a blacklisted role is refused locally with a message box and no request is
		// sent; the lists change only when SCare comes back.
		if (IsInBlackList (roleid)) {
			MessageBoxPanel.ShowConfirm (Utils.GetString (67), null);
			return;
		}
		
		CCare msg = new CCare();
		msg.roleId = roleid;


		Client2Gs.Ins.Send(msg);
		
		
	}

	/// <summary>
	/// do care someone. update to the care dist and the carelist.
	/// </summary>
	/// <param name="info">Info.</param>
	void OnSCare(SCare info)
	{	
		// A duplicate SCare is logged and ignored. Otherwise the role joins both care collections,
		// the list is re-sorted with the current order, and if the role is already a fan it also
		// enters the mutual list.
		if (careDict.ContainsKey (info.info.roleInfo.roleId)) {
			Debug.LogError("OnSCare, roleid has exist: " + info.info.roleInfo.roleId);
			return;
		}		
		careDict.Add (info.info.roleInfo.roleId, info.info);
		careList.Add (info.info);
		careList.Sort (new CareListItemCompare (CareOrderType));


		if(IsCareInFansList(info.info.roleInfo.roleId))
		{
				eachoterhcareList.Add(info.info);
				eachoterhcareList.Sort(new CareListItemCompare (CareOrderType));
		}
		if (null != FriendsEvent.relationchangeHandle) {
			FriendsEvent.relationchangeHandle(info.info.roleInfo.roleId);
		}

	}
	
	/// <summary>
	/// to cancel care a person
	/// </summary>
	public void ToCancelCare(long roleid)
	{
		CCareCancel msg = new CCareCancel();
		msg.roleId = roleid;
		Client2Gs.Ins.Send(msg);
	}
	
	/// <summary>
	/// Removes the role from careList by a linear scan, from careDict, and from the mutual list,
	/// since a role no longer cared about cannot be mutual; unknown ids are logged and dropped.
	/// </summary>
	void OnSCareCancel(SCareCancel info)
	{
		if (!careDict.ContainsKey (info.roleId)) {
			Debug.LogError("OnSCareCancel roleid not exist:" + info.roleId);
			return;
		}	
		
		for (int i = 0; i < careList.Count; i++) {
			if(careList[i].roleInfo.roleId == info.roleId )
			{
				careList.RemoveAt(i);
				break;
			}
		}
		careDict.Remove (info.roleId);

		RemoveFromEachotherCareList (info.roleId);

		if (null != FriendsEvent.relationchangeHandle) 
		{
			FriendsEvent.relationchangeHandle(info.roleId);
		}
	}

	/// <summary>
	/// A fan already known is only logged, yet relationchangeHandle still fires. A new fan joins
	/// both collections, is re-sorted with the fans order, enters the mutual list when careDict
	/// already holds the role, and is flagged new, raising the new-fan count.
	/// </summary>
	void OnSFansAdd(SFansAdd info)
	{
			if (fansDict.ContainsKey (info.info.roleInfo.roleId)) 
			{
					Debug.Log ("fans had exist:" + info.info.roleInfo.roleId);
			}
			else 
			{		
					fansList.Add (info.info);
					fansDict.Add (info.info.roleInfo.roleId, info.info);
					fansList.Sort (new FansListItemCompare (FansOrderType));

					if(IsfansInCareList(info.info.roleInfo.roleId))
					{
							// add to eachotherList
							CareRoleInfo careRoleInfo = careDict[info.info.roleInfo.roleId];
							eachoterhcareList.Add(careRoleInfo);
							eachoterhcareList.Sort (new CareListItemCompare (CareOrderType));
					}

					newFansSet.Add (info.info.roleInfo.roleId);
					if (null != FriendsEvent.newfanslistChangeHandle) {
						FriendsEvent.newfanslistChangeHandle (newFansSet.Count);
				}
			}

			if (null != FriendsEvent.relationchangeHandle) {
					FriendsEvent.relationchangeHandle (info.info.roleInfo.roleId);
			}
	}

	/// <summary>
	/// Drops the fan from the list, dictionary and mutual list; the new-fan count event fires only
	/// when the role was flagged new.
	/// </summary>
	void OnSFansCut(SFansCut info)
	{
			if (!fansDict.ContainsKey (info.roleId)) 
			{
					Debug.LogError ("OnSFansCut roleid not exist:" + info.roleId);
					return;
			}	
			
			for (int i = 0; i < fansList.Count; i++)
			{
					if (fansList [i].roleInfo.roleId == info.roleId) 
					{
							fansList.RemoveAt (i);
							break;
					}
			}
			fansDict.Remove (info.roleId);


			RemoveFromEachotherCareList(info.roleId);
			
			if (newFansSet.Contains(info.roleId ))
			{
					newFansSet.Remove (info.roleId);
					if (null != FriendsEvent.newfanslistChangeHandle) {
							FriendsEvent.newfanslistChangeHandle (newFansSet.Count);
					}
			}

			if (null != FriendsEvent.relationchangeHandle) 
			{
					FriendsEvent.relationchangeHandle (info.roleId);
			}
	}

	/// <summary>
	/// Removes at most the first entry with this id; a missing id changes nothing.
	/// </summary>
	void RemoveFromEachotherCareList(long roleid)
	{
			for (int i = 0; i < eachoterhcareList.Count; i++)
			{
					if(eachoterhcareList[i].roleInfo.roleId == roleid)
					{
							eachoterhcareList.RemoveAt(i);
							break;
					}
			}
	}

	/// <summary>
	/// to add role  to black list
	/// </summary>
	/// <param name="roleid">Roleid.</param>
	public void ToAddBlack(long roleid)
	{
		// The CBlack request is sent only from the callback handed to MessageBoxPanel.Show, not
		// when this method runs.
		MessageBoxPanel.Show (Utils.GetString (78), () =>
	    {
			CBlack msg = new CBlack();
			msg.roleId = roleid;
			Client2Gs.Ins.Send(msg);
		},
			null);
		
	}
	
	/// <summary>
	/// add to blacklist
	/// </summary>
	/// <param name="info">Info.</param>
	void OnSBlack(SBlack info)
	{
			// Adds to the black collections only; the role's care and fans entries are left as
			// they are and no event is raised.
			if (blackDict.ContainsKey (info.info.roleInfo.roleId))
			{
					Debug.LogError ("OnSBlack error, roleid exist:" + info.info.roleInfo.roleId);
					return;
			}				
			blackList.Add (info.info);
			blackDict.Add (info.info.roleInfo.roleId, info.info);
	}
	
	/// <summary>
	/// to delete role from black list
	/// </summary>
	/// <param name="roleId">Role identifier.</param>
	public void ToDeleteBlack(long roleId)
	{
		CBlackDelete msg = new CBlackDelete();
		msg.roleId = roleId;
		Client2Gs.Ins.Send(msg);
	}
	
	/// <summary>
	/// Unknown ids are logged and ignored; otherwise the role leaves both black collections.
	/// </summary>
	void OnSBlackDelete(SBlackDelete info)
	{
		if (!blackDict.ContainsKey (info.roleId)) {
			Debug.LogError("OnSBlackDelete error, roleid not exist:" + info.roleId);
			return;
		}
		
		for (int i = 0; i < blackList.Count; i++) {
			if(blackList[i].roleInfo.roleId == info.roleId)
			{
				blackList.RemoveAt(i);
				break;
			}
		}
		blackDict.Remove (info.roleId);
		
	}
	
	/// <summary>
	/// Only ids already in fansDict are flagged; the HashSet ignores repeats, and the count event
	/// fires even when nothing changed.
	/// </summary>
	void OnSNewFans(SNewFans info)
	{
		foreach (long roleid in info.newRoleIds) {
			if( fansDict.ContainsKey(roleid))
			{
				newFansSet.Add(roleid);
			}
		}
		if (null != FriendsEvent.newfanslistChangeHandle) {
			FriendsEvent.newfanslistChangeHandle(newFansSet.Count);
		}
	}

	
	/// <summary>
	/// Maps server error code 1 to text 69 and code 2 to text 70 in a confirm box; any other code
	/// is only logged.
	/// </summary>
	void OnSFriendError(SFriendError info)
	{
		Debug.Log ("SFriendError, code:" + info.code);
		int stringid = 0;
		if (info.code == 1) {
			stringid = 69;
		} else if (info.code == 2) {
			stringid = 70;
		} else {
			return;
		}
		MessageBoxPanel.ShowConfirm(Utils.GetString (stringid), null);

	}
	
	
	/// <summary>
	/// Clears all lists on logoff but keeps the message handlers subscribed, so the next snapshot
	/// refills them.
	/// </summary>
	void OnUserLogoff(long id)
	{
		Clear ();

		if (null != FriendsEvent.resetFriendList) {
			FriendsEvent.resetFriendList();
		}
	}
	
	/// <summary>
	/// Empties every collection in place; OnSFrindInfo and OnRecvEnemyList later swap in new list
	/// objects, so references taken to the old lists do not see later data.
	/// </summary>
	public void Clear()
	{	
		careDict.Clear ();
		careList.Clear ();
		fansDict.Clear ();
		fansList.Clear ();
		blackDict.Clear ();
		blackList.Clear ();
		eachoterhcareList.Clear ();
		newFansSet.Clear ();
		enemyList.Clear ();
	}

	#region list compare
	public bool IsInCareList(long roleid)
	{
			return careDict.ContainsKey (roleid);
	}
	
	public bool IsInBlackList(long roleid)
	{
			return blackDict.ContainsKey (roleid);
	}
	
	/// <summary>
	/// Same lookup as IsInCareList, used for checking a fan against the care side, while
	/// IsCareInFansList checks the fans side.
	/// </summary>
	public bool IsfansInCareList(long roleid)
	{
			return careDict.ContainsKey(roleid);
	}
	
	public bool IsCareInFansList(long roleid)
	{
			return fansDict.ContainsKey(roleid);
	}
	
	
	/// <summary>
	/// Returns string.Empty when the role is not cared about; SetName relies on that to fall back
	/// to the game name.
	/// </summary>
	public string GetRemarkName(long roleid)
	{
			string retStr = string.Empty;
			CareRoleInfo careinfo;
			if (careDict.TryGetValue (roleid, out careinfo)) {
					retStr = careinfo.rename;
			}
			return retStr;
	}
	
	
	/// <summary>
	/// Does nothing when the order is unchanged; otherwise stores it and sorts careList and the
	/// mutual list with the same order.
	/// </summary>
	public void SortCareList(ListOrderType order)
	{
			if (CareOrderType == order) {
					return;
			}
			CareOrderType = order;
			careList.Sort (new CareListItemCompare (order));
			eachoterhcareList.Sort (new CareListItemCompare (order));
	}
	
	public void SortFansList(ListOrderType order)
	{
			if(FansOrderType == order)
			{
					return;
			}
			FansOrderType = order;
			
			fansList.Sort (new FansListItemCompare (order));
	}
	#endregion

	#region change remark

	public void ToChangeRemark(long roleid, string remarkname)
	{
			CChangeRename msg = new CChangeRename ();
			msg.roleId = roleid;
			msg.rename = remarkname;
			Client2Gs.Ins.Send(msg);
	}
		
	void OnSChangeRename(SChangeRename info)
	{
			CareRoleInfo careRoleInfo;
			if (careDict.TryGetValue (info.roleId, out careRoleInfo)) {
					careRoleInfo.rename = info.rename;
			} else {
					Debug.LogError("[friends] rename roleid not exist:" + info.roleId);
			}
	}
	#endregion
	public enum RelationType
	{
			relation_none = 1,
			relation_care = 2,
			relation_fan = 3,
			relation_eachothercare = 4,
	}
	/// <summary>
	/// Example: a role in careDict and fansDict gives relation_eachothercare (4); in fansDict only,
	/// relation_fan (3); in neither, relation_none (1).
	/// </summary>
	public RelationType  GetRoleRelation(long roleid)
	{
			bool iscare = careDict.ContainsKey (roleid);
			bool isfan = fansDict.ContainsKey (roleid);
			if (iscare && isfan) {
					return RelationType.relation_eachothercare;
				}
			if (iscare) {
					return RelationType.relation_care;
			}
			if (isfan) {
					return RelationType.relation_fan;
			}
			return RelationType.relation_none;
	}
	
	/// <summary>
	/// Clears the new-fan flags locally right after sending CClearNewFans, without waiting for a
	/// reply, and reports a count of 0; with no flags it sends nothing.
	/// </summary>
	public void ToClearNewFans()
	{
			if (newFansSet.Count == 0) {
					return;
			}
			CClearNewFans msg = new CClearNewFans();
			Client2Gs.Ins.Send(msg);
			newFansSet.Clear ();			
			if (null != FriendsEvent.newfanslistChangeHandle) 
			{
					FriendsEvent.newfanslistChangeHandle (0);
			}
	}


		
	/// <summary>
	/// Fills the caller's list with care entries whose remark or game name contains key as an
	/// ordinal, case-sensitive substring.
	/// </summary>
	public void SearchFriends(string key, List<CareRoleInfo> list)
	{
			list.Clear ();
			foreach (CareRoleInfo info in careList) {
					if(info.rename.Contains(key) || info.roleInfo.name.Contains(key))
					{
							list.Add(info);
					}
			}
	}
	
		public bool GetInfo(long id,out BasicRoleInfo info)
		{
				info = new BasicRoleInfo ();
				return false;
		}
	
	/// <summary>
	/// Updates the stored chat time only for cared-about roles; the care list is not re-sorted
	/// here.
	/// </summary>
	public void SetLastChatTime(long roleid, int nChatTime)
	{
			CareRoleInfo info;
			if (careDict.TryGetValue(roleid, out info))
			{
					info.chatTime  = nChatTime;
			}
	}

	public static void SetName (GameObject go, BasicRoleInfo info) 
	{
		string remarkname = Singleton<FriendsMgr>.Ins.GetRemarkName(info.roleId);
		View.SetLabelText(go, remarkname == string.Empty ? info.name : remarkname);
	}

	#region enemy list
	/// <summary>
	/// Sends the request only while a session exists; otherwise enemyList keeps its previous
	/// content.
	/// </summary>
	public void RequestEnemyList()
	{
			if (Client2Gs.Ins.IsSessionExist) {
					CLookPhoto msg = new CLookPhoto();
					Client2Gs.Ins.Send(msg);
			}
	}
	
	/// <summary>
	/// The old list is emptied and then replaced by the message's list object before resetEnemyList
	/// fires.
	/// </summary>
	void OnRecvEnemyList(SLookPhoto msg)
	{
			enemyList.Clear ();
			enemyList = msg.roles;
			if (FriendsEvent.resetEnemyList != null) {
					FriendsEvent.resetEnemyList ();
			}
	}

    /// <summary>
    /// Maps the server's onlyFriendChat flag to the locally stored chat-receive condition:
    /// mutual-care only, or everyone.
    /// </summary>
    void OnRecvSetingInfoHandle(gs.setting.msg.SSetingInfo info)
    {
        if(info.onlyFriendChat)
        {
            PlayerPrefsData.recvChatMsgCondition = PlayerPrefsData.RecvChatMessageCondition.RecvChatMsg_only_eachother;
        }
        else
        {
            PlayerPrefsData.recvChatMsgCondition = PlayerPrefsData.RecvChatMessageCondition.RecvChatMsg_all;
        }
    }

	#endregion

}
