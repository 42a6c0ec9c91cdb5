/*
 * Message and record classes for the battle, box, chat, drop and friends groups convert their
 * fields to and from an Octets buffer. In each Message subclass, marshal pushes fields and
 * unmarshal pops them in the same order and types, getType returns a number no other class here
 * returns, and handle passes the instance to a static per-class Handler delegate when one is set.
 * Records such as OneBoxInfo and DropDetail have no number or handler and travel inside messages.
 * Collections travel as a count then elements, and nested objects are filled in place, so
 * constructors create them first.
 */
using Net;
using Share;
using System.Collections.Generic;

namespace gs.battle.msg
    {
    /// <summary>
    /// Carries three int results, kill, occupyLand and rank, which go on the buffer in exactly that
    /// order. CRobotXianShiBattleEndData has the same layout, so only the value returned by getType
    /// tells the two apart.
    /// </summary>
    public class CEndlessBattleEndData : Message
        {
        /// <summary>
        /// Shared by every instance of this class rather than set per message: whatever delegate is
        /// stored here receives each instance passed to handle, and while it is null handle does
        /// nothing.
        /// </summary>
        public static Handler handler;
        public int kill;
        public int occupyLand;
        public int rank;

        public CEndlessBattleEndData()
            {
            }
        /// <summary>
        /// Dispatch point for a decoded message. The null check means a message handled before any
        /// delegate is registered is dropped quietly instead of throwing a NullReferenceException.
        /// </summary>
        public override void handle()
            {
            if (handler != null)
                {
                handler(this);
                }
            }
        /// <summary>
        /// This value identifies the class; the five battle classes return 7340033 to 7340037, one
        /// each, and no other class in this file returns 7340036.
        /// </summary>
        public override int getType()
            {
            return 7340036;
            }
        /// <summary>
        /// Pushes kill, occupyLand and rank as three ints and returns the same buffer it was given,
        /// so calls can be chained; unmarshal must read them back in this order.
        /// </summary>
        public override Octets marshal(Octets oc)
            {
            oc.push(this.kill);
            oc.push(this.occupyLand);
            oc.push(this.rank);
            return oc;
            }
        /// <summary>
        /// Mirror of marshal. Because all three fields are ints, swapping two pops would not fail;
        /// it would silently put each value into the wrong field.
        /// </summary>
        public override Octets unmarshal(Octets oc)
            {
            this.kill = oc.pop_int();
            this.occupyLand = oc.pop_int();
            this.rank = oc.pop_int();
            return oc;
            }
        /// <summary>
        /// Handler signature takes the concrete class, so a registered handler reads kill,
        /// occupyLand and rank without a cast.
        /// </summary>
        public delegate void Handler(CEndlessBattleEndData msg);
        }
    }
namespace gs.battle.msg
    {
    /// <summary>
    /// Single-field message: marshal and unmarshal move only the int land, so its whole body on the
    /// buffer is one int.
    /// </summary>
    public class CRobotQuandiMax : Message
        {
        /// <summary>
        /// One handler slot for the whole class; assigning a new delegate replaces the previous one
        /// unless delegates are combined with +=.
        /// </summary>
        public static Handler handler;
        public int land;

        public CRobotQuandiMax()
            {
            }
        public override void handle()
            {
            if (handler != null)
                {
                handler(this);
                }
            }
        /// <summary>
        /// 7340037 is the highest of the five battle numbers in this file.
        /// </summary>
        public override int getType()
            {
            return 7340037;
            }
        public override Octets marshal(Octets oc)
            {
            // The only value written; a reader that pops anything other than one int here will
            // misread whatever follows in the buffer.
            oc.push(this.land);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.land = oc.pop_int();
            return oc;
            }
        public delegate void Handler(CRobotQuandiMax msg);
        }
    }
namespace gs.battle.msg
    {
    /// <summary>
    /// Same three-int layout as CEndlessBattleEndData, kill then occupyLand then rank; its getType
    /// value, 7340035, is what separates it from that class.
    /// </summary>
    public class CRobotXianShiBattleEndData : Message
        {
        public static Handler handler;
        public int kill;
        public int occupyLand;
        public int rank;

        public CRobotXianShiBattleEndData()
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
            return 7340035;
            }
        public override Octets marshal(Octets oc)
            {
            // Order kill, occupyLand, rank must match the pops in unmarshal below one for one.
            oc.push(this.kill);
            oc.push(this.occupyLand);
            oc.push(this.rank);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            // Reads back in the order marshal wrote: kill first, then occupyLand, then rank.
            this.kill = oc.pop_int();
            this.occupyLand = oc.pop_int();
            this.rank = oc.pop_int();
            return oc;
            }
        public delegate void Handler(CRobotXianShiBattleEndData msg);
        }
    }
