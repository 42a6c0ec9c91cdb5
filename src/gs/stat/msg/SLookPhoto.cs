/*
 * Carries a list of LookPhotoRole records as a count followed by each record's own encoding.
 * unmarshal builds a new record per entry and appends it, and handle passes the instance to the
 * static handler.
 */
namespace gs.stat.msg {
    using System;
    using System.Collections.Generic;
    using Net;
    using Share;

    public class SLookPhoto : Message {
        public delegate void Handler(SLookPhoto msg);

        public static Handler handler;

        public List<LookPhotoRole> roles = new List<LookPhotoRole>();

        public SLookPhoto() {
        }

        public override void handle() {
            if (handler != null) {
                handler(this);
            }
        }

        public override int getType() {
            return 14680065;
        }

        public override Octets marshal(Octets oc) {
            oc.push(roles.Count);
            foreach(LookPhotoRole item in roles) {
                // Each record writes itself through its own marshal, so this loop only adds the
                // count and the records in list order.
                oc.push(item);
            }
            return oc;
        }

        public override Octets unmarshal(Octets oc) {
            // A count of zero or less yields an empty list. Otherwise exactly that many records
            // are read in the order they were written.
            for (int size = oc.pop_int(); size > 0; size--) {
                // A fresh object on each pass keeps every list element a separate record. Reusing
                // one instance would make all entries refer to the same object.
                LookPhotoRole tmp = new LookPhotoRole();
                oc.pop(tmp);
                roles.Add(tmp);
            }
            return oc;
        }

    }

}
