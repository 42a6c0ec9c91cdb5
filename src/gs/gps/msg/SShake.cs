/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.gps.msg {
    /// <summary>
    /// Carries one GPSRoleOne with the same layout as SRadarAddRole, but under a different type
    /// number.
    /// </summary>
    public class SShake : Net.Message {
        public static Handler handler;
	    /// <summary>
	    /// Created up front because unmarshal fills it through oc.pop and never assigns it.
	    /// </summary>
	    public GPSRoleOne info  = new GPSRoleOne();
	    public SShake () {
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
            return 11534339;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(info);
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            oc.pop(info);
            return oc;
        }
        
        public delegate void Handler (SShake msg);
    } 
} 
