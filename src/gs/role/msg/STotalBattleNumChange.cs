/*
 * Carries totalNum and three rank counters as four ints, in the order total, first, second, third.
 * This is the same order that SRoleInfo uses for totalBattleNum and rankFirst through rankThird.
 * The handler receives the message after all four are read. Since all four are ints, reordering
 * pushes without matching the pops would swap counters without any error.
 */
#pragma warning disable 626

namespace gs.role.msg
{
	public class STotalBattleNumChange : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(STotalBattleNumChange msg);
		
		public int totalNum;
		public int rankFirst;
		public int rankSecond;
		public int rankThird;
		
		//构造函数
		public STotalBattleNumChange()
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
			return 4194316;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.totalNum);
			oc.push(this.rankFirst);
			oc.push(this.rankSecond);
			oc.push(this.rankThird);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.totalNum = oc.pop_int();
			this.rankFirst = oc.pop_int();
			this.rankSecond = oc.pop_int();
			this.rankThird = oc.pop_int();
			return oc;
		}
	}
}
