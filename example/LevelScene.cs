// The level scene (build index 2), built in code from blank placeholders as the engine would load it
// from the scene file: each object and field value that the scripts read. The start and the tests load it.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the level scene's objects in code as the fill step of Engine.Load, so each object exists
/// before any Awake runs. Mode and day are copied into the spawner at the end of Build, so they
/// must be set before each Load.
/// </summary>
public static class LevelScene
{
    public const int BuildIndex = 2;
    /// <summary>
    /// Sizes every per-quest array filled in Build. Quest indices 0 to 14 address them, and
    /// Statement shows them as Quests 1 to 15.
    /// </summary>
    public const int QuestCount = 15;
    /// <summary>
    /// These are read only when Build runs, so a change takes effect at the next Load.
    /// </summary>
    public static SceneVehicleSpawner.GameType mode;
    public static SceneVehicleSpawner.DayType day;

    // What each drop quest asks to be dropped on the floor, by tag.
    static readonly (string tag, int count)[] dropTargets = { ("box", 3), ("barrel", 1) };

    // Loads it for the Quest and CarIndex stored in PlayerPrefs, as the menu does, and shows its first frame.
    public static void Load()
    {
        // Engine.Load destroys the old objects, runs Build, and only then sends Awake, so a waking
        // script can find every object Build made. The Frame then runs each Start before its
        // behaviour's first Update.
        Engine.Load(BuildIndex, Build);
        Engine.Frame();
    }

    /// <summary>
    /// Quest indices 3, 7 and 11 are the coin levels, shown as Quests 4, 8 and 12.
    /// </summary>
    static bool IsBonus(int quest) => quest == 3 || quest == 7 || quest == 11;

    /// <summary>
    /// Quest indices 5 and 6, shown as Quests 6 and 7.
    /// </summary>
    static bool IsEnemyCarQuest(int quest) => quest == 5 || quest == 6;

    /// <summary>
    /// The shown number is the index plus one, so quest 0 gives "Quest 1: drop the three boxes and
    /// the barrel onto the floor".
    /// </summary>
    static string Statement(int quest) => "Quest " + (quest + 1) + ": " +
        (IsBonus(quest) ? "collect the coins before the time runs out"
        : IsEnemyCarQuest(quest) ? "push the enemy car onto the floor"
        : "drop the three boxes and the barrel onto the floor");

