/*
 * Sends a headId and a frameId as two ints, head first, to a static handler. SChangeHead has the
 * same two-int body in the same order, so the two differ only in the id that getType returns.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class CChangeHead : Net.Message
	{
		
		/// <summary>
		/// The handler is static and shared by every instance, and handle skips it while it is
		/// null.
		/// </summary>
		public static Handler handler;
		public delegate void Handler(CChangeHead msg);
		
		public int headId;
		public int frameId;
		
		//构造函数
		public CChangeHead()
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
			return 8388618;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.headId);
			oc.push(this.frameId);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.headId = oc.pop_int();
			this.frameId = oc.pop_int();
			return oc;
		}
	}
}
