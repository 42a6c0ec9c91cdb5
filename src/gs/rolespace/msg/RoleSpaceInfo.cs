/*
 * Holds the profile shown in a role space: a nested BasicRoleInfo, counters and profile ints, a
 * nested Area, charm level and exp, rank counts, a battle total and a list of GiftGiveInfo
 * entries. marshal and unmarshal walk these fields in the same fixed order. Nested values are
 * handled by their own marshal and unmarshal, and the list comes last as a count followed by its
 * entries. SMyRoleSpace and SOpenRoleSpace embed this type as their first value.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class RoleSpaceInfo:Share.Marshal
	{
		public gs.role.msg.BasicRoleInfo basicInfo = new gs.role.msg.BasicRoleInfo();
		public int age;
		public int careNum;
		public int fansNum;
		public int level;
		public int battleLevel;
		public int constellation;
		public int habby;
		public int affective_state;
		public int job;
		public Area area = new Area();
		public int charm_level;
		public int charm_exp;
		public int rank_first_num;
		public int rank_second_num;
		public int rank_third_num;
		public int totalBattleNum;
		public global::System.Collections.Generic.List<GiftGiveInfo> giftGiveList = new global::System.Collections.Generic.List<GiftGiveInfo>();
		
		//构造函数
		public RoleSpaceInfo()
		{
		}
		
		//序列化
		public Share.Octets marshal(Share.Octets oc)
		{
			oc.push((Share.Marshal)this.basicInfo);
			oc.push(this.age);
			oc.push(this.careNum);
			oc.push(this.fansNum);
			oc.push(this.level);
			oc.push(this.battleLevel);
			oc.push(this.constellation);
			oc.push(this.habby);
			oc.push(this.affective_state);
			oc.push(this.job);
			oc.push((Share.Marshal)this.area);
			oc.push(this.charm_level);
			oc.push(this.charm_exp);
			oc.push(this.rank_first_num);
			oc.push(this.rank_second_num);
			oc.push(this.rank_third_num);
			oc.push(this.totalBattleNum);
			// The list is written last with a count prefix, so an empty list produces just a zero
			// count.
			oc.push(this.giftGiveList.Count);
			foreach(GiftGiveInfo i in this.giftGiveList)
			{
				oc.push((Share.Marshal)i);
			}
			return oc;
		}
		
		//反序列化
		public Share.Octets unmarshal(Share.Octets oc)
		{
			oc.pop((Share.Marshal)this.basicInfo);
			this.age = oc.pop_int();
			this.careNum = oc.pop_int();
			this.fansNum = oc.pop_int();
			this.level = oc.pop_int();
			this.battleLevel = oc.pop_int();
			this.constellation = oc.pop_int();
			this.habby = oc.pop_int();
			this.affective_state = oc.pop_int();
			this.job = oc.pop_int();
			oc.pop((Share.Marshal)this.area);
			this.charm_level = oc.pop_int();
			this.charm_exp = oc.pop_int();
			this.rank_first_num = oc.pop_int();
			this.rank_second_num = oc.pop_int();
			this.rank_third_num = oc.pop_int();
			this.totalBattleNum = oc.pop_int();
			int giftGiveListCount = oc.pop_int();
			for(int i=0; i < giftGiveListCount; i++)
			{
				// Each entry gets a new GiftGiveInfo because pop fills an existing object in
				// place, and reusing one object would add the same reference repeatedly. The list
				// is appended to and not cleared first.
				GiftGiveInfo tmp = new GiftGiveInfo();
				oc.pop((Share.Marshal)tmp);
				this.giftGiveList.Add(tmp);
			}
			return oc;
		}
	}
}
