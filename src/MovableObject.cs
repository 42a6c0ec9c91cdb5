/*
 * Base for objects that fly across the map one cell at a time. The constructor subscribes
 * LogicTick and GameTick to the battle's tick events, and Destroy and Reset unsubscribe them.
 * LogicTick runs the simulation: it advances the speed-up timers, honours a pause, steers toward a
 * target cell, turns toward the target angle at a limited rate and moves the logic position.
 * SetPos keeps the object registered in the MapCell under that position. GameTick only slides the
 * render position ViewPos toward the latest logic position, so motion stays continuous between
 * logic ticks.
 */
using UnityEngine;

public abstract class MovableObject : CellObject
{
    public const float Speed = 230.0f;          // 每秒飞行距离
    public const float HighSpeed = 345.0f;      // 加速后每秒飞行距离
    public const float Const_SpeedupTime = 5.0f;    // 加速操作后持续时间
    public const float Const_SpeedupCoolTime = 10.0f;   // 本次加速的能量到下一次激活能量所需要的时间

    public MapCell mCell;
    public UnityEngine.Vector2 ViewPos { get; private set; }    // 更新渲染坐标，平滑前进方向

    protected Vector2 mPos = Vector2.zero;
    protected float mAngle = 0.0f;          // 朝向
    protected float mRotateSpeed = 1080.0f; // 转向速度，每秒角度改变量
    public float mTargetAngle = 0.0f;        // 目标角度
    protected IntVector2 mTargetCell = new IntVector2(-1, -1);
    protected Vector2 mVelocity = Vector2.zero; // 飞行方向

    private float mMoveAheadTime = 0.0f;    // 小于0时ViewPos跟随mPos
    private Vector2 mViewVelocity = Vector2.zero;
    private float mSpeed = Speed;

    private float mSpeedupCoolTime = 0.0f;
    private float mRemainSpeedupTime = 0.0f;

    public float mPauseTime = 0.0f;

    protected MovableObject()
    {
        Battle.Ins.OnLogicTick += LogicTick;
        Battle.Ins.OnGameTick += GameTick;
    }

    public Vector2 GetPos()
    {
        return mPos;
    }

    // newPos处于cell中间（这个函数用于吞噬后直接在两个cell中间，其他用法要注意）
    public virtual void SetPos(Vector2 newPos)
    {
        mPos = newPos;
        MapCell newCell = Battle.Ins.Map.GetCellByPos(newPos);
        // Only when the position enters another cell is the object moved from the old cell's list
        // to the new one, which fires OnRemoveFromCell and OnAddToCell.
        if (mCell != newCell)
        {
            if (mCell != null)
                mCell.RemoveCellObject(this);
            mCell = newCell;
            newCell.AddCellObject(this);
        }
    }

    public void SetTargetVelocity(Vector2 dir)
    {
        SetTargetVelocity(MathUtils.GetOrientation(dir.x, dir.y));
    }

    /// <summary>
    /// x holds the target row and y the target column. Reaching the target cell clears it to (-1,
    /// -1). Otherwise the method keeps the current target angle if it is already one of the two
    /// headings toward the target, and picks one of them if not.
    /// </summary>
    public void MoveToCell(int row, int col)
    {
        if (mCell.Row == row && mCell.Col == col)
        {
            mTargetCell.x = -1;
            mTargetCell.y = -1;
            return;
        }
        mTargetCell.x = row;
        mTargetCell.y = col;

        // 转弯的时候目标是当前cell的边上而不是角上，这样能保证一个cell至少转一次弯，保证计算吞噬正确。
        if (mTargetCell.x > mCell.Row)
        {
            // Example: when the target row and column are both larger, a target angle of 180
            // becomes 90 and 270 becomes 0, while 0 or 90 is kept.
            if (mTargetCell.y > mCell.Col)
            {
                if (mTargetAngle == 0.0f || mTargetAngle == 90.0f)
                    return;
                SetTargetVelocity(mTargetAngle == 180.0f ? 90 : 0);
            }
            else
            {
                if (mTargetAngle == 0.0f || mTargetAngle == 270.0f)
                    return;
                SetTargetVelocity(mTargetAngle == 90.0f ? 0 : 270);
            }
        }
        else
        {
            if (mTargetCell.y > mCell.Col)
            {
                if (mTargetAngle == 180.0f || mTargetAngle == 90.0f)
                    return;
                SetTargetVelocity(mTargetAngle == 0.0f ? 90 : 180);
            }
            else
            {
                if (mTargetAngle == 270.0f || mTargetAngle == 180.0f)
                    return;
                SetTargetVelocity(mTargetAngle == 0.0f ? 270 : 180);
            }
        }
    }

