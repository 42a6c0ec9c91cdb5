/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.friends.msg {
    public class SSearchByRoleId : Net.Message {
        public static Handler handler;
	    /// <summary>
	    /// Created up front because unmarshal does not assign it; unmarshal passes this object to
	    /// oc.pop to be filled from the stream.
	    /// </summary>
	    public gs.role.msg.BasicRoleInfo roleInfo  = new gs.role.msg.BasicRoleInfo();
	    public SSearchByRoleId () {
	    }
	    
	    /// <summary>
	    /// Hands the message to the static handler when one is set. With none set, the message is
	    /// silently dropped.
	    /// </summary>
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            return 9437202;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(roleInfo);
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            oc.pop(roleInfo);
            return oc;
        }
        
        public delegate void Handler (SSearchByRoleId msg);
    } 
} 
