/*
 * A bot player whose decisions come from its AIControl state machine, whose states call the
 * queries here every decision cycle. The queries scan the battle's alive players and the map
 * cells. They find the nearest rival and the closest point of that rival's trail, judge danger
 * from the border, nearby heads, this bot's own trail and its distance from home, and search
 * outward for the nearest owned cell. Several queries leave results in fields that later calls
 * read. HaveNearPlayer must run before WantKillPlayerPos, WantKillPlayerCell or
 * ShortestPlayerDistance are read, and ShortestGohomeDistance(true) must run before IsFarawayHome.
 */
using UnityEngine;
using System.Collections.Generic;
using cfg;
using bs.battle.msg;

public sealed class RobotPlayer:Player
{
	public AIControl aiControl;
    public Vector2 TargetPos = Vector2.zero;
    public PlayerType PlayerType = PlayerType.Defense;
    public AiLevel AiLevel = AiLevel.Hard;
    public bool AutoBirth = true;
    public int ExtraAttackDis = 200;

    private int _nearstPlayerDis = int.MaxValue;
    private float _ShortestPlayerDistance = float.MaxValue;
    private Vector2 _wantKillPlayerPos = Vector2.zero;
    private Player _nearstPlayer;
    private MapCell _wantKillPlayerCell;
    private int _searchRange = 600;
    private int WarningRadius = 100;
    private int AwayHomeLimitDistance = 300;
    private float _shortestGohomeDistanceAi;
    private float _shortestGohomeDistancePlayer;
    
    /// <summary>
    /// Both constructors build the controller after SetInfo and set PlayerType to Attack,
    /// overriding the Defense default above.
    /// </summary>
    public RobotPlayer(Robot2Cfg robot2Cfg)
    {
        SetInfo(GeRobotInfo(robot2Cfg));
		aiControl = new AIControl(this);
        PlayerType = PlayerType.Attack;//设置只追杀体型比自己小的玩家，不主动去撞比自己大的玩家
    }

    public RobotPlayer(PlayerInfo info)
    {
        SetInfo(info);
        aiControl = new AIControl(this);
        PlayerType = PlayerType.Attack;//设置只追杀体型比自己小的玩家，不主动去撞比自己大的玩家
    }

    protected PlayerInfo GeRobotInfo(Robot2Cfg robotCfg)
    {
        PlayerInfo info = new PlayerInfo();
        info.headId = robotCfg.headId;
        HeadCfg headCfg = HeadCfg.Get(info.headId);
        info.headPath = headCfg.resPath;
        info.homeskin = robotCfg.waterMarkId;
        info.name = robotCfg.name;
        // Bot role ids are the negated config id minus 10000, so id 5 gives -10005, and any config
        // id of zero or more yields a negative role id.
        info.roleId = -(robotCfg.id + 10000);
        info.roleskin = robotCfg.roleSkinId;
        info.tailEffect = robotCfg.effectId;
        info.trailSkill = robotCfg.tuoWeiId;
        return info;
    }
	
	protected override void LogicTick(float time, bool isRebuid) {
            base.LogicTick(time, isRebuid);
            if (Dead){
                
            }
		
	}
	
	/// <summary>
	/// After the base death handling, the controller moves its machine to the die state unless it
	/// is already there.
	/// </summary>
	public override void Die(long killerId, bool bothDead) {
            base.Die(killerId, bothDead);
            if (aiControl != null)
            {
                this.aiControl.SwitchDieState();
            }
	}
	
	/// <summary>
	/// aiControl.Reset unsubscribes the tick and drops its references, so this bot stops deciding.
	/// </summary>
	public override void Reset() {
            base.Reset();
            this.aiControl.Reset(); 
	}

    /// <summary>
    /// Linear scan by squared distance, truncated to int. Because the comparison is strict, the
    /// first of two equally near players wins, and the result is null when no other player is
    /// alive.
    /// </summary>
    public Player GetNearstPlayer()
    {
        _nearstPlayer = null;
        _nearstPlayerDis = int.MaxValue;
        foreach (var player in Singleton<Battle>.Ins.AlivePlayerList)
        {
            if (player.Id == this.Id)
                continue;

            int dis = (int)MathUtils.DistanceSqrMagnitude(player.GetPos(), this.GetPos());
            if (_nearstPlayerDis > dis)
            {
                _nearstPlayerDis = dis;
                _nearstPlayer = player; 
            }
        }
        return _nearstPlayer;
    }

