/*
 * Returns a charmRank int and a map from int keys to int values to the static handler. The map is
 * written as a count followed by key and value pairs.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class SLookMyGift : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SLookMyGift msg);
		
		public int charmRank;
		public global::System.Collections.Generic.Dictionary<int,int> info = new global::System.Collections.Generic.Dictionary<int,int>();
		
		//构造函数
		public SLookMyGift()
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
			return 8388627;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.charmRank);
			oc.push(this.info.Count);
			// Dictionary enumeration order is not fixed, so the pairs may go out in any order.
			// Only the key-before-value order within each pair matters.
			foreach(global::System.Collections.Generic.KeyValuePair<int,int> kv in this.info)
			{
				oc.push(kv.Key);
				oc.push(kv.Value);
			}
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.charmRank = oc.pop_int();
			int infoCount = oc.pop_int();
			for(int i=0; i < infoCount; i++)
			{
				// C# evaluates arguments left to right, so the key is popped before the value, as
				// marshal wrote them. Dictionary.Add throws on a repeated key, including a key
				// already present in a reused map.
				this.info.Add(oc.pop_int(), oc.pop_int());
			}
			return oc;
		}
	}
}
