/*
 * Has no body: marshal and unmarshal return the buffer untouched, so the getType id alone carries
 * the meaning. handle only passes the message to the static handler, if one is set.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class CLookMyGift : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(CLookMyGift msg);
		
		
		//构造函数
		public CLookMyGift()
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
			return 8388626;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			return oc;
		}
	}
}
