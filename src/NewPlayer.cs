/*
 * Plays the tutorial player in a battle. Kill-count and home-size events freeze it at chosen
 * NewPlayerMgr steps and raise a flag. LogicTick then counts tick time and shows the guidance
 * panel once more than 0.8 seconds have passed. SetPos fences the player inside an inner square
 * and freezes it on contact, and the birth methods claim a rectangle of home cells. The
 * constructor subscribes to the events, and only Reset unsubscribes.
 */
using UnityEngine;
using cfg;
using bs.battle.msg;

public sealed class NewPlayer : Player
{
    /// <summary>
    /// Set by the event handlers and cleared when the panel opens; waitTime grows only while this
    /// flag is true.
    /// </summary>
    bool canShowNewPlayerBootPanel;
    float waitTime;
    /// <summary>
    /// The margin is 46 times this value, so the default of 20 adds 920 beyond mRadius on each
    /// side. ChangeMoveRange replaces it.
    /// </summary>
    int farawayBorder = 20;

    public NewPlayer(PlayerInfo info)
    {
        SetInfo(info);

        BattleEvent.onChangeHomeCellNum += OnChangeHomeCellNum;
        BattleEvent.onKillNumChanged += OnKillNumChanged;
    }

    void OnKillNumChanged(int arg)
    {
        // Only steps 12 and 14 react to a kill-count change; at any other step the event does
        // nothing.
        if (Singleton<NewPlayerMgr>.Ins.CurStepId == 12 || Singleton<NewPlayerMgr>.Ins.CurStepId == 14)
        {
            SetSpeed(0);

            canShowNewPlayerBootPanel = true;
        }
    }

    void OnChangeHomeCellNum(int num)
    {
        if (Singleton<NewPlayerMgr>.Ins.CurStepId == 6 || Singleton<NewPlayerMgr>.Ins.CurStepId == 8)
        {
            SetSpeed(0);

            canShowNewPlayerBootPanel = true;
        }
    }

    void ShowNewPlayerBootPanel()
    {
        ViewMgr.Ins.ShowTopView<NewPlayerBootPanel>(false);

        canShowNewPlayerBootPanel = false;
    }

    protected override void LogicTick(float time, bool isRebuid)
    {
        base.LogicTick(time, isRebuid);

        // Every tutorial player gets the flag from the events, but only the local player opens the
        // panel, so one kill or home change advances one step.
        if(canShowNewPlayerBootPanel && mId == Singleton<Battle>.Ins.SelfPlayerId)
        {
            waitTime += time;

            // With ticks of 0.5, waitTime reaches 1.0 on the second tick, which is above 0.8, so
            // the panel opens then.
            if(waitTime > 0.8f)
            {
                ShowNewPlayerBootPanel();
                // Resetting means the next trigger waits the full delay again.
                waitTime = 0;
            }
        }
    }

    //设置位置
    public override void SetPos(Vector2 pos)
    {
        // While the guidance panel is open the player is paused, but the range check below still
        // runs.
        if(ViewMgr.Ins.IsShow<NewPlayerBootPanel>())
            StopMove();

        // With mRadius r and the default range, x must be at least r+920 and below 2760−r−920, and
        // y the same. Crossing any edge alerts and freezes the player; only a position inside all
        // four bounds reaches base.SetPos.
        if (pos.x < mRadius + 46 * farawayBorder)
        {
            pos.x = mRadius + 46 * farawayBorder;
            Alert();
            StopMove();
        }
        else if (pos.x >= 2760f - mRadius - 46 * farawayBorder)
        {
            pos.x = 2760f - mRadius - 46 * farawayBorder;
            Alert();
            StopMove();
        }
        else if (pos.y < mRadius + 46 * farawayBorder)
        {
            pos.y = mRadius + 46 * farawayBorder;
            Alert();
            StopMove();
        }
        else if (pos.y >= 2760f - mRadius - 46 * farawayBorder)
        {
            pos.y = 2760f - mRadius - 46 * farawayBorder;
            Alert();
            StopMove();
        }
        else
        {
            base.SetPos(pos);
        }
    }

    void StopMove()
    {
        // Uses the same value as SetPause(true); in this class only SetPause(false) sets it back
        // to 0.
        mPauseTime = float.MaxValue;
    }

