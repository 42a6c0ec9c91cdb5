/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.friends.msg {
    public class SFansAdd : Net.Message {
        /// <summary>
        /// Shared by every SFansAdd instance. Assigning it replaces any earlier subscriber, while
        /// += on the delegate would chain several.
        /// </summary>
        public static Handler handler;
	    /// <summary>
	    /// unmarshal never assigns info; it hands this existing object to oc.pop to be filled,
	    /// which is why the field is created up front.
	    /// </summary>
	    public FansRoleInfo info  = new FansRoleInfo();
	    public SFansAdd () {
	    }
	    
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            return 9437185;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(info);
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            oc.pop(info);
            return oc;
        }
        
        public delegate void Handler (SFansAdd msg);
    } 
} 
