/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.friends.msg {
    public class SFriendError : Net.Message {
        public static Handler handler;
	    /// <summary>
	    /// Holds an error code. The two constants below name the values 1 and 2, but unmarshal
	    /// stores any int it reads, not only these two.
	    /// </summary>
	    public int code;
	    public const int IS_BLACK_NOT_CARE = 1;
	    public const int NOT_SEARCH_ROLEID = 2;
	    public SFriendError () {
	    }
	    
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            return 9437198;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(code);
            return oc;
        }

        /// <summary>
        /// Reads the single int back into code. marshal writes nothing else, so the payload is that
        /// one int.
        /// </summary>
        public override Share.Octets unmarshal (Share.Octets oc) {
            code = oc.pop_int();
            return oc;
        }
        
        public delegate void Handler (SFriendError msg);
    } 
} 
