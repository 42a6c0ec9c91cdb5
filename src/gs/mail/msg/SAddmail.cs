/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.mail.msg {
    /// <summary>
    /// Carries one MailInfo, written and read as the only field.
    /// </summary>
    public class SAddmail : Net.Message {
        public static Handler handler;
	    /// <summary>
	    /// Created up front because unmarshal does not assign it; oc.pop fills this existing
	    /// object.
	    /// </summary>
	    public MailInfo info  = new MailInfo();
	    public SAddmail () {
	    }
	    
	    /// <summary>
	    /// Forwards to the static handler when one is set.
	    /// </summary>
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            return 16777220;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(info);
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            oc.pop(info);
            return oc;
        }
        
        public delegate void Handler (SAddmail msg);
    } 
} 
