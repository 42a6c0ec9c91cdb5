/*
 * Sends profile fields: name as a string, then age, sex, constellation, habby, affective_state and
 * job as ints, then a nested Area. Every value is read in exactly the order it was written.
 * Because six of the values are ints, a misordered pair would not fail but would shift values into
 * the wrong fields. SChangeInfo has an identical body.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class CChangeInfo : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(CChangeInfo msg);
		
		public string name = string.Empty;
		public int age;
		public int sex;
		public int constellation;
		public int habby;
		public int affective_state;
		public int job;
		public Area area = new Area();
		
		//构造函数
		public CChangeInfo()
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
			return 8388622;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.name);
			oc.push(this.age);
			oc.push(this.sex);
			oc.push(this.constellation);
			oc.push(this.habby);
			oc.push(this.affective_state);
			oc.push(this.job);
			oc.push((Share.Marshal)this.area);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			this.name = oc.pop_string();
			this.age = oc.pop_int();
			this.sex = oc.pop_int();
			this.constellation = oc.pop_int();
			this.habby = oc.pop_int();
			this.affective_state = oc.pop_int();
			this.job = oc.pop_int();
			// The Area is filled in place, so area must already exist when reading. The field
			// initializer ensures this for every new instance.
			oc.pop((Share.Marshal)this.area);
			return oc;
		}
	}
}
