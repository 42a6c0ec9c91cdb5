/*
 * Sends an insType followed by a set of ints, which is written as a count and then its members.
 * SChangeInterest uses the same layout.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class CChangeInterest : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(CChangeInterest msg);
		
		public int insType;
		public global::System.Collections.Generic.HashSet<int> ins = new global::System.Collections.Generic.HashSet<int>();
		
		//构造函数
		public CChangeInterest()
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
			return 8388616;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.insType);
			oc.push(this.ins.Count);
			foreach(int i in this.ins)
			{
				oc.push(i);
			}
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.insType = oc.pop_int();
			// insType is read before the count, matching marshal. Members are added to the current
			// set, so a reused instance keeps its earlier ints, and repeated values appear only
			// once.
			int insCount = oc.pop_int();
			for(int i=0; i < insCount; i++)
			{
				this.ins.Add(oc.pop_int());
			}
			return oc;
		}
	}
}
