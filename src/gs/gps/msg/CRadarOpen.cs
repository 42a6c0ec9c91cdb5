/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.gps.msg {
    /// <summary>
    /// Carries only a GPS value, written and read as the single field.
    /// </summary>
    public class CRadarOpen : Net.Message {
        public static Handler handler;
	    /// <summary>
	    /// Created up front because unmarshal hands this object to oc.pop to be filled and never
	    /// assigns it.
	    /// </summary>
	    public gs.role.msg.GPS GPS  = new gs.role.msg.GPS();
	    public CRadarOpen () {
	    }
	    
	    /// <summary>
	    /// Forwards to the static handler when one is set.
	    /// </summary>
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            return 11534340;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(GPS);
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            oc.pop(GPS);
            return oc;
        }
        
        public delegate void Handler (CRadarOpen msg);
    } 
} 
