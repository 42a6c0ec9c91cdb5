/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using Net;
using Share;


namespace gs.gps.msg {
    /// <summary>
    /// Sends a position plus six int filters. marshal writes GPS first, then sex, minAge, maxAge,
    /// affective_state, onlineTime and startPoint, and unmarshal reads them back in exactly that
    /// order.
    /// </summary>
    public class CFindNearRole : Net.Message {
        public static Handler handler;
	    /// <summary>
	    /// Created at construction because unmarshal fills this existing object through oc.pop
	    /// instead of assigning a new one.
	    /// </summary>
	    public gs.role.msg.GPS GPS  = new gs.role.msg.GPS();
	    /// <summary>
	    /// All six ints default to 0 and are sent as they are. Nothing here checks that minAge is
	    /// not above maxAge.
	    /// </summary>
	    public int sex;
	    public int minAge;
	    public int maxAge;
	    public int affective_state;
	    public int onlineTime;
	    public int startPoint;
	    public CFindNearRole () {
	    }
	    
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            return 11534336;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(GPS);
            oc.push(sex);
            oc.push(minAge);
            oc.push(maxAge);
            oc.push(affective_state);
            oc.push(onlineTime);
            oc.push(startPoint);
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            oc.pop(GPS);
            sex = oc.pop_int();
            minAge = oc.pop_int();
            maxAge = oc.pop_int();
            affective_state = oc.pop_int();
            onlineTime = oc.pop_int();
            startPoint = oc.pop_int();
            return oc;
        }
        
        public delegate void Handler (CFindNearRole msg);
    } 
} 
