/*
 * Carries one int, code, the reason a change of the role's info was refused. RoleMgr shows an
 * alert for codes 1 to 5 and ignores any other value.
 */
#pragma warning disable 626

namespace gs.role.msg
{
	public class SChangeError : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SChangeError msg);
		
		public int code;
		
		//构造函数
		public SChangeError()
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
			return 4194308;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.code);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.code = oc.pop_int();
			return oc;
		}
	}
}