namespace gs.battle.msg
    {
    /// <summary>
    /// Carries the details for joining a battle: a battle type, an address and port, a long key, a
    /// long room id and a bool flag. Its order on the buffer differs both from its field
    /// declaration order and from SLoginConnectBattle.
    /// </summary>
    public class SClickBattle : Message
        {
        /// <summary>
        /// Static, so one registration serves every SClickBattle handled afterwards.
        /// </summary>
        public static Handler handler;
        public int battleType;
        public int bsPort;
        public string bsIP;
        public long secretKey;
        public long roomId;
        public bool isLookBattle;

        public SClickBattle()
            {
            // bsIP starts as an empty string so the field is never null before it is set by a
            // sender or filled by unmarshal.
            this.bsIP = string.Empty;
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
            return 7340033;
            }
        /// <summary>
        /// Order is battleType, bsIP, bsPort, secretKey, roomId, isLookBattle. Note that bsIP is
        /// written before bsPort although bsPort is declared first; reordering the field
        /// declarations changes nothing on the buffer, only these lines set the layout.
        /// </summary>
        public override Octets marshal(Octets oc)
            {
            oc.push(this.battleType);
            oc.push(this.bsIP);
            oc.push(this.bsPort);
            oc.push(this.secretKey);
            oc.push(this.roomId);
            oc.push(this.isLookBattle);
            return oc;
            }
        /// <summary>
        /// Must pop in exactly the marshal order and with matching types; reading bsPort before
        /// bsIP, or roomId with pop_int, would misalign every field after it.
        /// </summary>
        public override Octets unmarshal(Octets oc)
            {
            this.battleType = oc.pop_int();
            this.bsIP = oc.pop_string();
            this.bsPort = oc.pop_int();
            this.secretKey = oc.pop_long();
            this.roomId = oc.pop_long();
            // isLookBattle is the last value, read with pop_bool to match the bool pushed by
            // marshal.
            this.isLookBattle = oc.pop_bool();
            return oc;
            }
        public delegate void Handler(SClickBattle msg);
        }
    }
namespace gs.battle.msg
    {
    /// <summary>
    /// Same connection fields as SClickBattle minus isLookBattle, but here roomId is written first
    /// instead of after secretKey, so the two messages are not interchangeable on the buffer even
    /// for their shared fields.
    /// </summary>
    public class SLoginConnectBattle : Message
        {
        public static Handler handler;
        public int battleType;
        public int bsPort;
        public string bsIP;
        public long secretKey;
        public long roomId;

        public SLoginConnectBattle()
            {
            // Keeps bsIP non-null until it is assigned or decoded.
            this.bsIP = string.Empty;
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
            return 7340034;
            }
        /// <summary>
        /// Order is roomId (long), battleType (int), bsIP (string), bsPort (int), secretKey (long).
        /// </summary>
        public override Octets marshal(Octets oc)
            {
            oc.push(this.roomId);
            oc.push(this.battleType);
            oc.push(this.bsIP);
            oc.push(this.bsPort);
            oc.push(this.secretKey);
            return oc;
            }
        /// <summary>
        /// roomId must be the first pop and must use pop_long, because marshal writes it first as a
        /// long.
        /// </summary>
        public override Octets unmarshal(Octets oc)
            {
            this.roomId = oc.pop_long();
            this.battleType = oc.pop_int();
            this.bsIP = oc.pop_string();
            this.bsPort = oc.pop_int();
            this.secretKey = oc.pop_long();
            return oc;
            }
        public delegate void Handler(SLoginConnectBattle msg);
        }
    }
namespace gs.box.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Message with an empty body: marshal and unmarshal leave the buffer untouched, so its type
    /// number alone carries its meaning.
    /// </summary>
    public class CBoxInfo : Message
        {
        public static Handler handler;

        public CBoxInfo()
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
            // 12582912 is the lowest box number here; SBoxInfo returns the next one, 12582913.
            return 12582912;
            }
        /// <summary>
        /// Nothing to write; the buffer is returned unchanged.
        /// </summary>
        public override Octets marshal(Octets oc)
            {
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            return oc;
            }
        public delegate void Handler(CBoxInfo msg);
        }
    }
namespace gs.box.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Sends a single int, boxType. SBuyBox, numbered 12582924 right after this class's 12582923,
    /// carries the same boxType back with a boxId and a DropDetail.
    /// </summary>
    public class CBuyBox : Message
        {
        public static Handler handler;
        public int boxType;

        public CBuyBox()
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
            return 12582923;
            }
        public override Octets marshal(Octets oc)
            {
            // boxType is the whole body, one int.
            oc.push(this.boxType);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.boxType = oc.pop_int();
            return oc;
            }
        public delegate void Handler(CBuyBox msg);
        }
    }
namespace gs.box.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Carries one int, pos. SFastUnlock has the identical one-int body; the pair return 12582916
    /// and 12582917.
    /// </summary>
    public class CFastUnlock : Message
        {
        public static Handler handler;
        public int pos;

        public CFastUnlock()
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
            return 12582916;
            }
        public override Octets marshal(Octets oc)
            {
            // pos is the whole body, written as one int.
            oc.push(this.pos);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.pos = oc.pop_int();
            return oc;
            }
        public delegate void Handler(CFastUnlock msg);
        }
    }
namespace gs.box.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// One-int message naming a position; SOpenBox, numbered one above it, returns the same pos
    /// followed by a DropDetail.
    /// </summary>
    public class COpenBox : Message
        {
        public static Handler handler;
        public int pos;  //开的位置

        public COpenBox()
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
            // 12582918 for this request, 12582919 for SOpenBox.
            return 12582918;
            }
        public override Octets marshal(Octets oc)
            {
            oc.push(this.pos);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.pos = oc.pop_int();
            return oc;
            }
        public delegate void Handler(COpenBox msg);
        }
    }
