/*
 * Returns headId and frameId as two ints, head first, to a static handler. The layout mirrors
 * CChangeHead exactly, so only the getType id separates the two on the wire, and reading must keep
 * the head-then-frame order.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class SChangeHead : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SChangeHead msg);
		
		public int headId;
		public int frameId;
		
		//构造函数
		public SChangeHead()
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
			return 8388619;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.headId);
			oc.push(this.frameId);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.headId = oc.pop_int();
			this.frameId = oc.pop_int();
			return oc;
		}
	}
}
