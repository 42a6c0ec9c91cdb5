/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using System;
using System.Collections.Generic;
using Net;
using Share;


namespace gs.mail.msg {
    public class SGetAllMailReward : Net.Message {
        public static Handler handler;
	    /// <summary>
	    /// A set of ints. marshal writes the count and then each value, in whatever order the
	    /// HashSet iterates.
	    /// </summary>
	    public HashSet<int> isReads  = new HashSet<int>();
	    public SGetAllMailReward () {
	    }
	    
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            return 16777222;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(isReads.Count);
            foreach(int _v1 in isReads) {
                oc.push(_v1);
            }
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            // Reads the count, then that many ints. A repeated value on the wire is kept only
            // once, so the set can end up smaller than the count. A count of zero or less leaves
            // the set unchanged.
            for(int _v1 = 0, _size_1 = oc.pop_int(); _v1 < _size_1; ++_v1) {
                isReads.Add(oc.pop_int());
            }
            return oc;
        }
        
        public delegate void Handler (SGetAllMailReward msg);
    } 
} 
