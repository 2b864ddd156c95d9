// The host: plays the part of Unity's player. It starts scene 0 (or --scene N), runs frames, and
// reads the console's commands from standard input, one a line; the engine's events print as they happen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // Both the default for new threads and the current thread use the invariant culture, so
        // "0.5" parses and numbers print with a dot whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        int scene = 0;
        // Flags are read in pairs: a flag in last place with no value after it is skipped, and a
        // repeated flag keeps its last value.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--scene") scene = int.Parse(args[i + 1]);
            else if (args[i] == "--seed") UnityEngine.Random.seed = int.Parse(args[i + 1]);
        }
        // The builder must be set before the first load, because the engine's default builder
        // makes an empty scene.
        Engine.SceneBuilder = Scenes.Build;
        Engine.LoadLevel(scene);
        string line;
        // Reading stops when a script has asked to quit, when input ends, or on a line that is
        // just "quit".
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Any failure in a command is printed as "? " plus the line, and reading goes on. Such
            // failures include an unknown word, a missing argument, a number that does not parse
            // or a name that is not found.
            try { Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception) { Console.WriteLine("? " + line); }
        }
    }

    /// <summary>Runs one console command.</summary>
    public static void Command(string[] words)
    {
        // A blank line splits into no words and does nothing.
        if (words.Length == 0) return;
        // rest is every word after the command, rejoined with single spaces, so "list Car1 x"
        // gives "Car1 x".
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "frames": Frames(int.Parse(words[1])); break;
            // Input commands run one frame so that frame answers them and the screen command then
            // shows the result. The axis and tilt commands only set values and run no frame.
            case "click": Point(words, GUI.ClickAt); Frames(1); break;
            // The key name must match a KeyCode member exactly, as in "key Escape"; any other text
            // throws and is reported.
            case "key": Input.PressKey(Enum.Parse<KeyCode>(rest)); Frames(1); break;
            case "touch": Point(words, Input.TouchAt); Frames(1); break;
            case "release": Input.ReleaseTouch(); Frames(1); break;
            case "axis": Input.SetAxis(words[1], float.Parse(words[2])); break;
            case "tilt": Input.acceleration = new Vector3(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3])); break;
            case "screen": foreach (var item in GUI.items) Console.WriteLine(item); break;
            case "list": List(rest); break;
            case "state":
                Console.WriteLine($"scene {Engine.loadedLevel} time {Time.time:0.00} timeScale {Time.timeScale} volume {AudioListener.volume} pause {AudioListener.pause} " +
                    $"skybox {(RenderSettings.skybox ? RenderSettings.skybox.name : "none")} fog {RenderSettings.fogColor} {RenderSettings.fogDensity}");
                break;
            default: throw new FormatException();
        }
    }

    static void Frames(int n)
    {
        // The loop stops early once a script has asked to quit, so "frames 100" may run fewer
        // frames.
        for (int i = 0; i < n && !Engine.quitRequested; i++) Engine.Frame();
    }

    /// <summary>X Y, or the centre of what the last frame drew under that name: a control's style, else a texture or label.</summary>
    static void Point(string[] words, Action<float, float> at)
    {
        // A number followed by exactly one more word gives a point, as in "click 120 40".
        // Otherwise all the words after the command form a name.
        if (words.Length == 3 && float.TryParse(words[1], out var x)) { at(x, float.Parse(words[2])); return; }
        string name = string.Join(" ", words.Skip(1));
        // A button or toggle with that name wins over a texture or label of the same name. If no
        // item has the name, First throws and the command is reported.
        var item = GUI.items.FirstOrDefault(i => (i.kind == "button" || i.kind == "toggle") && i.name == name)
            ?? GUI.items.First(i => i.name == name);
        // For example, a rect at x 100, y 40 that is 200 wide and 60 high is hit at (200, 70).
        at(item.rect.x + item.rect.width / 2, item.rect.y + item.rect.height / 2);
    }

    /// <summary>
    /// Names run from the root down, as in "Car1/IndicatorRight".
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    static void List(string prefix)
    {
        // An empty prefix lists every scene object. A prefix matches either the bare name or the
        // full path, so "list IndicatorRight" finds those children under every car.
        foreach (var g in Engine.SceneObjects.Where(g => g.name.StartsWith(prefix) || Path(g.transform).StartsWith(prefix)).ToList())
        {
            var line = $"{Path(g.transform)} pos {g.transform.position} rot {g.transform.eulerAngles}";
            var r = g.GetComponent<Renderer>();
            if (r) line += $" renderer {(r.enabled ? "on" : "off")} {string.Join(" ", r.materials.Select(m => m.ToString()))}";
            var a = g.GetComponent<Animation>();
            // Only enabled animation states are listed, each with its speed to two decimals.
            if (a) line += string.Concat(a.Cast<AnimationState>().Where(s => s.enabled).Select(s => $" clip {s.name} {s.speed:0.00}"));
            Console.WriteLine(line);
        }
    }
}
