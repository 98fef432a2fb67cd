/*
 * Tests the components and utility classes directly through their public calls, without the host's
 * command loop. Where a test needs scene objects it builds them with Host.Make and Host.Add the
 * way the host does, drives them by setting properties or running EngineLoop frames, and then
 * checks transforms, colours and returned values. The constructor resets the static engine before
 * each test so that objects from earlier tests cannot leak into later ones. The private
 * LoggingState class records Enter and Exit calls, so the state machine's switching order can be
 * read back as a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The components and utilities, through their public calls, on objects built as the host builds
/// them.
/// </summary>
public class ComponentTests
{
    /// <summary>
    /// xUnit creates a fresh instance for each test, so this reset runs before every test. Without
    /// it, GameObject.Find and the sphere cast could pick up objects that an earlier test left
    /// behind.
    /// </summary>
    public ComponentTests()
    {
        EngineLoop.Reset();
    }

    [Fact]
    public void ProgressBarFillsInEachDirectionClampedAndColouredByItsGradient()
    {
        // The screen starts inactive, so the bars' Awake is held back until
        // screen.SetActive(true), which comes after Progress and Gradient have been set.
        GameObject screen = Host.Make("Screen", null, false);
        Gradient gradient = new Gradient { colorKeys = new[] { new GradientColorKey(UIConstants.Blue, 0f), new GradientColorKey(UIConstants.Orange, 1f) } };
        // Makes one bar for each Direction value, keyed by that direction, so each bar can be
        // checked against the anchor its fill moves.
        Dictionary<ProgressBar.Direction, ProgressBar> bars = Enum.GetValues<ProgressBar.Direction>()
            .ToDictionary(direction => direction, direction => Host.MakeProgressBar(direction.ToString(), screen, direction));
        foreach (ProgressBar bar in bars.Values)
        {
            bar.Gradient = gradient;
            // Set before Awake, applied at Awake.
            bar.Progress = 0.3f;
        }
        screen.SetActive(true);

        // At progress 0.3, a bar that grows from the left or from the bottom moves its max anchor
        // to 0.3. A bar that grows from the right or from the top moves its min anchor to 1 − 0.3
        // = 0.7.
        Assert.Equal(0.3f, bars[ProgressBar.Direction.LeftToRight].GetComponent<RectTransform>().anchorMax.x, 5);
        Assert.Equal(0.7f, bars[ProgressBar.Direction.RightToLeft].GetComponent<RectTransform>().anchorMin.x, 5);
        Assert.Equal(0.7f, bars[ProgressBar.Direction.UpToDown].GetComponent<RectTransform>().anchorMin.y, 5);
        Assert.Equal(0.3f, bars[ProgressBar.Direction.DownToUp].GetComponent<RectTransform>().anchorMax.y, 5);
        // With two colour keys at 0 and 1, evaluating the gradient at 0.3 gives the same result as
        // Lerp(Blue, Orange, 0.3).
        Assert.Equal(Color.Lerp(UIConstants.Blue, UIConstants.Orange, 0.3f), bars[ProgressBar.Direction.DownToUp].GetComponent<Image>().color);

        ProgressBar rightToLeft = bars[ProgressBar.Direction.RightToLeft];
        // A value of 1.5 is clamped to 1 when read back, so the right-to-left fill covers the
        // whole bar (anchorMin.x 0). A value of −1 clamps to 0, which gives anchorMin.x 1 and the
        // gradient's start colour.
        rightToLeft.Progress = 1.5f;
        Assert.Equal(1f, rightToLeft.Progress);
        Assert.Equal(0f, rightToLeft.GetComponent<RectTransform>().anchorMin.x);
        rightToLeft.Progress = -1f;
        Assert.Equal(1f, rightToLeft.GetComponent<RectTransform>().anchorMin.x);
        Assert.Equal(UIConstants.Blue, rightToLeft.GetComponent<Image>().color);
    }

    [Fact]
    public void StatokinesigramDrawsTheTraceSkippingClosePointsAndClears()
    {
        GameObject obj = Host.Make("Statokinesigram", null, false);
        Transform cog = Host.Make("COG", obj).transform;
        LineRenderer line = obj.AddComponent<LineRenderer>();
        // The line renderer and the COG transform reach the component through the name and value
        // pairs passed to Host.Add.
        StatokinesigramBehaviour statokinesigram = Host.Add<StatokinesigramBehaviour>(obj, ("_lineRenderer", line), ("_cog", cog));
        obj.SetActive(true);

        // The first sample is always drawn, which is why positionCount is 1 even though the second
        // point is then skipped.
        statokinesigram.Insert(new RecordSample<Vector2>(0f, new Vector2(0f, 0f)));
        // 0.1 cm of a 50 cm wide area is 2 units of 1024, under the 10.24 needed.
        statokinesigram.Insert(new RecordSample<Vector2>(0.1f, new Vector2(0.1f, 0f)));
        Assert.Equal(1, line.positionCount);
        // The asserted position matches 1024 units across 50 cm in x and across 40 cm in y: 12.5 ×
        // 1024 / 50 = 256, and −10 × 1024 / 40 = −256. The COG marker follows the latest point.
        statokinesigram.Insert(new RecordSample<Vector2>(0.2f, new Vector2(12.5f, -10f)));
        Assert.Equal(2, line.positionCount);
        Assert.Equal(new Vector3(256f, -256f, 0f), line.GetPosition(1));
        Assert.Equal(new Vector3(256f, -256f, 0f), cog.localPosition);

        statokinesigram.Clear();
        Assert.Equal(0, line.positionCount);
    }

    [Fact]
    public void LayoutHelperDistributesAndAligns()
    {
        GameObject parent = Host.Make("Layout", null);
        LayoutHelper2D layout = parent.AddComponent<LayoutHelper2D>();
        float[] xs = { 0f, 1f, 2f, 9f };
        foreach (float x in xs)
            Host.Make("Child", parent).transform.position = new Vector3(x, x * 2f, 1f);
        Transform[] children = parent.transform.Cast<Transform>().ToArray();

        // The first child (x 0) and the last child (x 9) stay in place, and the inner children are
        // spaced evenly at (9 − 0) / 3 = 3. In y, the children start at 0, 2, 4, 18 and end at 0,
        // 6, 12, 18.
        layout.DistributeX();
        Assert.Equal(new[] { 0f, 3f, 6f, 9f }, children.Select(c => c.position.x));
        layout.DistributeY();
        Assert.Equal(new[] { 0f, 6f, 12f, 18f }, children.Select(c => c.position.y));
        // Every child takes the first child's x of 0, while z is left at 1.
        layout.AlignXToFirst();
        Assert.All(children, c => Assert.Equal(0f, c.position.x));
        Assert.All(children, c => Assert.Equal(1f, c.position.z));
    }

    [Fact]
    public void LOSUtilitiesSolveAnglesAndInverseLerp()
    {
        // x² − 3x + 2 has roots 1 and 2, given in ascending order. The double root of x² + 2x + 1
        // is returned only once, and x² + 1 has no real root, so the result is empty.
        Assert.Equal(new[] { 1f, 2f }, LOSUtilities.SolveEquation(1f, -3f, 2f));
        Assert.Equal(new[] { -1f }, LOSUtilities.SolveEquation(1f, 2f, 1f));
        Assert.Empty(LOSUtilities.SolveEquation(1f, 0f, 1f));

        // Angles are wrapped into one turn: −30 becomes 330, 725 becomes 5, and the int overload
        // maps −390 to 330.
        Assert.Equal(330f, LOSUtilities.AbsoluteAngleDeg(-30f));
        Assert.Equal(5f, LOSUtilities.AbsoluteAngleDeg(725f));
        Assert.Equal(330, LOSUtilities.AbsoluteAngleDeg(-390));
        Assert.Equal(270f, new Vector3(0f, 0f, 1f).AbsoluteAngleXZ(), 3);
        Assert.Equal(360f, new Vector3(1f, 0f, 0f).AbsoluteAngleXZ(), 3);
        Assert.Equal(90f, new Vector3(0f, 1f, 0f).AbsoluteAngleXY(), 3);
        Assert.Equal(225f, new Vector3(-1f, -1f, 0f).AbsoluteAngleXY(), 3);

        // The result is (value − a) / (b − a), not clamped. For example (15 − 0) / 10 = 1.5 and (5
        // − 10) / 10 = −0.5. When both ends are equal, 0 is returned instead of dividing by zero.
        Assert.Equal(1.5f, LOSUtilities.InverseLerpUnclamped(0f, 10f, 15f));
        Assert.Equal(-0.5f, LOSUtilities.InverseLerpUnclamped(10f, 20f, 5f));
        Assert.Equal(0f, LOSUtilities.InverseLerpUnclamped(3f, 3f, 7f));
    }

    [Fact]
    public void SphereCastFindsTheFilteredObjectsOnTheWay()
    {
        foreach ((string name, float x, float y) in new[] { ("OnTheWay", 5f, 0f), ("Aside", 5f, 3f), ("AtStart", 0f, 0f), ("Skipped", 7f, 0f), ("Beyond", 20f, 0f) })
            Host.Make(name, null).AddComponent<SphereCollider>().transform.position = new Vector3(x, y, 0f);

        // The sweep goes from the origin to x 10 with radius 1. Only OnTheWay is reported: the
        // asserted result leaves out the collider at the start point, the one 3 units aside, the
        // one beyond the end and the one the filter rejects by name.
        List<GameObject> hits = LOSUtilities.SphereRaycastFromTo(Vector3.zero, new Vector3(10f, 0f, 0f), 1f, collider => collider.name != "Skipped");
        Assert.Equal(new[] { "OnTheWay" }, hits.Select(hit => hit.name));
    }

    [Fact]
    public void StepUtilitiesGiveReadableSteps()
    {
        // The precision is the power of ten at or below the magnitude, so −350 gives 100 and 0.035
        // gives 0.01. A value of 0 falls back to 1.
        Assert.Equal(100f, StepUtilities.GetPrecision(-350f));
        Assert.Equal(0.01f, StepUtilities.GetPrecision(0.035f), 6);
        Assert.Equal(1f, StepUtilities.GetPrecision(0f));
        Assert.Equal(3.14f, StepUtilities.RoundToPrecision(3.14159f, 0.01f), 5);
        Assert.Equal(3.1f, StepUtilities.FloorToPrecision(3.19f, 0.1f), 5);
        Assert.Equal(3.2f, StepUtilities.CeilToPrecision(3.11f, 0.1f), 5);

        // Spanning 70 in about 6 steps gives the readable step 20, which needs 4 steps and a
        // maximum of 80 to cover 70. GetSteps lists the values below 70, and the reversed list
        // counts down from 70 instead. A count of zero or less throws.
        StepUtilities.StepInfo info = StepUtilities.GetSimpleStepInfo(0f, 70f, 6f);
        Assert.Equal((20f, 4f, 80f), (info.simpleStep, info.stepNumber, info.maxStep));
        Assert.Equal(new[] { 0f, 20f, 40f, 60f }, StepUtilities.GetSteps(0f, 70f, 6f));
        Assert.Equal(new[] { 70f, 50f, 30f, 10f }, StepUtilities.GetSteps(0f, 70f, 6f, true));
        Assert.Equal(new[] { 0f, 5f, 10f }, StepUtilities.GetSteps(0f, 15f, 3f));

        Assert.Throws<ArgumentOutOfRangeException>(() => StepUtilities.GetSimpleStepInfo(0f, 10f, 0f));
        Assert.Throws<ArgumentOutOfRangeException>(() => StepUtilities.GetSteps(0f, 10f, -1f));
    }

    [Fact]
    public void TimeCounterCountsAgainstItsLimit()
    {
        TimeCounter counter = new TimeCounter();
        counter.Launch(2f);
        // Sixty frames make one second, so a 2 s limit has 1 s elapsed and 1 s remaining at this
        // point.
        for (int frame = 0; frame < 60; frame++)
            EngineLoop.RunFrame();
        Assert.Equal(1f, counter.Elapsed, 4);
        Assert.Equal(1f, counter.Remaining, 4);
        Assert.False(counter.Done);
        // After 150 frames, 2.5 s have passed. ElapsedClamped stops at the 2 s limit and Remaining
        // stops at 0.
        for (int frame = 0; frame < 90; frame++)
            EngineLoop.RunFrame();
        Assert.True(counter.Done);
        Assert.Equal(2f, counter.ElapsedClamped);
        Assert.Equal(0f, counter.Remaining);

        // Launch with no limit restarts the count from zero. ElapsedClamped and Remaining then
        // throw, because there is no limit to measure against.
        counter.Launch();
        EngineLoop.RunFrame();
        Assert.False(counter.Done);
        Assert.Equal(1f / 60f, counter.Elapsed, 5);
        Assert.Throws<InvalidOperationException>(() => counter.ElapsedClamped);
        Assert.Throws<InvalidOperationException>(() => counter.Remaining);
    }

    [Fact]
    public void TextureIsCopiedOutOfARenderTextureAndTheActiveOneRestored()
    {
        RenderTexture previous = new RenderTexture(8, 8, 0);
        RenderTexture.active = previous;
        // The copy takes the size of the source render texture, and the previously active render
        // texture is made active again afterwards.
        Texture2D texture = TextureUtilities.ExtractTexture2DFromRenderTexture(new RenderTexture(64, 32, 0));
        Assert.Equal((64, 32), (texture.width, texture.height));
        Assert.Same(previous, RenderTexture.active);
    }

    [Fact]
    public void StateMachineEntersAndExitsOncePerSwitchAndEndsOnNull()
    {
        List<string> log = new List<string>();
        LoggingState last = new LoggingState("B", log, null);
        LoggingState first = new LoggingState("A", log, last);
        last.Next = last;
        StateMachine machine = new StateMachine(first);
        // Only one switch is logged because B returning itself does not count as a switch: B is
        // not exited and entered again. ToString shows the current state's type in quotes.
        machine.Process();
        machine.Process();
        Assert.Equal(new[] { "Enter A", "Exit A", "Enter B" }, log);
        Assert.Contains("'LoggingState'", machine.ToString());

        // A null next state exits B once and ends the machine. A further Process adds nothing to
        // the log, ToString shows '-', and a machine built with a null state can be processed
        // without failing.
        last.Next = null;
        machine.Process();
        machine.Process();
        Assert.Equal(new[] { "Enter A", "Exit A", "Enter B", "Exit B" }, log);
        Assert.Contains("'-'", machine.ToString());
        new StateMachine(null).Process();
    }

    [Fact]
    public void StatusObserverCallsBackOnlyOnARealChange()
    {
        PlatformLeaning.StatusType[] seen = null;
        StatusObserver<PlatformLeaning.StatusType> platform = new StatusObserver<PlatformLeaning.StatusType>(PlatformLeaning.StatusType.Done);
        platform.OnChanged = (oldStatus, newStatus) => seen = new[] { oldStatus, newStatus };
        // Setting the value the observer already holds does not call OnChanged. Only a different
        // value calls it, with the old value first and the new value second.
        platform.Status = PlatformLeaning.StatusType.Done;
        Assert.Null(seen);
        platform.Status = PlatformLeaning.StatusType.Flattening;
        Assert.Equal(new[] { PlatformLeaning.StatusType.Done, PlatformLeaning.StatusType.Flattening }, seen);
        Assert.Equal(PlatformLeaning.StatusType.Flattening, platform.Status);
    }

    /// <summary>
    /// A state that appends "Enter" and "Exit" with its name to a shared log, and returns whatever
    /// Next holds when it is processed.
    /// </summary>
    private class LoggingState : State
    {
        private readonly string _name;
        private readonly List<string> _log;
        public State Next;

        public LoggingState(string name, List<string> log, State next)
        {
            _name = name;
            _log = log;
            Next = next;
        }

        public override void Enter() => _log.Add("Enter " + _name);
        public override State Process() => Next;
        public override void Exit() => _log.Add("Exit " + _name);
    }
}
