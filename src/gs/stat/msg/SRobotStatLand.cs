/*
 * Carries an int-to-int map named info, encoded as a count followed by key/value pairs, and passes
 * decoded instances to the static handler. The layout matches SUseShop's single map.
 */
namespace gs.stat.msg
{
    using System;
    using System.Collections.Generic;
    using Net;
    using Share;

    public class SRobotStatLand : Message
    {
        public delegate void Handler(SRobotStatLand msg);

        public static Handler handler;


        /// <summary>
        /// Initialized at construction so both marshal and unmarshal can use it without a null
        /// check.
        /// </summary>
        public Dictionary<int,int> info = new Dictionary<int,int>();


        public SRobotStatLand()
        {
        }

        public override void handle()
        {
            if (handler != null)
            {
                handler(this);
            }
        }

        public override int getType()
        {
            return 14680067;
        }

        public override Octets marshal(Octets oc)
        {
            // The count comes before the pairs so the reader can loop exactly that many times.
            oc.push(info.Count);
            foreach(KeyValuePair<int, int> param in info)
            {
                oc.push(param.Key);
                oc.push(param.Value);
            }
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            // Example: a count of 1 followed by 5, 9 gives info {5:9}. A count of zero or less
            // leaves the map empty, and a repeated key makes Add throw.
            for (int size = oc.pop_int(); size > 0; size--)
            {
                info.Add(oc.pop_int(),oc.pop_int());
            }
            return oc;
        }

    }

}
