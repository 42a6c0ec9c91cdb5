/*
 * Returns another role's space: a nested RoleSpaceInfo, an int offlineTime and a nested
 * gs.role.msg.GPS, in that order. Both nested values are filled in place by pop, so info and GPS
 * must not be null when reading. Their field initializers guarantee this for a new message.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class SOpenRoleSpace : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SOpenRoleSpace msg);
		
		public RoleSpaceInfo info = new RoleSpaceInfo();
		public int offlineTime;
		public gs.role.msg.GPS GPS = new gs.role.msg.GPS();
		
		//构造函数
		public SOpenRoleSpace()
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
			return 8388610;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push((Share.Marshal)this.info);
			oc.push(this.offlineTime);
			oc.push((Share.Marshal)this.GPS);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			oc.pop((Share.Marshal)this.info);
			this.offlineTime = oc.pop_int();
			oc.pop((Share.Marshal)this.GPS);
			return oc;
		}
	}
}
