// Runs the game as the host does: the example's scenes, the game's scripts, the console's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static List<string> Events = new List<string>();
    public static string PrefsFile;

    /// <summary>A fresh player on scene N, with the given preference lines and the random seed 1.</summary>
    public static void Start(int scene, params string[] prefs)
    {
        if (PrefsFile != null) File.Delete(PrefsFile);
        PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        File.WriteAllLines(PrefsFile, prefs);
        Environment.SetEnvironmentVariable("PLAYERPREFS", PrefsFile);
        Engine.Reset();
        GameControl.PlayerCar = "FerrariEnzo";
        GameControl.GetInstance().ResetGameData();
        GameControl.GetInstance().VolumeOn = true;
        GameControl.GetInstance().isCrashed = false;
        GameControl.isBoosted = GameControl.NosCollected = false;
        CoinCollisionDetection.Reset();
        NitroBoost.Reset();
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Events = new List<string>();
        Engine.Output = Events.Add;
        Engine.SceneBuilder = Scenes.Build;
        UnityEngine.Random.seed = 1;
        Engine.LoadLevel(scene);
    }

    /// <summary>One console command, as typed into the host.</summary>
    public static void Do(string command) => Program.Command(command.Split(' '));

    public static void Frames(int n) => Do("frames " + n);

    /// <summary>What the last frame drew, one line an item, as the host's screen command prints it.</summary>
    public static List<string> Screen => GUI.items.Select(i => i.ToString()).ToList();

    public static bool Shows(string start) => Screen.Any(l => l.StartsWith(start));

    public static string Prefs => File.ReadAllText(PrefsFile);

    public static GameObject Find(string name) => GameObject.Find(name);

    public static T Script<T>(string name) where T : Component => Find(name).GetComponent<T>();
}
