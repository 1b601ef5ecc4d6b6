using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, as in the game: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a new run of the game and drives the level scene the way the start does.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        Engine.output = output;
        QuestManager.skipvalue = 0;
    }

    // The menu's PlayerPrefs, then the level scene.
    protected static void Play(int quest, SceneVehicleSpawner.GameType mode = SceneVehicleSpawner.GameType.freeRoamMode,
        SceneVehicleSpawner.DayType day = SceneVehicleSpawner.DayType.day)
    {
        PlayerPrefs.SetInt("Quest", quest);
        LevelScene.mode = mode;
        LevelScene.day = day;
        LevelScene.Load();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Execute(command);
        }
    }

    // A quest past its start panel, the tutorial already done.
    protected static void Start(int quest)
    {
        PlayerPrefs.SetInt("isTutorial", 1);
        Play(quest);
        Run("click StartOk");
    }

    // Active in the scene, as the player sees it.
    protected static bool Shown(string name) => GameObject.Find(name);

    protected static string Text(string name) => GameObject.Find(name).GetComponent<TMPro.TextMeshProUGUI>().text;

    protected static RCCCarControllerV2 Car() => GameObject.FindGameObjectWithTag("Player").GetComponent<RCCCarControllerV2>();
}
