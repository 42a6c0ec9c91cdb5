/*
 * Passes curMoney and change as two ints to a static handler. The body layout is the same as
 * SDiamondChange, so only the id from getType tells the two apart, and that id must stay distinct
 * for each to reach its own handler.
 */
#pragma warning disable 626

namespace gs.role.msg
{
	public class SGoldChange : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SGoldChange msg);
		
		public int curMoney;
		public int change;
		
		//构造函数
		public SGoldChange()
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
			return 4194315;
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