    /// <summary>
    /// Takes the rival nearest by head position and finds that rival's footprint closest to this
    /// bot. If the rival has no footprints, the distance stays at float.MaxValue and the result is
    /// false, while the target fields keep the values from an earlier call.
    /// </summary>
    public bool HaveNearPlayer()
    {
        _ShortestPlayerDistance = float.MaxValue;
        Player p = GetNearstPlayer();
        if (p == null)
            return false;
        
        List<Footprint> footPrints = p.Path.FootPrints;
        if (footPrints != null)
        {
            foreach (var pos in footPrints)
            {
                
                float dis = Vector2.Distance(pos.Pos, GetPos());
                if (dis < _ShortestPlayerDistance)
                {
                    _ShortestPlayerDistance = dis;
                    _wantKillPlayerPos = pos.Pos;
                    _wantKillPlayerCell = pos.Cell;
                }
            }
        }

        // A footprint 450 units away passes the 600 range. The rival's head distance is not tested
        // here.
        if (_ShortestPlayerDistance < _searchRange)
        {
            return true;
        }
        return false;
    }

    public Vector2 WantKillPlayerPos
    {
        get { return _wantKillPlayerPos; }
    }

    public MapCell WantKillPlayerCell
    {
        get { return _wantKillPlayerCell; }
    }

    public float ShortestPlayerDistance
    {
        get { return _ShortestPlayerDistance; }
    }

    public bool IsInHome()
    {
        return mCell.OwnerId == Id;
    }

    /// <summary>
    /// 在三种情况下被认为处于危险状态
    /// 1.被对方逼到出生地与边界岛夹角处
    /// 2.被对方逼到出生地边界角落，并且画线碰到对方头部
    /// 3.对方追击太近，而且在你回去的反方向，导致你无法回去。
    /// </summary>
    /// <returns></returns>
    public bool IsDanger()
    {
        //已经在边缘或者碰到边缘的情况，马上开始撤退
        if (IsNearBorder())
            return true;

        //如果在对自己出生地的边角位置，并且旁边有玩家靠近，会导致进入危险状态
        if (IsInHomeCellEdge() && isNearPlayerHead())
            return true;

        //AI在自己出生，不会进入危险状态
        if (IsInHome())
            return false;


        // Easy bots set WarningRadius to 0 and nothing in this class raises it again, so from then
        // on the head test below never fires and the trail test uses only the way home.
        if (AiLevel == AiLevel.Easy)
        {
            WarningRadius = 0;
        }
        //逃跑的距离比起被包围的距离会远一点
       foreach (var player in Singleton<Battle>.Ins.AlivePlayerList)
       {
            if (player.Id == this.Id)
                continue;
            // A rival head within 184 units calls StartFangfei but does not return danger by
            // itself; the loop goes on to the WarningRadius test.
            if (Vector2.Distance(this.GetPos(), player.GetPos()) < 184)
            {
                StartFangfei();
            }
            if (Vector2.Distance(this.GetPos(), player.GetPos()) < WarningRadius)
            {
                return true;
            }
       }

        //假使角色在对方附近开始画线。线段一段画在角色出生地，则会进入逃跑状态
       float goHomeDis = this.ShortestGohomeDistance(true);
        // Computing goHomeDis also stores _shortestGohomeDistanceAi, which IsFarawayHome reads
        // below. Danger is flagged when any rival is nearer to any of this bot's footprints than
        // the way home plus the warning radius. With goHomeDis 150 and WarningRadius 100 the
        // squared bound is 250² = 62500, and the cost grows with footprints times players.
        foreach (var footprint in Path.FootPrints)
        {
            foreach (var player in Singleton<Battle>.Ins.AlivePlayerList)
            {
                if (player.Id == this.Id)
                    continue;
                Vector2 playerPos = player.GetPos();
                Vector2 beforeReachHomePos = footprint.Pos;

                if (MathUtils.DistanceSqrMagnitude(playerPos, beforeReachHomePos) < (goHomeDis + WarningRadius) * (goHomeDis + WarningRadius))
                {
                    return true;
                }
            }          
        }

        if (IsFarawayHome())
            return true;
        return false;
    }


