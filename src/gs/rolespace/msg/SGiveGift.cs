/*
 * Returns giftId and giftNum as two ints to a static handler. Unlike CGiveGift, it carries no
 * otheadId or isAnonym, so the two bodies differ and neither can be read with the other's
 * unmarshal.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class SGiveGift : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SGiveGift msg);
		
		public int giftId;
		public int giftNum;
		
		//构造函数
		public SGiveGift()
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
			return 8388612;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.giftId);
			oc.push(this.giftNum);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.giftId = oc.pop_int();
			this.giftNum = oc.pop_int();
			return oc;
		}
	}
}
