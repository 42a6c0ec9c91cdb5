/*
 * Sends otheadId as a long, then giftId and giftNum as ints and isAnonym as a bool, and passes the
 * received message to a static handler.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class CGiveGift : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(CGiveGift msg);
		
		public long otheadId;
		public int giftId;
		public int giftNum;
		public bool isAnonym;
		
		//构造函数
		public CGiveGift()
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
			return 8388611;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.otheadId);
			oc.push(this.giftId);
			oc.push(this.giftNum);
			oc.push(this.isAnonym);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			// otheadId must be read with pop_long to match the long that was pushed. Reading it as
			// an int would misalign every field after it.
			this.otheadId = oc.pop_long();
			this.giftId = oc.pop_int();
			this.giftNum = oc.pop_int();
			this.isAnonym = oc.pop_bool();
			return oc;
		}
	}
}
