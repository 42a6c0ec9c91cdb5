/*
 * Returns the player's own role space: a nested RoleSpaceInfo, a map from int keys to Interests,
 * then new_photo_vision and new_photo_code. The map is written as a count followed by key and
 * Interests pairs, and each value is marshaled by Interests itself. Reading follows the same
 * order, so the photo fields can only be read after every map entry has been consumed.
 */
#pragma warning disable 626

namespace gs.rolespace.msg
{
	public class SMyRoleSpace : Net.Message
	{
		
		// 审核状态
		public const int CHECK_SUCCESS = 0;
		public const int CHECK_ING = 1;
		public const int CHECK_NOT_PASS = 2;

		public static Handler handler;
		public delegate void Handler(SMyRoleSpace msg);
		
		public RoleSpaceInfo info = new RoleSpaceInfo();
		public global::System.Collections.Generic.Dictionary<int,Interests> insAll = new global::System.Collections.Generic.Dictionary<int,Interests>();
		public string new_photo_vision = string.Empty;
		public int new_photo_code;
		
		//构造函数
		public SMyRoleSpace()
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
			return 8388608;
		}
		
		//序列化
		public override Share.Octets marshal(Share.Octets oc)
		{
			oc.push((Share.Marshal)this.info);
			oc.push(this.insAll.Count);
			foreach(global::System.Collections.Generic.KeyValuePair<int,Interests> kv in this.insAll)
			{
				oc.push(kv.Key);
				oc.push((Share.Marshal)kv.Value);
			}
			oc.push(this.new_photo_vision);
			oc.push(this.new_photo_code);
			return oc;
		}
		
		//反序列化
		public override Share.Octets unmarshal(Share.Octets oc)
		{
			oc.pop((Share.Marshal)this.info);
			int insAllCount = oc.pop_int();
			for(int i=0; i < insAllCount; i++)
			{
				// The key is read before a new Interests is filled, matching the order that
				// marshal uses. A fresh Interests for each entry keeps each key's set separate,
				// and Add throws if a key repeats.
				int tmpKey = oc.pop_int();
				Interests tmpValue = new Interests();
				oc.pop((Share.Marshal)tmpValue);
				this.insAll.Add(tmpKey, tmpValue);
			}
			this.new_photo_vision = oc.pop_string();
			this.new_photo_code = oc.pop_int();
			return oc;
		}
	}
}
