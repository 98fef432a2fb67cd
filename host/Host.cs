// The console host: does Unity's part for the program. It loads the menu, runs frames and turns
// typed commands into UI events, one command a line, a frame after each:
//   click NAME, type NAME TEXT, wait SECONDS, show.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class Host
{
    public static void Main(string[] args)
    {
        Host host = new Host();
        host.LoadMenu();
        EngineLoop.RunFrame();
        for (string line; (line = Console.ReadLine()) != null;)
            host.Execute(line, Console.Out);
    }

    public void Execute(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        int frames = 1;

        if ((command == "click" || command == "type") && target == null)
            output.WriteLine($"No active object named '{(words.Length > 1 ? words[1] : "")}'.");
        else if (command == "click")
            target.GetComponent<IPointerClickHandler>()?.OnPointerClick(new PointerEventData());
        else if (command == "type" && target.GetComponent<InputField>() != null)
            target.GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
        else if (command == "wait" && words.Length > 1 && float.TryParse(words[1], out float seconds))
            frames = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
        else if (command == "show")
            Show(output);
        else
            output.WriteLine($"Unknown command: '{line}'. Commands: click NAME, type NAME TEXT, wait SECONDS, show.");

        for (int i = 0; i < frames; i++)
            EngineLoop.RunFrame();
    }

    // Every active object, indented under its parent, with what it shows; last, the state machine.
    private static void Show(TextWriter output)
    {
        foreach (GameObject obj in EngineLoop.AllObjects().Where(o => o.activeInHierarchy))
        {
            int depth = 0;
            for (Transform t = obj.transform.parent; t != null; t = t.parent)
                depth++;
            output.WriteLine(new string(' ', 2 * depth) + obj.name + Describe(obj));
        }
        StateMachineRunner runner = EngineLoop.AllObjects().Select(o => o.GetComponent<StateMachineRunner>()).FirstOrDefault(r => r != null);
        if (runner != null)
            output.WriteLine(runner.StateMachineDebug());
    }

    private static string Describe(GameObject obj)
    {
        string text = "";
        if (obj.GetComponent<Text>() is Text label)
            text += $" \"{label.text}\"";
        if (obj.GetComponent<InputField>() is InputField field)
            text += $" \"{field.text}\"";
        if (obj.GetComponent<Dropdown>() is Dropdown dropdown)
            text += $" value {dropdown.value}";
        if (obj.GetComponent<Toggle>() is Toggle toggle)
            text += toggle.isOn ? " on" : " off";
        if (obj.GetComponent<ProgressBar>() is ProgressBar bar)
            text += $" progress {bar.Progress:F2}";
        if (obj.GetComponent<Image>() is Image image && image.enabled)
            text += $" colour {image.color}";
        if (obj.GetComponent<Selectable>() is Selectable selectable && !selectable.interactable)
            text += " (not interactable)";
        if (obj.GetComponent<PlatformLeaning>() is PlatformLeaning platform)
            text += $" tilt {platform.Current:F1} degrees, {platform.Status}";
        return text;
    }
}
