/*
 * Encodes battleType and then a counted list of ZhiboRoom records, with the same layout as
 * SManitoZhibo. It rebuilds the list on decode and passes the instance to the static handler when
 * one is registered.
 */
namespace gs.zhibo.msg {
    using System;
    using System.Collections.Generic;
    using Net;
    using Share;

    public class SPopularZhibo : Message {
        public delegate void Handler(SPopularZhibo msg);

        public static Handler handler;

        public int battleType;

        public List<ZhiboRoom> info = new List<ZhiboRoom>();

        public SPopularZhibo() {
        }

        public override void handle() {
            if (handler != null) {
                handler(this);
            }
        }

        public override int getType() {
            return 17825795;
        }

        public override Octets marshal(Octets oc) {
            oc.push(battleType);
            // The list length precedes the records so the reader knows how many ZhiboRoom
            // encodings follow battleType.
            oc.push(info.Count);
            foreach(ZhiboRoom item in info) {
                oc.push(item);
            }
            return oc;
        }

        public override Octets unmarshal(Octets oc) {
            this.battleType = oc.pop_int();
            // A non-positive count skips the loop and leaves info empty. Each iteration consumes
            // one full ZhiboRoom from the stream.
            for (int size = oc.pop_int(); size > 0; size--) {
                // A separate object per element, filled in place by oc.pop before it is appended.
                ZhiboRoom tmp = new ZhiboRoom();
                oc.pop(tmp);
                info.Add(tmp);
            }
            return oc;
        }

    }

}
