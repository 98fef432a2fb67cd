using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the host does, from an empty world and the Variables' first values, with a
/// centre-of-pressure recording that sways.
/// </summary>
public static class App
{
    private static readonly string _recording = Path.Combine(Path.GetTempPath(), "adaptation-test-cop.txt");

    public static Host StartMenu()
    {
        EngineLoop.Reset();
        Variables.PatientAge = 0;
        Variables.Autovalidate = Variables.Random = Variables.BeginWithToesDown = false;
        Variables.Trial_ToesDown = Enumerable.Repeat(Trial.Default(), 5).ToArray();
        Variables.Trial_ToesUp = Enumerable.Repeat(Trial.Default(), 5).ToArray();
        File.WriteAllLines(_recording, Enumerable.Range(0, 240).Select(i => FormattableString.Invariant($"{0.5 + 0.05 * Math.Sin(i / 7.0)} {0.5 + 0.1 * Math.Sin(i / 5.0)}")));
        Environment.SetEnvironmentVariable("STATICVR_RECORDING", _recording);
        Host host = new Host();
        host.LoadMenu();
        EngineLoop.RunFrame();
        return host;
    }

    public static string Do(this Host host, params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
            host.Execute(command, output);
        return output.ToString();
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static ADTStateSharedData Shared => Find<StateMachineRunner>("StateMachineRunner").adtSharedData;

    public static string MachineState => Find<StateMachineRunner>("StateMachineRunner").StateMachineDebug();

    // Runs frames until the state machine is in `state`, at most a minute of frames.
    public static void RunUntil(string state)
    {
        for (int frame = 0; frame < 3600 && !MachineState.Contains($"'{state}'"); frame++)
            EngineLoop.RunFrame();
        Assert.Contains($"'{state}'", MachineState);
    }
}
