/*
 * Packs two scalars and four int-to-int dictionaries into one message, and unpacks them into the
 * instance's own collections. Each dictionary travels as an int count followed by that many
 * key/value pairs. Blocks are written and read in a fixed order, and a decoded instance is handed
 * to the static handler. The first two fields match SCardTimeChange's layout.
 */
namespace gs.shop.msg {
    using System;
    using System.Collections.Generic;
    using Net;
    using Share;

    public class SShopInfo : Message {
        public delegate void Handler(SShopInfo msg);

        public static Handler handler;

        public int cardPastTime;

        public bool haveCardAward;

        /// <summary>
        /// All four dictionaries are created up front. This lets marshal read Count and unmarshal
        /// call Add without null checks.
        /// </summary>
        public Dictionary<int,int> roleRes = new Dictionary<int,int>();

        public Dictionary<int,int> roleSuit = new Dictionary<int,int>();

        public Dictionary<int,int> useResSuit = new Dictionary<int,int>();

        public Dictionary<int,int> fragment = new Dictionary<int,int>();


        public SShopInfo() {
        }

        public override void handle() {
            if (handler != null) {
                handler(this);
            }
        }

        public override int getType() {
            return 5242885;
        }

        /// <summary>
        /// Fixed block order: cardPastTime, haveCardAward, then roleRes, roleSuit, useResSuit and
        /// fragment. unmarshal depends on exactly this sequence.
        /// </summary>
        public override Octets marshal(Octets oc) {
            oc.push(cardPastTime);
            oc.push(haveCardAward);
            oc.push(roleRes.Count);
            // Pairs are written in the dictionary's enumeration order. The reader rebuilds entries
            // by key, so that order carries no meaning on the wire.
            foreach(KeyValuePair<int, int> param in roleRes) {
                oc.push(param.Key);
                oc.push(param.Value);
            }
            oc.push(roleSuit.Count);
            foreach(KeyValuePair<int, int> param in roleSuit) {
                oc.push(param.Key);
                oc.push(param.Value);
            }
            oc.push(useResSuit.Count);
            foreach(KeyValuePair<int, int> param in useResSuit) {
                oc.push(param.Key);
                oc.push(param.Value);
            }
            oc.push(fragment.Count);
            foreach(KeyValuePair<int, int> param in fragment) {
                oc.push(param.Key);
                oc.push(param.Value);
            }
            return oc;
        }

        public override Octets unmarshal(Octets oc) {
            cardPastTime = oc.pop_int();
            haveCardAward = oc.pop_bool();
            // Example: a count of 2 followed by 10, 1, 20, 3 yields roleRes {10:1, 20:3}. A count
            // of 0 or a negative count skips the loop and leaves the dictionary empty.
            for (int size = oc.pop_int(); size > 0; size--) {
                // C# evaluates arguments left to right, so the first pop is the key and the second
                // the value. Add throws if a key repeats or is already present, so decoding
                // expects a fresh instance.
                roleRes.Add(oc.pop_int(), oc.pop_int());
            }
            for (int size = oc.pop_int(); size > 0; size--) {
                roleSuit.Add(oc.pop_int(), oc.pop_int());
            }
            for (int size = oc.pop_int(); size > 0; size--) {
                useResSuit.Add(oc.pop_int(), oc.pop_int());
            }
            for (int size = oc.pop_int(); size > 0; size--) {
                fragment.Add(oc.pop_int(), oc.pop_int());
            }
            return oc;
        }

    }

}
