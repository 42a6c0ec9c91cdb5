/*
 * Passes the single int robotBattleLand to a static handler shared by all instances. SRoleInfo
 * carries the same field at the end of its body, so this message sends only that one value.
 */
#pragma warning disable 626

namespace gs.role.msg
{
	public class SRobotBattleLandChange : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SRobotBattleLandChange msg);
		
		public int robotBattleLand;
		
		//构造函数
		public SRobotBattleLandChange()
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
			return 4194306;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.robotBattleLand);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.robotBattleLand = oc.pop_int();
			return oc;
		}
	}
}