namespace gs.box.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// One-int pos body, the same as CFastUnlock, COpenBox and SUnlockBox; only getType separates
    /// these four classes.
    /// </summary>
    public class CUnlockBox : Message
        {
        public static Handler handler;
        public int pos;

        public CUnlockBox()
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
            // 12582914 here, with SUnlockBox at 12582915.
            return 12582914;
            }
        public override Octets marshal(Octets oc)
            {
            oc.push(this.pos);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.pos = oc.pop_int();
            return oc;
            }
        public delegate void Handler(CUnlockBox msg);
        }
    }
namespace gs.box.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Nested record for one box rather than a message: it has no getType or handler, and in this
    /// file it is pushed or popped inside SAddBox and SBoxInfo.
    /// </summary>
    public class OneBoxInfo : Marshal
        {
        public int id;  //箱子id
        public bool isUnlock;
        public int remainTime;

        public OneBoxInfo()
            {
            }
        /// <summary>
        /// Writes three values in order: int id, bool isUnlock, int remainTime. Any container
        /// pushing this record carries these three values at that point in its own layout.
        /// </summary>
        public Octets marshal(Octets oc)
            {
            oc.push(this.id);
            oc.push(this.isUnlock);
            oc.push(this.remainTime);
            return oc;
            }
        /// <summary>
        /// Overwrites the three fields of this existing instance instead of building a new one,
        /// which is why every container creates a OneBoxInfo before popping into it.
        /// </summary>
        public Octets unmarshal(Octets oc)
            {
            this.id = oc.pop_int();
            this.isUnlock = oc.pop_bool();
            this.remainTime = oc.pop_int();
            return oc;
            }
        }
    }
namespace gs.box.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Pairs a position with one box record; on the buffer the int pos comes first, then the record
    /// as OneBoxInfo.marshal writes it.
    /// </summary>
    public class SAddBox : Message
        {
        public static Handler handler;
        public int pos;
        public OneBoxInfo one;

        public SAddBox()
            {
            // The nested record is created here because unmarshal pops into this.one instead of
            // assigning a new object; without it the first decode would have nothing to fill.
            this.one = new OneBoxInfo();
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
            return 12582920;
            }
        public override Octets marshal(Octets oc)
            {
            // pos then the record, the same order unmarshal reads.
            oc.push(this.pos);
            oc.push(this.one);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.pos = oc.pop_int();
            // Fills the existing one in place; the return value of pop is not used.
            oc.pop(this.one);
            return oc;
            }
        public delegate void Handler(SAddBox msg);
        }
    }
namespace gs.box.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Reports a box id and a bool isGain, in that order. Unlike the other box messages it carries
    /// a boxId, not a position.
    /// </summary>
    public class SBattleDropBox : Message
        {
        public static Handler handler;
        public int boxId;
        public bool isGain;

        public SBattleDropBox()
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
            // 12582925 is the highest box number in this file.
            return 12582925;
            }
        public override Octets marshal(Octets oc)
            {
            // boxId is written as an int, then isGain as a bool; unmarshal reads them in that
            // order.
            oc.push(this.boxId);
            oc.push(this.isGain);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.boxId = oc.pop_int();
            this.isGain = oc.pop_bool();
            return oc;
            }
        public delegate void Handler(SBattleDropBox msg);
        }
    }
namespace gs.box.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Box error message whose whole body is the int code.
    /// </summary>
    public class SBoxError : Message
        {
        public static Handler handler;
        /// <summary>
        /// Named value for code. As a const it is compiled into the code that uses it and never
        /// travels on the buffer; code itself is a plain int and may hold other values too.
        /// </summary>
        public const int UNLOCK_BOX_ING = 1;
        public int code;  // 错误码

        public SBoxError()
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
            return 12582922;
            }
        public override Octets marshal(Octets oc)
            {
            // Only code is written; the constant above is not part of the layout.
            oc.push(this.code);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.code = oc.pop_int();
            return oc;
            }
        public delegate void Handler(SBoxError msg);
        }
    }
namespace gs.box.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Full snapshot of box storage: two ints followed by a map from position to OneBoxInfo, the
    /// map written as a count and then key and record pairs.
    /// </summary>
    public class SBoxInfo : Message
        {
        public static Handler handler;
        public int storeLevel;  // 储存等级
        public int storeExp;  // 储存经验
        public Dictionary<int, OneBoxInfo> boxStore;  // 箱子具体信息，key为箱子的位置

        public SBoxInfo()
            {
            // The map must exist before unmarshal, which only adds to it and never creates or
            // replaces it.
            this.boxStore = new Dictionary<int, OneBoxInfo>();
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
            return 12582913;
            }
        /// <summary>
        /// With storeLevel 3, storeExp 40 and one entry at key 0, the buffer receives 3, 40, 1, 0
        /// and then that record's id, isUnlock and remainTime. Entries follow the dictionary's
        /// enumeration order, which Dictionary does not guarantee, so readers should not expect
        /// keys to arrive sorted.
        /// </summary>
        public override Octets marshal(Octets oc)
            {
            oc.push(this.storeLevel);
            oc.push(this.storeExp);
            // The count goes before the entries so the reader knows how many pairs to pop; an
            // empty map writes just 0.
            oc.push(this.boxStore.Count);
            foreach (KeyValuePair<int, OneBoxInfo> _e_ in this.boxStore)
                {
                oc.push(_e_.Key);
                oc.push(_e_.Value);
                }
            return oc;
            }
        /// <summary>
        /// Reads the two ints, then a count n, then n pairs of an int key and a record. A count of
        /// zero or below runs the loop zero times and leaves the map as it was.
        /// </summary>
        public override Octets unmarshal(Octets oc)
            {
            this.storeLevel = oc.pop_int();
            this.storeExp = oc.pop_int();
            // The count is popped once, when the loop starts, and fixes the number of pairs read.
            for (int _c_ = 0, _n_ = oc.pop_int(); _c_ < _n_; _c_++)
                {
                int _k_;
                _k_ = oc.pop_int();
                OneBoxInfo _v_;
                // A fresh OneBoxInfo for each entry; reusing one object would leave every key
                // pointing at the same record holding the last values read.
                _v_ = new OneBoxInfo();
                oc.pop(_v_);
                // Dictionary.Add throws if the key is already present, whether from a repeated key
                // in the data or from entries left by an earlier decode into the same instance,
                // since the map is not cleared first.
                this.boxStore.Add(_k_, _v_);
                }
            return oc;
            }
        public delegate void Handler(SBoxInfo msg);
        }
    }
