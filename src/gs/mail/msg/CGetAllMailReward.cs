/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.mail.msg {
    /// <summary>
    /// Carries no data. Both marshal and unmarshal return the stream untouched, so only the type
    /// number marks this message.
    /// </summary>
    public class CGetAllMailReward : Net.Message {
        public static Handler handler;
	    public CGetAllMailReward () {
	    }
	    
	    /// <summary>
	    /// Calls the static handler when one is assigned; otherwise it does nothing.
	    /// </summary>
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            return 16777221;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            return oc;
        }
        
        public delegate void Handler (CGetAllMailReward msg);
    } 
} 
