/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using System;
using System.Collections.Generic;
using Net;
using Share;


namespace gs.friends.msg {
    /// <summary>
    /// Carries three role lists in a fixed order: fans, then blacks, then cares. Each list is
    /// written as a count followed by that many entries.
    /// </summary>
    public class SFriendInfo : Net.Message {
        public static Handler handler;
	    public List<FansRoleInfo> fans  = new List<FansRoleInfo>();
	    public List<BlackRoleInfo> blacks  = new List<BlackRoleInfo>();
	    public List<CareRoleInfo> cares  = new List<CareRoleInfo>();
	    public SFriendInfo () {
	    }
	    
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            return 9437184;
        }
        
        /// <summary>
        /// For example, 2 fans, no blacks and 1 care are written as 2, fan, fan, 0, 1, care. An
        /// empty list still writes its count of 0, so the reader stays aligned on the lists that
        /// follow.
        /// </summary>
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(fans.Count);
            foreach(FansRoleInfo _v1 in fans) {
                oc.push((_v1));
            }
            oc.push(blacks.Count);
            foreach(BlackRoleInfo _v1 in blacks) {
                oc.push((_v1));
            }
            oc.push(cares.Count);
            foreach(CareRoleInfo _v1 in cares) {
                oc.push((_v1));
            }
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            // Each loop reads its count once, then creates a fresh entry per item and fills it
            // with oc.pop. A count of zero or less adds nothing. Entries are added to the lists
            // already held, so decoding into a used instance keeps the old entries as well.
            for(int _v1 = 0, _size_1 = oc.pop_int(); _v1 < _size_1; ++_v1) {
                FansRoleInfo _v2 = new FansRoleInfo();
                oc.pop(_v2);
                fans.Add(_v2);
            }
            for(int _v1 = 0, _size_1 = oc.pop_int(); _v1 < _size_1; ++_v1) {
                BlackRoleInfo _v2 = new BlackRoleInfo();
                oc.pop(_v2);
                blacks.Add(_v2);
            }
            for(int _v1 = 0, _size_1 = oc.pop_int(); _v1 < _size_1; ++_v1) {
                CareRoleInfo _v2 = new CareRoleInfo();
                oc.pop(_v2);
                cares.Add(_v2);
            }
            return oc;
        }
        
        public delegate void Handler (SFriendInfo msg);
    } 
} 
