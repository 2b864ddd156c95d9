/*
 * Checks the leaderboard requests end to end over real HTTP against a local server started once
 * for the class. Each test points WWW_SERVER at that server in the constructor and clears it in
 * Dispose. The game's coroutines then post their forms to it, and the responses arrive on worker
 * tasks. For that reason the tests step frames until an expected log line appears instead of
 * asserting at once.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class LeaderboardTests : IDisposable
{
    /// <summary>
    /// Static, so the server is started once and shared by every test in the class.
    /// </summary>
    static readonly string server = StartServer();

    static string StartServer()
    {
        // Binding port 0 lets the system choose a free port, which is read back and released so
        // the server can bind it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Scoreoid.Server.Start(port);
        return "http://127.0.0.1:" + port;
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so each test begins with WWW requests aimed at
    /// the local server.
    /// </summary>
    public LeaderboardTests() => Environment.SetEnvironmentVariable("WWW_SERVER", server);

    public void Dispose() => Environment.SetEnvironmentVariable("WWW_SERVER", null);

    static GameGUI Race()
    {
        Play.Start(3);
        Play.Frames(1);
        return Play.Script<GameGUI>("Controller");
    }

    /// <summary>
    /// Steps up to 400 frames, sleeping 5 ms after each so the worker task can finish. The final
    /// assert fails with the event list if no match came.
    /// </summary>
    static void Until(string logStart)
    {
        for (int i = 0; i < 400 && !Play.Events.Any(e => e.StartsWith(logStart)); i++)
        {
            Play.Frames(1);
            Thread.Sleep(5);
        }
        Assert.Contains(Play.Events, e => e.StartsWith(logStart));
    }

    [Fact]
    public void GameOverSendsTheScoreOnce()
    {
        Race();
        GameControl.GetInstance().isCrashed = true;
        Until("log request completed!");
        // 120 further frames give a second send time to happen, so Single proves the score went
        // out once.
        Play.Frames(120);
        Assert.Single(Play.Events, "log Sending Score");
        Assert.Contains("log request completed!: <success>The score has been saved</success>", Play.Events);
    }

    [Fact]
    public void CreatePlayerSavesTheKeysOnlyForANewName()
    {
        var gui = Race();
        // A fresh name on each run keeps the first call from finding a player left by an earlier
        // run on the same server.
        string name = "racer" + Guid.NewGuid().ToString("N");
        gui.StartCoroutine(gui.CreatePlayer(name));
        // StartsWith is case-sensitive, so this waits only for the capitalised message.
        Until("log Request Completed!");
        Assert.Contains("player_exists=1", Play.Prefs);

        // Play.Start replaces the preferences file with an empty one, so any player_exists line
        // found afterwards must come from the second call.
        gui = Race();
        gui.StartCoroutine(gui.CreatePlayer(name));
        for (int i = 0; i < 50; i++)
        {
            Play.Frames(1);
            Thread.Sleep(5);
        }
        Assert.DoesNotContain("player_exists", Play.Prefs);
        Assert.DoesNotContain(Play.Events, e => e.StartsWith("log Request Completed!"));
    }

    [Fact]
    public void GetBestScoreSavesTheBestPlayerAndScore()
    {
        var gui = Race();
        // A score this high is meant to make the sender the best player the server returns.
        GameControl.score = 999999;
        gui.StartCoroutine(gui.SendScore("champion"));
        Until("log request completed!");
        // Cleared so the next wait matches the completion of GetBestScore, not the one SendScore
        // already logged.
        Play.Events.Clear();
        gui.StartCoroutine(gui.GetBestScore());
        Until("log request completed!");
        Assert.Contains("game_bestscored_player=champion", Play.Prefs);
        Assert.Contains("game_bestscore=999999", Play.Prefs);
    }

    [Fact]
    public void WithoutAServerTheErrorIsLoggedAndTheRaceGoesOn()
    {
        // Unset, WWW sets its error and finishes inside its constructor, so two frames are enough.
        Environment.SetEnvironmentVariable("WWW_SERVER", null);
        Race();
        GameControl.GetInstance().isCrashed = true;
        Play.Frames(2);
        Assert.Contains(Play.Events, e => e.StartsWith("log WWW Error: "));
        Assert.DoesNotContain(Play.Events, e => e.Contains("Exception"));
        Assert.True(Play.Shows("button GORestart"));
    }
}
