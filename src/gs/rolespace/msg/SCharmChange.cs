/*
 * Passes a charm level and exp as two ints, level first, to the static handler. RoleSpaceInfo
 * carries the same pair as charm_level and charm_exp in that order, and this message sends only
 * those two values.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class SCharmChange : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SCharmChange msg);
		
		public int level;
		public int exp;
		
		//构造函数
		public SCharmChange()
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
			return 8388621;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.level);
			oc.push(this.exp);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.level = oc.pop_int();
			this.exp = oc.pop_int();
			return oc;
		}
	}
}
