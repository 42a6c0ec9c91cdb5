/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.mail.msg {
    /// <summary>
    /// Carries one int id, with the same layout as CGetMailReward but under its own type number.
    /// </summary>
    public class SGetMailReward : Net.Message {
        public static Handler handler;
	    public int id;
	    public SGetMailReward () {
	    }
	    
	    /// <summary>
	    /// Calls the static handler if one is assigned; otherwise the message is dropped.
	    /// </summary>
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            // Returns a fixed type number shared by all instances.
            return 16777218;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(id);
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            id = oc.pop_int();
            return oc;
        }
        
        public delegate void Handler (SGetMailReward msg);
    } 
} 
