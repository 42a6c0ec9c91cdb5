/*
 * Returns a name string, six ints (age, sex, constellation, habby, affective_state and job) and a
 * nested Area to the static handler. The layout is identical to CChangeInfo. marshal and unmarshal
 * must stay in step field by field, since reordering any of the ints shifts values without causing
 * a read error. The nested area comes last and is filled in place.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class SChangeInfo : Net.Message
	{
		
		public static Handler handler;
		public delegate void Handler(SChangeInfo msg);
		
		public string name = string.Empty;
		public int age;
		public int sex;
		public int constellation;
		public int habby;
		public int affective_state;
		public int job;
		public Area area = new Area();
		
		//构造函数
		public SChangeInfo()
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
			return 8388623;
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
			oc.pop((Share.Marshal)this.area);
			return oc;
		}
	}
}
