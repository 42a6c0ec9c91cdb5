/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.friends.msg {
    /// <summary>
    /// Pairs a role id with an online flag. marshal writes the long and then the bool, and
    /// unmarshal reads them in the same order, so the two methods must stay in step.
    /// </summary>
    public class SOnlineStatus : Net.Message {
        public static Handler handler;
	    public long roleId;
	    public bool status;
	    public SOnlineStatus () {
	    }
	    
	    /// <summary>
	    /// Forwards to the static handler if one is assigned; otherwise the message is ignored.
	    /// </summary>
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            return 9437189;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(roleId);
            oc.push(status);
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            roleId = oc.pop_long();
            status = oc.pop_bool();
            return oc;
        }
        
        public delegate void Handler (SOnlineStatus msg);
    } 
} 
