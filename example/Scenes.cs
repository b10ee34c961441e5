// The host's scenes: builds each of the game's three scenes in code, as Unity loads them from its
// scene files, with the objects and values that the scripts look up; art and clips are blank.
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using EVP;
using Invector;
using Invector.CharacterController;
using SWS;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.UI;

/// <summary>
/// Each build stores its scene's objects in these static fields for the host to reach. Fields of a
/// scene that is no longer loaded still point at its destroyed objects, which test false as bools.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// MakeButton fills this under each button's name; a second button with the same name replaces
    /// the first.
    /// </summary>
    public static Dictionary<string, Button> buttons = new Dictionary<string, Button>();
    public static UserConsent consent;
    public static LevelSelection selection;
    public static RandomIconsHandling icons;
    public static GameObject cutscenes;
    public static MyFade fade;
    public static GangsterAiWithGun gangster;
    public static v_AIController meleeEnemy;
    public static CiviliansContainer civilians;
    public static RotateAlong pickup;

    /// <summary>
    /// Engine.Load calls this with its loading flag on, so no Awake or OnEnable runs while objects
    /// are made, and every field set here is in place first. Index 0 builds consent, 1 level
    /// selection, and any other index the game.
    /// </summary>
    public static void Build(int scene)
    {
        // The previous scene's buttons are destroyed by now, and names such as Ok recur across
        // scenes.
        buttons.Clear();
        if (scene == 0) ConsentScene();
        else if (scene == 1) LevelSelectionScene();
        else GameScene();
    }

    /// <summary>A player's click on the button of that name.</summary>
    public static void Click(string name) => buttons[name].onClick.Invoke();

    public static void ConsentScene()
    {
        consent = Add<UserConsent>("Consent");
        consent.Policy = StudioPrivacyPolicy.NordaVio;
        MakeButton("Privacy Policy", consent.transform, consent.PrivacyPolicy);
        MakeButton("Ok", consent.transform, consent.Ok);
    }

    public static void LevelSelectionScene()
    {
        selection = Add<LevelSelection>("Level Selection");
        Transform root = selection.transform;
        // Children keeps the order of the names, so panels[0] is the main panel and panels[1] the
        // locked one, as Program reads them.
        selection.panels = Children(root, "Main Panel", "Locked Panel");
        selection.levelsContainer = Make("Levels", selection.panels[0].transform);
        for (int i = 0; i < 10; i++)
        {
            // This takes a copy on each pass. Otherwise the lambda would capture the loop's single
            // i, and every button would call btnEvents(10).
            int level = i;
            GameObject button = MakeButton("Level " + i, selection.levelsContainer.transform, () => selection.btnEvents(level));
            button.AddComponent<Image>();
            button.AddComponent<Outline>();
            // Each level button gets two children: Lock at index 0 and Reward Lock at 1.
            Children(button.transform, "Lock", "Reward Lock");
        }
        selection.n_levelImages = Sprites(10);
        selection.p_levelImages = Sprites(10);
        selection.levelImages_sprites = Sprites(10);
        selection.yPos = new float[10];
        selection.bestTimer = Add<Text>("Best Time", root);
        selection.levelImage = Add<Image>("Level Image", root);
        selection.music_source = Add<AudioSource>("Music", root);
        selection.sound_source = Add<AudioSource>("Sound", root);
        MakeButton("Select", selection.panels[0].transform, selection.btnSelect);
        MakeButton("Back", selection.panels[0].transform, selection.btnBack);
        MakeButton("Ok", selection.panels[1].transform, selection.btnOk);

        icons = Add<RandomIconsHandling>("Cross Promotion", root);
        icons.icon_info = Enumerable.Range(0, 5).Select(i => new IconInfo { icon = new Sprite { name = "icon " + i }, link = "https://games.example/" + i }).ToArray();
        icons.button_parent = Make("Icons", icons.transform);
        // Icons.OnEnable needs random_icons, which RandomIconsHandling sets in its Awake.
        // Activation runs a parent's components before its children, so Cross Promotion wakes
        // before its Icons child is enabled.
        icons.button_parent.AddComponent<Icons>();
        for (int i = 0; i < 3; i++)
        {
            // With a null action the slot gets no listener, but it is still registered in buttons
            // as Icon 0, 1 or 2.
            GameObject slot = MakeButton("Icon " + i, icons.button_parent.transform, null);
            slot.AddComponent<Image>();
            slot.AddComponent<Animation>();
        }
    }

    public static void GameScene()
    {
        SoundManager sound = Add<SoundManager>("Sound Manager");
        sound.music = Add<AudioSource>("Music", sound.transform);
        sound.music.isPlaying = true;
        sound.sound = Add<AudioSource>("Sound", sound.transform);
        sound.shot = new AudioClip { name = "shot" };
        sound.fail = new AudioClip { name = "fail" };
        sound.complete = new AudioClip { name = "complete" };

        UIManager ui = Add<UIManager>("UI");
        // All eight panels are built inactive, so no script on them wakes until a panel is shown.
        ui.panels = Enumerable.Range(0, 8).Select(i => Make("Panel " + i, ui.transform, false)).ToArray();
        // The enter and exit buttons sit under panel 0. Their activeInHierarchy stays false while
        // that panel is hidden, whatever their own state.
        Transform controls = ui.panels[0].transform;
        ui.levelEndStatus = Children(ui.transform, "Complete Status", "Failed Status");
        ui.userInputs = Children(controls, "Foot Controls", "Car Controls");
        ui.btnEnterCarDoor = MakeButton("Enter Car", controls, null);
        ui.btnExitCarDoor = MakeButton("Exit Car", controls, null);
        // MyFade sits on inactive panel 7, so its Awake and OnEnable wait until that panel is
        // shown.
        fade = ui.panels[7].AddComponent<MyFade>();

        GameManager game = Add<GameManager>("Game Manager");
        game.thirdPersonPosContainer = Make("Start Points");
        // Even levels are true: level 0 true, level 1 false.
        game.isCityFirstOn = new bool[10];
        for (int i = 0; i < 10; i++)
        {
            // Level i is the Game Manager's child i, and its Goal is that object's only child, at
            // z 100 + i. Program follows this path to a level's goal.
            Add<LevelCompleteWithCar>("Goal", Make("Level " + i, game.transform).transform).transform.position = new Vector3(0, 0, 100 + i);
            Make("Start " + i, game.thirdPersonPosContainer.transform).transform.position = new Vector3(10, 0, i);
            game.isCityFirstOn[i] = i % 2 == 0;
        }

        ActivatingCityAndItsProps cities = Add<ActivatingCityAndItsProps>("Cities");
        cities.city1 = new List<GameObject> { Make("City 1") };
        cities.city2 = new List<GameObject> { Make("City 2") };
        CityEnterExit toCity1 = Add<CityEnterExit>("To City 1", cities.transform);
        CityEnterExit toCity2 = Add<CityEnterExit>("To City 2", cities.transform);
        toCity1.enter = true;
        // Both triggers share one ActivatingCityAndItsProps and point at each other through other;
        // only To City 1 has enter set.
        toCity1.activatingCities = toCity2.activatingCities = cities;
        toCity1.other = toCity2.gameObject;
        toCity2.other = toCity1.gameObject;
        toCity1.transform.position = toCity2.transform.position = new Vector3(0, 0, 50);
        game.activateCity = cities;

        // This is an inactive root for templates, so nothing under it wakes. A child left active,
        // such as the player car, is active when Instantiate copies it as a root.
        GameObject prefabs = Make("Prefabs", null, false);
        TrafficManager traffic = Add<TrafficManager>("Traffic");
        cities.TrafficManager = traffic.gameObject;
        navMove trafficCar = Add<navMove>("Traffic Car", traffic.transform);
        trafficCar.gameObject.AddComponent<NavMeshAgent>();
        trafficCar.waypoints = new[] { Make("Waypoint 0").transform, Make("Waypoint 1").transform };
        trafficCar.waypoints[0].position = new Vector3(20, 0, 0);
        trafficCar.waypoints[1].position = new Vector3(20, 0, 40);
        // The parked car starts inactive. TrafficVehicleAi sits on its first child, Driver, and
        // measures from and hides this parent.
        traffic.tempTrafficCar = Make("Parked Car", null, false);
        Add<TrafficVehicleAi>("Driver", traffic.tempTrafficCar.transform).playerCar = Car(prefabs.transform);
        // This is a second, live car at the origin, separate from the template; Program drives
        // this one.
        game.Car = Car(null);

        game.ThirdPerson = Make("Player");
        game.ThirdPerson.tag = "Player";
        game.ThirdPerson.AddComponent<vThirdPersonController>();
        game.ThirdPerson.AddComponent<Collider>();
        GunPosChange gun = game.ThirdPerson.AddComponent<GunPosChange>();
        gun.default_weapon_pos = Make("Weapon Holder", game.ThirdPerson.transform);
        gun.posY = 1.2f;
        gun.rotY = 90;

        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CinemachineBrain>();
        game.thirdCam = camera.AddComponent<vThirdPersonCamera>();
        game.vehicleCam = camera.AddComponent<VehicleCameraController>();
        // The minimap's canvas is an inactive root, so bl_MiniMap stays asleep until the canvas is
        // shown.
        game.miniMap = Add<bl_MiniMap>("MiniMap", Make("MiniMap Canvas", null, false).transform);

        game.policeCarContainer = Make("Police");
        for (int i = 0; i < 2; i++)
        {
            GameObject police = Make("Police Car " + i, game.policeCarContainer.transform);
            police.transform.position = new Vector3(-30, 0, 30 * i);
            police.AddComponent<NavMeshAgent>();
            police.AddComponent<PoliceCarAI>();
            // These items are disabled while the scene is still loading. They never go live, so
            // they get no OnEnable, Start or Update until enabled.
            police.AddComponent<bl_MiniMapItem>().enabled = false;
        }

        // Each cutscene's director plays from the scene's start and pauses after 1 s, which is ten
        // default steps of 0.1 s.
        cutscenes = Add<CutSceneManager>("Cutscenes").gameObject;
        for (int i = 0; i < 10; i++)
        {
            CutScenAnimation cutscene = Add<CutScenAnimation>("Cutscene " + i, cutscenes.transform);
            cutscene.playable_director = cutscene.gameObject.AddComponent<PlayableDirector>();
            cutscene.playable_director.duration = 1;
        }

        MeleCombatLevelComplete gangsters = Add<MeleCombatLevelComplete>("Gangsters");
        gangsters.totalEnemy = 1;
        gangster = Add<GangsterAiWithGun>("Gangster", gangsters.transform);
        gangster.transform.position = new Vector3(60, 0, 60);
        gangster.gameObject.AddComponent<NavMeshAgent>();
        gangster.gameObject.AddComponent<Animator>();
        gangster.gameObject.AddComponent<AudioSource>();
        gangster.gameObject.AddComponent<bl_MiniMapItem>();
        gangster.health = 100;
        gangster.coolDown = 1;
        gangster.Muzzle = Make("Muzzle", gangster.transform);
        // The ragdolls go under the inactive prefab root, so they never wake there.
        gangster.doll = Make("Gangster Ragdoll", prefabs.transform);
        Add<GangsterAiDetection>("Detection", gangster.transform);
        // HealthBar returns the Fill image's object, and the health script goes on it, tied to the
        // gangster.
        HealthBar(gangster.transform).AddComponent<HealthShowingGangsterGun>().gangster = gangster;

        meleeEnemy = Add<v_AIController>("Melee Enemy");
        meleeEnemy.transform.position = new Vector3(-60, 0, 60);
        meleeEnemy.gameObject.AddComponent<bl_MiniMapItem>();
        meleeEnemy.gameObject.AddComponent<ActivateRagDoll>()._ragdoll = Make("Melee Ragdoll", prefabs.transform);
        HealthBar(meleeEnemy.transform).AddComponent<HealthShowing>().ai_controller = meleeEnemy;

        civilians = Add<CiviliansContainer>("Civilians");
        Make("Civilian 0", civilians.transform).AddComponent<NavMeshAgent>();
        Make("Bench", civilians.transform);

        pickup = Add<RotateAlong>("Pickup");
        pickup.axis = Vector3.up;
        pickup.angle = 100;
    }

    /// <summary>
    /// The parent is set before SetActive. SetActive(true) on a new object does nothing, since
    /// objects start active, and during a build activation is skipped anyway.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent;
        o.SetActive(active);
        return o;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static GameObject[] Children(Transform parent, params string[] names) => names.Select(n => Make(n, parent)).ToArray();

    static Sprite[] Sprites(int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = "sprite " + i }).ToArray();

    /// <summary>
    /// The button is registered under its name even when onClick is null, so Click still finds it;
    /// clicking it then does nothing.
    /// </summary>
    static GameObject MakeButton(string name, Transform parent, UnityAction onClick)
    {
        Button button = Add<Button>(name, parent);
        if (onClick != null) button.onClick.AddListener(onClick);
        buttons[name] = button;
        return button.gameObject;
    }

    static GameObject Car(Transform parent)
    {
        GameObject car = Make("Player Car", parent);
        car.tag = "PlayerCar";
        car.AddComponent<Rigidbody>();
        car.AddComponent<Collider>();
        return car;
    }

    // A health bar over an enemy's head, facing the camera; returns its fill image.
    static GameObject HealthBar(Transform enemy)
    {
        GameObject bar = Make("Health Bar", enemy);
        bar.transform.localPosition = new Vector3(0, 2, 0);
        bar.AddComponent<LookAtCam>();
        return Add<Image>("Fill", Make("Background", bar.transform).transform).gameObject;
    }
}