    // angle has Unit, and need Normalize.
    public virtual void SetTargetVelocity(float angle)
    {
        // Only the target changes here; LogicTick turns the actual heading toward it over the
        // following ticks.
        angle = MathUtils.NormalizeAngle(angle);
        mTargetAngle = angle;
    }

    public virtual void SpeedUpStop()
    {
    }

    protected virtual void LogicTick(float time, bool isRebuid)
    {
        // The speed-up timers run even while paused, but a pause skips steering, turning and
        // movement. SpeedUpStop is called on every tick that has no boost time left, not only when
        // the boost ends.
        if (mRemainSpeedupTime > 0.0f)
        {
            mSpeed = HighSpeed;
            mRemainSpeedupTime -= time;
        }
        else
        {
            mSpeed = Speed;
            SpeedUpStop();
        }

        if (mSpeedupCoolTime > 0.0f)
        {
            mSpeedupCoolTime -= time;
        }

        if (mPauseTime > 0.0f)
        {
            mPauseTime -= time;
            return;
        }

        // Steering is recomputed every tick because the current cell changes as the object moves.
        if (mTargetCell.x >= 0)
        {
            MoveToCell(mTargetCell.x, mTargetCell.y);
        }

        //转弯处理
        if (mAngle != mTargetAngle)
        {
            // Turns toward the target by mRotateSpeed*time and wraps the result into [0, 360). If
            // the direction reported for the new angle differs from the starting one, the step
            // passed the target, so the angle snaps to it. Example: 1080 per second for 0.05 s is
            // 54 degrees, so a turn from 0 toward 90 reaches 54, then 108, which snaps to 90.
            bool originClockwise = MathUtils.IsClockwise(mAngle, mTargetAngle);
            float curAngle = mAngle + (originClockwise ? mRotateSpeed * time : -mRotateSpeed * time);
            if (curAngle >= 360f)
                curAngle -= 360f;
            else if (curAngle < 0)
                curAngle += 360f;

            if (MathUtils.IsClockwise(curAngle, mTargetAngle) != originClockwise)
                curAngle = mTargetAngle;

            SetVelocity(curAngle);
        }

        // 更新位置
        SetPos(mPos + mVelocity * mSpeed * time);

        // A rebuild puts ViewPos straight onto the logic position. Otherwise GameTick gets a 0.2 s
        // window to move ViewPos along the direction from its current spot toward mPos.
        if (isRebuid)
        {
            ViewPos = mPos;
        }
        else
        {
            mMoveAheadTime = 0.2f;
            // ViewPos的x/y坐标轴朝向没有改变，不需要修正角度
            mViewVelocity = (mPos - ViewPos).normalized;
        }
    }

    // 渲染坐标比逻辑坐标提前量，防止逻辑帧率造成不连续
    protected virtual void GameTick(float time, bool isRebuilding)
    {
        // Stops once the look-ahead window has run out, or while paused.
        if (mMoveAheadTime < 0f || mPauseTime > 0f)
            return;
        mMoveAheadTime -= time;
        ViewPos += mViewVelocity * mSpeed * time;
        // 逻辑上出现碰撞需要重新校正
        if ((mPos - ViewPos).sqrMagnitude > 1600f)
        {
            UnityEngine.Debug.LogError("[battle]viewpos is too far from pos. distance=" + (ViewPos - mPos).magnitude );
            ResetViewPos();
        }
    }