    /// <summary>
    /// 计算离回家最近的距离
    /// </summary>
    public float ShortestGohomeDistance(bool isSelf)
    {
        // With isSelf false, the result is the distance from the nearest rival to that rival's
        // nearest owned cell. With no rival, both the search and the position start from zero
        // values.
        MapCell homeCell = NearestHomeCell(isSelf);
        Vector2 selfPos = Vector2.zero;
        if (isSelf)
        {
            selfPos = GetPos();
            _shortestGohomeDistanceAi = Vector2.Distance(selfPos, homeCell.Pos);
            return _shortestGohomeDistanceAi;
        }
        else
        {

            Player p = GetNearstPlayer();
            if (p != null)
            {
                selfPos = p.GetPos();
            } 

            _shortestGohomeDistancePlayer = Vector2.Distance(selfPos, homeCell.Pos);
            return _shortestGohomeDistancePlayer;
        }
    }

    /// <summary>
    /// 远离自己的出生地的极限距离
    /// </summary>
    /// <returns></returns>
    private bool IsFarawayHome()
    {
        // Easy allows 550 units, Medium 460, and Hard or any other level 300, measured against the
        // last stored home distance; a Medium bot 500 units from home counts as far away.
        if (AiLevel == AiLevel.Easy)
        {
            AwayHomeLimitDistance = 550;
        }
        else if (AiLevel == AiLevel.Medium)
        {
            AwayHomeLimitDistance = 460;
        }
        else
        {
            AwayHomeLimitDistance = 300;
        }

        if (_shortestGohomeDistanceAi > AwayHomeLimitDistance)
        {
            return true;
        }
        return false;
    }

    public bool IsNearBorder()
    {
       MapCell cell = mCell;
       // Rows or columns of 3 or less, or 55 or more, count as border.
       if (cell.Col <= 3 || cell.Col >= 55 || cell.Row <= 3 || cell.Row >= 55)
       {
           return true;
       }
       return false;
   }

    public bool IsGetHome()
    {
        // Unlike IsInHome, this tolerates a missing current cell and returns false for it.
        MapCell cell = mCell;
        if (cell != null && cell.OwnerId == Id)
        {
            return true;
        }
        return false;
   }