namespace gs.box.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Carries boxType, boxId and a DropDetail, in that order; the first field matches the single
    /// field of CBuyBox.
    /// </summary>
    public class SBuyBox : Message
        {
        public static Handler handler;
        public int boxType;
        public int boxId;
        public gs.drop.msg.DropDetail dropDetail;

        public SBuyBox()
            {
            // Created up front so unmarshal can fill it in place.
            this.dropDetail = new gs.drop.msg.DropDetail();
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
            return 12582924;
            }
        public override Octets marshal(Octets oc)
            {
            // Two ints, then the three maps of the DropDetail as DropDetail.marshal writes them.
            oc.push(this.boxType);
            oc.push(this.boxId);
            oc.push(this.dropDetail);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.boxType = oc.pop_int();
            this.boxId = oc.pop_int();
            // Pops into the existing DropDetail; its maps get entries added to whatever they
            // already hold.
            oc.pop(this.dropDetail);
            return oc;
            }
        public delegate void Handler(SBuyBox msg);
        }
    }
namespace gs.box.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// One-int pos message laid out exactly like CFastUnlock.
    /// </summary>
    public class SFastUnlock : Message
        {
        public static Handler handler;
        public int pos;

        public SFastUnlock()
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
            return 12582917;
            }
        public override Octets marshal(Octets oc)
            {
            oc.push(this.pos);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            // Reads the single int that marshal wrote.
            this.pos = oc.pop_int();
            return oc;
            }
        public delegate void Handler(SFastUnlock msg);
        }
    }
namespace gs.box.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// pos followed by a DropDetail; the drop maps are written by DropDetail itself, so their
    /// layout is defined there.
    /// </summary>
    public class SOpenBox : Message
        {
        public static Handler handler;
        public int pos;
        public gs.drop.msg.DropDetail dropDetail;

        public SOpenBox()
            {
            // The DropDetail must exist before unmarshal, which fills it rather than assigning a
            // new one.
            this.dropDetail = new gs.drop.msg.DropDetail();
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
            return 12582919;
            }
        public override Octets marshal(Octets oc)
            {
            // pos is written first, and unmarshal pops it first.
            oc.push(this.pos);
            oc.push(this.dropDetail);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.pos = oc.pop_int();
            oc.pop(this.dropDetail);
            return oc;
            }
        public delegate void Handler(SOpenBox msg);
        }
    }
namespace gs.box.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Carries storeLevel then storeExp, the same two ints that open SBoxInfo, without the box map
    /// that follows them there.
    /// </summary>
    public class SOpenBoxExp : Message
        {
        public static Handler handler;
        public int storeLevel;
        public int storeExp;

        public SOpenBoxExp()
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
            return 12582921;
            }
        public override Octets marshal(Octets oc)
            {
            // Order storeLevel, storeExp; both are ints, so swapping pops would not fail but would
            // exchange the values.
            oc.push(this.storeLevel);
            oc.push(this.storeExp);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.storeLevel = oc.pop_int();
            this.storeExp = oc.pop_int();
            return oc;
            }
        public delegate void Handler(SOpenBoxExp msg);
        }
    }
namespace gs.box.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// One-int pos message, numbered 12582915, directly after CUnlockBox.
    /// </summary>
    public class SUnlockBox : Message
        {
        public static Handler handler;
        public int pos;

        public SUnlockBox()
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
            return 12582915;
            }
        public override Octets marshal(Octets oc)
            {
            oc.push(this.pos);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.pos = oc.pop_int();
            return oc;
            }
        public delegate void Handler(SUnlockBox msg);
        }
    }
namespace gs.chat.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Sends a single role id as a long, so it must be read with pop_long; an int pop would not
    /// match the long that push wrote.
    /// </summary>
    public class CQueryInfo : Message
        {
        public static Handler handler;
        public long roleId;

        public CQueryInfo()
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
            // 10485760 is the lowest chat number here; SQueryInfo returns 10485761.
            return 10485760;
            }
        public override Octets marshal(Octets oc)
            {
            oc.push(this.roleId);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.roleId = oc.pop_long();
            return oc;
            }
        public delegate void Handler(CQueryInfo msg);
        }
    }
