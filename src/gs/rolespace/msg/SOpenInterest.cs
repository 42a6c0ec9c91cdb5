/*
 * Returns a map from int keys to Interests and passes it to the static handler. The map is written
 * as a count followed by each key and its Interests body, which is the same layout as the map
 * inside SMyRoleSpace.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class SOpenInterest : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SOpenInterest msg);
		
		public global::System.Collections.Generic.Dictionary<int,Interests> insAll = new global::System.Collections.Generic.Dictionary<int,Interests>();
		
		//构造函数
		public SOpenInterest()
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
			return 8388615;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.insAll.Count);
			foreach(global::System.Collections.Generic.KeyValuePair<int,Interests> kv in this.insAll)
			{
				oc.push(kv.Key);
				oc.push((Share.Marshal)kv.Value);
			}
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			int insAllCount = oc.pop_int();
			for(int i=0; i < insAllCount; i++)
			{
				// Each entry reads its key and then fills a newly created Interests.
				// Dictionary.Add throws on a repeated key, and a zero or negative count leaves the
				// map as it was.
				int tmpKey = oc.pop_int();
				Interests tmpValue = new Interests();
				oc.pop((Share.Marshal)tmpValue);
				this.insAll.Add(tmpKey, tmpValue);
			}
			return oc;
		}
	}
}
