/*
 * Passes the full set of head ids to the static handler. The set goes on the wire as a count
 * followed by one int per id.
 */
#pragma warning disable 626

namespace gs.role.msg
{
	public class SHaveHeadIdChange : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SHaveHeadIdChange msg);
		
		public global::System.Collections.Generic.HashSet<int> headIds = new global::System.Collections.Generic.HashSet<int>();
		
		//构造函数
		public SHaveHeadIdChange()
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
			return 4194311;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			// The count is written first so that the reader knows how many ints follow. A HashSet
			// has no fixed enumeration order, so the ids may be sent in any order.
			oc.push(this.headIds.Count);
			foreach(int i in this.headIds)
			{
				oc.push(i);
			}
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			// Ids are added to the existing set, which is not cleared first, so reading into a
			// reused instance merges old and new ids. A zero or negative count reads nothing, and
			// a repeated id becomes a single entry.
			int headIdsCount = oc.pop_int();
			for(int i=0; i < headIdsCount; i++)
			{
				this.headIds.Add(oc.pop_int());
			}
			return oc;
		}
	}
}
