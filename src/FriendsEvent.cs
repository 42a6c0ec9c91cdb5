/*
 * Shared static delegate slots that announce friend-list changes, such as a changed relation, a
 * new-fan count or a list reset, to listeners.
 */
using UnityEngine;

public class FriendsEvent  {

		public static Utils.LongDelegate relationchangeHandle;
		public static Utils.IntDelegate newfanslistChangeHandle;
		public static Utils.VoidDelegate resetFriendList; // none parameter
		public static Utils.VoidDelegate resetNearByList; // none parameter
		public static Utils.VoidDelegate resetEnemyList; //none parameter
}
