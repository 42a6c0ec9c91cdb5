/*
 * Carries a map from long keys to int values, encoded as an int count followed by each long key
 * and its int value. Decoded instances go to the static handler.
 */
namespace gs.stat.msg
{
    using System;
    using System.Collections.Generic;
    using Net;
    using Share;

    public class CBattlePhoto : Message
    {
        public delegate void Handler(CBattlePhoto msg);

        public static Handler handler;


        /// <summary>
        /// Created at construction so marshal can read Count and unmarshal can Add without a null
        /// check.
        /// </summary>
        public Dictionary<long,int> photos = new Dictionary<long,int>();


        public CBattlePhoto()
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
            return 14680066;
        }

        public override Octets marshal(Octets oc)
        {
            oc.push(photos.Count);
            foreach(KeyValuePair<long, int> param in photos)
            {
                // The key is pushed as a long, so the reader must use pop_long for it rather than
                // pop_int as in the int-keyed maps elsewhere.
                oc.push(param.Key);
                oc.push(param.Value);
            }
            return oc;
        }

        public override Octets unmarshal(Octets oc)
        {
            // A count of 0 or less leaves photos empty. For example, a count of 1 followed by a
            // long key and an int value gives a one-entry map. A duplicate key throws from Add.
            for (int size = oc.pop_int(); size > 0; size--)
            {
                photos.Add(oc.pop_long(),oc.pop_int());
            }
            return oc;
        }

    }

}
