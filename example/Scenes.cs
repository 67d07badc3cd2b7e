/*
 * The two scenes that the game names, built in code from the real classes (engine scenes are not
 * written; art is a blank placeholder), and the stand-in display that the settings read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PathCreation;
using PathCreation.Examples;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the two scenes in code: each builder creates the objects and wires their fields the way a
/// saved scene would, and runs inside Engine.Load before any script is woken.
/// </summary>
public static class Scenes
{
    /// <summary>Height of the rails: the movers ride 1.75 above them, so their roofs are at 0, the floor's height.</summary>
    const float Rail = -2.75f;

    /// <summary>Where the first phase of the run stops the locomotive, beside the station.</summary>
    public const float StationX = 1460;

    public static void Register()
    {
        // Three 60 Hz modes for the settings to list; the second, 1920 by 1080, is the current
        // one.
        Screen.resolutions = new[] { new Resolution { width = 1280, height = 720, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 }, new Resolution { width = 2560, height = 1440, refreshRate = 60 } };
        Screen.currentResolution = Screen.resolutions[1];
        // Keys must match the names passed to Engine.Load and SceneManager.LoadScene exactly,
        // spaces included.
        SceneManager.builders["Glav Meny"] = GlavMeny;
        SceneManager.builders["SampleScene"] = SampleScene;
    }

    /// <summary>
    /// The parent is set before localPosition, so the position is relative to the parent when one
    /// is given: a wheel at (0, -1, 0) sits one unit below its vehicle's origin.
    /// </summary>
    static GameObject Obj(string name, Vector3 position = default, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// Deactivated while the scene is still being built, so none of its scripts get Awake or
    /// OnEnable until something calls SetActive(true).
    /// </summary>
    static GameObject Hidden(string name)
    {
        var go = Obj(name);
        go.SetActive(false);
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Disabled during the build, before it is ever woken, so no OnDisable runs; when the scene
    /// starts it gets Awake but neither OnEnable nor Start until it is enabled.
    /// </summary>
    static T Off<T>(GameObject go) where T : Behaviour, new()
    {
        var c = go.AddComponent<T>();
        c.enabled = false;
        return c;
    }

    // What the inspector stores in a script's private [SerializeField] fields.
    static void Serialized(object target, params (string field, object value)[] values)
    {
        // Looks only at non-public instance fields of the object's class; a name that isn't found
        // gives no FieldInfo, and the SetValue call on it throws.
        foreach (var (field, value) in values)
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static void GlavMeny()
    {
        // Of the objects handed to GameLogic only the settings panel starts hidden.
        var menu = Obj("GameLogic").AddComponent<GameLogic>();
        menu.A = Obj("Menu");
        menu.B = Obj("B");
        menu.C = Obj("C");
        menu.G = Hidden("SettingsPanel");
        menu.D = Obj("MenuCamera", new Vector3(0, 1, -10)).transform;
        menu.D.gameObject.AddComponent<Camera>();
        menu.E = Obj("ProgressBar", new Vector3(-10, -3, 0)).transform;
        menu.E.localScale = new Vector3(0, 0.5f, 1);

        var settings = Obj("SettingsMenu").AddComponent<SettingsMenu>();
        settings.audioMixer = new AudioMixer { name = "Mixer" };
        // Both dropdowns are children of the hidden settings panel, so they stay inactive in the
        // hierarchy until the panel is shown.
        settings.resolutionDropdown = Obj("ResolutionDropdown", default, menu.G.transform).AddComponent<TMP_Dropdown>();
        settings.qualityDropdown = Obj("QualityDropdown", default, menu.G.transform).AddComponent<TMP_Dropdown>();
        // Six entries, so SetQuality receives indexes 0 to 5; the resolution dropdown gets no
        // options here.
        settings.qualityDropdown.AddOptions(new List<string> { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" });
        // These listeners stand in for the event wiring that the inspector would otherwise store
        // in the scene.
        settings.qualityDropdown.onValueChanged.AddListener(settings.SetQuality);
        settings.resolutionDropdown.onValueChanged.AddListener(settings.SetResolution);
    }

    /// <summary>
    /// Waypoints become children of the track object, named like S3.0 and S3.1; GeneratePathExample
    /// receives them as an open path, and the PathCreator is returned for callers to wire.
    /// </summary>
    static PathCreator Track(string name, params Vector3[] points)
    {
        var go = Obj(name);
        var track = go.AddComponent<PathCreator>();
        var generate = go.AddComponent<GeneratePathExample>();
        generate.closedLoop = false;
        generate.waypoints = points.Select((p, i) => Obj($"{name}.{i}", p, go.transform).transform).ToArray();
        return track;
    }

    /// <summary>
    /// A solid box 3 wide, 2 high and 20 long; with the mover's origin at -1, its roof is at height
    /// 0.
    /// </summary>
    static GameObject Mover(string name, string tag, Vector3 position)
    {
        var go = Obj(name, position, null, tag);
        Box(go, new Vector3(3, 2, 20));
        return go;
    }

    /// <summary>
    /// The wheel object is named and tagged alike and hangs one unit below the vehicle; tracks[1]
    /// to tracks[3] fill S1 to S3, while S0 and distanceTravelled say on which track and how far
    /// along it starts.
    /// </summary>
    static void Wheel(string tag, Transform vehicle, PathCreator[] tracks, PathCreator on, float distance)
    {
        var wheel = Obj(tag, new Vector3(0, -1, 0), vehicle, tag).AddComponent<KolesoScript>();
        (wheel.S1, wheel.S2, wheel.S3, wheel.S0, wheel.distanceTravelled) = (tracks[1], tracks[2], tracks[3], on, distance);
    }

    static void SampleScene()
    {
        // Index 0 is null so that s[n] is the track named Sn. S2 runs from 0 to 4310 and S1 takes
        // over from 4306, overlapping it by 4; S3 leaves the line at 988, runs 5 units aside from
        // 1008 to 1336 and rejoins at 1356; S4 starts at 6156, 44 before S1 ends.
        var s = new[]
        {
            null,
            Track("S1", new Vector3(4306, Rail, 0), new Vector3(6200, Rail, 0)),
            Track("S2", new Vector3(0, Rail, 0), new Vector3(4310, Rail, 0)),
            Track("S3", new Vector3(988, Rail, 0), new Vector3(998, Rail, 5), new Vector3(1008, Rail, 5), new Vector3(1336, Rail, 5), new Vector3(1346, Rail, 5), new Vector3(1356, Rail, 0)),
            Track("S4", new Vector3(6156, Rail, 0), new Vector3(7000, Rail, 0)),
        };

        // Of the seven UI objects only UiObject2 and UiObject4 start visible; flagis starts hidden
        // too.
        var duty = Obj("Respawn", default, null, "Respawn").AddComponent<Dolznosti>();
        duty.UiObject = Hidden("UiObject");
        duty.UiObject2 = Obj("UiObject2");
        duty.UiObject3 = Hidden("UiObject3");
        duty.UiObject4 = Obj("UiObject4");
        duty.UiObject5 = Hidden("UiObject5");
        duty.UiObject6 = Hidden("UiObject6");
        duty.UiObject7 = Hidden("UiObject7");
        duty.flagis = Hidden("flagis");

        // The train starts at x 0, the start of S2, which is where its two wheels are placed at
        // distance 0.
        var train = Mover("Train", "Train", new Vector3(0, -1, 0)).AddComponent<NewTramMovement>();
        (train.S1, train.S2, train.S3, train.S4) = (s[1], s[2], s[3], s[4]);
        train.gameObject.AddComponent<Train>();
        // Trigger slabs 1 deep, centred 10.5 from the middle, so they cover 10 to 11 units out,
        // just past each end of the 20-long body.
        Box(Obj("Pered1", new Vector3(0, 0, 10.5f), train.transform), new Vector3(3, 2, 1), true).gameObject.AddComponent<Pered1>();
        Box(Obj("Zad1", new Vector3(0, 0, -10.5f), train.transform), new Vector3(3, 2, 1), true).gameObject.AddComponent<Zad1>();
        Wheel("TrainKoleso1", train.transform, s, s[2], 0);
        Wheel("TrainKoleso2", train.transform, s, s[2], 0);

        var wagons = new VagonScript[6];
        for (int n = 0; n < 6; n++)
        {
            // Wagons stand on the S3 siding at z 5, 21 apart from x 1116, which leaves a 1-unit
            // gap between 20-long bodies: the sixth is centred at 1221.
            var wagon = wagons[n] = Mover($"Vagon{n + 1}", $"vagon{n + 1}", new Vector3(1116 + 21 * n, -1, 5)).AddComponent<VagonScript>();
            (wagon.S1, wagon.S2, wagon.S3) = (s[1], s[2], s[3]);
            // The AP trigger is 21 long, half a unit longer than the body at each end, so
            // neighbouring wagons' triggers meet exactly in the middle of the gap.
            Box(Obj($"AP{n + 1}", default, wagon.transform, "AP"), new Vector3(3, 2, 21), true);
            // Wheel distances step by 21, like the wagon positions, so each pair starts under its
            // own wagon.
            Wheel($"koleso{2 * n + 1}", wagon.transform, s, s[3], 128.5f + 21 * n);
            Wheel($"koleso{2 * n + 2}", wagon.transform, s, s[3], 128.5f + 21 * n);
        }

        var pult = Obj("Pult", default, null, "Pult");
        var sounds = pult.AddComponent<AudioManage>();
        // Fifteen named clips, each 44100 mono samples at 44100 Hz, so one second of silence
        // apiece.
        sounds.Sounds = new[] { "manevr", "opasno", "vesi", "akt", "provodnik", "mesto", "otptav_st_un", "pribit_st_dv", "1", "2", "3", "4", "5", "6", "7" }
            .Select(n => new Sound { name = n, clip = AudioClip.Create(n, 44100, 1, 44100, false) }).ToArray();
        var upravlen = pult.AddComponent<Upravlen>();
        upravlen.manag = sounds;
        (upravlen.vagon, upravlen.vagon1, upravlen.vagon2, upravlen.vagon3, upravlen.vagon4, upravlen.vagon5) = (wagons[0], wagons[1], wagons[2], wagons[3], wagons[4], wagons[5]);
        upravlen.train = train;
        upravlen._dolznosti = duty;
        // SpeedVagons sits on the same Pult object as Upravlen.
        upravlen.fixa = pult.AddComponent<SpeedVagons>();
        upravlen.wagon = wagons[0].gameObject;
        pult.AddComponent<kran395>();
        for (int n = 1; n <= 2; n++)
        {
            // Passenger1 stands at x 1170 and Passenger2 at 1210, both at z 14; each gets five
            // points offset from its own x, so Passenger1's run from (1170, 1, 16) to (1190, 1,
            // 8).
            float px = 1130 + 40 * n;
            upravlen.IISettings.Add(new MyIISetting
            {
                name = $"Passenger{n}",
                number = n,
                sushestvo = Obj($"Passenger{n}", new Vector3(px, 1, 14)),
                pos = new[] { (0f, 16f), (0f, 20f), (10f, 20f), (10f, 10f), (20f, 8f) }.Select((p, i) => Obj($"Passenger{n}.pos{i}", new Vector3(px + p.Item1, 1, p.Item2)).transform).ToArray(),
            });
        }

        var player = Obj("Player", new Vector3(0, 1, 0), null, "Player");
        // Turned 180 degrees about y, so the player faces -z, the side where the station is built.
        player.transform.rotation = Quaternion.Euler(0, 180, 0);
        player.AddComponent<CharacterController>();
        var input = player.AddComponent<PlayerInput>();
        // Key bindings go into the input script's private serialized fields, as the inspector
        // would store them.
        Serialized(input, ("_crouchButton", KeyCode.LeftControl), ("_runButton", KeyCode.LeftShift), ("_jumpButton", KeyCode.Space),
            ("_attackButton", KeyCode.Mouse0), ("_nextWeapon", KeyCode.Q), ("_previousWeapon", KeyCode.Z));
        // PlayerController, SC_MovingPlatform, DragRigidbodyUse and Flag are all added disabled,
        // so PlayerInput and SC_FPSController are the only player scripts running at the start.
        var controller = Off<PlayerController>(player);
        Serialized(controller, ("_playerInput", input), ("_moveSpeed", 5f), ("_runSpeed", 10f), ("_crouchSpeed", 2f), ("_jumpForce", 5f),
            ("_rotationSpeedHorizontal", 100f), ("_rotationSpeedVertical", 100f), ("_minRotationX", -60f), ("_maxRotationX", 60f),
            ("_gravity", 9.81f), ("_crouchHeight", 1f));
        Off<SC_MovingPlatform>(player);
        Off<DragRigidbodyUse>(player);
        player.AddComponent<SC_FPSController>();
        // The camera is a child 0.8 above the player's origin, so it moves and turns with the
        // player; DragRigidbodyUse finds it through GetComponentInChildren.
        var view = Obj("MainCamera", new Vector3(0, 0.8f, 0), player.transform, "MainCamera");
        var eye = view.AddComponent<Camera>();
        Off<CrosshairGUI>(view);
        var ray = view.AddComponent<Luchik>();
        (ray.fpcCamera, ray.maxDistanceRay) = (eye, 3);
        var flag = Off<Flag>(player);
        // AttachFlag is a child of the camera, to the right of, below and in front of it, so it
        // follows the view.
        flag.AttachFlag = Obj("AttachFlag", new Vector3(0.4f, -0.3f, 0.6f), view.transform).transform;
        (flag.Flag1, flag.Flag2, flag.Flag6, flag.Flag7) = (Obj("Flag1", Vector3.one).transform, Obj("Flag2", Vector3.one).transform, Obj("Flag6", Vector3.one).transform, Obj("Flag7", Vector3.one).transform);
        (flag.Flag3, flag.Flag4) = (Obj("Flag3", new Vector3(-0.4f, 0, 0), player.transform), Obj("Flag4", new Vector3(0.4f, 0, 0), player.transform));

        // The station beside the first stop: the floor is level with the roofs.
        float x = StationX;
        // The top face is at height 0, level with the roofs; it spans x 1410 to 1510 and z -41.5
        // to -1.5, so its near edge meets the side of a 3-wide mover on the line.
        Box(Obj("Floor", new Vector3(x, -0.5f, -21.5f)), new Vector3(100, 1, 40));
        // A 0.5-thick slab from height 1.5 to 2.
        Box(Obj("Ceiling", new Vector3(x - 20, 1.75f, -10)), new Vector3(4, 0.5f, 4));
        var ladder = Obj("Ladder", new Vector3(x - 10, 2.5f, -8));
        // Layer 12 marks the ladder; its 5-high trigger reaches from the floor to height 5.
        ladder.layer = 12;
        Box(ladder, new Vector3(2, 5, 2), true);
        // pos1 is a tagged trigger; pos2, 8 units farther along -z, goes to PlayerController with
        // the player's own facing.
        Box(Obj("pos1", new Vector3(x + 10, 1, -8), null, "pos1"), new Vector3(2, 2, 2), true);
        controller.pos2 = Obj("pos2", new Vector3(x + 10, 1, -16)).transform;
        controller.pos2.rotation = player.transform.rotation;
        // 3 high from the floor and 0.2 thick; Door1 gets the animator on the door itself.
        var door = Obj("Door", new Vector3(x, 1.5f, -10));
        Box(door, new Vector3(2, 3, 0.2f));
        door.AddComponent<Door1>()._animator = door.AddComponent<Animator>();
        door.AddComponent<DveriNaF>();
        door.AddComponent<DveriNaF1>();
        var platform = Obj("Platform", new Vector3(x + 20, 0.25f, -10));
        Box(platform, new Vector3(4, 0.5f, 4));
        platform.AddComponent<Platforma>();
        var rider = platform.AddComponent<PathFollower>();
        (rider.pathCreator, rider.endOfPathInstruction, rider.speed) = (Track("PlatformPath", new Vector3(x + 20, 0.25f, -10), new Vector3(x + 20, 0.25f, -20)), EndOfPathInstruction.Reverse, 2);
        // The crate's bottom, at 1.0, starts half a unit above the platform's top at 0.5.
        Box(Obj("Crate", new Vector3(x + 20, 1.5f, -10)), Vector3.one).gameObject.AddComponent<Rigidbody>();
        Box(Obj("Table", new Vector3(x - 30, 0.75f, -10)), new Vector3(4, 1.5f, 1));
        // Three 0.6 cubes tagged Interact, InteractItem and Door rest on the table top at 1.5, at
        // x 1428.5, 1430 and 1431.5, all within its 4-unit width.
        foreach (var (name, at) in new[] { ("Interact", -1.5f), ("InteractItem", 0f), ("Door", 1.5f) })
        {
            var thing = Obj(name + "Object", new Vector3(x - 30 + at, 1.8f, -10), null, name);
            Box(thing, new Vector3(0.6f, 0.6f, 0.6f));
            thing.AddComponent<Rigidbody>();
            thing.AddComponent<VzaimpdeistvieNaF>();
            thing.AddComponent<VzaimpdeistvieNaF1>();
        }

        var follow = Obj("CamFollow").AddComponent<cam>();
        (follow.player, follow.b) = (player.transform, 5);
        var orbit = Obj("OrbitCamera").AddComponent<camera>();
        (orbit.target, orbit.playerBody) = (player.transform, Obj("OrbitBody").transform);
        Obj("Krutilka").AddComponent<krutilki>();
        Obj("Roll").AddComponent<RotationController>();
        Obj("Hierarc").AddComponent<Hierarc>();

        var placer = Obj("PathPlacer").AddComponent<PathPlacer>();
        // A 30-unit path at ground level behind the station, from x 1420 to 1450 at z -30; the
        // sleeper prefab waits out of sight at y -10.
        placer.pathCreator = Track("PlacerPath", new Vector3(x - 40, 0, -30), new Vector3(x - 10, 0, -30));
        (placer.prefab, placer.holder) = (Obj("Sleeper", new Vector3(0, -10, 0)), Obj("Sleepers"));
        var spawner = Obj("PathSpawner").AddComponent<PathSpawner>();
        spawner.pathPrefab = Obj("PathPrefab").AddComponent<PathCreator>();
        spawner.pathPrefab.bezierPath = new BezierPath(new[] { Obj("PathPrefab.0").transform, Obj("PathPrefab.1", new Vector3(10, 0, 0), spawner.pathPrefab.transform).transform }, false, PathSpace.xyz);
        spawner.followerPrefab = Obj("FollowerPrefab").AddComponent<PathFollower>();
        spawner.spawnPoints = new[] { Obj("SpawnPoint1", new Vector3(x + 30, 0, -30)).transform, Obj("SpawnPoint2", new Vector3(x + 30, 0, -35)).transform };
    }
}
