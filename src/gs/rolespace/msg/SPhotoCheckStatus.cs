/*
 * Passes one int, code, to the static handler. The value is copied as received, and no range is
 * checked here.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class SPhotoCheckStatus : Net.Message
	{
		
		/// <summary>
		/// The handler is static, so every instance shares one callback, and a null handler drops
		/// the message.
		/// </summary>
		public static Handler handler;
		public delegate void Handler(SPhotoCheckStatus msg);
		
		public int code;
		
		//构造函数
		public SPhotoCheckStatus()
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
			return 8388628;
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