namespace gs.chat.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Batch form of CQueryInfo: a set of role ids written as a count followed by each id as a
    /// long.
    /// </summary>
    public class CQueryInfos : Message
        {
        public static Handler handler;
        /// <summary>
        /// A HashSet, so a given id can be listed at most once.
        /// </summary>
        public HashSet<long> roleIds;

        public CQueryInfos()
            {
            // Created here because unmarshal adds to it and never creates it.
            this.roleIds = new HashSet<long>();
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
            return 10485762;
            }
        /// <summary>
        /// Ids go out in the set's enumeration order, which HashSet does not define; the count
        /// written always equals the number of ids that follow it.
        /// </summary>
        public override Octets marshal(Octets oc)
            {
            oc.push(this.roleIds.Count);
            foreach (long _v_ in this.roleIds)
                {
                oc.push(_v_);
                }
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            // Reads n and then n longs. HashSet.Add returns false instead of throwing for an id
            // already present, so repeats in the data collapse and the set can end with fewer than
            // n ids; ids already in the set stay, since it is not cleared.
            for (int _c_ = 0, _n_ = oc.pop_int(); _c_ < _n_; _c_++)
                {
                long _v_;
                _v_ = oc.pop_long();
                this.roleIds.Add(_v_);
                }
            return oc;
            }
        public delegate void Handler(CQueryInfos msg);
        }
    }
namespace gs.chat.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Message with an empty body; nothing is pushed or popped.
    /// </summary>
    public class CRequstOfflineChat : Message
        {
        public static Handler handler;

        public CRequstOfflineChat()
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
            // 10485769 is the highest chat number in this file.
            return 10485769;
            }
        public override Octets marshal(Octets oc)
            {
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            return oc;
            }
        public delegate void Handler(CRequstOfflineChat msg);
        }
    }
namespace gs.chat.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Chat sent to otherId, with noId, text and voiceTime, written in that order. SSendMsg returns
    /// otherId, noId and voiceTime plus a sendTime, but no text.
    /// </summary>
    public class CSendMsg : Message
        {
        public static Handler handler;
        public long otherId;
        public int noId;
        public string text;
        public int voiceTime;

        public CSendMsg()
            {
            // text starts as an empty string rather than null.
            this.text = string.Empty;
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
            return 10485766;
            }
        /// <summary>
        /// Order is otherId (long), noId (int), text (string), voiceTime (int); the string sits
        /// between two ints, so moving it shifts every value read after it.
        /// </summary>
        public override Octets marshal(Octets oc)
            {
            oc.push(this.otherId);
            oc.push(this.noId);
            oc.push(this.text);
            oc.push(this.voiceTime);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            // Pops follow the marshal order, with pop_long for otherId and pop_string for text.
            this.otherId = oc.pop_long();
            this.noId = oc.pop_int();
            this.text = oc.pop_string();
            this.voiceTime = oc.pop_int();
            return oc;
            }
        public delegate void Handler(CSendMsg msg);
        }
    }
namespace gs.chat.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Carries one int sequenceId, the same field name and type that opens SReceiveChat.
    /// </summary>
    public class CYetReceiveChat : Message
        {
        public static Handler handler;
        public int sequenceId;

        public CYetReceiveChat()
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
            return 10485765;
            }
        public override Octets marshal(Octets oc)
            {
            // sequenceId is the whole body.
            oc.push(this.sequenceId);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.sequenceId = oc.pop_int();
            return oc;
            }
        public delegate void Handler(CYetReceiveChat msg);
        }
    }
namespace gs.chat.msg
    {
    using gs.role.msg;
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Nested record made of a BasicRoleInfo followed by a GPS, both from gs.role.msg. It has no
    /// type number or handler and travels inside SQueryInfo and SQueryInfos.
    /// </summary>
    public class ChatRoleInfo : Marshal
        {
        public BasicRoleInfo info;
        public gs.role.msg.GPS gps;

        public ChatRoleInfo()
            {
            // Both parts are created here because unmarshal fills them in place instead of
            // assigning new objects.
            this.info = new BasicRoleInfo();
            this.gps = new gs.role.msg.GPS();
            }
        public Octets marshal(Octets oc)
            {
            // info first, then gps; their own layouts are defined by their classes.
            oc.push(this.info);
            oc.push(this.gps);
            return oc;
            }
        public Octets unmarshal(Octets oc)
            {
            // Same order as marshal: info, then gps.
            oc.pop(this.info);
            oc.pop(this.gps);
            return oc;
            }
        }
    }
namespace gs.chat.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Chat error naming the other role and a code; otherId (long) is written before code (int).
    /// </summary>
    public class SChatError : Message
        {
        public static Handler handler;
        /// <summary>
        /// Named values for code. code is a plain int and is not restricted to these two constants,
        /// which never go on the buffer.
        /// </summary>
        public const int IS_IN_BLACK = 1;
        public const int ONLY_FRIEND_CHAT = 2;
        public long otherId;
        public int code;

        public SChatError()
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
            return 10485768;
            }
        public override Octets marshal(Octets oc)
            {
            // otherId then code, the order unmarshal reads.
            oc.push(this.otherId);
            oc.push(this.code);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.otherId = oc.pop_long();
            this.code = oc.pop_int();
            return oc;
            }
        public delegate void Handler(SChatError msg);
        }
    }
namespace gs.chat.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Reply holding one ChatRoleInfo and nothing else.
    /// </summary>
    public class SQueryInfo : Message
        {
        public static Handler handler;
        public ChatRoleInfo role;

        public SQueryInfo()
            {
            // The record must exist before unmarshal pops into it.
            this.role = new ChatRoleInfo();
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
            return 10485761;
            }
        public override Octets marshal(Octets oc)
            {
            // The body is exactly the ChatRoleInfo layout: a BasicRoleInfo then a GPS.
            oc.push(this.role);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            oc.pop(this.role);
            return oc;
            }
        public delegate void Handler(SQueryInfo msg);
        }
    }
