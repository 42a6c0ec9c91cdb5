/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.gps.msg {
    /// <summary>
    /// Carries no fields. marshal and unmarshal leave the stream untouched, so the message is known
    /// only by its type number.
    /// </summary>
    public class CShake : Net.Message {
        public static Handler handler;
	    public CShake () {
	    }
	    
	    /// <summary>
	    /// Invokes the static handler when one is assigned. With none assigned, the call does
	    /// nothing.
	    /// </summary>
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            return 11534338;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            return oc;
        }
        
        public delegate void Handler (CShake msg);
    } 
} 
