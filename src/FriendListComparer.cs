/*
 * Sort comparers for the followed-players list and the fans list. The ordering rule is chosen when
 * the comparer is constructed. Any order type a comparer does not handle makes every pair compare
 * equal.
 */
using System.Collections.Generic;
using gs.friends.msg;

class CareListItemCompare : IComparer<CareRoleInfo>
{
	FriendsMgr.ListOrderType orderType = FriendsMgr.ListOrderType.none;

	public CareListItemCompare(FriendsMgr.ListOrderType type)
	{
		orderType = type;
	}

	public int Compare(CareRoleInfo info1, CareRoleInfo info2)
	{
		// Negative means info1 sorts first. Subtracting the times gives ascending order: care
		// times 10 and 30 give -20, so the earlier one comes first.
		if (orderType == FriendsMgr.ListOrderType.CareOrderByOnlineStatus)
			return CompareByOnlineStatus(info1, info2);
		else if (orderType == FriendsMgr.ListOrderType.CareOrderByCareTimes)
			return CompareByCareTime(info1, info2);
		else if (orderType == FriendsMgr.ListOrderType.CareOrderByRecentcontact)
			return CompareByRecentTime(info1, info2);

		return 0;
	}

	int CompareByOnlineStatus(CareRoleInfo info1, CareRoleInfo info2)
	{
		// Online players sort before offline ones. Players in the same state are ordered by
		// ascending care time.
		if (info1.onlineStatus == true)
		{
			if (info2.onlineStatus == false)
				return -1;

			// 同在线状态时进行关注时间比较
			return info1.careTime - info2.careTime;
		}
		else
		{
			if (info2.onlineStatus == true)
				return 1;

			// 同为离线状态时进行关注时间比较
			return info1.careTime - info2.careTime;
		}
	}

	int CompareByCareTime(CareRoleInfo info1, CareRoleInfo info2)
	{
		return info1.careTime - info2.careTime;
	}

	int CompareByRecentTime(CareRoleInfo info1, CareRoleInfo info2)
	{
		// The operands are reversed, so the most recent chat sorts first.
		return info2.chatTime - info1.chatTime;
	}
}
class FansListItemCompare : IComparer<FansRoleInfo>
{
	FriendsMgr.ListOrderType orderType = FriendsMgr.ListOrderType.none;

	public FansListItemCompare(FriendsMgr.ListOrderType type)
	{
		orderType = type;
	}

	public int Compare(FansRoleInfo info1, FansRoleInfo info2)
	{
		if (orderType == FriendsMgr.ListOrderType.FansorderByCareTimes)
			return CompareByCareTime(info1, info2);
		else if (orderType == FriendsMgr.ListOrderType.FansOrderByFansCount)
			return CompareByFansCount(info1, info2);

		return 0;
	}

	int CompareByCareTime(FansRoleInfo info1, FansRoleInfo info2)
	{
		return info1.fansTime - info2.fansTime;
	}

	int CompareByFansCount(FansRoleInfo info1, FansRoleInfo info2)
	{
		// Higher fan counts sort first; equal counts fall back to ascending fans time.
		if (info1.fansNum < info2.fansNum)
			return 1;
		else if (info1.fansNum > info2.fansNum)
			return -1;
		else
			return info1.fansTime - info2.fansTime;
	}
}
