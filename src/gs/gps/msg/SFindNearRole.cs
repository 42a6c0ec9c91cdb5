/*
* 警告: 
* 此代码由工具生成，请勿修改
* 
*/

using System;
using System.Collections.Generic;
using Net;
using Share;


namespace gs.gps.msg {
    /// <summary>
    /// Returns a list of roles followed by nextStartPoint. marshal writes the count, each
    /// GPSRoleOne, then the int, and unmarshal reads them in the same order.
    /// </summary>
    public class SFindNearRole : Net.Message {
        public static Handler handler;
	    public List<GPSRoleOne> roles  = new List<GPSRoleOne>();
	    public int nextStartPoint;
	    public SFindNearRole () {
	    }
	    
	    public override void handle() {
            if (handler != null) {
                handler(this);
            }
    	}
    	
            
        public override int getType() {
            return 11534337;
        }
        
        public override Share.Octets marshal (Share.Octets oc) {
            oc.push(roles.Count);
            foreach(GPSRoleOne _v1 in roles) {
                oc.push((_v1));
            }
            oc.push(nextStartPoint);
            return oc;
        }

        public override Share.Octets unmarshal (Share.Octets oc) {
            // Reads the count first, then builds a new GPSRoleOne per entry and fills it with
            // oc.pop. With a count of 0 the list stays empty and the next int read is
            // nextStartPoint, so a wrong count misplaces that value. Entries are appended to
            // whatever roles already holds.
            for(int _v1 = 0, _size_1 = oc.pop_int(); _v1 < _size_1; ++_v1) {
                GPSRoleOne _v2 = new GPSRoleOne();
                oc.pop(_v2);
                roles.Add(_v2);
            }
            nextStartPoint = oc.pop_int();
            return oc;
        }
        
        public delegate void Handler (SFindNearRole msg);
    } 
} 
