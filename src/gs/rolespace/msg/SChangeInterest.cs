/*
 * Returns an insType and a set of ints to the static handler. The set is written as a count
 * followed by its members, matching the layout of CChangeInterest.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class SChangeInterest : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SChangeInterest msg);
		
		public int insType;
		public global::System.Collections.Generic.HashSet<int> ins = new global::System.Collections.Generic.HashSet<int>();
		
		//构造函数
		public SChangeInterest()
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
			return 8388617;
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
			// Members are added to the existing set. In a fresh message the set starts empty, a
			// zero count leaves it empty, and repeated ints collapse into one entry.
			int insCount = oc.pop_int();
			for(int i=0; i < insCount; i++)
			{
				this.ins.Add(oc.pop_int());
			}
			return oc;
		}
	}
}