    public float SpeedupCoolTime
    {
        get { return mSpeedupCoolTime; }
    }

    public float RemainSpeedupTime
    {
        get { return mRemainSpeedupTime; }
        set { mRemainSpeedupTime = value; }
    }

    // 加速有两个概念，一个是加速时的速度，一定时间后减速。
    // 另一个是冷却时间，两次加速之间的间隔。
    public virtual void SpeedUp()
    {
        // Refused during cooldown. Otherwise starts a 10 s cooldown and sets 5 s of boost,
        // replacing any boost still left rather than adding to it.
        if (mSpeedupCoolTime > 0.0f)
            return;
        mSpeedupCoolTime = Const_SpeedupCoolTime;

        // 成员不重复叠加后，加速也不能重复叠加，因为所需奖励已经降低很多了
        mRemainSpeedupTime = Const_SpeedupTime;
    }

    public void SetSpeed(float speed)
    {
        // LogicTick overwrites mSpeed with Speed or HighSpeed on its next run, so this value lasts
        // only until then.
        mSpeed = speed;
    }

    // 朝哪个方向走，angle有正负号，单位角度，朝向(0,1)为0度(逆时针为正)
    protected virtual void SetVelocity(float angle)
    {
        mAngle = angle;
        mVelocity = MathUtils.rotate(Vector2.up, mAngle);
    }

    // 出生的时候方向就是目标提前设定好的，不需要从0开始转到目标
    protected virtual void InitVelocity(Vector2 dir)
    {
        InitVelocity(MathUtils.GetAngleBetween(dir.x, dir.y));
    }

    // 出生的时候方向就是目标提前设定好的，不需要从0开始转到目标
    protected virtual void InitVelocity(float angle)
    {
        // Because both angles are set equal, LogicTick does no turning right after spawn, and
        // ViewPos starts at the logic position.
        mAngle = angle;
        mTargetAngle = angle;
        mVelocity = MathUtils.rotate(Vector2.up, mAngle);
        ResetViewPos();
    }

    public void ResetViewPos()
    {
        mViewVelocity = Vector2.zero;
        ViewPos = mPos;
    }

    protected void SetVelocity(Vector2 dir)
    {
        float angle = MathUtils.GetOrientation(dir.x, dir.y);
        SetVelocity(angle);
    }

    public virtual void Destroy()
    {
        Battle.Ins.OnLogicTick -= LogicTick;
        Battle.Ins.OnGameTick -= GameTick;
        mPauseTime = 0.0f;
    }

    // for CellObject
    public virtual void OnAddToCell(MapCell cell)
    {
    }

    /// <summary>
    /// These CellObject callbacks do nothing here; subclasses override the ones they need.
    /// </summary>
    public virtual void OnRemoveFromCell(MapCell cell)
    {
    }

    public virtual void OnCellShow(MapCell cell)
    {
    }

    public virtual void OnCellHide(MapCell cell)
    {
    }

    public virtual void OnCellOwnerChanged(MapCell cell, long oldOwnerId, long newOwnerId)
    {
    }

    public virtual bool CheckThenHandleCollision(MapCell cell, Player player)
    {
        return false;
    }

    public virtual void Reset()
    {
        // Stops ticking and leaves the current cell. This works during MapCell.Reset's loop
        // because removal only nulls the slot. mCell still points at that cell afterwards.
        Battle.Ins.OnLogicTick -= LogicTick;
        Battle.Ins.OnGameTick -= GameTick;
        if (mCell != null)
            mCell.RemoveCellObject(this);
        mPauseTime = 0.0f;
    }
}
