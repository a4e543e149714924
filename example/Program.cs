// Host side: the start. Registers the scene builders, loads "Main", runs frames in real time and
// takes typed commands from standard input (one a line). Not part of the game.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

static class Program
{
    static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
    static readonly Queue<Action> perFrame = new Queue<Action>(); // one action before each coming frame
    static double waitUntil;
    static readonly Stopwatch clock = Stopwatch.StartNew();

    static int Main(string[] args)
    {
        MainScene.WebGL = args.Contains("--webgl");
        MainScene.Windows = args.Contains("--windows");
        RegisterScenes();
        SceneManager.LoadScene("Main");

        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) commands.Enqueue(line);
            commands.Enqueue("quit");
        }) { IsBackground = true };
        reader.Start();

        while (!Player.QuitRequested)
        {
            var start = clock.Elapsed.TotalSeconds;
            if (perFrame.Count > 0) perFrame.Dequeue()();
            else if (start >= waitUntil && commands.TryDequeue(out var cmd)) Run(cmd.Trim());
            Player.Frame();   // also the frame that sends OnApplicationQuit after a quit
            var left = 1.0 / 60 - (clock.Elapsed.TotalSeconds - start);
            if (left > 0) Thread.Sleep(TimeSpan.FromSeconds(left));
        }
        Console.Out.Flush();
        return 0;
    }

    internal static void RegisterScenes()
    {
        Player.RegisterScene("Main", MainScene.Build);
        Player.RegisterScene("MainMenu", MainMenuScene.Build);
        Player.RegisterScene("Lobby", LobbyScene.Build);
        Player.RegisterScene("TripleChance", TripleChanceScene.Build);
        Player.RegisterScene("Lucky_Card", LuckyCardScene.Build);
        Player.RegisterScene("Spin_95_Timer", Spin95Scene.Build);
    }

    static void Run(string line)
    {
        if (line.Length == 0 || line.StartsWith("#")) return;
        Console.WriteLine("> " + line);
        var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string cmd = parts[0].ToLowerInvariant(), rest = parts.Length > 1 ? parts[1].Trim() : "";
        try
        {
            switch (cmd)
            {
                case "show": Show(rest); break;
                case "click": Click(rest, PointerEventData.InputButton.Left); break;
                case "rclick": Click(rest, PointerEventData.InputButton.Right); break;
                case "type": TypeInto(rest); break;
                case "key":
                    if (Enum.TryParse<KeyCode>(rest, true, out var k)) Input.PressKey(k);
                    else Console.WriteLine("error: unknown key '" + rest + "'");
                    break;
                case "scan":
                    for (int i = 0; i < rest.Length; i += 4) { var chunk = rest.Substring(i, Math.Min(4, rest.Length - i)); perFrame.Enqueue(() => Input.TypeString(chunk)); }
                    perFrame.Enqueue(() => Input.PressKey(KeyCode.Return));
                    break;
                case "wait":
                    if (double.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var s))
                        waitUntil = clock.Elapsed.TotalSeconds + s;
                    else Console.WriteLine("error: wait needs seconds");
                    break;
                case "scenes": Scenes(); break;
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("error: unknown command '" + cmd + "' (show, click, rclick, type, key, scan, wait, scenes, quit)"); break;
            }
        }
        catch (Exception e) { Console.WriteLine("error: " + e.Message); }
    }

    // Active objects in scene order (depth first, siblings in order).
    static IEnumerable<GameObject> Active() => Player.AllObjects.Where(g => g != null && g.activeInHierarchy);

    internal static string PathOf(GameObject g)
    {
        var names = new List<string>();
        for (var t = g.transform; t != null; t = t.parent) names.Insert(0, t.name);
        return string.Join("/", names);
    }

    // NAME or a Parent/Child path (matched against the end of the object's path).
    static GameObject Find(string name)
    {
        var want = name.Split('/');
        foreach (var g in Active())
        {
            var path = PathOf(g).Split('/');
            if (path.Length >= want.Length && path.Skip(path.Length - want.Length).SequenceEqual(want)) return g;
        }
        Console.WriteLine("error: no active object named '" + name + "'");
        return null;
    }

    static bool Under(GameObject g, GameObject root)
    {
        for (var t = g.transform; t != null; t = t.parent) if (t.gameObject == root) return true;
        return false;
    }

    static bool InInput(GameObject g)
    {
        for (var t = g.transform; t != null; t = t.parent)
            if (t.GetComponent<TMP_InputField>() != null || t.GetComponent<InputField>() != null) return true;
        return false;
    }

    static void Show(string name)
    {
        GameObject root = null;
        if (name.Length > 0 && (root = Find(name)) == null) return;
        foreach (var g in Active())
        {
            if (root != null && !Under(g, root)) continue;
            var tmpIn = g.GetComponent<TMP_InputField>();
            var uiIn = g.GetComponent<InputField>();
            if (tmpIn != null && tmpIn.isActiveAndEnabled) Console.WriteLine($"  input  {g.name} = \"{tmpIn.text}\"");
            else if (uiIn != null && uiIn.isActiveAndEnabled) Console.WriteLine($"  input  {g.name} = \"{uiIn.text}\"");
            else if (!InInput(g))
            {
                var tmp = g.GetComponent<TMP_Text>();
                var txt = g.GetComponent<Text>();
                string s = tmp != null && tmp.isActiveAndEnabled ? tmp.text : txt != null && txt.isActiveAndEnabled ? txt.text : null;
                if (!string.IsNullOrEmpty(s)) Console.WriteLine($"  text   {g.name}: {s.Replace("\n", " | ")}");
            }
            var b = g.GetComponent<Button>();
            if (b != null && b.isActiveAndEnabled) Console.WriteLine($"  button {g.name}" + (b.interactable ? "" : " (not interactable)"));
            var tg = g.GetComponent<Toggle>();
            if (tg != null && tg.isActiveAndEnabled) Console.WriteLine($"  toggle {g.name} [{(tg.isOn ? "on" : "off")}]" + (tg.interactable ? "" : " (not interactable)"));
        }
    }

    static void Click(string name, PointerEventData.InputButton button)
    {
        var g = Find(name);
        if (g == null) return;
        if (!Pointer.Click(g, button)) Console.WriteLine("note: nothing on '" + name + "' reacted to the click");
    }

    static void TypeInto(string rest)
    {
        var parts = rest.Split(' ', 2);
        var g = Find(parts[0]);
        if (g == null) return;
        string text = parts.Length > 1 ? parts[1] : "";
        var tmp = g.GetComponent<TMP_InputField>();
        var ui = g.GetComponent<InputField>();
        if (tmp != null) tmp.text = text;
        else if (ui != null) ui.text = text;
        else Console.WriteLine("error: '" + parts[0] + "' is not an input field");
    }

    static void Scenes()
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            var s = SceneManager.GetSceneAt(i);
            Console.WriteLine("  " + s.name + (s.isLoaded ? "" : " (loading)") + (s == SceneManager.GetActiveScene() ? " (active)" : ""));
        }
        int kept = Player.AllObjects.Count(g => g.transform.parent == null && g.scene.name == "DontDestroyOnLoad");
        if (kept > 0) Console.WriteLine($"  DontDestroyOnLoad ({kept} objects)");
    }
}