namespace gs.chat.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Reply holding a set of ChatRoleInfo records, written as a count followed by each record.
    /// </summary>
    public class SQueryInfos : Message
        {
        public static Handler handler;
        public HashSet<ChatRoleInfo> roles;

        public SQueryInfos()
            {
            // Created here because unmarshal adds to it and never creates it.
            this.roles = new HashSet<ChatRoleInfo>();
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
            return 10485763;
            }
        public override Octets marshal(Octets oc)
            {
            // The count goes first so the reader knows how many records to pop.
            oc.push(this.roles.Count);
            foreach (ChatRoleInfo _v_ in this.roles)
                {
                oc.push(_v_);
                }
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            // Reads a count n and then n records; a count of zero or below reads no records and
            // leaves the set unchanged.
            for (int _c_ = 0, _n_ = oc.pop_int(); _c_ < _n_; _c_++)
                {
                ChatRoleInfo _v_;
                // A new record for each element, since the set keeps a reference to each object
                // added and a shared instance would be overwritten by the next pop.
                _v_ = new ChatRoleInfo();
                oc.pop(_v_);
                this.roles.Add(_v_);
                }
            return oc;
            }
        public delegate void Handler(SQueryInfos msg);
        }
    }
namespace gs.chat.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Incoming chat entry: sequenceId, roleId (long), sendTime, text (string) and voiceTime,
    /// written in that order.
    /// </summary>
    public class SReceiveChat : Message
        {
        public static Handler handler;
        public int sequenceId;
        public long roleId;
        public int sendTime;
        public string text;
        public int voiceTime;

        public SReceiveChat()
            {
            // text starts empty rather than null.
            this.text = string.Empty;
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
            return 10485764;
            }
        /// <summary>
        /// Layout is int, long, int, string, int; unmarshal pops the same types in the same order.
        /// </summary>
        public override Octets marshal(Octets oc)
            {
            oc.push(this.sequenceId);
            oc.push(this.roleId);
            oc.push(this.sendTime);
            oc.push(this.text);
            oc.push(this.voiceTime);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            // Each pop uses the type marshal pushed for that position.
            this.sequenceId = oc.pop_int();
            this.roleId = oc.pop_long();
            this.sendTime = oc.pop_int();
            this.text = oc.pop_string();
            this.voiceTime = oc.pop_int();
            return oc;
            }
        public delegate void Handler(SReceiveChat msg);
        }
    }
namespace gs.chat.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Reply to CSendMsg: otherId, noId, sendTime and voiceTime, with no text field.
    /// </summary>
    public class SSendMsg : Message
        {
        public static Handler handler;
        public long otherId;
        public int noId;
        public int sendTime;
        public int voiceTime;

        public SSendMsg()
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
            return 10485767;
            }
        public override Octets marshal(Octets oc)
            {
            // Order is otherId (long), noId, sendTime, voiceTime; the three ints after the long
            // must be popped in this order since any swap goes undetected.
            oc.push(this.otherId);
            oc.push(this.noId);
            oc.push(this.sendTime);
            oc.push(this.voiceTime);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.otherId = oc.pop_long();
            this.noId = oc.pop_int();
            this.sendTime = oc.pop_int();
            this.voiceTime = oc.pop_int();
            return oc;
            }
        public delegate void Handler(SSendMsg msg);
        }
    }
namespace gs.drop.msg
    {
    using System;
    using System.Collections.Generic;

    using Share;

    /// <summary>
    /// Three int-to-int maps, dropProp, dropItem and dropFrag, each written as its own count
    /// followed by key and value pairs. The fixed order prop, item, frag is the only thing that
    /// tells the maps apart on the buffer.
    /// </summary>
    public class DropDetail : Marshal
        {
        public Dictionary<int, int> dropProp;
        public Dictionary<int, int> dropItem;  //物品(物品id，物品num)
        public Dictionary<int, int> dropFrag;

        /// <summary>
        /// All three maps are created here, since unmarshal only adds to them.
        /// </summary>
        public DropDetail()
            {
            this.dropProp = new Dictionary<int, int>();
            this.dropItem = new Dictionary<int, int>();
            this.dropFrag = new Dictionary<int, int>();
            }
        /// <summary>
        /// With dropProp {5: 2}, dropItem empty and dropFrag {7: 1, 9: 3}, the ints written are 1,
        /// 5, 2, then 0, then 2, 7, 1, 9, 3, with the dropFrag pairs in enumeration order. An empty
        /// map still writes its count 0, which keeps the next map's count in its place.
        /// </summary>
        public Octets marshal(Octets oc)
            {
            oc.push(dropProp.Count);
            foreach (KeyValuePair<int, int> _e_ in dropProp)
                {
                oc.push(_e_.Key);
                oc.push(_e_.Value);
                }
            // dropItem's count and pairs follow directly after the last dropProp pair.
            oc.push(dropItem.Count);
            foreach (KeyValuePair<int, int> _e_ in dropItem)
                {
                oc.push(_e_.Key);
                oc.push(_e_.Value);
                }
            // dropFrag is written last.
            oc.push(dropFrag.Count);
            foreach (KeyValuePair<int, int> _e_ in dropFrag)
                {
                oc.push(_e_.Key);
                oc.push(_e_.Value);
                }
            return oc;
            }

        /// <summary>
        /// Three loops matching the three maps; each pops its own count first, so reading one map
        /// wrongly shifts every value after it. A count of zero or below skips that map's loop.
        /// </summary>
        public Octets unmarshal(Octets oc)
            {
            for (int _c_ = 0, _n_ = oc.pop_int(); _c_ < _n_; _c_++)
                {
                int _k_;
                int _v_;
                _k_ = oc.pop_int();
                _v_ = oc.pop_int();
                // Dictionary.Add throws on a key already present, whether repeated in the data or
                // left from an earlier decode into the same DropDetail.
                dropProp.Add(_k_, _v_);
                }
            for (int _c_ = 0, _n_ = oc.pop_int(); _c_ < _n_; _c_++)
                {
                int _k_;
                int _v_;
                _k_ = oc.pop_int();
                _v_ = oc.pop_int();
                // Same rule as above for dropItem: a repeated key throws.
                dropItem.Add(_k_, _v_);
                }
            for (int _c_ = 0, _n_ = oc.pop_int(); _c_ < _n_; _c_++)
                {
                int _k_;
                int _v_;
                _k_ = oc.pop_int();
                _v_ = oc.pop_int();
                // Same rule for dropFrag.
                dropFrag.Add(_k_, _v_);
                }
            return oc;
            }
        }
    }
