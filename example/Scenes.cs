// The host's scenes: built in code, as Unity's scene files would hold them (0 splash, 1 start_menu,
// 2 car selection, 3 race, 4 MainMenuScript).
using System.Linq;
using UnityEngine;

public static class Scenes
{
    public static void Build(int level)
    {
        // A level with no case here builds nothing, which leaves an empty scene.
        switch (level)
        {
            case 0: Obj("Splash").AddComponent<LoadWaiting>(); break;
            case 1: StartMenu(); break;
            case 2: Selection(); break;
            case 3: Race(); break;
            case 4: MainMenu(); break;
        }
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        // The parent is set before the position, so x, y and z are relative to the parent; a null
        // parent makes a root object.
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static Texture2D Tex(string name) => new Texture2D { name = name };

    /// <summary>Each GUIStyle field gets a style named after it, less BtnStyle or Style.</summary>
    static T Styled<T>(T script)
    {
        // Only public fields of type GUIStyle are filled. BtnStyle is stripped before Style, so a
        // field PlayBtnStyle gives "Play" rather than "PlayBtn". GUI buttons and toggles take a
        // non-empty style name as their own, so these are the names the screen command shows and
        // the click command accepts.
        foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(GUIStyle)))
            f.SetValue(script, new GUIStyle { name = f.Name.Replace("BtnStyle", "").Replace("Style", "") });
        return script;
    }

    static void StartMenu()
    {
        var music = Obj("Music");
        music.AddComponent<AudioSource>().clip = new AudioClip { name = "music" };
        var menu = Obj("Menu").AddComponent<start_menu>();
        menu.bg = Tex("menu_background");
        menu.loadingtextur = Tex("loading");
        menu.musicobject = music;
        menu.myskin = new GUISkin { name = "MenuSkin" };
        // Each custom style gets a name, so a button or toggle drawn with it is shown and clicked
        // under that name.
        menu.myskin.customStyles = new[] { "play", "moregames", "rate", "share", "exit", "unused", "no", "yes" }
            .Select(n => new GUIStyle { name = n }).ToArray();
    }

    static void Selection()
    {
        var menu = Styled(Obj("SelectionMenu").AddComponent<SelectionMenuScript>());
        menu.FerrariEnzo = Obj("FerrariEnzo");
        menu.Murcilago = Obj("Murcilago");
        menu.RoadStream = Obj("RoadStream");
        Obj("Garage").AddComponent<garagemix>();
    }

    static void MainMenu()
    {
        var menu = Styled(Obj("MainMenu").AddComponent<MainMenuScript>());
        menu.BackgroundTexture = Obj("Background").AddComponent<GUITexture>();
        menu.BackgroundTexture.texture = Tex("menu_background");
    }

    /// <summary>
    /// center and size are in the object's local space. Every call in this class passes plain
    /// BoxCollider for T.
    /// </summary>
    static T Box<T>(GameObject g, float cx, float cy, float cz, float sx, float sy, float sz, bool trigger = false) where T : BoxCollider, new()
    {
        var box = g.AddComponent<T>();
        box.center = new Vector3(cx, cy, cz);
        box.size = new Vector3(sx, sy, sz);
        box.isTrigger = trigger;
        return box;
    }

    static Renderer Show(GameObject g, string material)
    {
        var r = g.AddComponent<Renderer>();
        r.material = new Material(material);
        return r;
    }

    static Animation Clips(GameObject g, params string[] names)
    {
        var animation = g.AddComponent<Animation>();
        // Each clip is registered under its own name.
        foreach (var n in names) animation.AddClip(new AnimationClip { name = n }, n);
        return animation;
    }

    /// <summary>A car that drives itself: tyre animation, two indicators, and the colliders the player crashes into.</summary>
    static GameObject Traffic(string name, string colliders)
    {
        var g = Obj(name);
        Clips(g, "TyresRotation");
        Show(Obj("IndicatorRight", g, 0.9f, 0.8f, -2.2f), "Indicator");
        Show(Obj("IndicatorLeft", g, -0.9f, 0.8f, -2.2f), "Indicator");
        // A null suffix gives a car with no colliders, as for the parked CarAI further down.
        if (colliders != null)
        {
            // Both boxes are centred 0.75 up and are 1.5 high, so they reach from the ground to
            // 1.5. The side box is wider (2.2) but shorter (3) than the body box (1.8 by 4.5).
            // Car1 and the Truck both get the suffix 1, and Car2 gets 2.
            Box<BoxCollider>(Obj("Collider" + colliders, g), 0, 0.75f, 0, 1.8f, 1.5f, 4.5f);
            Box<BoxCollider>(Obj("SideCollider" + colliders, g), 0, 0.75f, 0, 2.2f, 1.5f, 3f);
        }
        return g;
    }

    static GameObject Prefab(GameObject g)
    {
        // The object leaves the scene list, so it gets no Awake, Start or Update and is not
        // listed. Instantiate can still copy it, and its copies wake as scene objects.
        Engine.MakeAsset(g);
        return g;
    }

    static void Race()
    {
        RenderSettings.skybox = (Material)Resources.Load("Desert");
        var car1 = Traffic("Car1", "1");
        car1.AddComponent<Car1AIScript>();
        var car2 = Traffic("Car2", "2");
        car2.AddComponent<Car2AIScript>();
        var truck = Traffic("Truck", "1");
        truck.AddComponent<TruckAIScript>();
        var skid = Obj("Skid");
        Show(skid, "SkidMark");
        skid.AddComponent<SM_destroyThisTimed>();
        skid.AddComponent<SM_TransRimShaderFader>();
        // Wake skips asset objects, so the behaviours added to these prefabs never run; only their
        // copies do.
        foreach (var p in new[] { car1, car2, truck, skid }) Prefab(p);

        string[] tracks = { "TrackDesert", "TrackSnow", "TrackGrass" }, entrances = { "desert_entrance", "snow_entrance", "grass_entrance" };
        for (int i = 0; i < 3; i++)
        {
            // The tracks follow each other along z at 0, 1278 and 2556.
            var track = Obj(tracks[i], null, 0, 0, 1278 * i);
            // The road box is centred 639 ahead and is 1278 long, so it covers z 0 to 1278 of its
            // track and the three roads meet end to end. It is centred at y -0.5 and is 1 high, so
            // its top is at y 0.
            Box<BoxCollider>(Obj("RoadCollider", Obj("Colliders", track), GameControl.CarPosCenter), 0, -0.5f, 639, 50, 1, 1278);
            var entrance = Obj(entrances[i], track, GameControl.CarPosCenter, 0, 20);
            // Each entrance is a 50 by 10 by 10 trigger placed 20 into its track on the centre
            // lane.
            Box<BoxCollider>(entrance, 0, 2, 0, 50, 10, 10, true);
            var sky = entrance.AddComponent<ChangeSkybox>();
            // Every entrance gets the same three fog colours; the ChangeSkybox script picks among
            // them.
            sky.DesertFogColor = new Color(0.8f, 0.7f, 0.5f);
            sky.SnowFogColor = new Color(0.9f, 0.9f, 1f);
            sky.GreenFogColor = new Color(0.6f, 0.8f, 0.6f);
        }

        foreach (var name in new[] { "FerrariEnzo", "Murcilago", "RoadStream" })
        {
            // All three player cars start at the same spot, 20 along the centre lane.
            var car = Obj(name, null, GameControl.CarPosCenter, 0, 20);
            car.AddComponent<Rigidbody>().mass = 15;
            car.AddComponent<AudioSource>().clip = new AudioClip { name = "engine" };
            Box<BoxCollider>(car, 0, 0.75f, 0, 1.8f, 1.2f, 4.4f);
            var script = car.AddComponent<PlayerCar_Script>();
            script.GearRatio = new[] { 3.2f, 2.1f, 1.5f, 1.1f, 0.9f };
            script.Car1Model = car1.transform;
            script.Car2Model = car2.transform;
            script.TruckModel = truck.transform;
            script.au_bikeSound = new AudioClip { name = "engine" };
            script.au_crashSound = new AudioClip { name = "crash" };
            // Only the front wheels are built. Each one is a collider plus a separate wheel object
            // that holds it.
            script.FrontRightWheel = Wheel(car, "FrontRight", 0.8f, skid);
            script.FrontLeftWheel = Wheel(car, "FrontLeft", -0.8f, skid);
            var nos = Obj("NosBoost", car, 0, 0.5f, -2.4f);
            Show(nos, "NosFlame");
            nos.AddComponent<SM_UVScroller>();
            Obj("Camera", car).AddComponent<CameraSmoothFollow>().target = car.transform;
        }
        Styled(Obj("Controller").AddComponent<GameGUI>());
        // The coin script and the visible pyramid are separate objects at the same point, 600
        // along the road.
        Obj("CoinPyramid", null, -57.45959f, 0.2726088f, 600).AddComponent<CoinCollisionDetection>();
        Show(Obj("Pyramid", null, -57.45959f, 0.2726088f, 600), "Coin");
        Obj("Nitro", null, -72.72135f, 0.2726088f, 900).AddComponent<NitroBoost>();
        var oldCar = Traffic("CarAI", null);
        oldCar.AddComponent<CarAIScript>().carPosition = CarDirection.Static;
        // The car is placed after creation because Traffic builds it at the origin. It stands in
        // the left lane, 300 along.
        oldCar.transform.position = new Vector3(GameControl.CarPosLeft, 0, 300);
        var flag = Obj("Flag", null, -30, 0, 150);
        Clips(flag, "Wave", "Flutter");
        flag.AddComponent<SM_animRandomizer>().animList = new[] { new AnimationClip { name = "Wave" }, new AnimationClip { name = "Flutter" } };
        var windmill = Obj("Windmill", null, -90, 0, 400);
        // Spin is both registered and set as the default clip.
        Clips(windmill, "Spin").clip = new AnimationClip { name = "Spin" };
        windmill.AddComponent<SM_animSpeedRandomizer>();
        var waypoints = Obj("Waypoints");
        waypoints.AddComponent<DrawWaypointGizmos_Script>();
        // Three waypoints sit on the centre lane at z 200, 400 and 600.
        for (int i = 1; i <= 3; i++) Obj("Waypoint" + i, waypoints, GameControl.CarPosCenter, 0, 200 * i);
    }

    static WheelCollider Wheel(GameObject car, string side, float x, GameObject skid)
    {
        // The collider and the wheel object share one local point, 1.4 forward at height 0.4. With
        // a radius of 0.4, the wheel's bottom is at the car's y 0.
        var collider = Obj(side + "WheelCollider", car, x, 0.4f, 1.4f).AddComponent<WheelCollider>();
        collider.radius = 0.4f;
        collider.suspensionDistance = 0.2f;
        var mesh = Obj(side + "Wheel", car, x, 0.4f, 1.4f).AddComponent<WheelAlignment_Script>();
        mesh.CorrespondingCollider = collider;
        mesh.SlipPrefab = skid;
        // The player script keeps the collider, not the wheel object.
        return collider;
    }
}
