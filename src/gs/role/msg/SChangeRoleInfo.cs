/*
 * Passes an age and a sex, both ints, to a static handler. unmarshal reads them in the same order
 * that marshal writes them, age first. Because both are ints, swapping the order on one side would
 * silently exchange the two values instead of failing.
 */
#pragma warning disable 626

namespace gs.role.msg
{
	public class SChangeRoleInfo : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SChangeRoleInfo msg);
		
		public int age;
		public int sex;
		
		//构造函数
		public SChangeRoleInfo()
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
			return 4194313;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.age);
			oc.push(this.sex);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.age = oc.pop_int();
			this.sex = oc.pop_int();
			return oc;
		}
	}
}
