using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: builds the scenes from the game's classes, runs frames at a fixed step and
/// turns typed commands into input, one command a line.
/// </summary>
public static class Host
{
    public static void Main(string[] args)
    {
        // The game's data is written with '.' decimals: numbers use the invariant culture, and the
        // system's UI culture stays for the first launch's language.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start(args.Length > 0 ? args[0] : "first_scene");
        Run(Console.In);
        Engine.Flush();
    }

    /// <summary>Starts the game at a scene, as Unity does at launch.</summary>
    public static void Start(string scene)
    {
        Engine.SceneBuilder = Scenes.Build;
        Scenes.RegisterPrefabs();
        if (Scenes.LevelId(scene) is int id) PreLoadSceneController.idLevel = id;
        var build = Scenes.Build(scene);
        // Started past the boot scene, the objects it would have kept come first.
        if (scene != "first_scene" && build != null)
            Engine.SceneBuilder = name => name == scene ? () => { Scenes.Persistent(); build(); } : Scenes.Build(name);
        Engine.LoadSceneNow(scene);
        Engine.SceneBuilder = Scenes.Build;
    }

    public static void Run(TextReader input)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Engine.Flush();
            Engine.Out.WriteLine("> " + line);
            Command(line);
        }
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static void Command(string line)
    {
        Engine.Flush();
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Substring(w[0].Length).Trim();
        try
        {
            switch (w[0])
            {
                case "wait": Engine.Run(F(w[1])); break;
                case "press": Press(rest); break;
                case "tap": Pointer(new Vector3(F(w[1]), F(w[2])), new Vector3(F(w[1]), F(w[2])), 0); break;
                case "drag": Pointer(new Vector3(F(w[1]), F(w[2])), new Vector3(F(w[3]), F(w[4])), 20); break;
                case "pinch": Pinch(new Vector3(F(w[1]), F(w[2])), F(w[3]), F(w[4])); break;
                case "key" when w.Length > 1 && w[1] == "escape":
                    Input.Queue(new[] { new Input.Frame { keyDown = KeyCode.Escape }, new Input.Frame { keyUp = KeyCode.Escape } });
                    Engine.Run(2 * Engine.FrameStep);
                    break;
                case "show": Show(); break;
                case "prefs": foreach (var p in PlayerPrefs.Dump()) Engine.Out.WriteLine("  " + p); break;
                default: Engine.Out.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Engine.Out.WriteLine("bad command: " + line);
        }
    }

    /// <summary>Clicks the UI button at a path of active objects, then runs one frame.</summary>
    static void Press(string path)
    {
        var go = GameObject.Find(path);
        var button = go == null ? null : go.GetComponent<Button>();
        if (button == null) Engine.Out.WriteLine("no active button at " + path);
        else if (!button.Click()) Engine.Out.WriteLine("button " + path + " is not interactable");
        Engine.Step();
    }

    /// <summary>A press at one point of the map (world units of the main camera), moved to another
    /// over some frames and released: the mouse and one touch, as a phone gives both.</summary>
    static void Pointer(Vector3 from, Vector3 to, int moves)
    {
        var cam = Camera.main;
        if (cam == null) { Engine.Out.WriteLine("no main camera"); return; }
        Vector3 a = cam.WorldToScreenPoint(from), b = cam.WorldToScreenPoint(to), last = a;
        var frames = new System.Collections.Generic.List<Input.Frame>();
        for (int i = 0; i <= moves + 1; i++)
        {
            Vector3 p = i == 0 ? a : a + (b - a) * Math.Min(1f, (float)i / Math.Max(1, moves));
            var phase = i == 0 ? TouchPhase.Began : i == moves + 1 ? TouchPhase.Ended : TouchPhase.Moved;
            frames.Add(new Input.Frame
            {
                mouse = p, down = i == 0, up = i == moves + 1,
                touches = new[] { new Touch { position = p, deltaPosition = p - last, phase = phase } }
            });
            last = p;
        }
        Input.Queue(frames);
        Engine.Run(frames.Count * Engine.FrameStep);
    }

    /// <summary>Two fingers around a point of the map, moved from one distance apart to another
    /// (world units at the gesture's start) over 20 frames; the mouse stays at the point.</summary>
    static void Pinch(Vector3 at, float from, float to)
    {
        var cam = Camera.main;
        if (cam == null) { Engine.Out.WriteLine("no main camera"); return; }
        Vector3 centre = cam.WorldToScreenPoint(at);
        float pixels = cam.WorldToScreenPoint(at + new Vector3(1, 0)).x - centre.x;
        var frames = new System.Collections.Generic.List<Input.Frame>();
        float last = from;
        for (int i = 0; i <= 21; i++)
        {
            float d = from + (to - from) * Math.Min(1f, i / 20f);
            var phase = i == 0 ? TouchPhase.Began : i == 21 ? TouchPhase.Ended : TouchPhase.Moved;
            Vector3 half = new Vector3(d / 2 * pixels, 0), delta = new Vector3((d - last) / 2 * pixels, 0);
            frames.Add(new Input.Frame
            {
                mouse = centre,
                touches = new[]
                {
                    new Touch { fingerId = 0, position = centre - half, deltaPosition = -delta, phase = phase },
                    new Touch { fingerId = 1, position = centre + half, deltaPosition = delta, phase = phase }
                }
            });
            last = d;
        }
        Input.Queue(frames);
        Engine.Run(frames.Count * Engine.FrameStep);
    }

    /// <summary>The scene, then each active object's path with its position and text.</summary>
    public static void Show()
    {
        Engine.Out.WriteLine("scene " + Engine.SceneName);
        foreach (var go in Engine.HierarchyOrder().Where(g => g.activeInHierarchy))
        {
            var p = go.transform.position;
            var tmp = go.GetComponent<TMP_Text>();
            string text = tmp?.text ?? go.GetComponent<Text>()?.text;
            string more = (text != null ? " \"" + text.Replace("\n", "\\n") + "\"" : "") + (tmp?.font != null ? " font=" + tmp.font.name : "") +
                (tmp != null && tmp.isRightToLeftText ? " rtl" : "") + (go.GetComponent<AudioSource>() is AudioSource a ? " " + a : "") +
                (go.GetComponent<Graphic>() is Graphic g && g.color != Color.white ? " color=" + g.color : "");
            Engine.Out.WriteLine("  " + go.transform.Path() + " " + p + more);
        }
    }
}
