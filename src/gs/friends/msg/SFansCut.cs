/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.friends.msg {
    /// <summary>
    /// Carries only a role id, written and read as one long, so the payload is that single value.
    /// </summary>
    public class SFansCut : Net.Message {
        public static Handler handler;
	    public long roleId;
	    public SFansCut () {
	    }
	    
	    /// <summary>
	    /// Forwards to the static handler when one is set; otherwise nothing happens.
	    /// </summary>
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        /// <summary>
        /// Returns the same fixed message type number for every instance.
        /// </summary>
        public override int getType() {
            return 9437186;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(roleId);
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            roleId = oc.pop_long();
            return oc;
        }
        
        public delegate void Handler (SFansCut msg);
    } 
} 
