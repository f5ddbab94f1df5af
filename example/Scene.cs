// The host's part of the engine for this game: builds the scene of shared/scene.md (the engine would
// load it from a scene file), runs frames, and clicks buttons by the method that they call. The tests
// build the same scene through this class.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build fills every field. Program and the tests then reach the game's scripts and objects through
/// them.
/// </summary>
public class Scene
{
    /// <summary>
    /// Seconds become frames of this length: Wait(2) runs 60 frames.
    /// </summary>
    public const float Frame = 1f / 30;

    public characterController player;
    public Spawner spawner;
    public queueManager queue;
    public lifter lift;
    public dataManager data;
    public lowerBeltSpawner lowerSpawner;
    public GameObject pallets;
    public GameObject sensor;
    public GameObject[] panels;

    /// <summary>
    /// Lane 1 is at x = -204, and each lane is 8 further on. Lane 9 is at -204 + 64 = -140.
    /// </summary>
    public static float LaneX(int lane)
    {
        return -204 + 8 * (lane - 1);
    }

    /// <summary>
    /// The parent is set before the position, so `at` is a world position, not one relative to the
    /// parent.
    /// </summary>
    static GameObject Make(string name, Vector3 at, GameObject parent = null, string tag = "Untagged")
    {
        GameObject g = new GameObject(name);
        g.tag = tag;
        if (parent != null)
            g.transform.parent = parent.transform;
        g.transform.position = at;
        return g;
    }

    /// <summary>
    /// The Collider added here is a sphere. A trigger gets OnTrigger messages from the engine,
    /// while solid colliders get OnCollision messages. body adds a Rigidbody, and contacts are only
    /// found where at least one side has one.
    /// </summary>
    static GameObject Sphere(GameObject g, float radius, bool trigger, bool body)
    {
        Collider c = g.AddComponent<Collider>();
        c.radius = radius;
        c.isTrigger = trigger;
        if (body)
            g.AddComponent<Rigidbody>();
        return g;
    }

    /// <summary>
    /// The new object sits at the origin under parent. The caller gets the component, not the
    /// object.
    /// </summary>
    static T Label<T>(string name, GameObject parent, string tag = "Untagged") where T : Component, new()
    {
        return Make(name, new Vector3(), parent, tag).AddComponent<T>();
    }

    /// <summary>
    /// The slots are placed four to a row: x offsets are -1.5, -0.5, 0.5 and 1.5, and each row is
    /// one higher. Slot 6 (i = 5) lands at at + (-0.5, 2, -1).
    /// </summary>
    static GameObject Pallet(string name, Vector3 at, int slots, GameObject parent)
    {
        GameObject pallet = Sphere(Make(name, at, parent), 3, true, false);
        pallet.AddComponent<palletManager>();
        GameObject positions = Make("BoxesPositions", at, pallet);
        for (int i = 0; i < slots; i++)
            Make((i + 1).ToString(), at + new Vector3(i % 4 - 1.5f, 1 + i / 4, -1), positions);
        return pallet;
    }

    /// <summary>
    /// Boxes are triggers with a Rigidbody, so they get trigger contacts even with the body-less
    /// waypoint spheres. They carry the tag "box".
    /// </summary>
    static GameObject Box(string name, GameObject prefabs)
    {
        GameObject box = Sphere(Make(name, new Vector3(), prefabs, "box"), 0.5f, true, true);
        boxMovement movement = box.AddComponent<boxMovement>();
        movement.step = 1.5f;
        movement.wayPoints = new Transform[7];
        movement.boxPusherObjs = new GameObject[8];
        return box;
    }

    /// <summary>
    /// Crates are solid with a Rigidbody. When they meet the solid Hurdle, the messages are
    /// OnCollision rather than OnTrigger.
    /// </summary>
    static GameObject Crate(string name, GameObject prefabs)
    {
        GameObject crate = Sphere(Make(name, new Vector3(), prefabs), 0.5f, false, true);
        lowerBoxMovement movement = crate.AddComponent<lowerBoxMovement>();
        movement.step = 1.5f;
        movement.moveVector = new Vector3(1, 0, 0);
        return crate;
    }

