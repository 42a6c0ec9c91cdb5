/*
 * Passes curMoney and change as two ints to one static handler that all instances share. The two
 * are read independently in write order, and no relation between them is computed here. A null
 * handler leaves the message unhandled.
 */
#pragma warning disable 626

namespace gs.role.msg
{
	public class SDiamondChange : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SDiamondChange msg);
		
		public int curMoney;
		public int change;
		
		//构造函数
		public SDiamondChange()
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
			return 4194314;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.curMoney);
			oc.push(this.change);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.curMoney = oc.pop_int();
			this.change = oc.pop_int();
			return oc;
		}
	}
}
