/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.gm.msg {
    public class CGMCommand : Net.Message {
        public static Handler handler;
	    /// <summary>
	    /// The whole command is this one string, written and read as the only field. It starts as
	    /// string.Empty rather than null.
	    /// </summary>
	    public string cmd  = string.Empty;
	    public CGMCommand () {
	    }
	    
	    /// <summary>
	    /// Invokes the static handler when one is assigned; otherwise it does nothing.
	    /// </summary>
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        /// <summary>
        /// Returns the same fixed type number for every instance.
        /// </summary>
        public override int getType() {
            return 3145728;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(cmd);
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            cmd = oc.pop_string();
            return oc;
        }
        
        public delegate void Handler (CGMCommand msg);
    } 
} 
