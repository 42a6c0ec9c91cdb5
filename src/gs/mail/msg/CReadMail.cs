/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.mail.msg {
    /// <summary>
    /// Carries one int id, the only value in its payload.
    /// </summary>
    public class CReadMail : Net.Message {
        public static Handler handler;
	    public int id;
	    public CReadMail () {
	    }
	    
	    /// <summary>
	    /// Passes the message to the static handler when one is set; otherwise it is ignored.
	    /// </summary>
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        /// <summary>
        /// Returns a fixed type number. The layout matches CGetMailReward, so only this number
        /// separates the two.
        /// </summary>
        public override int getType() {
            return 16777219;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(id);
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            id = oc.pop_int();
            return oc;
        }
        
        public delegate void Handler (CReadMail msg);
    } 
} 
