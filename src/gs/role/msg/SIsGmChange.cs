/*
 * Carries one bool, isGM, written with push and read with pop_bool. The filled message goes to one
 * static handler that every instance shares, and with no handler set, handle does nothing.
 */
#pragma warning disable 626

namespace gs.role.msg
{
	public class SIsGmChange : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SIsGmChange msg);
		
		public bool isGM;
		
		//构造函数
		public SIsGmChange()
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
			return 4194305;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.isGM);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.isGM = oc.pop_bool();
			return oc;
		}
	}
}
