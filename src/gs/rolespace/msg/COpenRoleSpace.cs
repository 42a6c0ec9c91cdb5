/*
 * Sends a single long, roleId, and passes received instances to the shared static handler.
 * Instances are dropped while that handler is null. The body matches COpenInterest, so the getType
 * id is what tells the two apart.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class COpenRoleSpace : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(COpenRoleSpace msg);
		
		public long roleId;
		
		//构造函数
		public COpenRoleSpace()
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
			return 8388609;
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
