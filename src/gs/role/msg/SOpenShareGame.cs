/*
 * Carries one bool, isShare, as its entire body and passes the received message to the static
 * handler. The body layout matches SOpenVoice, so only the getType id separates the two on the
 * wire.
 */
#pragma warning disable 626

namespace gs.role.msg
{
	public class SOpenShareGame : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SOpenShareGame msg);
		
		public bool isShare;
		
		//构造函数
		public SOpenShareGame()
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
			return 4194319;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.isShare);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.isShare = oc.pop_bool();
			return oc;
		}
	}
}