    public static Scene Build()
    {
        Scene s = new Scene();
        AudioClip pickUp = new AudioClip { name = "pickUp" }, gameOverClip = new AudioClip { name = "gameOver" }, gameDone = new AudioClip { name = "gameDone" };
        Color yellow = new Color(1, 0.92f, 0.016f, 1);

        // The templates live under Prefabs. Deactivating the parent (below) keeps their scripts
        // out of Start and Update. Their own active flags stay set, and the engine copies those
        // flags.
        GameObject prefabs = Make("Prefabs", new Vector3());
        GameObject palletSmall = Pallet("PalletSmall", new Vector3(), 8, prefabs), palletLarge = Pallet("PalletLarge", new Vector3(), 12, prefabs);
        GameObject[] boxes = Enumerable.Range(1, 8).Select(k => Box("Box" + k, prefabs)).ToArray();
        GameObject binBox = Box("BinBox", prefabs);
        GameObject[] crates = Enumerable.Range(1, 8).Select(k => Crate("Crate" + k, prefabs)).ToArray();
        prefabs.SetActive(false);

        // Panels
        GameObject menu = Make("MainMenu", new Vector3());
        // Fifty buttons, each with Star1 to Star3 children. NavigationHandler.assignStars switches
        // the stars on, and Program.Show reads both the stars and the buttons.
        for (int i = 1; i <= 50; i++)
        {
            GameObject button = Make("Level" + i, new Vector3(), menu);
            button.AddComponent<Button>();
            for (int star = 1; star <= 3; star++)
                Make("Star" + star, new Vector3(), button);
        }
        GameObject hud = Make("HUD", new Vector3());
        // The score label alone gets the tag "scoreLabel" and starts at "0".
        Label<Text>("Score", hud, "scoreLabel").text = "0";
        Text levelNumber = Label<Text>("LevelNumber", hud);
        Image[] lives = Enumerable.Range(1, 3).Select(k => Label<Image>("Life" + k, hud)).ToArray();
        GameObject pickButton = Make("PickButton", new Vector3(), hud), dropButton = Make("DropButton", new Vector3(), hud);
        GameObject pause = Make("PausePanel", new Vector3());
        Text pauseScore = Label<Text>("PauseScore", pause), pauseLevel = Label<Text>("PauseLevel", pause);
        GameObject gameOver = Make("GameOverPanel", new Vector3());
        Text gameOverText = Label<Text>("GameOverText", gameOver), livesRemaining = Label<Text>("LivesRemaining", gameOver);
        Button retry = Label<Button>("RetryButton", gameOver);
        GameObject complete = Make("LevelComplete", new Vector3());
        Text comment = Label<Text>("CompletionComment", complete), percent = Label<Text>("CompletionText", complete);
        GameObject rate = Make("RateGamePanel", new Vector3());
        // The order of this array is used elsewhere, since Program.Show takes panels[0] as the
        // menu. Only MainMenu and HUD start active.
        s.panels = new[] { menu, hud, pause, gameOver, complete, rate };
        foreach (GameObject panel in new[] { pause, gameOver, complete, rate })
            panel.SetActive(false);

        // Player
        GameObject player = Sphere(Make("Player", new Vector3(-204, 0, 45.5f)), 0.5f, false, true);
        GameObject holdPoint = Make("HoldPoint", new Vector3(-204, 2, 45.5f), player);
        GameObject model = Make("Model", new Vector3(-204, 0, 45.5f), player);
        model.AddComponent<Animation>();
        GameObject holding = Make("Holding", new Vector3(-204, 0, 45.5f), player);
        holding.SetActive(false);
        GameObject notHolding = Make("NotHolding", new Vector3(-204, 0, 45.5f), player);
        AudioSource audio = player.AddComponent<AudioSource>();
        // One placeholder per lane 1 to 9, at z = 41, each starting in the yellow colour that
        // characterController is also given.
        GameObject[] placeHolders = Enumerable.Range(1, 9).Select(k => Make("Placeholder" + k, new Vector3(LaneX(k), 0, 41))).ToArray();
        foreach (GameObject p in placeHolders)
            p.AddComponent<Renderer>().material.SetColor("_Color", yellow);

        // Pallets, belts and lifter
        s.pallets = Make("Pallets", new Vector3());
        // Pallets 1 to 4 get 8 slots, 5 to 8 get 12, and pallet 9 gets 1. For example, k = 5 gives
        // 12.
        for (int k = 1; k <= 9; k++)
            Pallet("Pallet" + k, new Vector3(LaneX(k), 0, 42.5f), k < 5 ? 8 : k < 9 ? 12 : 1, s.pallets);
        GameObject spawnerObj = Make("Spawner", new Vector3(-170, 0, 80));
        Make("Rotator", new Vector3(-170, 0, 70));
        for (int k = 1; k <= 8; k++)
        {
            // Each lane's path has its own tag, "Path1" to "Path8". The first four waypoints are
            // the same for every lane. The last three follow the lane's x at z = 60, 55 and 48.
            GameObject path = Make("Path" + k, new Vector3(), null, "Path" + k);
            Vector3[] at = { new Vector3(-170, 0, 75), new Vector3(-174.33f, 0, 72.5f), new Vector3(-174.33f, 0, 67.5f), new Vector3(-170, 0, 65),
                new Vector3(LaneX(k), 0, 60), new Vector3(LaneX(k), 0, 55), new Vector3(LaneX(k), 0, 48) };
            for (int w = 0; w < 7; w++)
                Sphere(Make("Waypoint" + (w + 1), at[w], path), w >= 1 && w <= 3 ? 2 : 0.5f, true, false);
            // Each lane's pusher stands on that lane's z = 60 waypoint and is tagged "boxPusher"
            // plus the lane number.
            Make("Pusher" + k, new Vector3(LaneX(k), 0, 60), null, "boxPusher" + k).AddComponent<boxPusher>();
        }
        GameObject lifterObj = Make("Lifter", new Vector3(-170, 0, 30), null, "lifter");
        GameObject queueObj = Make("QueueManager", new Vector3(), null, "queueManager");
        GameObject lowerObj = Make("LowerSpawner", new Vector3(-100, 0, 20));
        // A solid sphere with no Rigidbody. It only registers contacts with objects that carry
        // one, such as the crates.
        Sphere(Make("Hurdle", new Vector3(-125, 0, 20), null, "lowerBoxHurdle"), 1, false, false);
        // The sensor sits 2 below lane 1's z = 55 waypoint.
        s.sensor = Make("Sensor", new Vector3(LaneX(1), -2, 55));
        s.sensor.AddComponent<raycastScript>();
        dataManager data = Make("DataManager", new Vector3()).AddComponent<dataManager>();
        NavigationHandler navigation = Make("NavigationHandler", new Vector3()).AddComponent<NavigationHandler>();
        AdsManager ads = Make("AdsManager", new Vector3()).AddComponent<AdsManager>();
        GameCenter gameCenter = Make("GameCenter", new Vector3()).AddComponent<GameCenter>();

        // Inspector values
        characterController c = s.player = player.AddComponent<characterController>();
        c.moveVector = new Vector3(1, 0, 0);
        c.moveSpeed = 10;
        c.holdPoint = holdPoint.transform;
        c.moveCharacterObj = model;
        c.holdCharacterObj = holding;
        c.unholdCharacterObj = notHolding;
        c.placeHolders = placeHolders;
        c.queueObj = queueObj;
        c.yellowColor = yellow;
        c.livesImage = lives;
        c.mainMenu = menu;
        c.gameOver = gameOver;
        c.HUDLayer = hud;
        c.levelComplete = complete;
        c.audioSource = audio;
        c.pickUpClip = pickUp;
        c.pickButton = pickButton;
        c.dropButton = dropButton;
        c.pausePanel = pause;
        c.pausePanelScore = pauseScore;
        c.puasePanelLevel = pauseLevel;
        c.pallet = s.pallets;
        c.lift = lifterObj;
        c.levelNumberLabel = levelNumber;

        // Chained assignments share one component between several holders. The same Spawner is
        // reachable from the Scene and from the character.
        Spawner spawner = s.spawner = c.spawnManager = spawnerObj.AddComponent<Spawner>();
        spawner.boxes = boxes;
        spawner.binBox = binBox;
        spawner.retryScreen = gameOver;
        spawner.gameOverScreen = complete;
        spawner.timeToSpawnNextBox = 3;
        spawner.gameLevel = 1;
        spawner.dataM = data;

        // The queue manager is also handed to the Spawner and exposed as Scene.queue. Program.Show
        // reads its first eight lanes.
        queueManager queue = s.queue = spawner.qManager = queueObj.AddComponent<queueManager>();
        queue.GameOverPanel = gameOver;
        queue.gameOverText = gameOverText;
        queue.character = c;
        queue.retryButton = retry;
        queue.livesRemaining = livesRemaining;
        queue.spawnManager = spawner;
        queue.adsM = ads;
        queue.audioSource = audio;
        queue.gameOverClip = gameOverClip;
        queue.rateGamePanel = rate;

        lifter lift = s.lift = queue.lift = lifterObj.AddComponent<lifter>();
        // Nine lane points at the lifter's z (30), and nine pallet points 5 above each pallet at z
        // = 42.5.
        lift.lanes = Enumerable.Range(1, 9).Select(k => Make("Lane" + k, new Vector3(LaneX(k), 0, 30)).transform).ToArray();
        lift.palletPrefabPoints = Enumerable.Range(1, 9).Select(k => Make("PalletPoint" + k, new Vector3(LaneX(k), 5, 42.5f)).transform).ToArray();
        lift.moveSpeed = 2;
        // The two pallet templates differ only in slots: 8 for the small one and 12 for the large
        // one.
        lift.palletPrefab = palletSmall;
        lift.palletPrefab2 = palletLarge;
        lift.palletParent = s.pallets;
        lift.spawner = spawnerObj;
        lift.levelComplete = complete;
        lift.levelCompletionComment = comment;
        lift.levelCompletionText = percent;
        lift.character = c;
        lift.dataM = data;
        lift.adsM = ads;
        lift.gameCenter = gameCenter;
        lift.spawnObj = spawner;
        lift.audioSource = audio;
        lift.gameDoneClip = gameDone;
        lift.que = queue;

        lowerBeltSpawner lower = s.lowerSpawner = queue.lowerSpawnManager = lowerObj.AddComponent<lowerBeltSpawner>();
        lower.boxes = crates;
        lower.timeToSpawnNextBox = 2;

        // dataManager and NavigationHandler point at each other. Scene.data is the same
        // dataManager that Click reads the level buttons from.
        s.data = navigation.dataM = data;
        data.navigationHandler = navigation;
        data.fileName = "dataFile.txt";
        navigation.character = c;
        return s;
    }