namespace gs.friends.msg
    {
    using gs.role.msg;
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Nested record of a BasicRoleInfo and an int blackTime, in that order; SBlack carries one.
    /// </summary>
    public class BlackRoleInfo : Marshal
        {
        public BasicRoleInfo roleInfo;
        public int blackTime;

        public BlackRoleInfo()
            {
            // roleInfo must exist before unmarshal fills it in place.
            this.roleInfo = new BasicRoleInfo();
            }
        public Octets marshal(Octets oc)
            {
            oc.push(this.roleInfo);
            oc.push(this.blackTime);
            return oc;
            }
        public Octets unmarshal(Octets oc)
            {
            // Fills roleInfo first, then reads blackTime, matching marshal.
            oc.pop(this.roleInfo);
            this.blackTime = oc.pop_int();
            return oc;
            }
        }
    }
namespace gs.friends.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// One long roleId. CBlackDelete, CCare, CCareCancel, CSearchByRoleId, SBlackDelete and
    /// SCareCancel all have this same body and differ only in getType.
    /// </summary>
    public class CBlack : Message
        {
        public static Handler handler;
        public long roleId;

        public CBlack()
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
            // 9437194 here, with SBlack at 9437195.
            return 9437194;
            }
        public override Octets marshal(Octets oc)
            {
            oc.push(this.roleId);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.roleId = oc.pop_long();
            return oc;
            }
        public delegate void Handler(CBlack msg);
        }
    }
namespace gs.friends.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Same single-long body as CBlack, numbered 9437196; SBlackDelete returns 9437197.
    /// </summary>
    public class CBlackDelete : Message
        {
        public static Handler handler;
        public long roleId;

        public CBlackDelete()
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
            return 9437196;
            }
        public override Octets marshal(Octets oc)
            {
            oc.push(this.roleId);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.roleId = oc.pop_long();
            return oc;
            }
        public delegate void Handler(CBlackDelete msg);
        }
    }
namespace gs.friends.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Single-long body, numbered 9437190; SCare, which returns a full CareRoleInfo, is 9437191.
    /// </summary>
    public class CCare : Message
        {
        public static Handler handler;
        public long roleId;

        public CCare()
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
            return 9437190;
            }
        public override Octets marshal(Octets oc)
            {
            oc.push(this.roleId);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.roleId = oc.pop_long();
            return oc;
            }
        public delegate void Handler(CCare msg);
        }
    }
namespace gs.friends.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Single-long body, numbered 9437192; SCareCancel is 9437193.
    /// </summary>
    public class CCareCancel : Message
        {
        public static Handler handler;
        public long roleId;

        public CCareCancel()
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
            return 9437192;
            }
        public override Octets marshal(Octets oc)
            {
            oc.push(this.roleId);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.roleId = oc.pop_long();
            return oc;
            }
        public delegate void Handler(CCareCancel msg);
        }
    }
namespace gs.friends.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Carries a role id (long) then a rename string; the string defaults to empty.
    /// </summary>
    public class CChangeRename : Message
        {
        public static Handler handler;
        public long roleId;
        public string rename;

        public CChangeRename()
            {
            this.rename = string.Empty;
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
            return 9437199;
            }
        public override Octets marshal(Octets oc)
            {
            // roleId before rename; unmarshal pops a long then a string.
            oc.push(this.roleId);
            oc.push(this.rename);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.roleId = oc.pop_long();
            this.rename = oc.pop_string();
            return oc;
            }
        public delegate void Handler(CChangeRename msg);
        }
    }
namespace gs.friends.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Message with an empty body; only its number, 9437188, the lowest friends number here,
    /// distinguishes it.
    /// </summary>
    public class CClearNewFans : Message
        {
        public static Handler handler;

        public CClearNewFans()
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
            return 9437188;
            }
        public override Octets marshal(Octets oc)
            {
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            return oc;
            }
        public delegate void Handler(CClearNewFans msg);
        }
    }