    void Alert()
    {
        // The message shows only for the local player's own character.
        if (mId == Singleton<Battle>.Ins.SelfPlayerId)
            AlertBox.Show("撞墙了，请改变方向");
    }

    public void ChangeMoveRange(int range)
    {
        farawayBorder = range;
    }

    //出生
    public override void Birth()
    {
        // A living player is left unchanged. Otherwise it moves from the dead list to the live
        // list before claiming cells.
        if (!Dead)
            return;

        Singleton<Battle>.Ins.RemoveDeadPlayer(mId);
        Singleton<Battle>.Ins.AddPlayer(mId, this);

        // If this cell has Row 30 and Col 30, the home becomes rows 29–31 by cols 29–31, nine
        // cells.
        MapCell homeCell = Singleton<Battle>.Ins.Map.GetCell(30, 30);
        int centerR = homeCell.Row;
        int centerC = homeCell.Col;

        int left = centerC - 1;
        int right = centerC + 1;
        int bottom = centerR - 1;
        int top = centerR + 1;

        for (int r = bottom; r <= top; ++r)
        {
            for (int c = left; c <= right; ++c)
            {
                Singleton<Battle>.Ins.Map.SetCellOwner(r, c, mId);
            }
        }
        HomeRect.Set(left, right, bottom, top);

        Vector2 pos = homeCell.GetCenterPos();
        // The spawn position still passes through the border check in SetPos.
        SetPos(pos);
        SetPause(true);

        InitVelocity(180);

        Dead = false;

        SetShowHide(true);

        if (mId == Singleton<Battle>.Ins.SelfPlayerId)
            Singleton<Battle>.Ins.SetCameraFollow(mId);
    }

    public void SetPause(bool pause)
    {
        if(pause)
            mPauseTime = float.MaxValue;
        else
            mPauseTime = 0;
    }

    public void BirthAtPos(int left, int right, int bottom, int top)
    {
        Singleton<Battle>.Ins.RemoveDeadPlayer(mId);
        Singleton<Battle>.Ins.AddPlayer(mId, this);

        if (!Dead)
            return;

        // The spawn cell sits one row and one column inside the rectangle's bottom-left corner.
        MapCell cell = Singleton<Battle>.Ins.Map.GetCell(bottom + 1, left + 1);

        for (int r = bottom; r <= top; ++r)
        {
            for (int c = left; c <= right; ++c)
            {
                Singleton<Battle>.Ins.Map.SetCellOwner(r, c, mId);
            }
        }
        HomeRect.Set(left, right, bottom, top);

        Vector2 pos = cell.GetCenterPos();
        SetPos(pos);
        SetSpeed(0);

        // Aims the player toward the point (1380, 1380); a spawn at (500, 500) gives the direction
        // (880, 880). The speed was just set to 0, so the player does not move yet.
        InitVelocity(new Vector2(1380f - pos.x, 1380f - pos.y));

        Dead = false;

        SetShowHide(true);

        if (mId == Singleton<Battle>.Ins.SelfPlayerId)
            Singleton<Battle>.Ins.SetCameraFollow(mId);
    }

    /// <summary>
    /// Claims every cell from bottom to top and left to right, both ends included. Cells of the
    /// previous rectangle are not changed here.
    /// </summary>
    public void ChangeHomeCellPos(int left, int right, int bottom, int top)
    {
        for (int r = bottom; r <= top; ++r)
        {
            for (int c = left; c <= right; ++c)
            {
                Singleton<Battle>.Ins.Map.SetCellOwner(r, c, mId);
            }
        }
        HomeRect.Set(left, right, bottom, top);
    }

    /// <summary>
    /// Overrides the leave-the-map handling with no action.
    /// </summary>
    protected override void OnOutMap()
    {
    }

    //死亡
    public override void Die(long killerId, bool bothDead)
    {
        // A death is handled only when the local player is the killer; any other killer's hit is
        // ignored.
        if (killerId != Singleton<Battle>.Ins.SelfPlayerId)
            return;

        base.Die(killerId, bothDead);
    }

    /// <summary>
    /// Removes the two subscriptions made in the constructor.
    /// </summary>
    public override void Reset()
    {
        base.Reset();

        BattleEvent.onChangeHomeCellNum -= OnChangeHomeCellNum;
        BattleEvent.onKillNumChanged -= OnKillNumChanged;
    }
}
