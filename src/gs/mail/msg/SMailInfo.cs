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
    /// <summary>
    /// Carries a list of MailInfo, written as a count followed by each entry and read back the same
    /// way.
    /// </summary>
    public class SMailInfo : Net.Message {
        public static Handler handler;
	    public List<MailInfo> infos  = new List<MailInfo>();
	    public SMailInfo () {
	    }
	    
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            return 16777216;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(infos.Count);
            foreach(MailInfo _v1 in infos) {
                oc.push((_v1));
            }
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            // Reads the count once, then creates a fresh MailInfo per entry and fills it with
            // oc.pop. With 3 on the wire, three entries are read and added. A count of zero or
            // less adds nothing, and entries are appended to any already in infos.
            for(int _v1 = 0, _size_1 = oc.pop_int(); _v1 < _size_1; ++_v1) {
                MailInfo _v2 = new MailInfo();
                oc.pop(_v2);
                infos.Add(_v2);
            }
            return oc;
        }
        
        public delegate void Handler (SMailInfo msg);
    } 
} 
