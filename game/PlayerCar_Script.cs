/// <summary>
/// Drives the player's vehicle each frame through its front wheel colliders. It chooses a gear from
/// wheel rpm, applies torque only while speed is below GameControl's limit, steers from the
/// accelerometer or the horizontal axis, and adds score and a two-second boost. Start caches three
/// track pieces and builds three pools of numOfObjects traffic vehicles, all kept inactive. Update
/// then uses the distance travelled since the last spawn to start coroutines that move the next
/// pooled vehicle, the coin pyramid or the nitro pickup ahead of the player, while SetTracks
/// leapfrogs the track pieces. State is shared with GameControl through its static fields and its
/// instance, so Start must run before Update uses the pools, tracks and NosBoostTm.
/// </summary>
[System.Serializable]
public class PlayerCar_Script : UnityEngine.MonoBehaviour {
    public UnityEngine.WheelCollider FrontRightWheel;
    public UnityEngine.WheelCollider FrontLeftWheel;
    /// <summary>
    /// Indexed by CurrentGear every frame in Update, so it must be non-empty and CurrentGear must
    /// stay a valid index.
    /// </summary>
    public float[] GearRatio;
    public int CurrentGear;
    public float EngineTorque = 1000f;
    public float MaxEngineRPM = 6000f;
    public float MinEngineRPM = 3000f;
    /// <summary>
    /// Recomputed at the top of each Update from the front wheel rpm and read by ShiftGears in the
    /// same frame.
    /// </summary>
    private float EngineRPM;
    private UnityEngine.Transform _transform;
    [System.NonSerialized]
    public static int CurrentSpeed;
    private int PrevSpeed;
    public UnityEngine.AudioClip au_bikeSound;
    public UnityEngine.AudioClip au_crashSound;
    private UnityEngine.GameObject HighwayTrack1;
    private UnityEngine.GameObject HighwayTrack2;
    private UnityEngine.GameObject HighwayTrack3;
    private bool Track1Placed;
    private bool Track2Placed;
    private bool Track3Placed;
    public UnityEngine.Transform Car1Model;
    public UnityEngine.Transform Car2Model;
    public UnityEngine.Transform TruckModel;
    private UnityEngine.Transform[] Car1Instances;
    private UnityEngine.Transform[] Car2Instances;
    private UnityEngine.Transform[] TruckInstances;
    private Car1AIScript[] Car1InstanceScripts;
    private Car2AIScript[] Car2InstanceScripts;
    private TruckAIScript[] TruckInstanceScripts;
    /// <summary>
    /// Pool size per vehicle type; car1Count, car2Count and truckCount wrap back to zero when they
    /// reach it.
    /// </summary>
    private int numOfObjects = 10;
    private int car1Count;
    private int car2Count;
    private int truckCount;
    /// <summary>
    /// Z positions, truncated to int, where the last vehicle, coin and nitro spawns were triggered;
    /// Update measures spawn distances from these.
    /// </summary>
    private int startPosition;
    private int startPosForCoins;
    private int startPosForNOS;
    private int disForCars;
    private int disForSideCars;
    /// <summary>
    /// Recomputed from the current speed just before each placeVehicles start, so the gap ahead
    /// grows with speed.
    /// </summary>
    private int GapBetweenCars = 100;
    private float IncreaseInGap;
    /// <summary>
    /// These lane defaults are overwritten in Start with the values held by GameControl.
    /// </summary>
    private float TruckPosRight = -43.2185f;
    private float TruckPosLeft = -72.46499f;
    private float TruckPosCenter = -58.78091f;
    private float CarPosRight = -72.94198f;
    private float CarPosLeft = -32.33994f;
    private float CarPosCenter = -58.72127f;
    private float TruckPosY;
    private float CarPosY;
    public PlayerCars PlayerCar;
    public UnityEngine.Transform CoinsPyramid;
    /// <summary>
    /// Also used as the height of the nitro pickup in placeNOS.
    /// </summary>
    private float coinsYPos = 0.2726088f;
    private float bridgePos;
    private UnityEngine.Transform NitroBoostTm;
    private UnityEngine.Transform NosBoostTm;
    /// <summary>
    /// Time of the first frame in which GameControl.NosCollected was seen; NosTimeNoted keeps it
    /// from being overwritten until the boost ends.
    /// </summary>
    private float NosCollectionTime;
    private bool NosTimeNoted;
    private float CenterOfMassValue;
    /// <summary>
    /// Default only; Start replaces it for each of the three recognised car names.
    /// </summary>
    private float steerSensitivity = 5;
    private float AccelerometerUpdateInterval = 0.016666668f;
    private float LowPassKernelWidthInSeconds = 5f;
    private float LowPassFilterFactor;
    private UnityEngine.Vector3 lowPassValue = UnityEngine.Vector3.zero;
    public float lowPassFactor = 0.8f;
    public bool init = true;
    /// <summary>
    /// Sets the filter factor to 0.016666668 / 5, which is 1/300, so each
    /// LowPassFilterAccelerometer call moves the filtered value 1/300 of the way toward the new
    /// reading.
    /// </summary>
    public PlayerCar_Script() {
        LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
    }
    public virtual void Awake() {
        // Each copy of this script whose object name differs from GameControl.PlayerCar
        // deactivates its own object, so only the selected car stays active.
        if (this.gameObject.name != GameControl.PlayerCar) this.gameObject.SetActive(false);
        // Global audio pause follows the volume setting, so muting stops every audio source, not
        // just this car's.
        if (!GameControl.GetInstance().VolumeOn) UnityEngine.AudioListener.pause = true; else UnityEngine.AudioListener.pause = false;
        // Cached here because placeVehicles reads _transform, and Awake runs before any coroutine
        // can start.
        _transform = this.transform;
    }
    public virtual void Start() {
        // The child named NosBoost must exist, because the next line uses the result directly.
        NosBoostTm = this.transform.Find("NosBoost");
        NosBoostTm.active = false;
        // Speed limits, steering sensitivity and centre of mass are chosen by car name; a name
        // that matches none of the three keeps the field defaults and leaves PlayerCar unchanged.
        if (GameControl.PlayerCar == "FerrariEnzo") {
            GameControl.GetInstance().SetSpeedLimits(120, 260);
            PlayerCar = PlayerCars.FERRARIENZO;
            CenterOfMassValue = 0;
            steerSensitivity = 1.5f;
        } else if (GameControl.PlayerCar == "Murcilago") {
            GameControl.GetInstance().SetSpeedLimits(150, 280);
            PlayerCar = PlayerCars.MURCILAGO;
            CenterOfMassValue = 0;
            steerSensitivity = 1.7f;
        } else if (GameControl.PlayerCar == "RoadStream") {
            GameControl.GetInstance().SetSpeedLimits(160, 300);
            PlayerCar = PlayerCars.ROADSTREAM;
            CenterOfMassValue = 0;
            steerSensitivity = 2;
        }
        // Applied after the branch so that the per-car CenterOfMassValue is used.
        this.rigidbody.centerOfMass = new UnityEngine.Vector3(0.2f, CenterOfMassValue, 0);
        HighwayTrack1 = UnityEngine.GameObject.Find("TrackDesert");
        HighwayTrack2 = UnityEngine.GameObject.Find("TrackSnow");
        HighwayTrack3 = UnityEngine.GameObject.Find("TrackGrass");
        // All three spawn origins start at the player's current z, so the first vehicle, coin and
        // nitro spawns are each measured from the starting point.
        startPosition = (int) this.transform.position.z;
        startPosForCoins = (int) this.transform.position.z;
        startPosForNOS = (int) this.transform.position.z;
        UnityEngine.GameObject TrackDesert = UnityEngine.GameObject.Find("TrackDesert");
        bridgePos = TrackDesert.transform.FindChild("Colliders/RoadCollider").transform.position.x;
        GameControl.GetInstance().isCrashed = false;
        // Seeds the filtered value with the current reading so smoothing does not begin from zero.
        lowPassValue = UnityEngine.Input.acceleration;
        TruckPosRight = GameControl.TruckPosRight;
        TruckPosLeft = GameControl.TruckPosLeft;
        TruckPosCenter = GameControl.TruckPosCenter;
        CarPosRight = GameControl.CarPosRight;
        CarPosLeft = GameControl.CarPosLeft;
        CarPosCenter = GameControl.CarPosCenter;
        TruckPosY = GameControl.TruckPosY;
        CarPosY = GameControl.CarPosY;
        // Each of the ten loop passes instantiates one instance of each model and caches its AI
        // component, so placeVehicles can later reposition an instance without calling
        // GetComponent.
        Car1Instances = new UnityEngine.Transform[numOfObjects];
        Car2Instances = new UnityEngine.Transform[numOfObjects];
        TruckInstances = new UnityEngine.Transform[numOfObjects];
        Car1InstanceScripts = new Car1AIScript[numOfObjects];
        Car2InstanceScripts = new Car2AIScript[numOfObjects];
        TruckInstanceScripts = new TruckAIScript[numOfObjects];
        for (var i = 0; i < numOfObjects; i++) {
            Car1Instances[i] = (UnityEngine.Transform) UnityEngine.Object.Instantiate(Car1Model, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
            Car2Instances[i] = (UnityEngine.Transform) UnityEngine.Object.Instantiate(Car2Model, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
            // Trucks are created at the right truck lane and truck height, while cars start at the
            // origin; every instance is deactivated below.
            TruckInstances[i] = (UnityEngine.Transform) UnityEngine.Object.Instantiate(TruckModel, new UnityEngine.Vector3(TruckPosRight, TruckPosY, 0), UnityEngine.Quaternion.identity);
            Car1InstanceScripts[i] = (Car1AIScript) Car1Instances[i].GetComponent("Car1AIScript");
            Car2InstanceScripts[i] = (Car2AIScript) Car2Instances[i].GetComponent("Car2AIScript");
            TruckInstanceScripts[i] = (TruckAIScript) TruckInstances[i].GetComponent("TruckAIScript");
            Car1Instances[i].gameObject.SetActive(false);
            Car2Instances[i].gameObject.SetActive(false);
            TruckInstances[i].gameObject.SetActive(false);
        }
        // Objects named CoinPyramid and Nitro must exist in the scene; placeCoins and placeNOS
        // move them.
        CoinsPyramid = UnityEngine.GameObject.Find("CoinPyramid").transform;
        NitroBoostTm = UnityEngine.GameObject.Find("Nitro").transform;
    }
    /// <summary>
    /// Exponential smoothing by linear interpolation: with a factor of 1/300, a change from 0 to
    /// 0.3 in the x reading moves the result to 0.001 on the first call.
    /// </summary>
    public virtual UnityEngine.Vector3 LowPassFilterAccelerometer() {
        lowPassValue = UnityEngine.Vector3.Lerp(lowPassValue, UnityEngine.Input.acceleration, LowPassFilterFactor);
        return lowPassValue;
    }
    /// <summary>
    /// Blends the target with the previous smoothed value held in the caller's buffer and then
    /// stores the result back into it. With init set, the buffer is first reset to the target, so
    /// the output equals the target. Example with factor 0.8, buffer x 0 and target x 1: the result
    /// is 0.8, and a second call with the same target gives 0.96.
    /// </summary>
    public virtual UnityEngine.Vector3 lowPassFilter(UnityEngine.Vector3 targetValue, ref UnityEngine.Vector3 intermediateValueBuf, float factor, bool init) {
        UnityEngine.Vector3 smoothValue = default(UnityEngine.Vector3);
        if (init) intermediateValueBuf = targetValue;
        smoothValue.x = targetValue.x * factor + intermediateValueBuf.x * (1f - factor);
        smoothValue.y = targetValue.y * factor + intermediateValueBuf.y * (1f - factor);
        smoothValue.z = targetValue.z * factor + intermediateValueBuf.z * (1f - factor);
        intermediateValueBuf = smoothValue;
        return smoothValue;
    }
    public virtual void Update() {
        // Example: wheel rpm of 1000 and 1200 average to 1100, and a ratio of 3 gives 3300.
        EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2 * GearRatio[CurrentGear];
        // Runs before torque is set, so the motor torque below already uses any new gear.
        ShiftGears();
        // Example: 3300 / 6000 gives 0.55, so the pitch is 1.55; any RPM at or above twice
        // MaxEngineRPM would exceed 2, which the next line clamps.
        this.audio.pitch = UnityEngine.Mathf.Abs(EngineRPM / MaxEngineRPM) + 1f;
        if (this.audio.pitch > 2f) this.audio.pitch = 2f;
        CurrentSpeed = (int) this.rigidbody.velocity.magnitude;
        // The throttle is fixed at 0.9, so the first branch runs whenever CurrentSpeed is below
        // GameControl's Speed, and the final else sets drag to 0 otherwise.
        float throttle = 0.9f;
        // Brakes are released at the start of each frame, so braking from an earlier frame never
        // carries over.
        FrontRightWheel.brakeTorque = 0;
        FrontLeftWheel.brakeTorque = 0;
        if (throttle > 0 && CurrentSpeed < GameControl.GetInstance().Speed) {
            // While boosted, a light brake torque of 10 is applied together with the motor torque.
            if (GameControl.isBoosted) {
                FrontRightWheel.brakeTorque = 10;
                FrontLeftWheel.brakeTorque = 10;
            } else {
                FrontRightWheel.brakeTorque = 0;
                FrontLeftWheel.brakeTorque = 0;
            }
            // Torque falls as the ratio rises: 1000 / 3 * 0.9 gives 300, which SteerCar then
            // scales to 90 later in the same frame.
            FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * throttle;
            FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * throttle;
        } else if (throttle < 0) {
            FrontRightWheel.motorTorque = 0;
            FrontLeftWheel.motorTorque = 0;
            FrontRightWheel.brakeTorque = 200;
            FrontLeftWheel.brakeTorque = 200;
        } else if (throttle == 0) this.rigidbody.drag = this.rigidbody.velocity.magnitude / 1050; else this.rigidbody.drag = 0;
        // Must follow the torque step, because SteerCar scales the motor torque set above.
        SteerCar();
        SetTracks();
        // Distance travelled since the last vehicle spawn.
        disForCars = (int) (this.transform.position.z - startPosition);
        float _distForCars;
        float _extraGap;
        float _setYardic = 0.5f / 2.4f;
        // Simplifies to 250 - (CurrentSpeed - 80) * 0.5 / 2.4. At speed 80 the threshold is 250,
        // and at speed 200 it is 250 - 25 = 225, so faster driving spawns traffic after a shorter
        // distance.
        _distForCars = 250 - (240 - (320 - CurrentSpeed)) * _setYardic;
        if (disForCars > _distForCars) {
            disForCars = 0;
            _extraGap = 800;
            IncreaseInGap = _extraGap / 240;
            // Simplifies to 350 + (CurrentSpeed - 80) * 800 / 240. At speed 200 this gives 350 +
            // 400 = 750, so the vehicle appears 750 units ahead.
            GapBetweenCars = (int) (350 + (240 - (320 - CurrentSpeed)) * IncreaseInGap);
            StartCoroutine("placeVehicles");
            // Reset only after a spawn, so disForCars counts again from this point.
            startPosition = (int) this.transform.position.z;
        }
        PrevSpeed = CurrentSpeed;
        // Rerolled every frame between 500 and 649 (the upper bound is exclusive for ints), so the
        // exact trigger distance varies.
        int placeCoins = UnityEngine.Random.Range(500, 650);
        if (this.transform.position.z - startPosForCoins > placeCoins) {
            startPosForCoins = (int) this.transform.position.z;
            // The player's current position is passed in, so the coins are placed relative to
            // where the player is when the threshold is crossed.
            StartCoroutine("placeCoins", this.transform.position);
        }
        // Same scheme as the coins, with a threshold between 650 and 699.
        int placeNOS = UnityEngine.Random.Range(650, 700);
        if (this.transform.position.z - startPosForNOS > placeNOS) {
            startPosForNOS = (int) this.transform.position.z;
            StartCoroutine("placeNOS", this.transform.position);
        }
        // Adds 1 point per frame normally and 21 while boosted; nothing is added at speed 1 or
        // below or after a crash, and the boost effect object is shown only while boosted.
        if (CurrentSpeed > 1 && !GameControl.isBoosted && !GameControl.GetInstance().isCrashed) {
            GameControl.GetInstance().AddScore(1);
            NosBoostTm.active = false;
        } else if (CurrentSpeed > 1 && GameControl.isBoosted && !GameControl.GetInstance().isCrashed) {
            GameControl.GetInstance().AddScore(21);
            NosBoostTm.active = true;
        }
        // The boost lasts two seconds from the first frame NosCollected is seen. Example: noted at
        // time 10.0, the car stays boosted until time reaches 12.0, and then all three flags are
        // cleared so the next pickup starts a new timer.
        if (GameControl.NosCollected) {
            if (!NosTimeNoted) {
                NosCollectionTime = UnityEngine.Time.time;
                NosTimeNoted = true;
            }
            if (UnityEngine.Time.time - NosCollectionTime < 2f) GameControl.isBoosted = true; else {
                NosTimeNoted = false;
                GameControl.NosCollected = false;
                GameControl.isBoosted = false;
            }
        }
    }
    /// <summary>
    /// Scans the contacts for a collider with one of four names; the first match plays the crash
    /// sound and marks the crash, and the break keeps one collision from triggering it more than
    /// once.
    /// </summary>
    public virtual void OnCollisionEnter(UnityEngine.Collision collision) {
        UnityEngine.ContactPoint[] contacts = collision.contacts;
        for (var i = 0; i < contacts.Length; i++) {
            UnityEngine.ContactPoint contact = contacts[i];
            if (contact.otherCollider.name.Equals("SideCollider1") || contact.otherCollider.name.Equals("SideCollider2") || contact.otherCollider.name.Equals("Collider1") || contact.otherCollider.name.Equals("Collider2")) {
                crashBike();
                GameControl.GetInstance().isCrashed = true;
                break;
            }
        }
    }
    /// <summary>
    /// Sets the clip and also plays the crash sound once, independently of what the source was
    /// playing.
    /// </summary>
    public virtual void crashBike() {
        this.audio.clip = au_crashSound;
        this.audio.PlayOneShot(au_crashSound);
    }
    /// <summary>
    /// Picks a vehicle type from 1 to 3 and a lane case from 1 to 7: three centre cases with
    /// Normal, Right or Left direction, and two cases each for the left and right lanes. It then
    /// moves the next pooled instance of that type to player z + GapBetweenCars. Example: player at
    /// z 1000 with a gap of 750 places the vehicle at 1750. The trailing yield makes the coroutine
    /// end one frame later.
    /// </summary>
    public virtual System.Collections.IEnumerator placeVehicles() {
        long TrafficVehiclePos = (long) (_transform.position.z + GapBetweenCars);
        int RndCar = UnityEngine.Random.Range(1, 4);
        int RndTrack;
        if (RndCar == 1) {
            // The counter wraps before it is used, so indices stay from 0 to 9, and the oldest
            // placed instance of that type is reused.
            if (car1Count == numOfObjects) car1Count = 0;
            RndTrack = UnityEngine.Random.Range(1, 8);
            switch (RndTrack) {
            case 1:
                Car1Instances[car1Count].transform.position = new UnityEngine.Vector3(CarPosCenter, CarPosY, TrafficVehiclePos);
                Car1InstanceScripts[car1Count].setPosition(CarDirection.Normal, CarPosition.Center);
                break;
            case 2:
                Car1Instances[car1Count].transform.position = new UnityEngine.Vector3(CarPosCenter, CarPosY, TrafficVehiclePos);
                Car1InstanceScripts[car1Count].setPosition(CarDirection.Right, CarPosition.Center);
                break;
            case 3:
                Car1Instances[car1Count].transform.position = new UnityEngine.Vector3(CarPosCenter, CarPosY, TrafficVehiclePos);
                Car1InstanceScripts[car1Count].setPosition(CarDirection.Left, CarPosition.Center);
                break;
            case 4:
                Car1Instances[car1Count].transform.position = new UnityEngine.Vector3(CarPosLeft, CarPosY, TrafficVehiclePos);
                Car1InstanceScripts[car1Count].setPosition(CarDirection.Right, CarPosition.Left);
                break;
            case 5:
                Car1Instances[car1Count].transform.position = new UnityEngine.Vector3(CarPosLeft, CarPosY, TrafficVehiclePos);
                Car1InstanceScripts[car1Count].setPosition(CarDirection.Normal, CarPosition.Left);
                break;
            case 6:
                Car1Instances[car1Count].transform.position = new UnityEngine.Vector3(CarPosRight, CarPosY, TrafficVehiclePos);
                Car1InstanceScripts[car1Count].setPosition(CarDirection.Left, CarPosition.Right);
                break;
            case 7:
                Car1Instances[car1Count].transform.position = new UnityEngine.Vector3(CarPosRight, CarPosY, TrafficVehiclePos);
                Car1InstanceScripts[car1Count].setPosition(CarDirection.Normal, CarPosition.Right);
                break;
            }
            // Advanced after use; the wrap check on the next call brings it back to slot 0 after
            // slot 9.
            car1Count++;
        } else if (RndCar == 2) {
            // Trucks use the same lane cases with the truck lane x values and truck height.
            if (truckCount == numOfObjects) truckCount = 0;
            RndTrack = UnityEngine.Random.Range(1, 8);
            switch (RndTrack) {
            case 1:
                TruckInstances[truckCount].transform.position = new UnityEngine.Vector3(TruckPosCenter, TruckPosY, TrafficVehiclePos);
                TruckInstanceScripts[truckCount].setPosition(CarDirection.Normal, CarPosition.Center);
                break;
            case 2:
                TruckInstances[truckCount].transform.position = new UnityEngine.Vector3(TruckPosCenter, TruckPosY, TrafficVehiclePos);
                TruckInstanceScripts[truckCount].setPosition(CarDirection.Right, CarPosition.Center);
                break;
            case 3:
                TruckInstances[truckCount].transform.position = new UnityEngine.Vector3(TruckPosCenter, TruckPosY, TrafficVehiclePos);
                TruckInstanceScripts[truckCount].setPosition(CarDirection.Left, CarPosition.Center);
                break;
            case 4:
                TruckInstances[truckCount].transform.position = new UnityEngine.Vector3(TruckPosLeft, TruckPosY, TrafficVehiclePos);
                TruckInstanceScripts[truckCount].setPosition(CarDirection.Right, CarPosition.Left);
                break;
            case 5:
                TruckInstances[truckCount].transform.position = new UnityEngine.Vector3(TruckPosLeft, TruckPosY, TrafficVehiclePos);
                TruckInstanceScripts[truckCount].setPosition(CarDirection.Normal, CarPosition.Left);
                break;
            case 6:
                TruckInstances[truckCount].transform.position = new UnityEngine.Vector3(TruckPosRight, TruckPosY, TrafficVehiclePos);
                TruckInstanceScripts[truckCount].setPosition(CarDirection.Left, CarPosition.Right);
                break;
            case 7:
                TruckInstances[truckCount].transform.position = new UnityEngine.Vector3(TruckPosRight, TruckPosY, TrafficVehiclePos);
                TruckInstanceScripts[truckCount].setPosition(CarDirection.Normal, CarPosition.Right);
                break;
            }
            truckCount++;
        } else if (RndCar == 3) {
            // Second car type, with the same slot cycling as the first.
            if (car2Count == numOfObjects) car2Count = 0;
            RndTrack = UnityEngine.Random.Range(1, 8);
            switch (RndTrack) {
            case 1:
                Car2Instances[car2Count].transform.position = new UnityEngine.Vector3(CarPosCenter, CarPosY, TrafficVehiclePos);
                Car2InstanceScripts[car2Count].setPosition(CarDirection.Normal, CarPosition.Center);
                break;
            case 2:
                Car2Instances[car2Count].transform.position = new UnityEngine.Vector3(CarPosCenter, CarPosY, TrafficVehiclePos);
                Car2InstanceScripts[car2Count].setPosition(CarDirection.Right, CarPosition.Center);
                break;
            case 3:
                Car2Instances[car2Count].transform.position = new UnityEngine.Vector3(CarPosCenter, CarPosY, TrafficVehiclePos);
                Car2InstanceScripts[car2Count].setPosition(CarDirection.Left, CarPosition.Center);
                break;
            case 4:
                Car2Instances[car2Count].transform.position = new UnityEngine.Vector3(CarPosLeft, CarPosY, TrafficVehiclePos);
                Car2InstanceScripts[car2Count].setPosition(CarDirection.Right, CarPosition.Left);
                break;
            case 5:
                Car2Instances[car2Count].transform.position = new UnityEngine.Vector3(CarPosLeft, CarPosY, TrafficVehiclePos);
                Car2InstanceScripts[car2Count].setPosition(CarDirection.Normal, CarPosition.Left);
                break;
            case 6:
                Car2Instances[car2Count].transform.position = new UnityEngine.Vector3(CarPosRight, CarPosY, TrafficVehiclePos);
                Car2InstanceScripts[car2Count].setPosition(CarDirection.Left, CarPosition.Right);
                break;
            case 7:
                Car2Instances[car2Count].transform.position = new UnityEngine.Vector3(CarPosRight, CarPosY, TrafficVehiclePos);
                Car2InstanceScripts[car2Count].setPosition(CarDirection.Normal, CarPosition.Right);
                break;
            }
            car2Count++;
        }
        yield return null;
    }
    /// <summary>
    /// Keeps road ahead by moving the piece placed furthest behind to 2556 units beyond the piece
    /// the player has just entered. Passing piece 1 moves piece 3, passing 2 moves 1, and passing 3
    /// moves 2. Each check fires only while the player's z is 100 to 150 units past that piece's
    /// origin. Its flag stops it from repeating within that window, and clearing the other two
    /// flags re-arms them. Example: piece 1 at z 0 and the player at 120 move piece 3 to z 2556.
    /// </summary>
    public virtual void SetTracks() {
        long playerPos = UnityScript.Lang.UnityBuiltins.parseInt(this.transform.position.z);
        long track1Pos = UnityScript.Lang.UnityBuiltins.parseInt(HighwayTrack1.transform.position.z);
        long track2Pos = UnityScript.Lang.UnityBuiltins.parseInt(HighwayTrack2.transform.position.z);
        long track3Pos = UnityScript.Lang.UnityBuiltins.parseInt(HighwayTrack3.transform.position.z);
        if (!Track1Placed && playerPos >= track1Pos + 100 && playerPos <= track1Pos + 150) {
            Track1Placed = true;
            Track2Placed = false;
            Track3Placed = false;
            // The whole position is copied, so the moved piece also takes the x and y of the piece
            // it follows before its z is offset.
            HighwayTrack3.transform.position = HighwayTrack1.transform.position;
            float newPos = HighwayTrack3.transform.position.z + 2556;
            UnityEngine.Vector3 pos = HighwayTrack3.transform.position;
            pos.z = newPos;
            HighwayTrack3.transform.position = pos;
        } else if (!Track2Placed && playerPos >= track2Pos + 100 && playerPos <= track2Pos + 150) {
            Track1Placed = false;
            Track2Placed = true;
            Track3Placed = false;
            HighwayTrack1.transform.position = HighwayTrack2.transform.position;
            float newPos = HighwayTrack1.transform.position.z + 2556;
            UnityEngine.Vector3 pos = HighwayTrack1.transform.position;
            pos.z = newPos;
            HighwayTrack1.transform.position = pos;
        } else if (!Track3Placed && playerPos >= track3Pos + 100 && playerPos <= track3Pos + 150) {
            Track1Placed = false;
            Track2Placed = false;
            Track3Placed = true;
            HighwayTrack2.transform.position = HighwayTrack3.transform.position;
            float newPos = HighwayTrack2.transform.position.z + 2556;
            UnityEngine.Vector3 pos = HighwayTrack2.transform.position;
            pos.z = newPos;
            HighwayTrack2.transform.position = pos;
        }
    }
    /// <summary>
    /// Moves the coin pyramid 300 to 399 units ahead of the given position into one of three fixed
    /// lane x values. Example: passing z 5000 with an offset of 350 places it at z 5350.
    /// </summary>
    public virtual void placeCoins(UnityEngine.Vector3 Position) {
        int _zvalue = UnityEngine.Random.Range(300, 400);
        int rndLane = UnityEngine.Random.Range(1, 4);
        switch (rndLane) {
        case 1:
            CoinsPyramid.position = new UnityEngine.Vector3(-42.75893f, coinsYPos, Position.z + _zvalue);
            break;
        case 2:
            CoinsPyramid.position = new UnityEngine.Vector3(-57.45959f, coinsYPos, Position.z + _zvalue);
            break;
        case 3:
            CoinsPyramid.position = new UnityEngine.Vector3(-72.72135f, coinsYPos, Position.z + _zvalue);
            break;
        }
        // The object named Pyramid is looked up on every call and moved to match, then the coin
        // collision state is reset for the new placement.
        UnityEngine.GameObject.Find("Pyramid").transform.position = CoinsPyramid.position;
        CoinCollisionDetection.Reset();
    }
    /// <summary>
    /// Same placement as placeCoins, but 400 to 449 units ahead, using the same lane x values and
    /// height as the coins.
    /// </summary>
    public virtual void placeNOS(UnityEngine.Vector3 Position) {
        int _zvalue = UnityEngine.Random.Range(400, 450);
        int rndLane = UnityEngine.Random.Range(1, 4);
        switch (rndLane) {
        case 1:
            NitroBoostTm.position = new UnityEngine.Vector3(-42.75893f, coinsYPos, Position.z + _zvalue);
            break;
        case 2:
            NitroBoostTm.position = new UnityEngine.Vector3(-57.45959f, coinsYPos, Position.z + _zvalue);
            break;
        case 3:
            NitroBoostTm.position = new UnityEngine.Vector3(-72.72135f, coinsYPos, Position.z + _zvalue);
            break;
        }
        // Resets the nitro pickup state after each move.
        NitroBoost.Reset();
    }
    /// <summary>
    /// Steers when either input is non-zero, and the accelerometer x takes priority over the
    /// horizontal axis. The angle shrinks as speed rises and is clamped to ±10. Example: at speed
    /// 200 with input 0.5 and sensitivity 2, the angle is (4 + 2) * 0.5 * 2 = 6. At speed 20 the
    /// same input gives 12, which is clamped to 10.
    /// </summary>
    public virtual void SteerCar() {
        float _value;
        float _steerAngle;
        if (UnityEngine.Input.GetAxis("Horizontal") < 0 || UnityEngine.Input.GetAxis("Horizontal") > 0 || UnityEngine.Input.acceleration.x < 0 || UnityEngine.Input.acceleration.x > 0) {
            _value = UnityEngine.Input.acceleration.x != 0 ? UnityEngine.Input.acceleration.x : UnityEngine.Input.GetAxis("Horizontal");
            _steerAngle = ((320f - CurrentSpeed) / 30f + 2f) * _value * steerSensitivity;
            if (_steerAngle > 10) _steerAngle = 10; else if (_steerAngle < -10) _steerAngle = -10;
            FrontRightWheel.steerAngle = _steerAngle;
            FrontLeftWheel.steerAngle = _steerAngle;
        } else {
            FrontRightWheel.steerAngle = 0;
            FrontLeftWheel.steerAngle = 0;
        }
        // Runs every frame, after Update may have set the torque. When the speed is at the limit
        // and no new torque is set, the remaining torque keeps shrinking by 70% each frame.
        FrontRightWheel.motorTorque = FrontRightWheel.motorTorque * 0.3f;
        FrontLeftWheel.motorTorque = FrontLeftWheel.motorTorque * 0.3f;
    }
    /// <summary>
    /// Above MaxEngineRPM, picks the lowest-index gear whose ratio times the left wheel's rpm stays
    /// below the maximum. Below MinEngineRPM, picks the highest-index gear above the minimum. If no
    /// gear qualifies, the current gear is kept. Example with ratios 4, 3, 2, a left wheel rpm of
    /// 1600 and a maximum of 6000: 6400 fails, 4800 passes, so the gear becomes 1.
    /// </summary>
    public virtual void ShiftGears() {
        int AppropriateGear;
        if (EngineRPM >= MaxEngineRPM) {
            AppropriateGear = CurrentGear;
            for (int i = 0; i < GearRatio.Length; i++) {
                if (FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM) {
                    AppropriateGear = i;
                    break;
                }
            }
            CurrentGear = AppropriateGear;
        }
        // Tests the EngineRPM computed before any change above; while MinEngineRPM is below
        // MaxEngineRPM, at most one of the two checks can run in a frame.
        if (EngineRPM <= MinEngineRPM) {
            AppropriateGear = CurrentGear;
            for (int j = GearRatio.Length - 1; j >= 0; j--) {
                if (FrontLeftWheel.rpm * GearRatio[j] > MinEngineRPM) {
                    AppropriateGear = j;
                    break;
                }
            }
            CurrentGear = AppropriateGear;
        }
    }
}
