/*
 * Carries a full role snapshot: a nested BasicRoleInfo, age, sets of owned head ids and head frame
 * ids, diamond and gold, account and app strings, voice and GM flags, a battle total, three rank
 * counts and robotBattleLand. marshal and unmarshal walk these fields in one fixed order, and each
 * set is written as a count followed by its ints. Any field that is added or moved must change
 * both methods together. Several smaller messages, such as SDiamondChange, SGoldChange,
 * SIsGmChange and STotalBattleNumChange, carry single fields of this snapshot on their own.
 */
#pragma warning disable 626

namespace gs.role.msg
{
	public class SRoleInfo : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SRoleInfo msg);
		
		public BasicRoleInfo basicInfo = new BasicRoleInfo();
		public int age;
		public global::System.Collections.Generic.HashSet<int> haveHeadIds = new global::System.Collections.Generic.HashSet<int>();
		public global::System.Collections.Generic.HashSet<int> haveHeadFrameIds = new global::System.Collections.Generic.HashSet<int>();
		public int diamond;
		public int gold;
		public bool isVisitor;
		public string account = string.Empty;
		public string appID = string.Empty;
		public string appKey = string.Empty;
		public bool openVoice;
		public bool isGM;
		public int totalBattleNum;
		public int rankFirst;
		public int rankSecond;
		public int rankThird;
		public int robotBattleLand;
		
		//构造函数
		public SRoleInfo()
		{
		}

		//处理方法
		public override void handle()
		{
			if(handler != null)
			{
				handler(this);
			}
		}
		
		//协议类型
		public override int getType()
		{
			return 4194304;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			// The nested BasicRoleInfo goes first, so the reader must consume its whole layout
			// before it can reach age.
			oc.push((Share.Marshal)this.basicInfo);
			oc.push(this.age);
			// Each set is prefixed with its count so that the reader knows where the set ends and
			// diamond begins. The ids inside each set may go out in any order.
			oc.push(this.haveHeadIds.Count);
			foreach(int i in this.haveHeadIds)
			{
				oc.push(i);
			}
			oc.push(this.haveHeadFrameIds.Count);
			foreach(int j in this.haveHeadFrameIds)
			{
				oc.push(j);
			}
			oc.push(this.diamond);
			oc.push(this.gold);
			oc.push(this.isVisitor);
			oc.push(this.account);
			oc.push(this.appID);
			oc.push(this.appKey);
			oc.push(this.openVoice);
			oc.push(this.isGM);
			oc.push(this.totalBattleNum);
			oc.push(this.rankFirst);
			oc.push(this.rankSecond);
			oc.push(this.rankThird);
			oc.push(this.robotBattleLand);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			oc.pop((Share.Marshal)this.basicInfo);
			this.age = oc.pop_int();
			// Both set reads add to whatever the sets already hold. Duplicate ids in the stream
			// collapse into one entry, and a zero count leaves a set unchanged.
			int haveHeadIdsCount = oc.pop_int();
			for(int i=0; i < haveHeadIdsCount; i++)
			{
				this.haveHeadIds.Add(oc.pop_int());
			}
			int haveHeadFrameIdsCount = oc.pop_int();
			for(int j=0; j < haveHeadFrameIdsCount; j++)
			{
				this.haveHeadFrameIds.Add(oc.pop_int());
			}
			this.diamond = oc.pop_int();
			this.gold = oc.pop_int();
			this.isVisitor = oc.pop_bool();
			this.account = oc.pop_string();
			this.appID = oc.pop_string();
			this.appKey = oc.pop_string();
			this.openVoice = oc.pop_bool();
			this.isGM = oc.pop_bool();
			this.totalBattleNum = oc.pop_int();
			this.rankFirst = oc.pop_int();
			this.rankSecond = oc.pop_int();
			this.rankThird = oc.pop_int();
			this.robotBattleLand = oc.pop_int();
			return oc;
		}
	}
}
