/*
 * Passes one int, headId, to a static handler. The body is that single int, so marshal and
 * unmarshal mirror each other. Assigning the handler replaces any earlier callback, and a null
 * handler makes handle a no-op.
 */
#pragma warning disable 626

namespace gs.role.msg
{
	public class SHeadChange : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SHeadChange msg);
		
		public int headId;
		
		//构造函数
		public SHeadChange()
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
			return 4194310;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.headId);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.headId = oc.pop_int();
			return oc;
		}
	}
}
