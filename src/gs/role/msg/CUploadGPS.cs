/*
 * Sends a GPS value as the whole body of the message. marshal and unmarshal pass the work to GPS
 * through the Share.Marshal cast, so the wire layout is exactly the two ints that GPS writes.
 */
#pragma warning disable 626

namespace gs.role.msg
{
	public class CUploadGPS : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(CUploadGPS msg);
		
		public GPS GPS = new GPS();
		
		//构造函数
		public CUploadGPS()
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
			return 4194307;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push((Share.Marshal)this.GPS);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			// pop fills the existing GPS object in place rather than creating a new one, so the
			// GPS field must not be null when a message is read.
			oc.pop((Share.Marshal)this.GPS);
			return oc;
		}
	}
}