    static void Build()
    {
        // Vehicle_List is a non-public nested enum, so it is reached by reflection. Each member
        // name becomes one prefab under "PlayerVehicles/". Engine.Prefab takes it out of the
        // scene, so it is neither woken nor updated and stays an asset for Instantiate.
        foreach (string car in Enum.GetNames(typeof(VehicleList).GetNestedType("Vehicle_List", BindingFlags.NonPublic)))
        {
            Engine.resources["PlayerVehicles/" + car] = Engine.Prefab(PlayerCar(car));
        }
        Engine.resources["LightShaft"] = Engine.Prefab(Make("LightShaft", null));
        Make("VehicleList", null, typeof(VehicleList));

        // QuestManager and its helpers share one object, so GetComponent calls between them find
        // each other, as GameTimer's does for UsefulFunctions.
        GameObject managerObject = Make("QuestManager", null, typeof(QuestManager), typeof(UsefulFunctions), typeof(CLProgress), typeof(GameTimer), typeof(AudioSource));
        QuestManager questManager = managerObject.GetComponent<QuestManager>();
        UsefulFunctions functions = managerObject.GetComponent<UsefulFunctions>();
        // A disabled behaviour gets neither Start nor Update, so the countdown cannot begin until
        // it is enabled.
        managerObject.GetComponent<GameTimer>().enabled = false;
        // The clips hold no data. Their names only keep the sound fields from being null.
        questManager.successSound = new AudioClip { name = "Success" };
        questManager.failureSound = new AudioClip { name = "Failure" };
        questManager.soundTouch = new AudioClip { name = "Touch" };
        BuildUi(questManager, functions);

        // The cars for quest indices 6 and 7 carry tags named like their fields, and car 5 stays
        // Untagged. Each car's AI script starts disabled.
        functions.lvl5EnemyCar = EnemyCar("EnemyCar5", "Untagged");
        functions.lvl6EnemyCar = EnemyCar("EnemyCar6", "lvl6EnemyCar");
        functions.lvl7EnemyCar = EnemyCar("EnemyCar7", "lvl7EnemyCar");
        functions.lvl5finsishLine = Inactive(Make("FinishLine", null));
        // Three coin totals, as many as IsBonus has quest indices.
        functions.bonusLvlsTotalCoins = new[] { 10, 15, 20 };

        CutsceneManager cutscenes = Make("CutsceneManager", null, typeof(CutsceneManager)).GetComponent<CutsceneManager>();
        cutscenes.strtCutCam = Inactive(Make("StartCutsceneCamera", null, typeof(Camera)));
        // All per-quest arrays have QuestCount entries, so index quest is valid in each of them
        // inside the loop.
        cutscenes.scene = new CutsceneManager.Scenes[QuestCount];
        questManager.lvlAssets = new GameObject[QuestCount];
        questManager.lvlSpawnPositions = new GameObject[QuestCount];
        questManager.lvlStatements = new string[QuestCount];
        questManager.automoodSpeed = new int[QuestCount];
        functions.env_Assets = new GameObject[QuestCount];
        functions.lvlDrpObjctTrgts = new UsefulFunctions.DropTargets[QuestCount];
        functions.arrowTargets = new UsefulFunctions.ArrowTarget[QuestCount];
        for (int quest = 0; quest < QuestCount; quest++)
        {
            // Each level root starts inactive. Engine.Wake skips inactive hierarchies, so the
            // targets and coins under it are neither woken nor updated until the level is switched
            // on.
            GameObject level = questManager.lvlAssets[quest] = Inactive(Make("Level" + quest, null));
            functions.env_Assets[quest] = Inactive(Make("Environment" + quest, null));
            questManager.lvlSpawnPositions[quest] = Make("SpawnPoint" + quest, null);
            // Levels are laid 100 units apart on x, so quest 3 spawns at (300, 0, 0).
            questManager.lvlSpawnPositions[quest].transform.position = new Vector3(quest * 100, 0, 0);
            questManager.lvlStatements[quest] = Statement(quest);
            // The speed rises by 2 per quest, from 20 at quest 0 to 48 at quest 14.
            questManager.automoodSpeed[quest] = 20 + 2 * quest;
            // Only quest index 2 is a cutscene, but every quest gets its own inactive camera path.
            cutscenes.scene[quest] = new CutsceneManager.Scenes { cameraPath = Inactive(Make("CameraPath" + quest, null)), isCutscene = quest == 2 };

            (string tag, int count)[] targets = IsBonus(quest) || IsEnemyCarQuest(quest) ? new (string, int)[0] : dropTargets;
            // Drop quests ask for 3 "box" and 1 "barrel". Bonus and enemy-car quests get an empty
            // target list, so no drop objects are made for them.
            functions.lvlDrpObjctTrgts[quest] = new UsefulFunctions.DropTargets
            {
                targetObject = targets.Select(target => new UsefulFunctions.DropTargets.TargetProperties { targetname = target.tag, count = target.count }).ToArray()
            };
            // One object is made for each counted unit, named tag plus index: box0, box1, box2 and
            // barrel0. Each is tagged, carries a Collider, and is parented under the level, so it
            // is hidden with it.
            Transform[] arrowTargets = targets.SelectMany(target => Enumerable.Range(0, target.count).Select(i => Tagged(target.tag + i, level, target.tag, typeof(Collider)).transform)).ToArray();
            for (int i = 0; i < arrowTargets.Length; i++)
            {
                // Targets sit in a row at the quest's x, 5 apart from z 20. For quest 1 that is x
                // 100 and z 20, 25, 30 and 35.
                arrowTargets[i].position = new Vector3(quest * 100, 0, 20 + 5 * i);
            }
            // Index 5 points at lvl6EnemyCar and index 6 at lvl7EnemyCar, matching the Quest 6 and
            // Quest 7 numbers that Statement shows. Bonus quests point at a Coins child of the
            // level, and drop quests at the four drop objects.
            functions.arrowTargets[quest] = new UsefulFunctions.ArrowTarget
            {
                levelTargets = IsEnemyCarQuest(quest) ? new[] { (quest == 5 ? functions.lvl6EnemyCar : functions.lvl7EnemyCar).transform }
                    : IsBonus(quest) ? new[] { Make("Coins", level).transform } : arrowTargets
            };
        }

        // Program.Drop finds this detector by its DetectObject_Floor component and sends
        // OnTriggerEnter to it.
        GameObject floor = Make("FloorDetector", null, typeof(DetectObject_Floor), typeof(Collider));
        floor.GetComponent<DetectObject_Floor>().myfunctions = functions;
        functions.floorDetector = floor;
        Tagged("Arrow", null, "arrow").AddComponent<arrow>();
        GameObject successCam = Tagged("SuccessCam", null, "successCam", typeof(Camera), typeof(Animator));
        successCam.GetComponent<Camera>().enabled = false;
        successCam.GetComponent<Animator>().enabled = false;
        Inactive(Make("Particles", successCam));
        Make("WaterParticles", Tagged("Water", null, "water"), typeof(EllipsoidParticleEmitter));
        Make("Platforms", null);
        Make("MainCamera", null, typeof(Camera), typeof(FlareLayer), typeof(VehicleCamera));
        // Each pool type derives from ObjectPooling, so GetComponent<ObjectPooling> returns it.
        // Each pool gets three child pieces, such as RoadPoolingPiece0 to RoadPoolingPiece2.
        foreach (Type pool in new[] { typeof(RoadPooling), typeof(TrafficPooling), typeof(CoinsPooling) })
        {
            GameObject poolObject = Make(pool.Name, null, pool);
            poolObject.GetComponent<ObjectPooling>().pieces = Enumerable.Range(0, 3).Select(i => Make(pool.Name + "Piece" + i, poolObject)).ToArray();
        }
        ArenaHandler arena = Make("ArenaHandler", null, typeof(ArenaHandler)).GetComponent<ArenaHandler>();
        // SpawnAI indexes spawnPoints with each aiCars index, so both arrays are kept at two
        // entries.
        arena.aiCars = Enumerable.Range(0, 2).Select(i => Engine.Prefab(EnemyCar("ArenaCar" + i, "Untagged"))).ToArray();
        arena.spawnPoints = Enumerable.Range(0, 2).Select(i => Make("ArenaSpawnPoint" + i, null).transform).ToArray();
        Make("BatteryVideo", null, typeof(watchvideoForBattery));
        Make("CelebrationScript", null, typeof(CelebrationScript));

        // The spawner is made last and takes mode and day as they stand when Build runs.
        SceneVehicleSpawner spawner = Make("SceneVehicleSpawner", null, typeof(SceneVehicleSpawner)).GetComponent<SceneVehicleSpawner>();
        spawner._gameType = mode;
        spawner._dayType = day;
    }

