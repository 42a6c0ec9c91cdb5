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
    public class SDeletaAllReaded : Net.Message {
        public static Handler handler;
	    /// <summary>
	    /// A set of mail ids, so a repeated id is stored only once. marshal writes the count and
	    /// then each id, in HashSet iteration order, which is not fixed.
	    /// </summary>
	    public HashSet<int> ids  = new HashSet<int>();
	    public SDeletaAllReaded () {
	    }
	    
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            return 16777224;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(ids.Count);
            foreach(int _v1 in ids) {
                oc.push(_v1);
            }
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            // Reads the count, then that many ints. A count of zero or less adds nothing. Ids are
            // added to whatever the set already holds, so a reused instance keeps its earlier ids.
            for(int _v1 = 0, _size_1 = oc.pop_int(); _v1 < _size_1; ++_v1) {
                ids.Add(oc.pop_int());
            }
            return oc;
        }
        
        public delegate void Handler (SDeletaAllReaded msg);
    } 
} 
