// Unity's part at load time: each build index's scene, built in code as the scene file would hold
// it (blank placeholders for the art), with the public fields wired as the Inspector would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

/// <summary>
/// Builds every scene in code when Engine asks for a build index. It fills named so that Program
/// and the scene builders can reach objects by name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Build indices 1, 2, 3 and 5 are level scenes and are built by BuildLevelScene.
    /// </summary>
    public const int MainMenu = 0, FreeDrive = 4;

    /// <summary>Every object of the scene last built, by name (the first of each name), active or not.</summary>
    public static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();

    /// <summary>
    /// The order matters: FirstPersonToggles hands out the toggles as wheel, arrow, tilt, then low,
    /// normal, high.
    /// </summary>
    static readonly string[] steeringToggles = { "ToggleWheel", "ToggleArrow", "ToggleTilt" };
    static readonly string[] qualityToggles = { "ToggleQualityLow", "ToggleQualityNormal", "ToggleQualityHigh" };

    public static void Register()
    {
        Engine.sceneBuilders[MainMenu] = BuildMainMenu;
        Engine.sceneBuilders[1] = () => BuildLevelScene(1);
        Engine.sceneBuilders[2] = () => BuildLevelScene(2);
        Engine.sceneBuilders[3] = () => BuildLevelScene(3);
        Engine.sceneBuilders[FreeDrive] = BuildFreeDrive;
        Engine.sceneBuilders[5] = () => BuildLevelScene(5);
    }

    /// <summary>
    /// Throws KeyNotFoundException if the name is not in the scene built last, since named is
    /// cleared at the start of each build.
    /// </summary>
    public static GameObject Get(string name) => named[name];
    public static T Get<T>(string name) => named[name].GetComponent<T>();
    public static Toggle[] Toggles(params string[] names) => names.Select(Get<Toggle>).ToArray();

    /// <summary>
    /// Only the first object of a name is kept in named. Later objects with the same name, such as
    /// the second car's mirrors in free drive, are reachable only through their parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.SetParent(parent);
        if (!named.ContainsKey(name)) { named[name] = go; }
        return go;
    }

    /// <summary>
    /// heading is a yaw in degrees about the vertical axis, and the position is relative to the
    /// parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 localPosition, float heading, params Type[] components)
    {
        GameObject go = Make(name, parent, components);
        go.transform.localPosition = localPosition;
        go.transform.localRotation = Quaternion.Euler(0, heading, 0);
        return go;
    }

    static T Make<T>(string name, Transform parent) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

    /// <summary>
    /// The route has no parent, so its waypoints' local positions are world positions. Each
    /// waypoint is a child named Waypoint0, Waypoint1 and so on, in the order the points are given.
    /// </summary>
    static Transform Route(string name, params Vector3[] points)
    {
        Transform route = Make(name, null, typeof(WaypointCircuit)).transform;
        for (int i = 0; i < points.Length; i++) { Make("Waypoint" + i, route, points[i], 0); }
        return route;
    }

    /// <summary>
    /// Both clips are empty; idle is set as the default clip.
    /// </summary>
    static Animation Walker(Animation animation)
    {
        animation.AddClip(new AnimationClip(), "idle");
        animation.AddClip(new AnimationClip(), "walk");
        animation.clip = animation.GetClip("idle");
        return animation;
    }

    /// <summary>
    /// named is cleared first so that names from the previous scene cannot be looked up here.
    /// </summary>
    static void BuildMainMenu()
    {
        named.Clear();
        // Thirty card slots are made and all thirty are filled, as LevelCard1 to LevelCard30.
        // PrintCards reads only the first three.
        GameController controller = GameController(new GameObject[30]);
        Transform cards = Make("Levels", null).transform;
        for (int i = 0; i < controller.levels.Length; i++)
        {
            GameObject card = Make("LevelCard" + (i + 1), cards);
            foreach (string text in new[] { "ABCDF", "GradeWord", "Level", "NoAttempt", "Time", "TimeValue" }) { Make<Text>(text, card.transform); }
            card.transform.Find("GradeWord").GetComponent<Text>().text = "Grade";
            card.transform.Find("NoAttempt").GetComponent<Text>().text = "no attempt";
            card.transform.Find("Time").GetComponent<Text>().text = "Time";
            controller.levels[i] = card;
        }
        Transform settings = Make("Settings", null).transform;
        // The settings toggles use the same names as the car canvas's pause toggles. Each scene
        // builds only one of the two sets, so named holds a single toggle per name.
        foreach (string toggle in steeringToggles.Concat(qualityToggles)) { Make<Toggle>(toggle, settings); }
    }

    // The menus' controller; its toggles are found by name in Awake.
    static GameController GameController(GameObject[] levels)
    {
        Make<Animator>("FadeToWhite", null);
        GameController controller = Make<GameController>("GameController", null);
        controller.levels = levels;
        // Eight paints run from blue to red. For example, paint 4 gets _Color (0.5, 0.5, 0.5) and
        // _ReflectColor (1, 0.5, 0).
        controller.trafficCarMaterials = new Material[8];
        for (int i = 0; i < controller.trafficCarMaterials.Length; i++)
        {
            controller.trafficCarMaterials[i] = new Material { name = "Paint" + i };
            controller.trafficCarMaterials[i].SetColor("_Color", new Color(i / 8f, 0.5f, 1f - i / 8f));
            controller.trafficCarMaterials[i].SetColor("_ReflectColor", new Color(1f, i / 8f, 0f));
        }
        return controller;
    }

    static RCC_UIControllerEdited Button(string name, Transform parent) => Make<RCC_UIControllerEdited>(name, parent);

    // The car canvas: 0 dashboard, 1 pause menu with the settings toggles, 2 fade.
    static RCC_MobileButtonsEdited CarCanvas(GameObject infoToPlayer, CameraZoom cameraZoom)
    {
        GameObject canvas = Make("RCCCanvas", null, typeof(Canvas), typeof(RCC_MobileButtonsEdited));
        Transform dashboard = Make("DrivingDashboard", canvas.transform, typeof(Animator)).transform;
        Transform pause = Make("OnPauseMenu", canvas.transform, typeof(Animator)).transform;
        Make<Animator>("Fade", canvas.transform);
        foreach (string toggle in steeringToggles.Concat(qualityToggles)) { Make<Toggle>(toggle, pause); }

        // Each button is made as a child of the dashboard and stored in the matching field of the
        // canvas's RCC_MobileButtonsEdited.
        RCC_MobileButtonsEdited buttons = canvas.GetComponent<RCC_MobileButtonsEdited>();
        buttons.gasButton = Button("GasButton", dashboard);
        buttons.brakeButton = Button("BrakeButton", dashboard);
        buttons.handbrakeButton = Button("HandbrakeButton", dashboard);
        buttons.leftButton = Button("LeftButton", dashboard);
        buttons.rightButton = Button("RightButton", dashboard);
        buttons.steeringWheel = Make<Slider>("SteeringWheel", dashboard);
        buttons.gearHandle = Make<Slider>("GearHandle", dashboard);
        Make<RCC_UIController>("HornButton", dashboard);
        // Only the up gear button is made, with isUp set; its car controller is wired later by
        // BuildLevelScene.
        Make<UIControllerDiscrete>("GearUpButton", dashboard).isUp = true;

        // GearPRND is added to the gear handle itself. It is given the brake and handbrake
        // buttons, the interior camera's zoom and the dashboard's animator.
        GearPRND gear = buttons.gearHandle.gameObject.AddComponent<GearPRND>();
        gear.infoToPlayer = infoToPlayer;
        gear.brake = buttons.brakeButton;
        gear.brake1 = buttons.handbrakeButton;
        gear.cameraZoom = cameraZoom;
        gear.drivingDashboardAnimator = dashboard.GetComponent<Animator>();
        // The gas button's prompt is linked to the same GearPRND.
        buttons.gasButton.gameObject.AddComponent<SetToDPrompt>().gearPRND = gear;

        // The camera area links both ways: its CameraRotation drives the interior camera, and the
        // camera's CameraZoom keeps that CameraRotation.
        Image area = Make("CameraArea", dashboard, typeof(RectTransform), typeof(Image), typeof(EventTrigger), typeof(CameraRotation)).GetComponent<Image>();
        area.GetComponent<CameraRotation>().camera = cameraZoom.GetComponent<Camera>();
        cameraZoom.cameraRotation = area.GetComponent<CameraRotation>();
        return buttons;
    }

    // The first-person canvas: 0 its HUD, 1 its pause menu with the settings toggles, 2 fade.
    static GameObject FirstPersonCanvas(string name)
    {
        // All the toggle names get the suffix FromFirstPerson, so they never clash in named with
        // the car canvas's toggles.
        GameObject canvas = Make(name, null, typeof(Canvas));
        Transform hud = Make("FirstPersonUI", canvas.transform, typeof(Animator)).transform;
        Transform pause = Make("FirstPersonOnPauseMenu", canvas.transform, typeof(Animator)).transform;
        Make<Animator>("FirstPersonFade", canvas.transform);
        Make<Text>("TimeTextFPS", hud);
        Make<Text>("InfoToPlayerFirstPerson", hud);
        foreach (string toggle in steeringToggles.Concat(qualityToggles)) { Make<Toggle>(toggle + "FromFirstPerson", pause); }
        return canvas;
    }

    static void FirstPersonToggles(out Toggle wheel, out Toggle arrow, out Toggle tilt, out Toggle low, out Toggle normal, out Toggle high)
    {
        // The six names are built in the same order as the out parameters, so the toggles are read
        // back in that order.
        Toggle[] t = Toggles(steeringToggles.Concat(qualityToggles).Select(n => n + "FromFirstPerson").ToArray());
        wheel = t[0]; arrow = t[1]; tilt = t[2]; low = t[3]; normal = t[4]; high = t[5];
    }

    static Camera Mirror(string name, Transform car, Vector3 position)
    {
        // A heading of 180 turns the mirror camera to face behind the car. Its manual renderer is
        // set to 10 FPS.
        Camera camera = Make(name, car, position, 180, typeof(Camera), typeof(LessFrameManualRender)).GetComponent<Camera>();
        camera.GetComponent<LessFrameManualRender>().FPS = 10;
        // Mirrors are drawn only by hand, and only while their renderer is on.
        camera.enabled = false;
        camera.GetComponent<LessFrameManualRender>().enabled = false;
        // Each mirror renders into its own 256 × 128 texture, named after the camera.
        camera.targetTexture = new RenderTexture(256, 128, 0) { name = name + "Texture" };
        return camera;
    }

    static GameObject Car(string name, Transform parent, params Type[] components)
    {
        // Every car has a Rigidbody and a MeshRenderer, followed by any extra components.
        GameObject car = Make(name, parent, new[] { typeof(Rigidbody), typeof(MeshRenderer) }.Concat(components).ToArray());
        // The collider sits on a child named after the car plus "Body". Other code finds that
        // name, for example PlayerCarBody and CarBBody.
        BoxCollider body = Make<BoxCollider>(name + "Body", car.transform);
        body.size = new Vector3(1.8f, 1.4f, 4.4f);
        return car;
    }

    static GameObject PlayerCar(string name, string seat, params Type[] seatComponents)
    {
        // The seat object and the exit points are placed relative to the car. The exit points lie
        // on the car's left side, at x = −1.3 and −1.6.
        GameObject car = Car(name, null, typeof(Drivetrain), typeof(Axles), typeof(CarDynamics), typeof(SoundController), typeof(MobileCarController));
        Make(seat, car.transform, new Vector3(-0.4f, 1.1f, 0.2f), 0, seatComponents);
        // The body collider, not the car root, carries the PlayerCar tag.
        car.transform.Find(name + "Body").tag = "PlayerCar";
        Make("PlayerExitPosition0", car.transform, new Vector3(-1.3f, 0.6f, 0.5f), 0);
        Make("PlayerExitPosition1", car.transform, new Vector3(-1.3f, 0.6f, -0.8f), 0);
        Make("ActualPlayerExitPosition", car.transform, new Vector3(-1.6f, 0f, 0f), 0);
        return car;
    }

    // A level holder: 0 the bay, 1 the opening view, 2 the sign anchor, 3 to 11 spots for cars.
    static GameObject LevelHolder(int number, Type script, Transform parent, float heading)
    {
        GameObject holder = Make("Level" + number, parent, script);
        // heading turns only the bay, not the holder.
        Make("Bay", holder.transform, new Vector3(0, 0, 30), heading);
        // The view sits 12 m up and 16 m short of the bay. LookAt takes a world point, which
        // equals the bay's local position while the holder sits at the origin.
        Make("View", holder.transform, new Vector3(0, 12, 14), 0).transform.LookAt(new Vector3(0, 0, 30));
        Make("Sign", holder.transform, typeof(RectTransform)).transform.localPosition = new Vector3(0, 3, 30);
        // Nine spots are made on a line at z = 50, each turned 90°. Their x runs from −12 for spot
        // 3 to 36 for spot 11, in 6 m steps.
        for (int spot = 3; spot < 12; spot++) { Make("Spot" + spot, holder.transform, new Vector3(-30 + 6 * spot, 0, 50), 90); }
        return holder;
    }

    static GameObject[] TrafficCars(Transform parent, params string[] names) =>
        names.Select(n =>
        {
            // Traffic cars carry a waypoint tracker and a movement script. The tag goes on the car
            // root, unlike the player car's body tag.
            GameObject car = Car(n, parent, typeof(WaypointProgressTracker), typeof(CarMovement));
            car.tag = "TrafficCar";
            return car;
        }).ToArray();

    static void BuildLevelScene(int buildIndex)
    {
        // named is cleared so names from the previous scene cannot be found here.
        named.Clear();
        // The level scenes get a menu controller with no level cards.
        GameController(new GameObject[0]);
        GameObject infoToPlayer = Make("InfoToPlayer", null, typeof(Text), typeof(Animator));
        // In a level scene the interior camera is the player car's own seat object, carrying the
        // camera, the audio listener and the zoom.
        GameObject playerCar = PlayerCar("PlayerCar", "InteriorCamera", typeof(Camera), typeof(AudioListener), typeof(CameraZoom));
        CameraZoom zoom = playerCar.transform.Find("InteriorCamera").GetComponent<CameraZoom>();
        RCC_MobileButtonsEdited buttons = CarCanvas(infoToPlayer, zoom);
        GameObject fpsCanvas = FirstPersonCanvas("FPSCanvas");

        TheSceneManagerScript manager = Make<TheSceneManagerScript>("SceneManager", null);
        manager.mobileButtons = buttons;
        manager.brakeButton = buttons.brakeButton;
        manager.playerCar = playerCar;
        // The manager's collider is the car's body child, the same object that gets the crash
        // detection.
        manager.playerCarCollider = playerCar.transform.Find("PlayerCarBody").GetComponent<Collider>();
        manager.mobileCarController = playerCar.GetComponent<MobileCarController>();
        manager.drivetrain = playerCar.GetComponent<Drivetrain>();
        manager.interiorCarCamera = zoom.gameObject;
        // The car controller and the manager share the same mobile buttons.
        manager.mobileCarController.mobileButtons = buttons;
        // The gear-up button made by CarCanvas is found by name and linked to the player car's
        // controller.
        Get<UIControllerDiscrete>("GearUpButton").mobileCarController = manager.mobileCarController;
        manager.leftMirror = Mirror("LeftMirrorCamera", playerCar.transform, new Vector3(-1f, 1f, 1f)).GetComponent<LessFrameManualRender>();
        manager.rightMirror = Mirror("RightMirrorCamera", playerCar.transform, new Vector3(1f, 1f, 1f)).GetComponent<LessFrameManualRender>();
        manager.middleMirror = Mirror("MiddleMirrorCamera", playerCar.transform, new Vector3(0f, 1.3f, 0.5f)).GetComponent<LessFrameManualRender>();
        // The top view point is 15 m above the car and pitched 90°, so it looks straight down at
        // the car.
        manager.topViewCameraPosition = Make("TopViewCameraPosition", playerCar.transform, new Vector3(0, 15, 0), 0).transform;
        manager.topViewCameraPosition.localRotation = Quaternion.Euler(90, 0, 0);
        manager.playerExitPosition = new[] { playerCar.transform.Find("PlayerExitPosition0"), playerCar.transform.Find("PlayerExitPosition1") };
        manager.actualPlayerExitPosition = playerCar.transform.Find("ActualPlayerExitPosition");
        CollisionDetection crash = playerCar.transform.Find("PlayerCarBody").gameObject.AddComponent<CollisionDetection>();
        crash.manager = manager;
        crash.mobileCarController = manager.mobileCarController;
        Make("ExitRoom", playerCar.transform, typeof(CarExitEnoughRoom));

        GameObject playerFPS = Make("PlayerFPS", null, typeof(CharacterController));
        Make<Camera>("FPSCamera", playerFPS.transform);
        manager.playerFPS = playerFPS;
        manager.canvasFPS = fpsCanvas;
        manager.firstPersonUIAnimator = Get<Animator>("FirstPersonUI");
        manager.firstPersonOnPauseMenuAnimator = Get<Animator>("FirstPersonOnPauseMenu");
        // Each out argument is a manager field, so the call assigns all six first-person toggles
        // directly.
        FirstPersonToggles(out manager.wheelSteeringToggleFromFirstPerson, out manager.arrowSteeringToggleFromFirstPerson, out manager.tiltSteeringToggleFromFirstPerson,
            out manager.lowQualityToggleFromFirstPerson, out manager.normalQualityToggleFromFirstPerson, out manager.highQualityToggleFromFirstPerson);
        // The time text is made here under the dashboard, not inside CarCanvas.
        manager.timeText = Make<Text>("TimeText", Get("DrivingDashboard").transform);
        manager.timeTextFPS = Get<Text>("TimeTextFPS");
        Make<Animator>("SubmitButton", Get("DrivingDashboard").transform);

        // The scene camera's LessFrame is given a factor of 2 and a 256 × 256 texture for its
        // saved frame.
        GameObject sceneCamera = Make("SceneCamera", null, typeof(Camera), typeof(AudioListener), typeof(LessFrame));
        sceneCamera.GetComponent<LessFrame>().factor = 2;
        sceneCamera.GetComponent<LessFrame>().m_SavedTexture = new RenderTexture(256, 256, 0) { name = "SavedFrame" };
        manager.sceneCamera = sceneCamera;
        GameObject attempt = Make("AttemptCompleteCanvas", null, typeof(Canvas));
        Transform info = Make("AttemptInfo", attempt.transform, typeof(Animator)).transform;
        manager.attemptCompleteCanvas = attempt;
        // The attempt texts are made under AttemptInfo. In this scene named["ABCDF"] is this grade
        // text.
        manager.textABCDF = Make<Text>("ABCDF", info);
        manager.textPassOrFail = Make<Text>("PassOrFail", info);
        manager.textTimeValue = Make<Text>("TimeValue", info);
        manager.additionalInfoAboutEnd = Make<Text>("AdditionalInfo", info);

        // The car start point is the world origin.
        manager.carStartPosition = Make("CarStartPosition", null, Vector3.zero, 0).transform;
        manager.parkHereSign = Make("ParkHereSign", null);
        manager.parkHereTextLookAt = Make<LookAtCamera>("ParkHereText", manager.parkHereSign.transform);
        Make("ParkingCylinder", null, typeof(MeshRenderer), typeof(ParkingCylinderRemoveAppear));
        Make<BorderExitDetection>("Border", null);
        Make<SubmitButtonPrompt>("SubmitZone", null).uiAnimator = Get<Animator>("DrivingDashboard");
        Make<ParkingGateEntryController>("ParkingGateEntry", null);
        Make("EntryToParkingGate", null, typeof(Animator), typeof(ParkingGateController));
        Make<FPSDisplay>("FPSDisplay", null);
        Make<RCC_ResetScene>("ResetScene", null);

        // Pedestrians: two on the navigation mesh, two walking their waypoints.
        manager.animationCharactersParent = Make("Pedestrians", null).transform;
        // The walker's route goes 10 m north, then 6 m east. The buyer's route goes 8 m north.
        // Both start where their pedestrian is placed in x.
        Transform walkerPath = Route("WalkerPath", new Vector3(20, 0, 0), new Vector3(20, 0, 10), new Vector3(26, 0, 10));
        Transform buyerPath = Route("BuyerPath", new Vector3(-20, 0, 0), new Vector3(-20, 0, 8));
        foreach ((string name, Type mover, Transform path, float x) in new[] { ("Walker", typeof(NavMeshMover), walkerPath, 20f), ("HotDogBuyer", typeof(NavMeshMoverHotDogBuyer), buyerPath, -20f) })
        {
            GameObject person = Make(name, manager.animationCharactersParent, new Vector3(x, 0, -5), 0, typeof(NavMeshAgent), typeof(Animation), typeof(Rigidbody), typeof(BoxCollider), mover);
            person.tag = "Pedestrian";
            Walker(person.GetComponent<Animation>());
            person.GetComponent<NavMeshMover>().destinationsParent = path;
        }
        foreach ((string name, Type mover, float z) in new[] { ("Jogger", typeof(AnimationMovements), -10f), ("OldMan", typeof(MovementForOldMan), -14f) })
        {
            GameObject person = Make(name, manager.animationCharactersParent, new Vector3(-10, 0, z), 0, typeof(Animation), mover);
            Walker(person.GetComponent<Animation>());
            // Each route starts at the person, runs 6 m east, then 6 m north. For the jogger at z
            // = −10 it is (−10, 0, −10), (−4, 0, −10), (−4, 0, −4).
            person.GetComponent<AnimationMovements>().waypointsParent = Route(name + "Path", new Vector3(-10, 0, z), new Vector3(-4, 0, z), new Vector3(-4, 0, z + 6));
        }
        Transform links = Make("OffMeshLinks", null, typeof(OffMeshLinkGenerator)).transform;
        // Four link ends are placed at x = 30, at z = 0, 2, 4 and 6.
        for (int i = 0; i < 4; i++) { Make("LinkEnd" + i, links, new Vector3(30, 0, i * 2), 0); }

        // The levels of this map and what they lay out.
        Transform levelsParent = Make("Levels", null).transform;
        List<GameObject> levels = new List<GameObject>();
        List<GameObject> coloured = new List<GameObject>();
        if (buildIndex == 1)
        {
            // The first map has twelve holders. Script i becomes holder Level(i + 1), so Level10
            // to Level12 fill the last three.
            Type[] scripts = { typeof(Level1), typeof(Level2), typeof(LevelParent), typeof(LevelParent), typeof(LevelParent), typeof(LevelParent), typeof(LevelParent),
                typeof(LevelParent), typeof(LevelParent), typeof(Level10), typeof(Level11), typeof(Level12) };
            // The bays turn 25° per level, from 0° for level 1 to 275° for level 12.
            for (int i = 0; i < scripts.Length; i++) { levels.Add(LevelHolder(i + 1, scripts[i], levelsParent, i * 25)); }
            foreach (string name in new[] { "BlueAudi", "BrownSedan", "WhiteSedan" })
            {
                coloured.Add(Car(name, null, typeof(Drivetrain), typeof(Axles), typeof(DummyCarController)));
                // The first map's three cars get x = −44, −38 and −32 at z = 60.
                coloured.Last().transform.position = new Vector3(coloured.Count * 6 - 50, 0, 60);
            }
            BuildFirstMapTraffic(manager);
        }
        else
        {
            Transform parked = Make("ParkedCars", null).transform;
            Make("ParkingMark", null);
            Make("AngleParkingLines", null);
            GameObject perpendicular = Make("PerpendicularParkingLines", null);
            // The perpendicular lines start inactive. Level17, Level19 and Level20 are given the
            // object.
            perpendicular.SetActive(false);
            Type[] scripts;
            if (buildIndex == 2)
            {
                scripts = new[] { typeof(Level13), typeof(Level14), typeof(Level15) };
                coloured.AddRange(TrafficCars(parked, "BlueAudi", "YellowChevrolet", "RedAudi", "GreenSedan", "GreyVan", "WhiteTaxi"));
                Route("Waypoints2", new Vector3(-40, 0, 70), new Vector3(40, 0, 70));
                Route("Waypoints3", new Vector3(-40, 0, 80), new Vector3(40, 0, 80), new Vector3(40, 0, 90));
                Make<MyEditorScript>("EditorScript", null);
            }
            else if (buildIndex == 3)
            {
                scripts = new[] { typeof(Level16), typeof(Level17), typeof(Level18) };
                coloured.AddRange(TrafficCars(parked, "BlueAudi", "YellowChevrolet", "RedAudi", "Toyota", "OldAudi", "GreenSedan"));
                // The route has 48 points from x = −47 to 47 in 2 m steps, with z alternating 70
                // and 71. For example, point 47 is (47, 0, 71).
                Route("Waypoints4", Enumerable.Range(0, 48).Select(i => new Vector3(-47 + 2 * i, 0, 70 + (i % 2))).ToArray());
            }
            else
            {
                // Build index 5 has Level19 and Level20, followed by ten plain LevelParent
                // holders, twelve in all.
                scripts = new[] { typeof(Level19), typeof(Level20) }.Concat(Enumerable.Repeat(typeof(LevelParent), 10)).ToArray();
                coloured.AddRange(TrafficCars(parked, "YellowChevrolet", "OldAudi", "BlueAudi", "RedAudi", "GreenSedan", "Toyota"));
                Route("Waypoints5", new Vector3(-40, 0, 70), new Vector3(40, 0, 70), new Vector3(40, 0, 75));
                Route("Waypoints6", new Vector3(-40, 0, 80), new Vector3(40, 0, 80));
                Route("Waypoints7", new Vector3(40, 0, 90), new Vector3(-40, 0, 90), new Vector3(-40, 0, 95));
            }
            // The prefabs that levels 19 and 20 spawn.
            GameObject miniCooper = Engine.MakeAsset(TrafficCars(null, "MiniCooper")[0]);
            GameObject yellowSedan = Engine.MakeAsset(TrafficCars(null, "YellowSedan")[0]);
            for (int i = 0; i < scripts.Length; i++)
            {
                // In these maps the bays alternate between 0° and 90°.
                GameObject holder = LevelHolder(i + 1, scripts[i], levelsParent, 90 * (i % 2));
                levels.Add(holder);
                if (holder.GetComponent<Level17>() != null) { holder.GetComponent<Level17>().perpendicularParkingLines = perpendicular; }
                if (holder.GetComponent<Level19>() is Level19 level19)
                {
                    level19.perpendicularParkingLines = perpendicular;
                    level19.miniCooper = miniCooper;
                    level19.yellowSedan = yellowSedan;
                }
                if (holder.GetComponent<Level20>() is Level20 level20)
                {
                    level20.perpendicularParkingLines = perpendicular;
                    level20.miniCooper = miniCooper;
                    level20.yellowSedan = yellowSedan;
                }
            }
        }
        // The coloured cars are lined up along z = 100, 7 m apart from x = −40. Six cars reach x =
        // −5.
        for (int i = 0; i < coloured.Count; i++) { coloured[i].transform.position = new Vector3(-40 + 7 * i, 0, 100); }
        // The manager's levels are in build order, so levels[0] is Level1.
        manager.levels = levels.ToArray();
        manager.trafficCars = coloured.ToArray();
    }

    // The first map's traffic: three cars on a loop, released one by one, slowed in a brake zone
    // and sent back to the start of the road at its end.
    static void BuildFirstMapTraffic(TheSceneManagerScript manager)
    {
        // The route is a 120 m square driven from (60, 0, −40) north, then west, south and back.
        Transform route = Route("TrafficRoute", new Vector3(60, 0, -40), new Vector3(60, 0, 80), new Vector3(-60, 0, 80), new Vector3(-60, 0, -40));
        TrafficManagerScript traffic = Make<TrafficManagerScript>("TrafficManager", null);
        traffic.trafficCars = new GameObject[3];
        for (int i = 0; i < traffic.trafficCars.Length; i++)
        {
            traffic.trafficCars[i] = Car("TrafficCar" + (i + 1), null, typeof(RCC_AICarControllerEdited));
            // The cars queue 8 m apart behind the route's first waypoint, at z = −50, −58 and −66.
            traffic.trafficCars[i].transform.position = new Vector3(60, 0, -50 - 8 * i);
            traffic.trafficCars[i].GetComponent<RCC_AICarControllerEdited>().route = route.GetComponent<WaypointCircuit>();
        }
        manager.trafficManager = traffic;

        GameObject zone = Make("BrakeZone", null, new Vector3(60, 0, 20), 0, typeof(BoxCollider), typeof(RCC_AIBrakeZone));
        // The trigger is centred at z = 20 and is 30 m long, so it covers z = 5 to 35 on the
        // route's first leg.
        zone.GetComponent<BoxCollider>().size = new Vector3(10, 4, 30);
        zone.GetComponent<BoxCollider>().isTrigger = true;
        zone.GetComponent<RCC_AIBrakeZone>().targetSpeed = 20;
        Make<RCC_AIBrakeZonesContainer>("BrakeZones", null).brakeZones.Add(zone.transform);
        // The spawn point is the route's first waypoint.
        Make<TrafficCarTransform>("TrafficEnd", null).trafficSpawnPosition = Make("TrafficSpawn", null, new Vector3(60, 0, -40), 0).transform;
    }

    static void BuildFreeDrive()
    {
        // named is cleared so names from the previous scene cannot be found here.
        named.Clear();
        GameController(new GameObject[0]);
        GameObject infoToPlayer = Make("InfoToPlayer", null, typeof(Text), typeof(Animator));
        // Here the interior camera has no parent. It is the one camera shared by both cars, whose
        // seats mark where it goes.
        GameObject interior = Make("InteriorCamera", null, typeof(Camera), typeof(AudioListener), typeof(CameraZoom));
        RCC_MobileButtonsEdited buttons = CarCanvas(infoToPlayer, interior.GetComponent<CameraZoom>());
        GameObject fpsCanvas = FirstPersonCanvas("PlayerFPSCanvas");
        GameObject rccCamera = Make("RCCCamera", null, typeof(Camera), typeof(RCC_Camera));

        SceneManagerFreeDrive manager = Make<SceneManagerFreeDrive>("SceneManager", null);
        // The manager keeps its own three mirror textures, apart from the texture each mirror
        // camera gets in Mirror.
        manager.leftMirrorTexture = new RenderTexture(256, 128, 0) { name = "LeftMirrorTexture" };
        manager.rightMirrorTexture = new RenderTexture(256, 128, 0) { name = "RightMirrorTexture" };
        manager.middleMirrorTexture = new RenderTexture(256, 128, 0) { name = "MiddleMirrorTexture" };
        manager.infoToPlayer = infoToPlayer;
        manager.infoToPlayerFirstPerson = Get<Text>("InfoToPlayerFirstPerson");
        manager.interiorCarCamera = interior;
        manager.canvasCar = buttons.gameObject;
        manager.canvasFPS = fpsCanvas;
        manager.gearPRND = buttons.gearHandle.GetComponent<GearPRND>();
        manager.TPSCamera = Make("TPSCamera", null, typeof(Camera), typeof(LessFrameEnableDisable));
        manager.TPSCamera.GetComponent<Camera>().targetTexture = new RenderTexture(512, 256, 0) { name = "TPSTexture" };
        FirstPersonToggles(out manager.wheelSteeringToggleFromFirstPerson, out manager.arrowSteeringToggleFromFirstPerson, out manager.tiltSteeringToggleFromFirstPerson,
            out manager.lowQualityToggleFromFirstPerson, out manager.normalQualityToggleFromFirstPerson, out manager.highQualityToggleFromFirstPerson);

        // The player starts on foot, 10 m south of the origin, between the two cars.
        GameObject playerFPS = Make("PlayerFPS", null, new Vector3(0, 0, -10), 0, typeof(CharacterController), typeof(PlayerEnterCar));
        Make<Camera>("FPSCamera", playerFPS.transform);
        manager.playerFPS = playerFPS;

        foreach ((string name, float x) in new[] { ("CarA", -6f), ("CarB", 6f) })
        {
            // The interior view is the scene's shared camera; this car's seat is where it goes.
            GameObject car = PlayerCar(name, "InteriorCameraPosition");
            // CarA is placed 6 m west of the origin and CarB 6 m east.
            car.transform.position = new Vector3(x, 0, 0);
            FindMirrorRenderTexture.Mirror[] sides = { FindMirrorRenderTexture.Mirror.middle, FindMirrorRenderTexture.Mirror.left, FindMirrorRenderTexture.Mirror.right };
            foreach (FindMirrorRenderTexture.Mirror side in sides)
            {
                // The enum name gets a capital first letter, so middle gives MiddleMirrorCamera.
                string mirrorName = char.ToUpper(side.ToString()[0]) + side.ToString().Substring(1) + "MirrorCamera";
                // All three mirrors of a car share one local position. Only their
                // FindMirrorRenderTexture side tells them apart.
                Camera mirror = Mirror(mirrorName, car.transform, new Vector3(0, 1.2f, 1f));
                mirror.gameObject.AddComponent<FindMirrorRenderTexture>().whichMirror = side;
            }
            // Both cars are wired to the same interior camera, car canvas and follow camera.
            EnterExitManager enterExit = car.AddComponent<EnterExitManager>();
            enterExit.interiorCamera = interior;
            enterExit.carCanvas = buttons.gameObject;
            enterExit.rccCamera = rccCamera;
        }
        // Make keeps the first object of each name, so these are CarA's mirrors.
        manager.leftMirror = Get<LessFrameManualRender>("LeftMirrorCamera");
        manager.rightMirror = Get<LessFrameManualRender>("RightMirrorCamera");
        manager.middleMirror = Get<LessFrameManualRender>("MiddleMirrorCamera");
        // CarA is set as the player car at the start.
        manager.playerCar = Get("CarA");
    }
}
