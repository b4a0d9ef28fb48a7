// The start: sets the device, registers the phone SDK's activity and the two scenes, loads "start",
// then runs the frames a player's commands ask for, one command a line on standard input.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--platform": Application.platform = Enum.Parse<RuntimePlatform>(args[i + 1]); break;
                case "--language": Application.systemLanguage = Enum.Parse<SystemLanguage>(args[i + 1]); break;
                case "--data": Application.persistentDataPath = Path.GetFullPath(args[i + 1]); break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        }
        SdkActivity.Install();
        Scenes.Register();
        Engine.LoadFirstScene("start");

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "click": Console.WriteLine(Click(arg)); break;
                case "tap": Engine.Tap(); break;
                case "key":
                    if (Enum.TryParse(arg, out KeyCode key)) Engine.Key(key);
                    else Console.WriteLine("unknown key " + arg);
                    break;
                case "wait":
                    if (float.TryParse(arg, out float seconds)) Engine.Run(seconds);
                    else Console.WriteLine("wait takes seconds, e.g. wait 2");
                    break;
                case "screen": Console.Write(Screen()); break;
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("unknown command " + words[0] + " (click PATH, tap, key NAME, wait SECONDS, screen, quit)"); break;
            }
        }
        return 0;
    }

    /// <summary>Clicks the Button or Toggle at a hierarchy path, as a finger would, then runs a frame.</summary>
    public static string Click(string path)
    {
        GameObject go = Engine.Lookup(path);
        if (go == null) return "refused: nothing at " + path;
        if (!go.activeInHierarchy) return "refused: " + path + " is not active";
        if (go.transform.lossyScale.x == 0) return "refused: " + path + " is not shown";
        Selectable selectable;
        if (!go.TryGetComponent(out selectable)) return "refused: " + path + " is not a button";
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            if (t.gameObject.TryGetComponent(out CanvasGroup group) && !group.interactable) return "refused: " + path + " is not interactable";
        }
        if (!selectable.interactable) return "refused: " + path + " is not interactable";
        if (selectable is Button button) button.onClick.Invoke();
        else ((Toggle)selectable).Click();
        Engine.Step();
        return "clicked " + path;
    }

    /// <summary>Every active Text as "PATH: text", but for those scaled to nothing (hidden by a tween).</summary>
    public static string Screen()
    {
        var sb = new System.Text.StringBuilder();
        foreach (GameObject go in Engine.SceneObjects())
        {
            if (!go.activeInHierarchy || !go.TryGetComponent(out Text text) || go.transform.lossyScale.x == 0) continue;
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            sb.Append(path).Append(": ").Append(text.text.Replace("\n", " ")).Append('\n');
        }
        return sb.ToString();
    }
}