    static void BuildUi(QuestManager questManager, UsefulFunctions functions)
    {
        UiManager ui = Make("UiManager", null, typeof(UiManager)).GetComponent<UiManager>();
        // Panel makes every panel inactive, while labels and buttons start active. Children of a
        // panel therefore show only once the panel does.
        GameObject canvas = Ui("Canvas", null, true, typeof(Canvas));
        ui.StartInfoPanel = Panel("StartInfoPanel", canvas);
        Label("StartStatement", ui.StartInfoPanel.gameObject, "");
        // Engine.Click invokes a button only when it is interactable and active in the hierarchy.
        // Until StartInfoPanel is shown, clicking StartOk does nothing.
        ui.startOk_btn = Button("StartOk", ui.StartInfoPanel.gameObject, questManager.StartOk);
        ui.LevelInfoPanel = Panel("LevelInfoPanel", canvas);
        Label("InfoStatement", ui.LevelInfoPanel.gameObject, "");
        ui.successPanel = Panel("SuccessPanel", canvas);
        Button("Next", ui.successPanel.gameObject, questManager.hideSuccessStartNext);
        ui.failPanel = Panel("FailPanel", canvas, typeof(Animation));
        ui.rateUsPanel = Panel("RateUsPanel", canvas);
        ui.skipPanel = Panel("SkipPanel", canvas);
        ui.PausePanel = Panel("PausePanel", canvas);
        ui.increaseBatteryPanel = Panel("IncreaseBatteryPanel", canvas);
        ui.videoNotAvailPanel = Panel("VideoNotAvailablePanel", canvas);
        ui.increaseBatterySuccesPanel = Panel("BatterySuccessPanel", canvas);

        ui.info_btn = Button("InfoButton", canvas, questManager.OpenInfoPanel);
        ui.pause_btn = Button("PauseButton", canvas, questManager.PauseMenu);
        ui.respawnButton = Button("RespawnButton", canvas, functions.Respawn);
        // Hidden until the game shows them after the start panel or the tutorial.
        Inactive(ui.pause_btn.gameObject);
        Inactive(ui.respawnButton.gameObject);
        // The count label is a child of the respawn button, so it hides and shows with it.
        functions.countSpawnTxt = Label("RespawnCount", ui.respawnButton.gameObject, "");
        ui.automodeOnImage = new Sprite { name = "AutoMoveOn" };
        ui.automodeOffImage = new Sprite { name = "AutoMoveOff" };
        // The lambda reads SceneVehicleSpawner.Instance at click time, so the spawner need not
        // exist while the UI is built.
        ui.autoMovingButton = Button("AutoMoveButton", canvas, () => SceneVehicleSpawner.Instance.AutoMoveOnOff(), typeof(Image));
        // The button starts on the off sprite, and State prints the sprite's name.
        ui.autoMovingButton.GetComponent<Image>().sprite = ui.automodeOffImage;
        ui.scoreBar = Ui("ScoreBar", canvas, true);
        questManager.ScoreText = Ui("Score", ui.scoreBar, true, typeof(Text)).GetComponent<Text>();
        // TimeBar and CoinCollector start hidden. The score bar starts shown.
        ui.TimeBar = Ui("TimeBar", canvas, false);
        Label("TimeLeft", ui.TimeBar, "");
        ui.coinCollector = Ui("CoinCollector", canvas, false);
        functions.obtainedCoins = Label("ObtainedCoins", ui.coinCollector, "0");
        functions.totalCoins = Label("TotalCoins", ui.coinCollector, "");

        GameObject tutorial = Ui("TutorialCanvas", canvas, false, typeof(Canvas));
        ui.lvl1ObjCanvas = tutorial.GetComponent<Canvas>();
        ui.tutorialButons = new Button[3];
        ui.tutorialPanels = new RectTransform[3];
        for (int step = 0; step < 3; step++)
        {
            // The for variable is one variable shared by every lambda. Without this copy, each
            // button would call nextTutorial(4), the value step ends at, instead of 1, 2 or 3.
            int next = step + 1;
            ui.tutorialButons[step] = Button("TutorialButton" + step, tutorial, () => questManager.nextTutorial(next), typeof(Animator));
            ui.tutorialPanels[step] = Panel("TutorialPanel" + step, tutorial);
        }

        GameObject rccCanvas = Ui("RCCCanvas", null, true, typeof(Canvas));
        ui.rccCanvas = rccCanvas.GetComponent<Canvas>();
        questManager.Joystick = Ui("Joystick", rccCanvas, true);
    }

