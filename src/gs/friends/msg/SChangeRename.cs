/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.friends.msg {
    /// <summary>
    /// Carries a role id and a new name. marshal writes roleId and then rename, and unmarshal reads
    /// them back in that same order, so the two methods must always change together.
    /// </summary>
    public class SChangeRename : Net.Message {
        public static Handler handler;
	    public long roleId;
	    /// <summary>
	    /// Starts as string.Empty rather than null.
	    /// </summary>
	    public string rename  = string.Empty;
	    public SChangeRename () {
	    }
	    
	    /// <summary>
	    /// Passes the decoded message to the static handler if one is set. With no handler
	    /// assigned, the message is dropped without error.
	    /// </summary>
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            return 9437200;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(roleId);
            oc.push(rename);
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            roleId = oc.pop_long();
            rename = oc.pop_string();
            return oc;
        }
        
        public delegate void Handler (SChangeRename msg);
    } 
} 
