/*
 * Sends the single string photo_vision, written with push and read with pop_string, and delivers
 * the message to the static handler. The string.Empty initializer keeps the field non-null before
 * anything is assigned to it.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class CUpLoadPhoto : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(CUpLoadPhoto msg);
		
		public string photo_vision = string.Empty;
		
		//构造函数
		public CUpLoadPhoto()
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
			return 8388624;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.photo_vision);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.photo_vision = oc.pop_string();
			return oc;
		}
	}
}
