/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.mail.msg {
    /// <summary>
    /// Has no fields, so marshal and unmarshal leave the stream as it is, and the type number alone
    /// carries the request.
    /// </summary>
    public class CDeletaAllReaded : Net.Message {
        public static Handler handler;
	    public CDeletaAllReaded () {
	    }
	    
	    /// <summary>
	    /// Invokes the static handler if one is set; otherwise nothing happens.
	    /// </summary>
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            return 16777223;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            return oc;
        }
        
        public delegate void Handler (CDeletaAllReaded msg);
    } 
} 
