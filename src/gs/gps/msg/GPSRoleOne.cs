/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.gps.msg {
    /// <summary>
    /// Implements Share.Marshal rather than Net.Message, so it has no type number or handler and is
    /// carried inside other messages. It writes info and then GPS, and reads them back in that
    /// order.
    /// </summary>
    public class GPSRoleOne : Share.Marshal {
        public gs.role.msg.BasicRoleInfo info  = new gs.role.msg.BasicRoleInfo();
        public gs.role.msg.GPS GPS  = new gs.role.msg.GPS();
	    public GPSRoleOne () {
	    }
	    
        public Share.Octets marshal (Share.Octets oc) {
            oc.push(info);
            oc.push(GPS);
            return oc;
        }

        public Share.Octets unmarshal (Share.Octets oc) {
            oc.pop(info);
            oc.pop(GPS);
            return oc;
        }
    } 
} 
