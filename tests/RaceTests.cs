// The race (scene 3): driving, HUD, traffic, pickups, boost, camera, wheels, pause, game over, effects.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
    /// <summary>
    /// The traffic clone names placeVehicles creates; the AI script of each is named after it with
    /// "(Clone)" replaced by "AIScript".
    /// </summary>
    static readonly string[] TrafficNames = { "Car1(Clone)", "Car2(Clone)", "Truck(Clone)" };

    /// <summary>
    /// Looked up by the current GameControl.PlayerCar name, so it follows whichever car the test
    /// chose.
    /// </summary>
    static Transform Player => Play.Find(GameControl.PlayerCar).transform;

    static PlayerCar_Script Driver => Play.Script<PlayerCar_Script>(GameControl.PlayerCar);

    /// <summary>
    /// Counts scene objects with exactly this name, used for traffic pools and skid marks.
    /// </summary>
    static int Count(string name) => Engine.SceneObjects.Count(g => g.name == name);

    /// <summary>An active traffic clone with a name from names, placed by the player's placeVehicles.</summary>
    static GameObject Traffic(params string[] names)
    {
        // Up to 50 tries, starting the player's placeVehicles coroutine after each miss. Throws if
        // no clone appears.
        for (int i = 0; i < 50; i++)
        {
            var car = Engine.SceneObjects.FirstOrDefault(g => names.Contains(g.name));
            // Uses the engine object's bool conversion, so a missing object counts as not found.
            if (car)
            {
                return car;
            }
            Driver.StartCoroutine("placeVehicles");
        }
        throw new InvalidOperationException("no traffic");
    }

    /// <summary>Moves c into the player's lane, dz ahead of the player.</summary>
    static void Place(Component c, float dz) =>
        c.transform.position = new Vector3(Player.position.x, c.transform.position.y, Player.position.z + dz);

    /// <summary>
    /// Single requires exactly one needle on screen. Play.Start sets the invariant culture, so the
    /// number after " rot " parses with a dot.
    /// </summary>
    static float Needle() => float.Parse(Play.Screen.Single(l => l.StartsWith("texture Needle")).Split(" rot ")[1]);

    [Theory]
    [InlineData("FerrariEnzo", 120, "-46.4")]
    [InlineData("Murcilago", 150, "-23")]
    [InlineData("RoadStream", 160, "-15.2")]
    public void OnlyTheChosenCarDrivesUpToItsSpeedAndSteers(string name, int speed, string needle)
    {
        // Started first for a clean state, then reloaded below so the scene is built with the
        // chosen car.
        Play.Start(3);
        GameControl.PlayerCar = name;
        Engine.LoadLevel(3);
        // Exactly one of the three car objects may exist in the race.
        Assert.Single(new[] { "FerrariEnzo", "Murcilago", "RoadStream" }, n => Play.Find(n));
        // 420 frames let the car reach its top speed. The needle angle is speed × 0.78 − 140, so
        // 120 gives −46.4, 150 gives −23 and 160 gives −15.2.
        Play.Frames(420);
        Assert.Equal(speed, PlayerCar_Script.CurrentSpeed);
        Assert.True(Driver.CurrentGear > 0);
        Assert.InRange(Driver.audio.pitch, 1.01f, 2f);
        Assert.Contains("texture Needle 147 496 14 92 rot " + needle, Play.Screen);
        float x = Player.position.x;
        // Full right input for 10 frames must move the car more than one unit sideways.
        Play.Do("axis Horizontal 1");
        Play.Frames(10);
        Assert.True(Player.position.x > x + 1);
    }

    [Fact]
    public void ScoreRisesEachFrameWhileMovingAndTheHudShowsIt()
    {
        Play.Start(3);
        Play.Frames(1);
        // At the first frame the score label reads 0 and the needle rests at −140, the angle for
        // speed 0.
        Assert.Contains("label 0 51 11 243 72", Play.Screen);
        Assert.Equal(-140, Needle());
        Play.Frames(60);
        int score = GameControl.score;
        Play.Frames(10);
        // Once the car is moving, the score gains exactly one point per frame.
        Assert.Equal(score + 10, GameControl.score);
        Assert.Contains($"label {score + 10} 51 11 243 72", Play.Screen);
        // The second HUD label at this rectangle stays 0 while no pickup is taken.
        Assert.Contains("label 0 1037 11 205 72", Play.Screen);
        // Compared to one decimal place against the same speed-to-angle rule.
        Assert.Equal(PlayerCar_Script.CurrentSpeed * 0.78f - 140, Needle(), 1);
        Assert.True(Needle() > -140);
    }

    [Fact]
    public void TrafficIsPlacedAheadInItsLanesDrivesAndIsSwitchedOffWhenPassed()
    {
        Play.Start(3);
        Play.Frames(300);
        // After 300 frames traffic has been placed.
        var cars = Engine.SceneObjects.Where(g => TrafficNames.Contains(g.name)).ToList();
        Assert.NotEmpty(cars);
        foreach (var car in cars)
        {
            var lanes = car.name == "Truck(Clone)"
                ? new[] { GameControl.TruckPosLeft, GameControl.TruckPosCenter, GameControl.TruckPosRight }
                : new[] { GameControl.CarPosLeft, GameControl.CarPosCenter, GameControl.CarPosRight };
            // Trucks and cars use different lane x values; each clone must sit within 0.5 of one
            // of its own three.
            Assert.Contains(lanes, x => Math.Abs(x - car.transform.position.x) < 0.5f);
            // Each clone must be placed more than 100 ahead of the player.
            Assert.True(car.transform.position.z > Player.position.z + 100);
        }
        var first = cars[0].transform;
        float z = first.position.z;
        Play.Frames(6);
        // Traffic drives forward: 5.8 units over 6 frames, checked to one decimal.
        Assert.Equal(z + 5.8f, first.position.z, 1);
        // Put 100 behind the player, the car counts as passed and is switched off within one
        // frame.
        Place(first, -100);
        Play.Frames(1);
        Assert.False(first.gameObject.activeSelf);
        // Sixty further placement calls leave exactly ten clones of each kind.
        for (int i = 0; i < 60; i++)
        {
            Driver.StartCoroutine("placeVehicles");
        }
        Assert.All(TrafficNames, n => Assert.Equal(10, Count(n)));
        foreach (var name in TrafficNames)
        {
            var car = Traffic(name).transform;
            // Declared dynamic so one setPosition call serves all three script types.
            dynamic script = car.GetComponent(name.Replace("(Clone)", "AIScript"));
            // Passed and switched off first, then moved 600 ahead and given a lane change. Over 40
            // frames its x must not move.
            Place(car, -100);
            script.setPosition(CarDirection.Right, CarPosition.Center);
            Play.Frames(1);
            Place(car, 600);
            script.setPosition(CarDirection.Right, CarPosition.Center);
            float x = car.position.x;
            Play.Frames(40);
            Assert.Equal(x, car.position.x);
        }
    }

    [Fact]
    public void OlderTrafficCarBlinksWhenStaticChangesLaneAfterFortyAndIsSwitchedOffWhenPassed()
    {
        Play.Start(3);
        // The scene's own older traffic car, driven by CarAIScript.
        var car = Play.Find("CarAI").transform;
        Renderer right = car.Find("IndicatorRight").renderer, left = car.Find("IndicatorLeft").renderer;
        // A static car blinks both indicators: on at frame 40, off again by frame 70.
        Play.Frames(40);
        Assert.True(right.enabled && left.enabled);
        Play.Frames(30);
        Assert.False(right.enabled || left.enabled);
        Vector3 start = car.position;
        car.gameObject.GetComponent<CarAIScript>().setPosition(CarDirection.Right);
        // After a lane change is ordered, the car keeps its x for 41 frames while moving 39 to 40
        // units forward. By 30 frames later it has moved right.
        Play.Frames(41);
        Assert.Equal(start.x, car.position.x);
        Assert.InRange(car.position.z - start.z, 39, 40);
        Play.Frames(30);
        Assert.True(car.position.x > start.x);
        Place(car, -100);
        Play.Frames(1);
        // Once 100 behind the player the car can no longer be found.
        Assert.Null(Play.Find("CarAI"));
        Place(car, 300);
        car.gameObject.GetComponent<CarAIScript>().setPosition(CarDirection.Right);
        float x = car.position.x;
        Play.Frames(40);
        // Moved back ahead and ordered again, it must not move sideways within 40 frames.
        Assert.Equal(x, car.position.x);
    }

    /// <summary>
    /// Static blinks both indicators, Right only the right one, Left only the left one. All are on
    /// at frame 30 and off at frame 60.
    /// </summary>
    [Theory]
    [InlineData(CarDirection.Static, true, true)]
    [InlineData(CarDirection.Right, true, false)]
    [InlineData(CarDirection.Left, false, true)]
    public void TrafficBlinksTheIndicatorsOfItsDirection(CarDirection direction, bool right, bool left)
    {
        Play.Start(3);
        Play.Frames(1);
        var car = Traffic("Car1(Clone)").transform;
        car.gameObject.GetComponent<Car1AIScript>().setPosition(direction, CarPosition.Center);
        Play.Frames(30);
        Assert.Equal(right, car.Find("IndicatorRight").renderer.enabled);
        Assert.Equal(left, car.Find("IndicatorLeft").renderer.enabled);
        Play.Frames(30);
        Assert.False(car.Find("IndicatorRight").renderer.enabled || car.Find("IndicatorLeft").renderer.enabled);
    }

    /// <summary>
    /// x is the lane the car starts in and target the next lane in its direction. For Right from
    /// Left the gap is 15.105, so 1 to 2 percent of it is 0.151 to 0.302 left to go.
    /// </summary>
    [Theory]
    [InlineData(CarDirection.Right, CarPosition.Left, -73.88641f, -58.78091f)]
    [InlineData(CarDirection.Right, CarPosition.Center, -58.72127f, -43.2185f)]
    [InlineData(CarDirection.Left, CarPosition.Right, -43.46674f, -58.78091f)]
    [InlineData(CarDirection.Left, CarPosition.Center, -58.72127f, -72.46499f)]
    public void TrafficChangesOneLaneAndStopsTurningNearIt(CarDirection direction, CarPosition lane, float x, float target)
    {
        Play.Start(3);
        Play.Frames(1);
        // Player near the start and car at z 3000, so the car stays far ahead and is never
        // switched off as passed.
        Player.position = new Vector3(0, 0, 20);
        var car = Traffic("Car1(Clone)").transform;
        car.position = new Vector3(x, 0, 3000);
        car.gameObject.GetComponent<Car1AIScript>().setPosition(direction, lane);
        Play.Frames(800);
        Assert.InRange(Math.Abs(target - car.position.x) * 100 / Math.Abs(target - x), 1, 2);
        // Near the lane the car has turned straight again and its x no longer changes.
        Assert.Equal(0, car.eulerAngles.y);
        x = car.position.x;
        Play.Frames(10);
        Assert.Equal(x, car.position.x);
    }

    [Fact]
    public void TracksLeapfrogAheadAndTheSnowEntranceSetsSkyAndFog()
    {
        Play.Start(3);
        Play.Frames(240);
        // The player is put in the centre lane at z 1280, past the snow entrance, for 60 frames.
        Player.position = new Vector3(GameControl.CarPosCenter, 0, 1280);
        Play.Frames(60);
        Assert.Equal("Snow", RenderSettings.skybox.name);
        Assert.Equal(0.01f, RenderSettings.fogDensity);
        // Track segments are 1278 long and leapfrog ahead: snow at 1278, grass at 2556 = 2 × 1278,
        // desert at 3834 = 3 × 1278.
        Assert.Equal(3834, Play.Find("TrackDesert").transform.position.z);
        Assert.Equal(1278, Play.Find("TrackSnow").transform.position.z);
        Assert.Equal(2556, Play.Find("TrackGrass").transform.position.z);
    }

    [Fact]
    public void CoinsPickupAddsCoinsAndScoreAndThePyramidFliesOff()
    {
        Play.Start(3);
        Play.Frames(60);
        var pyramid = Play.Find("Pyramid").transform;
        // Both the trigger and the pyramid model are moved onto the player so the pickup happens
        // in the next frame.
        Place(Play.Find("CoinPyramid").transform, 0);
        Place(pyramid, 0);
        Vector3 at = pyramid.position;
        int score = GameControl.score;
        Play.Frames(1);
        Assert.Equal(10, GameControl.coins);
        // +51 is the frame's single point plus 50 for the pickup; coins go from 0 to 10.
        Assert.Equal(score + 51, GameControl.score);
        Play.Frames(61);
        // The coins must not be counted twice while the pyramid flies.
        Assert.Equal(10, GameControl.coins);
        // Over the next 61 frames the pyramid moves by (35, 50, 100), checked to two decimals.
        Assert.Equal(at.x + 35, pyramid.position.x, 2);
        Assert.Equal(at.y + 50, pyramid.position.y, 2);
        Assert.Equal(at.z + 100, pyramid.position.z, 2);
    }

    [Fact]
    public void NitroPickupBoostsForTwoSeconds()
    {
        Play.Start(3);
        Play.Frames(300);
        // After 300 frames a nitro pickup exists. Moving it onto the player triggers the boost.
        Place(Play.Find("Nitro").transform, 0);
        Play.Frames(120);
        Assert.True(GameControl.isBoosted);
        // At frame 120 the boost is still on: target speed 260, actual above 200, flame object
        // present.
        Assert.Equal(260, GameControl.GetInstance().Speed);
        Assert.True(PlayerCar_Script.CurrentSpeed > 200);
        Assert.NotNull(Play.Find("NosBoost"));
        // By frame 125 the boost and pickup flags are cleared, the flame is gone and the speed is
        // back to 120, the first car's top speed.
        Play.Frames(5);
        Assert.False(GameControl.isBoosted || GameControl.NosCollected);
        Assert.Null(Play.Find("NosBoost"));
        Assert.Equal(120, PlayerCar_Script.CurrentSpeed);
    }

    [Fact]
    public void BoostButtonBoostsWhileHeldAndEndsOnRelease()
    {
        Play.Start(3);
        Play.Frames(60);
        Play.Do("touch Boost");
        int score = GameControl.score;
        Play.Frames(1);
        // Holding the boost button earns 21 points per frame against 1 after release. The button
        // is drawn as its selected picture at the same rectangle.
        Assert.Equal(score + 21, GameControl.score);
        Assert.True(Play.Shows("texture BoostSelected 1024 468 256 256"));
        Play.Do("release");
        score = GameControl.score;
        Play.Frames(1);
        Assert.Equal(score + 1, GameControl.score);
        Assert.True(Play.Shows("texture Boost 1024 468 256 256"));
    }

    [Fact]
    public void CameraFollowsBehindAndItsButtonSwitchesTheView()
    {
        Play.Start(3);
        Play.Frames(30);
        var camera = Play.Find("Camera").transform;
        // offset is the camera's place relative to the car. look runs from the camera to a point
        // 10 ahead of the car.
        Vector3 offset = camera.position - Player.position, look = Player.position + new Vector3(0, 0, 10) - camera.position;
        Assert.Equal(new[] { -4f, 12, -20 }, new[] { offset.x, offset.y, offset.z });
        // The cosine between forward and look must be 1 to four places, so the camera aims at that
        // point.
        Assert.Equal(0, Vector3.Dot(camera.forward, look) / look.magnitude - 1, 4);
        // Each camera click switches between the (−4, 12, −20) view and the (−4, 50, −15) view.
        Play.Do("click Camera");
        Play.Frames(1);
        offset = camera.position - Player.position;
        Assert.Equal(new[] { -4f, 50, -15 }, new[] { offset.x, offset.y, offset.z });
        Play.Do("click Camera");
        Play.Frames(1);
        offset = camera.position - Player.position;
        Assert.Equal(new[] { -4f, 12, -20 }, new[] { offset.x, offset.y, offset.z });
    }

    [Fact]
    public void WheelsSitOnTheRoadSpinWithRpmAndSkidMarksLastFiveSeconds()
    {
        Play.Start(3);
        Play.Frames(120);
        // Lifting the car by 0.1 must not lift the wheel: it stays at height 0.4 under its
        // collider.
        Player.position += new Vector3(0, 0.1f, 0);
        Play.Frames(1);
        var wheel = Play.Find("FrontLeftWheel").transform;
        var collider = Play.Script<WheelCollider>("FrontLeftWheelCollider");
        Vector3 under = collider.transform.position;
        Assert.Equal(new[] { under.x, 0.4f, under.z }, new[] { wheel.position.x, wheel.position.y, wheel.position.z });
        // Expected spin per frame is rpm × 6 / 60 degrees about x, so 600 rpm gives 60 degrees.
        Quaternion spun = Quaternion.Euler(collider.rpm * 6 / 60, 0, 0) * wheel.rotation;
        Play.Frames(1);
        Assert.Equal(spun.x, wheel.rotation.x, 3);
        Assert.Equal(spun.w, wheel.rotation.w, 3);
        // Five frames of steering and a release lay 10 skid marks.
        Play.Do("axis Horizontal 1");
        Play.Frames(5);
        Play.Do("axis Horizontal 0");
        Play.Frames(1);
        int skids = Count("Skid(Clone)");
        Assert.Equal(10, skids);
        // The marks stay for 290 frames more and are gone by 310.
        Play.Frames(290);
        Assert.Equal(skids, Count("Skid(Clone)"));
        Play.Frames(20);
        Assert.Equal(0, Count("Skid(Clone)"));
    }

    [Theory]
    [InlineData("Menu", 1)]
    [InlineData("Restart", 3)]
    public void PauseStopsTimeAfterTheSlideResumesAndItsButtonsResetTheRun(string button, int scene)
    {
        Play.Start(3);
        Play.Frames(60);
        // Coins are added so the reset after Menu or Restart can be seen.
        GameControl.GetInstance().AddCoins();
        Play.Do("click Pause");
        Assert.True(AudioListener.pause);
        Assert.True(Play.Shows("button Resume") && Play.Shows("button Menu") && Play.Shows("button Restart"));
        // Pausing silences audio at once, but time keeps running for 11 frames while the panel
        // slides in and stops on the 12th.
        Play.Frames(11);
        Assert.Equal(1, Time.timeScale);
        Play.Frames(1);
        Assert.Equal(0, Time.timeScale);
        float z = Player.position.z;
        Play.Frames(10);
        // With time stopped the car must not move.
        Assert.Equal(z, Player.position.z);
        Play.Do("click Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
        Play.Frames(1);
        Assert.True(Play.Shows("button Pause"));
        Assert.True(Player.position.z > z);
        Play.Do("click Pause");
        // Twelve frames let time stop before the button is clicked.
        Play.Frames(12);
        Play.Do("click " + button);
        Assert.Equal(scene, Engine.loadedLevel);
        Assert.False(AudioListener.pause);
        // The button loads its scene as the last event, unpauses audio and zeroes the run's score
        // and coins.
        Assert.Equal("scene " + scene, Play.Events.Last());
        Assert.Equal(0, GameControl.score);
        Assert.Equal(0, GameControl.coins);
    }

    /// <summary>
    /// Puts a traffic car 2 ahead of the player to cause a crash. The 70 frames after it let the
    /// game over screen appear.
    /// </summary>
    static void Crash()
    {
        Play.Frames(60);
        Place(Traffic(TrafficNames).transform, 2);
        Play.Frames(1);
        Assert.Contains("sound crash", Play.Events);
        Play.Frames(70);
    }

    [Theory]
    [InlineData("GORestart", 3)]
    [InlineData("GOMenu", 1)]
    public void CrashShowsGameOverSavesTheBestAndItsButtonsSaveCoinsAndLoad(string button, int scene)
    {
        Play.Start(3);
        // One AddCoins gives 10 coins.
        GameControl.GetInstance().AddCoins();
        Crash();
        int score = GameControl.score;
        Play.Frames(10);
        // After the crash the score no longer rises.
        Assert.Equal(score, GameControl.score);
        Assert.True(Play.Shows("button GORestart") && Play.Shows("button GOMenu"));
        // The final score is drawn twice, as both this run's score and the best just saved.
        Assert.Equal(2, Play.Screen.Count(l => l.StartsWith($"label {score} ")));
        Assert.True(Play.Shows("label 10 "));
        Assert.Contains("best_score=" + score, Play.Prefs);
        Assert.True(AudioListener.pause);
        Play.Do("click " + button);
        Assert.Equal(scene, Engine.loadedLevel);
        Assert.False(AudioListener.pause);
        // The button adds the run's 10 coins to the saved total, which had none before.
        Assert.Contains("coins_collected=10", Play.Prefs);
        Assert.Equal(0, GameControl.score + GameControl.coins);
    }

    [Fact]
    public void LowerScoreKeepsTheSavedBest()
    {
        Play.Start(3, "best_score=99999");
        Crash();
        // A crash score below the stored 99999 must leave it drawn and saved unchanged.
        Assert.True(Play.Shows("label 99999 "));
        Assert.Equal(99999, PlayerPrefs.GetInt("best_score"));
        Assert.Contains("best_score=99999", Play.Prefs);
    }

    [Fact]
    public void SaveCoinsAddsTheRunsCoinsToTheSavedTotal()
    {
        Play.Start(3, "coins_collected=100");
        Play.Frames(1);
        GameControl.GetInstance().AddCoins();
        GameControl.GetInstance().AddCoins();
        Play.Script<GameGUI>("Controller").SaveCoins();
        // 100 stored plus two AddCoins of 10 each gives 120.
        Assert.Contains("coins_collected=120", Play.Prefs);
    }

    [Fact]
    public void EffectsScrollTheFlameFadeSkidsRandomizeAnimationsAndDrawWaypoints()
    {
        Play.Start(3);
        Play.Frames(1);
        // Play.Start sets the random seed to 1. The flag plays exactly one of its two clips, at a
        // speed in [0.7, 1.5].
        var flag = Play.Script<Animation>("Flag").Cast<AnimationState>().Single(s => s.enabled);
        Assert.Contains(flag.name, new[] { "Wave", "Flutter" });
        Assert.InRange(flag.speed, 0.7f, 1.5f);
        var spin = Play.Script<Animation>("Windmill")["Spin"];
        Assert.True(spin.enabled);
        Assert.InRange(spin.speed, 0.7f, 1.5f);
        // Waypoints are drawn as unit spheres: one at the origin, then three in the centre lane
        // every 200 units.
        Assert.Equal(new[] { "sphere 0 0 0 1", "sphere -58.72 0 200 1", "sphere -58.72 0 400 1", "sphere -58.72 0 600 1" },
            Play.Screen.Where(l => l.StartsWith("sphere")));
        Play.Frames(60);
        Play.Do("touch Boost");
        Play.Frames(2);
        var flame = Play.Script<Renderer>("NosBoost").material;
        // While boosted, the flame texture scrolls along y: 0.008 after two frames and 0.017 after
        // three.
        Assert.Equal("NosFlame _MainTex.offset=0,0.008", flame.ToString());
        Play.Frames(1);
        Assert.Equal("NosFlame _MainTex.offset=0,0.017", flame.ToString());
        Play.Do("axis Horizontal 1");
        Play.Frames(3);
        var skid = Engine.SceneObjects.First(g => g.name == "Skid(Clone)").GetComponent<Renderer>().material;
        // A new skid mark starts at power 1.9 and fades by 0.1 each frame.
        Assert.Equal("SkidMark _AllPower=1.9", skid.ToString());
        Play.Frames(1);
        Assert.Equal("SkidMark _AllPower=1.8", skid.ToString());
    }
}
