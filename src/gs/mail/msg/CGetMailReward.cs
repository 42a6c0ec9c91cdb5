/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.mail.msg {
    /// <summary>
    /// Carries a single int id, written and read as the only field.
    /// </summary>
    public class CGetMailReward : Net.Message {
        public static Handler handler;
	    public int id;
	    public CGetMailReward () {
	    }
	    
	    /// <summary>
	    /// Forwards to the static handler if one is set.
	    /// </summary>
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        /// <summary>
        /// Returns a fixed type number. CReadMail and SGetMailReward use the same single-int
        /// layout, so this number alone tells them apart.
        /// </summary>
        public override int getType() {
            return 16777217;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(id);
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            id = oc.pop_int();
            return oc;
        }
        
        public delegate void Handler (CGetMailReward msg);
    } 
} 
