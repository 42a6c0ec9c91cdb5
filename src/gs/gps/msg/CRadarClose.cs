/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.gps.msg {
    /// <summary>
    /// Has no fields, so marshal and unmarshal return the stream unchanged, and only the type
    /// number distinguishes this message.
    /// </summary>
    public class CRadarClose : Net.Message {
        public static Handler handler;
	    public CRadarClose () {
	    }
	    
	    /// <summary>
	    /// Calls the static handler if one is set; otherwise it does nothing.
	    /// </summary>
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            return 11534341;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            return oc;
        }
        
        public delegate void Handler (CRadarClose msg);
    } 
} 