    // A player car as each prefab under Resources/PlayerVehicles has it.
    static GameObject PlayerCar(string name)
    {
        // The "Player" tag is what Program.State looks the player car up by.
        GameObject car = Tagged(name, null, "Player", typeof(RCCCarControllerV2), typeof(Rigidbody), typeof(VehicleCameraConfig), typeof(TrailRenderer));
        for (int i = 0; i < 2; i++)
        {
            Make("Head light", car, typeof(Light)).GetComponent<Light>().flare = new Flare();
        }
        Tagged("Body", car, "playerBody", typeof(Collider));
        return car;
    }

    static GameObject EnemyCar(string name, string tag)
    {
        GameObject car = Tagged(name, null, tag, typeof(SAICSmartAICar), typeof(Collider));
        // The AI script is off here, so Engine skips its Start and Update. ArenaHandler.SpawnAI
        // enables it on the copies it makes.
        car.GetComponent<SAICSmartAICar>().enabled = false;
        return car;
    }

    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject made = new GameObject(name, components);
        // A null parent leaves the object at the scene root.
        made.transform.parent = parent == null ? null : parent.transform;
        return made;
    }

    static GameObject Tagged(string name, GameObject parent, string tag, params Type[] components)
    {
        GameObject made = Make(name, parent, components);
        made.tag = tag;
        return made;
    }

    static GameObject Inactive(GameObject made)
    {
        made.SetActive(false);
        return made;
    }

    static GameObject Ui(string name, GameObject parent, bool active, params Type[] components)
    {
        // RectTransform goes first, so the transform is a RectTransform. Panel's cast relies on
        // this, and State picks out UI objects by it.
        GameObject made = Make(name, parent, components.Prepend(typeof(RectTransform)).ToArray());
        made.SetActive(active);
        return made;
    }

    static RectTransform Panel(string name, GameObject parent, params Type[] components) =>
        (RectTransform)Ui(name, parent, false, components).transform;

    static TextMeshProUGUI Label(string name, GameObject parent, string text)
    {
        TextMeshProUGUI label = Ui(name, parent, true, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    // A button with the one listener that the scene saves with its onClick.
    static Button Button(string name, GameObject parent, Action onClick, params Type[] components)
    {
        // The Button component is put ahead of any extra types the caller passes.
        Button button = Ui(name, parent, true, components.Prepend(typeof(Button)).ToArray()).GetComponent<Button>();
        button.onClick.AddPersistentListener(onClick);
        return button;
    }
}
