/*
 * Sends one long, roleId, which is pushed as a long and read back with pop_long, and passes the
 * message to the static handler. COpenRoleSpace has the same layout and differs only in its
 * getType id.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class COpenInterest : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(COpenInterest msg);
		
		public long roleId;
		
		//构造函数
		public COpenInterest()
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
			return 8388614;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.roleId);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.roleId = oc.pop_long();
			return oc;
		}
	}
}
