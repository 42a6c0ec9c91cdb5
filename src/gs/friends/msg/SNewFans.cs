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
    public class SNewFans : Net.Message {
        public static Handler handler;
	    /// <summary>
	    /// A set, so a repeated role id is kept only once. marshal writes the set's count, then
	    /// each id as a long, in the set's own iteration order, which HashSet does not fix.
	    /// </summary>
	    public HashSet<long> newRoleIds  = new HashSet<long>();
	    public SNewFans () {
	    }
	    
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            return 9437187;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(newRoleIds.Count);
            foreach(long _v1 in newRoleIds) {
                oc.push(_v1);
            }
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            // Reads the count, then that many longs. If the wire holds a repeated id, the set ends
            // up smaller than the count read, and a count of zero or less adds nothing.
            for(int _v1 = 0, _size_1 = oc.pop_int(); _v1 < _size_1; ++_v1) {
                newRoleIds.Add(oc.pop_long());
            }
            return oc;
        }
        
        public delegate void Handler (SNewFans msg);
    } 
} 
