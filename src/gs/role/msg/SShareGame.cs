/*
 * Returns a status code and a nested gs.drop.msg.DropDetail to the static handler. The two
 * constants name the code values described in the comment above them. code is written before
 * dropDetail and read back in the same order.
 */
#pragma warning disable 626

namespace gs.role.msg
{
	public class SShareGame : Net.Message
	{
		
		//分享朋友圈/群聊返回的状态码，1:分享成功，今日还可以领取 2,分享成功，今日不能领取
		public const int Today_Get = 1;
		public const int Have_Reaward = 2;

		public static Handler handler;
		public delegate void Handler(SShareGame msg);
		
		public int code;
		public gs.drop.msg.DropDetail dropDetail = new gs.drop.msg.DropDetail();
		
		//构造函数
		public SShareGame()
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
			return 4194321;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.code);
			oc.push((Share.Marshal)this.dropDetail);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.code = oc.pop_int();
			// pop fills the dropDetail instance that already exists rather than replacing it, so
			// dropDetail must not be null when a message is read.
			oc.pop((Share.Marshal)this.dropDetail);
			return oc;
		}
	}
}
