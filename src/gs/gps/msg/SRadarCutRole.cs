/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.gps.msg {
    /// <summary>
    /// Carries only a role id, written and read as a single long.
    /// </summary>
    public class SRadarCutRole : Net.Message {
        public static Handler handler;
	    public long roleId;
	    public SRadarCutRole () {
	    }
	    
	    /// <summary>
	    /// Calls the static handler if one is assigned; otherwise the message is dropped.
	    /// </summary>
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        /// <summary>
        /// Returns a fixed type number shared by every instance.
        /// </summary>
        public override int getType() {
            return 11534343;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(roleId);
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            roleId = oc.pop_long();
            return oc;
        }
        
        public delegate void Handler (SRadarCutRole msg);
    } 
} 