    /// <summary>
    /// The frame count is rounded to the nearest whole number: 0.5 s gives 15 frames, and 0.01 s
    /// gives 0, so nothing runs. A negative time also runs no frame.
    /// </summary>
    public void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Frame); i > 0; i--)
            Engine.RunFrame(Frame);
    }

    // A button click: the public method of that name on the first script in the scene that has it.
    // The save is no button (the store would call its purchase methods), and a locked level's button
    // does not click.
    public string Click(string method, int? number = null)
    {
        // Without a number, the index is -1 and ElementAtOrDefault gives null. The same happens
        // for level 0 or above 50, e.g. loadLevel 51 is refused with "has no button".
        Button level = data.pageButtons.ElementAtOrDefault(number.GetValueOrDefault() - 1);
        // The button check applies only to loadLevel with a number. Any other method name is
        // looked up directly.
        if (method == "loadLevel" && number != null && !(level && level.interactable))
            return "Level" + number + (level ? " is locked." : " has no button.");
        // The parameter types pick the overload exactly: a number matches only a single int
        // parameter, and no number matches only a method with no parameters.
        Type[] parameters = number == null ? Type.EmptyTypes : new[] { typeof(int) };
        // When several scripts share a method name, the order of FindObjectsOfType decides which
        // one runs. Only the first match is invoked.
        foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, parameters, null);
            if (m == null || script is dataManager)
                continue;
            // An exception from the game method comes out wrapped in TargetInvocationException,
            // which Program catches.
            m.Invoke(script, number == null ? null : new object[] { number.Value });
            return null;
        }
        // For example, "No button calls foo 3." when no script has a public foo(int).
        return "No button calls " + method + (number == null ? "" : " " + number) + ".";
    }
}
