/*
 * Carries a long roomId followed by oldLevel and level as ints, and delivers the message to the
 * static handler.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class SLevelChange : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SLevelChange msg);
		
		public long roomId;
		public int oldLevel;
		public int level;
		
		//构造函数
		public SLevelChange()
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
			return 8388620;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.roomId);
			oc.push(this.oldLevel);
			oc.push(this.level);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			// roomId is read with pop_long to match the long that was pushed. oldLevel must be
			// read before level, or the reader would see the two swapped.
			this.roomId = oc.pop_long();
			this.oldLevel = oc.pop_int();
			this.level = oc.pop_int();
			return oc;
		}
	}
}