    /// <summary>
    //谁最快回到最近的自己的地盘，由近到远搜索离自己最近的自己cell
    /// </summary>
    /// <param name="isSelf"></param>
    /// <returns></returns>
    public MapCell NearestHomeCell(bool isSelf)
   {
       long Id = 0;
       int row = 0;
       int col = 0;
       int number = 0;
       if (isSelf)
       {
           Id = this.Id;
           row = mCell.Row;
           col = mCell.Col;
       }
       else
       {
           Player p = GetNearstPlayer();
           if (p != null)
           {
               Id = p.Id;
               row = p.mCell.Row;
               col = p.mCell.Col;
           }
       }
       // Searches square rings of growing radius around the start cell for a cell owned by Id; the
       // start cell itself is never tested. Each ring checks columns col-number and col+number
       // over rows row-number to row+number, then rows row-number and row+number over the inner
       // columns. A side whose index passes 1 or 58 is clamped and skipped. From row 10, col 10
       // with number 1, it tests column 9 and column 11 for rows 9 to 11, then rows 9 and 11 at
       // column 10. Once all four sides are clamped away without a hit, it returns the start cell.
       while(true)
       {
           number++;
           bool topSide = true;
           bool bottomSide = true;
           bool leftSide = true;
           bool rightSide = true;

           int left = col - number;
           if (left < 1)
           {
               topSide = false;
               left = 1;
           }

           int right = col + number;
           if(right >= 59)
           {
               bottomSide = false;
               right = 59 -  1;
           }

           int bottom = row - number;
           if (bottom < 1)
           {
               leftSide = false;
               bottom = 1;
           }

           int top = row + number;
           if (top >= 59)
           {
               rightSide = false;
               top = 59 - 1;
           }


           if (topSide)
           {
               for (int j = bottom; j <= top; j++)
               {
                   MapCell temp = Singleton<Battle>.Ins.Map.GetCell(j, left);
                   if (temp.OwnerId == Id)
                   {
                       return temp;
                   }
               }
           }

           if (bottomSide)
           {
               for (int j = bottom; j <= top; j++)
               {
                   MapCell temp = Singleton<Battle>.Ins.Map.GetCell(j, right);
                   if (temp.OwnerId == Id)
                   {
                       return temp;
                   }
               }
           }

           if (leftSide)
           {
               for (int i = left + 1; i <= right - 1; i++)
               {
                   MapCell temp = Singleton<Battle>.Ins.Map.GetCell(bottom, i);
                   if (temp.OwnerId == Id)
                   {
                       return temp;
                   }
               }
           }

           if (rightSide)
           {
               for (int i = left + 1; i <= right -1; i++)
               {
                   MapCell temp = Singleton<Battle>.Ins.Map.GetCell(top, i);
                   if (temp.OwnerId == Id)
                   {
                       return temp;
                   }
               }                            
           }

           if (!rightSide && !leftSide && !topSide && !bottomSide)
           {
               break;
           }
       }
        return Singleton<Battle>.Ins.Map.GetCell(row, col);
   }
    public Vector2 NearestHomeCellPos(bool isSelf)
    {
        return NearestHomeCell(isSelf).Pos;
    }

    public List<MapCell> GetAroundMapCells(MapCell mCell)
    {
        // Collects owned cells in the 5×5 block centred on the given cell, clamped to indices 0 to
        // 59; the list is empty when none of them is owned.
        List<MapCell> homeCells = new List<MapCell>();
        int left = mCell.Col - 2;
        if (left < 0)
            left = 0;

        int right = mCell.Col + 2;
        if (right >= 60)
            right = 60 - 1;

        int bottom = mCell.Row - 2;
        if (bottom < 0)
            bottom = 0;

        int top = mCell.Row + 2;
        if (top >= 60)
            top = 60 - 1;

        for (int i = bottom; i <= top; i++)
        {
            for (int j = left; j <= right; j++)
            {
                MapCell temp = Singleton<Battle>.Ins.Map.GetCell(i, j);
                if (temp.OwnerId == Id)
                {
                    homeCells.Add(temp);
                }
            }
        }
        return homeCells;
    }

    public bool IsInHomeCellEdge()
    {
        // True only when the bot stands on its own cell and some cell of the surrounding 3×3
        // block, clamped to the map, belongs to anyone else.
        if (!IsInHome())
            return false;

        int left = mCell.Col - 1;
        if (left < 0)
            left = 0;

        int right = mCell.Col + 1;
        if (right >= 60)
            right = 60 - 1;

        int bottom = mCell.Row - 1;
        if (bottom < 0)
            bottom = 0;

        int top = mCell.Row + 1;
        if (top >= 60)
            top = 60 - 1;

        for (int i = bottom; i <= top; i++)
        {
            for (int j = left; j <= right; j++)
            {
                MapCell temp = Singleton<Battle>.Ins.Map.GetCell(i, j);
                if (temp.OwnerId != Id)
                {
                    return true;
                }
            }
        }
        return false;
        
    }

    //是否靠近别的玩家的头部
    public bool isNearPlayerHead()
    {
        foreach (var player in Singleton<Battle>.Ins.AlivePlayerList)
        {
            if (player.Id == this.Id)
                continue;
            // Uses a radius of 92 units, half of the 184 used in IsDanger.
            if (Vector2.Distance(this.GetPos(), player.GetPos()) < 92)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsReachTargetPos(Vector2 pos1, Vector2 pos2)
    {
        if (Mathf.Abs(pos1.x - pos2.x) < 60 && Mathf.Abs(pos1.y - pos2.y) < 60)
        {
            return true;
        }

        return false; 
    }  
}
