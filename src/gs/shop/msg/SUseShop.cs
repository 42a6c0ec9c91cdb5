/*
 * Sends one int-to-int dictionary as a count followed by key/value pairs. This is the same block
 * layout SShopInfo uses for its own useResSuit field. Decoded instances go to the static handler.
 */
namespace gs.shop.msg {
    using System;
    using System.Collections.Generic;
    using Net;
    using Share;

    public class SUseShop : Message {
        public delegate void Handler(SUseShop msg);

        public static Handler handler;

        public Dictionary<int,int> useResSuit = new Dictionary<int,int>();


        public SUseShop() {
        }

        public override void handle() {
            if (handler != null) {
                handler(this);
            }
        }

        public override int getType() {
            return 5242887;
        }

        public override Octets marshal(Octets oc) {
            // The count goes first so the reader knows how many pairs follow. Without it,
            // unmarshal could not tell where the map ends.
            oc.push(useResSuit.Count);
            foreach(KeyValuePair<int, int> param in useResSuit) {
                oc.push(param.Key);
                oc.push(param.Value);
            }
            return oc;
        }

        public override Octets unmarshal(Octets oc) {
            for (int size = oc.pop_int(); size > 0; size--) {
                // Arguments are evaluated left to right, so the key is popped before the value. A
                // count of zero or less adds nothing, and a repeated key makes Add throw.
                useResSuit.Add(oc.pop_int(), oc.pop_int());
            }
            return oc;
        }

    }

}
