/*
 * Wraps a set of ints, written as a count followed by each member. unmarshal adds into the current
 * set, so repeated values collapse into one. SMyRoleSpace and SOpenInterest create a new Interests
 * for each dictionary entry before reading it.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class Interests:Share.Marshal
	{
		public global::System.Collections.Generic.HashSet<int> ins = new global::System.Collections.Generic.HashSet<int>();
		
		//构造函数
		public Interests()
		{
		}
		
		//序列化
		public Share.Octets marshal(Share.Octets oc)
		{
			oc.push(this.ins.Count);
			foreach(int i in this.ins)
			{
				oc.push(i);
			}
			return oc;
		}
		
		//反序列化
		public Share.Octets unmarshal(Share.Octets oc)
		{
			int insCount = oc.pop_int();
			for(int i=0; i < insCount; i++)
			{
				this.ins.Add(oc.pop_int());
			}
			return oc;
		}
	}
}
