/*
 * Checks battle rules in isolation: a state machine that takes only the transitions the current
 * state maps and runs the leave and enter hooks in order, angle helpers that turn clockwise from
 * straight up, and a rectangle that widens to take in a cell.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class BattleRulesTests
{
    class Probe : FSMState
    {
        readonly List<string> log;
        public Probe(StateID id, List<string> log) { stateID = id; this.log = log; }
        public override void DoBeforeEntering() { log.Add("enter " + ID); }
        public override void DoBeforeLeaving() { log.Add("leave " + ID); }
        public override void Reason() { }
        public override void Act() { }
    }

    [Fact]
    public void RobotStateMachineTakesOnlyMappedTransitions()
    {
        // A robot as Battle makes them (AutoBirth false), wired like AIControl's patrol/die pair.
        var robot = (RobotPlayer)RuntimeHelpers.GetUninitializedObject(typeof(RobotPlayer));
        var log = new List<string>();
        var patrol = new Probe(StateID.Patrol, log);
        patrol.AddTransiton(Transition.Die, StateID.Die);
        var die = new DieState(robot);
        die.AddTransiton(Transition.Relive, StateID.Patrol);
        var fsm = new FSMSystem();
        fsm.AddState(patrol);
        fsm.AddState(die);
        fsm.StartFsmSystem(StateID.Patrol);
        Assert.Same(fsm, die.fsm);

        fsm.SetTransition(Transition.Relive); // AIControl.Birth on a living robot: no such transition
        Assert.Equal(StateID.Patrol, fsm.CurrentState.ID);
        fsm.SetTransition(Transition.Die);
        Assert.Equal(StateID.Die, fsm.CurrentState.ID);
        fsm.SetTransition(Transition.Relive);
        // Only Patrol is a Probe, so the log shows it entered at start, left on Die and entered
        // again on Relive; the refused first Relive logs nothing.
        Assert.Equal(new[] { "enter Patrol", "leave Patrol", "enter Patrol" }, log);
    }

    [Fact]
    public void AnglesTurnClockwiseFromUpAsMoveToCellSteers()
    {
        // Angles wrap by whole turns: -90 gives 270 and 450 gives 90.
        Assert.Equal(270f, MathUtils.NormalizeAngle(-90f));
        Assert.Equal(90f, MathUtils.NormalizeAngle(450f));
        // A tiny negative angle gives 0 rather than a value just under 360.
        Assert.Equal(0f, MathUtils.NormalizeAngle(-0.00001f));
        // 90 degrees heads to higher columns (+x), the way MoveToCell turns towards a cell on the right.
        Vector2 v = MathUtils.rotate(new Vector2(0, 1), 90);
        Assert.Equal(1f, v.x, 3);
        Assert.Equal(0f, v.y, 3);
        Assert.Equal(90f, MathUtils.GetAngleBetween(1, 0), 3);
        Assert.True(MathUtils.IsClockwise(350, 10));
        Assert.False(MathUtils.IsClockwise(10, 350));
    }

    [Fact]
    public void HomeRectGrowsToIncludeOwnedCells()
    {
        var home = new IntRect();
        home.Set(10, 12, 20, 22); // Player.Birth: left, right, bottom, top
        home.EnlargeToInclude(25, 8); // MapCell.SetOwner(row 25, col 8)
        // Row 25 lies above top 22 and column 8 lies left of left 10, so Top becomes 25 and Left
        // becomes 8.
        Assert.Equal((8, 12, 20, 25), (home.Left, home.Right, home.Bottom, home.Top));
    }
}
