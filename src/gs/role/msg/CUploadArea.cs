/*
 * Sends a province, city and county as three strings, written and read in that order, and passes
 * each received instance to one static handler. The body has the same layout as the nested Area
 * type used by the role space messages.
 */
#pragma warning disable 626

namespace gs.role.msg
{
	public class CUploadArea : Net.Message
	{
		
		/// <summary>
		/// The handler is static, so it is shared by every instance. Assigning it replaces the
		/// earlier callback, and while it is null, handle does nothing and the message is dropped.
		/// </summary>
		public static Handler handler;
		public delegate void Handler(CUploadArea msg);
		
		public string province = string.Empty;
		public string city = string.Empty;
		public string county = string.Empty;
		
		//构造函数
		public CUploadArea()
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
			return 4194322;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.province);
			oc.push(this.city);
			oc.push(this.county);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.province = oc.pop_string();
			this.city = oc.pop_string();
			this.county = oc.pop_string();
			return oc;
		}
	}
}
