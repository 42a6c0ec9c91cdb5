/*
 * Carries a single bool, open, pushed and then read back with pop_bool. The message goes to a
 * static handler shared by every instance, and it is dropped when that handler is null.
 */
#pragma warning disable 626

namespace gs.role.msg
{
	public class SOpenVoice : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SOpenVoice msg);
		
		public bool open;
		
		//构造函数
		public SOpenVoice()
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
			return 4194317;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.open);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.open = oc.pop_bool();
			return oc;
		}
	}
}