namespace gs.friends.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Single-long roleId body, numbered 9437201, the highest friends number in this file.
    /// </summary>
    public class CSearchByRoleId : Message
        {
        public static Handler handler;
        public long roleId;

        public CSearchByRoleId()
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
            return 9437201;
            }
        public override Octets marshal(Octets oc)
            {
            oc.push(this.roleId);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.roleId = oc.pop_long();
            return oc;
            }
        public delegate void Handler(CSearchByRoleId msg);
        }
    }
namespace gs.friends.msg
    {
    using gs.role.msg;
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Nested record: a BasicRoleInfo, then onlineStatus, careTime, chatTime and rename, in that
    /// order; SCare carries one.
    /// </summary>
    public class CareRoleInfo : Marshal
        {
        public BasicRoleInfo roleInfo;
        public bool onlineStatus;
        public int careTime;
        public int chatTime;
        public string rename;

        public CareRoleInfo()
            {
            this.roleInfo = new BasicRoleInfo();
            // rename starts empty; roleInfo is created so unmarshal can fill it.
            this.rename = string.Empty;
            }
        public Octets marshal(Octets oc)
            {
            // Order is roleInfo, bool, int, int, string; unmarshal reads the same sequence.
            oc.push(this.roleInfo);
            oc.push(this.onlineStatus);
            oc.push(this.careTime);
            oc.push(this.chatTime);
            oc.push(this.rename);
            return oc;
            }
        public Octets unmarshal(Octets oc)
            {
            // careTime and chatTime are both ints, so their order here must match marshal or the
            // two values swap without error.
            oc.pop(this.roleInfo);
            this.onlineStatus = oc.pop_bool();
            this.careTime = oc.pop_int();
            this.chatTime = oc.pop_int();
            this.rename = oc.pop_string();
            return oc;
            }
        }
    }
namespace gs.friends.msg
    {
    using gs.role.msg;
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Nested record of a BasicRoleInfo, a GPS, then three ints careNum, fansNum and fansTime, in
    /// that order.
    /// </summary>
    public class FansRoleInfo : Marshal
        {
        public BasicRoleInfo roleInfo;
        /// <summary>
        /// The field is named GPS like its type; ChatRoleInfo holds the same type in a field named
        /// gps.
        /// </summary>
        public gs.role.msg.GPS GPS;
        public int careNum;
        public int fansNum;
        public int fansTime;

        public FansRoleInfo()
            {
            // Both nested objects are created here because unmarshal fills them in place.
            this.roleInfo = new BasicRoleInfo();
            this.GPS = new gs.role.msg.GPS();
            }
        public Octets marshal(Octets oc)
            {
            oc.push(this.roleInfo);
            oc.push(this.GPS);
            oc.push(this.careNum);
            oc.push(this.fansNum);
            oc.push(this.fansTime);
            return oc;
            }
        public Octets unmarshal(Octets oc)
            {
            // Order roleInfo, GPS, careNum, fansNum, fansTime; the three ints must be popped in
            // this order since any swap goes unnoticed.
            oc.pop(this.roleInfo);
            oc.pop(this.GPS);
            this.careNum = oc.pop_int();
            this.fansNum = oc.pop_int();
            this.fansTime = oc.pop_int();
            return oc;
            }
        }
    }
namespace gs.friends.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Carries one BlackRoleInfo, created in the constructor so unmarshal can fill it.
    /// </summary>
    public class SBlack : Message
        {
        public static Handler handler;
        public BlackRoleInfo info;

        public SBlack()
            {
            this.info = new BlackRoleInfo();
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
            return 9437195;
            }
        public override Octets marshal(Octets oc)
            {
            // The body is exactly the BlackRoleInfo layout: a BasicRoleInfo then blackTime.
            oc.push(this.info);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            oc.pop(this.info);
            return oc;
            }
        public delegate void Handler(SBlack msg);
        }
    }
namespace gs.friends.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Single long roleId, the same body as CBlackDelete.
    /// </summary>
    public class SBlackDelete : Message
        {
        public static Handler handler;
        public long roleId;

        public SBlackDelete()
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
            return 9437197;
            }
        public override Octets marshal(Octets oc)
            {
            oc.push(this.roleId);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.roleId = oc.pop_long();
            return oc;
            }
        public delegate void Handler(SBlackDelete msg);
        }
    }
namespace gs.friends.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Carries one CareRoleInfo, created in the constructor so unmarshal can fill it in place.
    /// </summary>
    public class SCare : Message
        {
        public static Handler handler;
        public CareRoleInfo info;

        public SCare()
            {
            this.info = new CareRoleInfo();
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
            return 9437191;
            }
        public override Octets marshal(Octets oc)
            {
            // The body is exactly the CareRoleInfo layout.
            oc.push(this.info);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            oc.pop(this.info);
            return oc;
            }
        public delegate void Handler(SCare msg);
        }
    }
namespace gs.friends.msg
    {
    using Net;
    using Share;
    using System.Collections.Generic;

    /// <summary>
    /// Single long roleId, the same body as CCareCancel, numbered 9437193.
    /// </summary>
    public class SCareCancel : Message
        {
        public static Handler handler;
        public long roleId;

        public SCareCancel()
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
            return 9437193;
            }
        public override Octets marshal(Octets oc)
            {
            oc.push(this.roleId);
            return oc;
            }
        public override Octets unmarshal(Octets oc)
            {
            this.roleId = oc.pop_long();
            return oc;
            }
        public delegate void Handler(SCareCancel msg);
        }
    }
