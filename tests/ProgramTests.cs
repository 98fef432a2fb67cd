/*
 * Runs the program's jobs end to end, the way a user would. Each test starts from App.StartMenu,
 * sends text commands through Host.Do, runs frames, and then checks screen objects found by name,
 * the static Variables and the state machine's debug string. The first Start click leaves the menu
 * for the exercise screen, and the second begins the trials. The machine moves through ChooseNext,
 * Recording, Validating and Interrupting until it reads '-'. Each trial's result is stored in
 * Variables.Trial_ToesDown or Trial_ToesUp and is also shown on tiles, gauges and graphs, so the
 * tests compare the stored Trial with what the screen shows. One test instead launches the built
 * assembly as a separate dotnet process with --autostart and reads its console output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static App;

/// <summary>
/// The program's jobs, run through the host's screens and frame loop as a user runs them.
/// </summary>
public class ProgramTests
{
    [Fact]
    public void AgeIsAcceptedOrRefused()
    {
        Host host = StartMenu();
        host.Do("type Age 72");
        Assert.Equal(72, Variables.PatientAge);
        Assert.Equal(UIConstants.InputFieldNormalColor, Find<Image>("Age").color);
        Assert.True(Find<Button>("Start").interactable);

        // Text that is not a number, and a missing value, both mark the field as erroneous and
        // disable Start. The last valid age, 72, is kept.
        foreach (string refused in new[] { "type Age 7a", "type Age" })
        {
            host.Do(refused);
            Assert.Equal(UIConstants.InputFieldErroneousColor, Find<Image>("Age").color);
            Assert.False(Find<Button>("Start").interactable);
        }
        Assert.Equal(72, Variables.PatientAge);
    }

    [Fact]
    public void FirstLeaningTogglesLabelsAndDropdownStayInStep()
    {
        Host host = StartMenu();
        // The menu starts with toes-down first, in the toggle and in Variables alike.
        Assert.True(Find<Toggle>("ToesDown").isOn);
        Assert.True(Variables.BeginWithToesDown);

        // Clicking the label works like clicking its toggle. The dropdown follows with 1 for
        // toes-up and 0 for toes-down.
        host.Do("click ToesUpLabel");
        Assert.True(Find<Toggle>("ToesUp").isOn);
        Assert.False(Find<Toggle>("ToesDown").isOn);
        Assert.Equal(1, Find<Dropdown>("FirstLeaning").value);
        Assert.False(Variables.BeginWithToesDown);

        // Clicking the toggle that is on keeps it on.
        host.Do("click ToesUp", "click ToesUpLabel");
        Assert.True(Find<Toggle>("ToesUp").isOn);
        Assert.False(Variables.BeginWithToesDown);

        host.Do("click ToesDown");
        Assert.Equal(0, Find<Dropdown>("FirstLeaning").value);
        Assert.True(Variables.BeginWithToesDown);
    }

    [Fact]
    public void OptionsSetTheVariables()
    {
        Host host = StartMenu();
        // Each click flips one option, so a second click on RandomOrder turns it off again.
        host.Do("click Autovalidation", "click RandomOrder");
        Assert.True(Variables.Autovalidate);
        Assert.True(Variables.Random);
        host.Do("click RandomOrder");
        Assert.False(Variables.Random);
    }

    [Fact]
    public void MenuStartOpensTheTestScreenAndTheLogoGrowsThenPulses()
    {
        Host host = StartMenu();
        Transform logo = GameObject.Find("Logo").transform;
        // The logo starts nearly invisible, below a tenth of its full scale.
        Assert.True(logo.localScale.x < 0.1f);
        // The logo runs on the wall clock: it has grown after 3 s, then stays between 0.95 and 1.
        Thread.Sleep(3200);
        host.Do("wait 0");
        Assert.InRange(logo.localScale.x, 0.95f, 1f);

        // An unknown command and a click on a name with no active object produce messages in the
        // output instead of throwing.
        Assert.Contains("Unknown command", host.Do("jump"));
        Assert.Contains("No active object", host.Do("click Nothing"));
        // With a valid age, Start removes the menu, shows the screen named by CurrentExerciseName
        // and leaves the machine choosing ToesDown1 as the next trial.
        host.Do("type Age 40", "click Start");
        Assert.Null(GameObject.Find("Menu"));
        Assert.NotNull(GameObject.Find(Variables.CurrentExerciseName));
        Assert.Contains("'ChooseNext'", MachineState);
        Assert.Equal(TrialTile.StatusType.Next, Find<TrialTile>("ToesDown1").Status);
    }

    [Fact]
    public void AutostartClicksBothStartButtons()
    {
        // Launches the assembly that holds Host with --autostart. Commands are sent on standard
        // input, and closing the input ends the command list.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", $"\"{typeof(Host).Assembly.Location}\" --autostart")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using Process process = Process.Start(start);
        process.StandardInput.WriteLine("wait 0.5");
        process.StandardInput.WriteLine("show");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();

        Assert.Contains("Menu : AutoStart triggered", output);
        // Single checks that the exercise screen's autostart fires exactly once, even though the
        // program presses two Start buttons.
        Assert.Single(output.Split('\n'), line => line.Contains("Exercice : AutoStart triggered"));
        Assert.Contains("Start (not interactable)", output);
        // Half a second after autostart, the first trial is already recording.
        Assert.Contains("processing 'Recording'", output);
    }

    [Fact]
    public void TheTestRunsTenTrialsThatAreRecordedAndScored()
    {
        Host host = StartMenu();
        host.Do("type Age 65", "click Start", "click Start");
        Assert.False(Find<Button>("Start").interactable);
        Assert.True(Find<Button>("Fall").interactable);
        Assert.Equal(TrialTile.StatusType.InProgress, Find<TrialTile>("ToesDown1").Status);

        // After one second of 60 frames, the platform leans forward by 8°, and the graph holds
        // about one sample per frame.
        host.Do("wait 1");
        Assert.Equal(8f, Find<PlatformLeaning>("PlatformLeaning").Current, 3);
        Assert.Equal(8f, GameObject.Find("Platform").transform.rotation.eulerAngles.x, 3);
        Assert.InRange(Find<ProgressBar>("ToesDown1Progress").Progress, 0.3f, 0.5f);
        Assert.InRange(Find<YCOGGraphRenderer>("YCOGGraph").SamplesRaw.Count, 55, 65);

        List<string> order = new List<string>();
        for (int trial = 0; trial < 10; trial++)
        {
            // Each pass waits for the end of one trial and follows whichever tile the machine has
            // picked.
            RunUntil("Validating");
            TrialTile tile = Shared.CurrentTrialTile;
            order.Add(tile.name);
            Assert.Equal(TrialTile.StatusType.Done, tile.Status);
            Trial stored = (tile.ToesUp ? Variables.Trial_ToesUp : Variables.Trial_ToesDown)[tile.Index];
            // A second trial is scored on its own samples only.
            Assert.InRange(stored.YCOGGraph.Count, 118, 122);
            // The stored energy equals a fresh computation on the stored samples. It also stays
            // inside the gauge's 0–200 scale and matches the value on the tile.
            Assert.Equal(SwayEnergyComputer.Compute(stored.YCOGGraph), stored.SwayEnergy);
            Assert.InRange(stored.SwayEnergy, 1f, 199f);
            Assert.Equal(stored.SwayEnergy, tile.SwayEnergy);
            Assert.NotNull(stored.YGraphTexture);
            host.Do("wait 1");
            float norm = Variables.GetNorm(tile.ToesUp, tile.Index);
            // The gauge fill is energy / 200. It turns orange only when the energy is above the
            // norm for that leaning and trial index.
            Assert.Equal(stored.SwayEnergy / 200f, Find<ProgressBar>(tile.name + "SwayEnergy").Progress, 2);
            Assert.Equal(stored.SwayEnergy > norm ? UIConstants.Orange : UIConstants.Blue, Find<Image>(tile.name + "SwayEnergy").color);
            host.Do("click Validate");
            if (tile.name == "ToesDown5")
            {
                // Toes-up trials tilt the platform backward.
                RunUntil("Recording");
                host.Do("wait 0.5");
                // 352° is −8°: the same 8° tilt as toes-down trials, but backward.
                Assert.Equal(352f, GameObject.Find("Platform").transform.rotation.eulerAngles.x, 3);
            }
        }
        // By default, all five toes-down trials run before the toes-up ones.
        Assert.Equal(new[] { "ToesDown1", "ToesDown2", "ToesDown3", "ToesDown4", "ToesDown5", "ToesUp1", "ToesUp2", "ToesUp3", "ToesUp4", "ToesUp5" }, order);
    }

    [Fact]
    public void ValidationPopupShowsTheIconsThenValidateOrFallGoesOn()
    {
        Host host = StartMenu();
        host.Do("type Age 30", "click Start", "click Start");
        RunUntil("Validating");
        host.Do("wait 0");
        // After the first trial, its icon is done, the second icon is next, and all toes-up icons
        // are still waiting.
        Assert.Equal(new[] { "DoneIcon", "NextIcon", "WaitingIcon", "WaitingIcon", "WaitingIcon" }, Icons("ToesDownIcons"));
        Assert.Equal(Enumerable.Repeat("WaitingIcon", 5), Icons("ToesUpIcons"));

        // Validate closes the popup and hands control back to ChooseNext.
        host.Do("click Validate");
        Assert.Null(GameObject.Find("ValidationPopup"));
        Assert.Contains("'ChooseNext'", MachineState);
        RunUntil("Validating");
        host.Do("wait 0");
        Assert.Equal(new[] { "DoneIcon", "DoneIcon", "NextIcon", "WaitingIcon", "WaitingIcon" }, Icons("ToesDownIcons"));

        // Marking a fall in the popup flags only the second trial and fills its gauge (200 / 200 =
        // 1). It disables the tile's NoFall button, and no active object named ToesDown2Fall
        // remains. Then the third trial becomes next.
        host.Do("click ValidationFall", "wait 1");
        Assert.True(Variables.Trial_ToesDown[1].Fall);
        Assert.False(Variables.Trial_ToesDown[0].Fall);
        Assert.Equal(1f, Find<ProgressBar>("ToesDown2SwayEnergy").Progress, 3);
        Assert.False(Find<Button>("ToesDown2NoFall").interactable);
        Assert.Null(GameObject.Find("ToesDown2Fall"));
        Assert.Equal(TrialTile.StatusType.Next, Find<TrialTile>("ToesDown3").Status);
        AssertFallShown("ToesDown2");
    }

    [Fact]
    public void FallDuringATrialStopsItAndMarksItAsAFall()
    {
        Host host = StartMenu();
        // Fall during recording moves the machine straight to ChooseNext. It keeps the trial as
        // done and flagged as a fall, and starts flattening the platform.
        host.Do("type Age 30", "click Start", "click Start", "wait 1", "click Fall", "wait 0");
        Assert.Contains("'ChooseNext'", MachineState);
        Assert.True(Variables.Trial_ToesDown[0].Fall);
        Assert.Equal(TrialTile.StatusType.Done, Find<TrialTile>("ToesDown1").Status);
        Assert.Equal(PlatformLeaning.StatusType.Flattening, Find<PlatformLeaning>("PlatformLeaning").Status);
        Assert.False(Find<Button>("Fall").interactable);
        int samples = Find<YCOGGraphRenderer>("YCOGGraph").SamplesRaw.Count;
        // The sample count does not change over half a second, so recording stopped when Fall was
        // clicked.
        host.Do("wait 0.5");
        Assert.Equal(samples, Find<YCOGGraphRenderer>("YCOGGraph").SamplesRaw.Count);
        AssertFallShown("ToesDown1");

        // The next trial starts by itself once the platform is flat.
        RunUntil("Recording");
        Assert.Equal("ToesDown2", Shared.CurrentTrialTile.name);
    }

    [Fact]
    public void InterruptionFlattensAndResumeRunsTheSameTrialAgain()
    {
        Host host = StartMenu();
        // Interrupted before the platform has moved, it is level at once and the trial can run again.
        host.Do("type Age 30", "click Start", "click Start", "click Interrupt");
        // When Interrupt is clicked before the platform has tilted, the platform is reported level
        // at once instead of flattening.
        Assert.Equal(PlatformLeaning.StatusType.Done, Find<PlatformLeaning>("PlatformLeaning").Status);
        host.Do("click Resume");
        RunUntil("Recording");

        host.Do("wait 1", "click Interrupt");
        Assert.Equal(TrialTile.StatusType.Interrupted, Find<TrialTile>("ToesDown1").Status);
        Assert.Equal(PlatformLeaning.StatusType.Flattening, Find<PlatformLeaning>("PlatformLeaning").Status);
        Assert.NotNull(GameObject.Find("InterruptionPopup"));
        Assert.False(Find<Button>("Interrupt").interactable);

        // Three seconds later, the machine is still interrupting: it waits for Resume and does not
        // move on by itself.
        host.Do("wait 3");
        Assert.Contains("'Interrupting'", MachineState);
        host.Do("click Resume");
        Assert.Null(GameObject.Find("InterruptionPopup"));
        // Resume runs the same trial again. Its stored graph holds only the new run's samples,
        // about 120, not those of the interrupted run added to them.
        RunUntil("Validating");
        Assert.Equal("ToesDown1", Shared.CurrentTrialTile.name);
        Assert.InRange(Variables.Trial_ToesDown[0].YCOGGraph.Count, 118, 122);
    }

    [Fact]
    public void ResultsShowEachTrialAndAFallCanBeToggledAfterwards()
    {
        Host host = StartMenu();
        // Age 75 falls in AgeRange.From70To79, the range the norm lookup below uses.
        // Autovalidation lets the whole test run without a popup.
        host.Do("type Age 75", "click Autovalidation", "click Start", "click Start");
        Assert.False(Find<Button>("Results").interactable);
        // Results stays disabled until the machine has ended, and all three control buttons are
        // disabled at the end.
        RunUntil("-");
        Assert.True(Find<Button>("Results").interactable);
        Assert.False(Find<Button>("Start").interactable);
        Assert.False(Find<Button>("Fall").interactable);
        Assert.False(Find<Button>("Interrupt").interactable);

        host.Do("click Results", "wait 1");
        foreach (bool toesUp in new[] { false, true })
        {
            for (int index = 0; index < 5; index++)
            {
                string name = (toesUp ? "ToesUp" : "ToesDown") + (index + 1);
                Trial trial = (toesUp ? Variables.Trial_ToesUp : Variables.Trial_ToesDown)[index];
                // Each gauge shows the rounded energy, its norm mark at norm / 200 of the height,
                // and the graph texture stored with the trial.
                Assert.Equal($"{Mathf.RoundToInt(trial.SwayEnergy)}", Find<Text>(name + "GaugeValue").text);
                float norm = (toesUp ? Variables.NormativeValue_ToesUp : Variables.NormativeValue_ToesDown)[Variables.AgeRange.From70To79][index];
                Assert.Equal(norm / 200f, Find<RectTransform>(name + "GaugeNorm").anchorMin.y, 4);
                Assert.Same(trial.YGraphTexture, Find<RawImage>(name + "Graph").texture);
            }
        }

        // A fall can be set and cleared after the test is over. NoFall brings back the measured
        // energy on the text and on the bar, and removes the graph's fall mark.
        host.Do("click ToesUp2Fall", "wait 1");
        Assert.True(Variables.Trial_ToesUp[1].Fall);
        AssertFallShown("ToesUp2");
        host.Do("click ToesUp2NoFall", "wait 1");
        Assert.False(Variables.Trial_ToesUp[1].Fall);
        Assert.Null(GameObject.Find("ToesUp2GraphFall"));
        Assert.Equal($"{Mathf.RoundToInt(Variables.Trial_ToesUp[1].SwayEnergy)}", Find<Text>("ToesUp2GaugeValue").text);
        Assert.Equal(Variables.Trial_ToesUp[1].SwayEnergy / 200f, Find<ProgressBar>("ToesUp2SwayEnergy").Progress, 2);
    }

    [Fact]
    public void GraduationsSpanHalfTheSensorHeightEachWay()
    {
        Host host = StartMenu();
        host.Do("type Age 30", "click Start");
        // The sensor is 40 cm high, so the graduations run to 20 each way, in steps of 5. The
        // first top label sits on the top edge and the first bottom label sits on the bottom edge.
        Assert.Equal(20f, PlatformDimensions.sensorArea.y / 2f);
        Assert.Equal(new[] { "20", "15", "10", "5" }, Labels("GraduationsTop"));
        Assert.Equal(new[] { "-20", "-15", "-10", "-5" }, Labels("GraduationsBottom"));
        Assert.Equal(1f, ((RectTransform)GameObject.Find("GraduationsTop").transform.GetChild(0)).anchorMin.y);
        Assert.Equal(0f, ((RectTransform)GameObject.Find("GraduationsBottom").transform.GetChild(0)).anchorMax.y);
    }

    [Fact]
    public void TrialsGoInOrderFromTheChosenLeaningAndAutovalidationSkipsThePopup()
    {
        Host host = StartMenu();
        // Choosing toes-up first reverses the leaning order, while trials within each leaning
        // still run from 1 to 5.
        host.Do("type Age 30", "click ToesUp", "click Autovalidation", "click Start", "click Start");
        Assert.Equal(new[] { "ToesUp1", "ToesUp2", "ToesUp3", "ToesUp4", "ToesUp5", "ToesDown1", "ToesDown2", "ToesDown3", "ToesDown4", "ToesDown5" }, RunAllTrials());
    }

    [Fact]
    public void RandomOrderPicksALeaningAtRandomThenItsLowestTrialLeft()
    {
        Host host = StartMenu();
        host.Do("type Age 30", "click RandomOrder", "click Autovalidation", "click Start");
        // Fifty picks before any trial has run return only ToesDown1 and ToesUp1. So the leaning
        // varies, but the pick is always the lowest trial left.
        Assert.Equal(new[] { "ToesDown1", "ToesUp1" }, Enumerable.Range(0, 50).Select(_ => ChooseNext.PickNext(Shared).name).Distinct().OrderBy(name => name));
        host.Do("click Start");
        List<string> order = RunAllTrials();
        // All ten trials run once each, and within each leaning they run in index order.
        Assert.Equal(10, order.Distinct().Count());
        foreach (string leaning in new[] { "ToesDown", "ToesUp" })
            Assert.Equal(Enumerable.Range(1, 5).Select(i => leaning + i), order.Where(name => name.StartsWith(leaning)));
    }

    // Runs the whole test with autovalidation: the trials in the order they ran.
    private static List<string> RunAllTrials()
    {
        // At most 36000 frames, which is ten minutes at 60 frames a second. Each frame checks that
        // no validation popup appears, and a tile is recorded only when the current tile changes.
        List<string> order = new List<string>();
        for (int frame = 0; frame < 36000 && !MachineState.Contains("'-'"); frame++)
        {
            EngineLoop.RunFrame();
            Assert.Null(GameObject.Find("ValidationPopup"));
            if (Shared.CurrentTrialTile != null && order.LastOrDefault() != Shared.CurrentTrialTile.name)
                order.Add(Shared.CurrentTrialTile.name);
        }
        return order;
    }

    // The gauge full and the graph's fall mark shown, whether the results are shown or not.
    private static void AssertFallShown(string tile)
    {
        // A fall shows as an energy of 200, the full scale used for every gauge, together with an
        // active first child on the graph, which is its fall mark. Single also checks that exactly
        // one gauge and one graph carry the tile's name across both leanings.
        Assert.Equal(200f, Shared.SwayGaugeContainerToesDown.Concat(Shared.SwayGaugeContainerToesUp).Single(g => g.name == tile + "Gauge").SwayEnergy);
        Assert.True(Shared.GraphTilesToesDown.Concat(Shared.GraphTilesToesUp).Single(g => g.name == tile + "Graph").transform.GetChild(0).gameObject.activeSelf);
    }

    /// <summary>
    /// Lists the container's children by name, in sibling order.
    /// </summary>
    private static IEnumerable<string> Icons(string container) =>
        GameObject.Find(container).transform.Cast<Transform>().Select(t => t.gameObject.name);

    /// <summary>
    /// Lists the text of each child, in sibling order.
    /// </summary>
    private static IEnumerable<string> Labels(string dispenser) =>
        GameObject.Find(dispenser).transform.Cast<Transform>().Select(t => t.GetComponent<Text>().text);
}
