/*
 * Checks what the level scene sets up when it loads and what changes once the start panel's OK is
 * clicked, for each quest, game mode and time of day. Each test stores PlayerPrefs and the static
 * mode and day through GameTest.Play, which loads the scene, and then reads the results back. It
 * reads the scene's active objects, the player car's controller, Time.timeScale and the logged
 * output. GameTest.Start also clicks StartOk, so the assertions that follow it describe a running
 * quest, not the frozen start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelStartTests : GameTest
{
    [Fact]
    public void LevelStartSpawnsTheChosenCarStoppedAndShowsTheStatementWithTimeFrozen()
    {
        // CarIndex is stored before Play so that the load can see it, and the test expects index 8
        // to spawn a clone named Bull.
        PlayerPrefs.SetInt("CarIndex", 8);
        Play(1);

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Assert.Equal("Bull(Clone)", player.name);
        Assert.False(Shown("Platforms"));
        // The counter begins with the fresh run that GameTest's constructor starts, so a single
        // load is expected to give 1.
        Assert.Equal(1, PlayerPrefs.GetInt("FreeRoamPlays"));
        Assert.Equal(100, player.transform.position.x);
        Assert.False(Car().canControl);
        Assert.True(Shown("Level1") && Shown("Environment1"));
        Assert.False(Shown("Level0") || Shown("Environment0"));
        Assert.Equal(0, Time.timeScale);
        // The stored quest counts from zero and the statement counts from one: stored index 1
        // reads Quest 2.
        Assert.Equal("Quest 2: drop the three boxes and the barrel onto the floor", Text("StartStatement"));
    }

    [Fact]
    public void BonusQuestShowsCoinCounterTimeBarAndTargetCoins()
    {
        Play(3);

        Assert.True(Shown("CoinCollector") && Shown("TimeBar"));
        Assert.False(Shown("ScoreBar"));
        Assert.Equal("10", Text("TotalCoins"));
    }

    [Fact]
    public void QuestWithACutscenePlaysItSixSecondsBeforeTheStartPanel()
    {
        Play(2);

        Assert.True(Shown("StartCutsceneCamera") && Shown("CameraPath2"));
        Assert.False(Shown("StartInfoPanel"));
        // The two waits bracket the switch: the cutscene is still up at 4.9 seconds and has given
        // way to the start panel by 5.1.
        Run("wait 4.9");
        Assert.True(Shown("StartCutsceneCamera"));
        Run("wait 0.2");
        Assert.False(Shown("StartCutsceneCamera") || Shown("CameraPath2"));
        Assert.True(Shown("StartInfoPanel"));
        // Time stays frozen while the start panel shows; only StartOk lets it run.
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void StartOkHidesThePanelStartsTheCarAndTime()
    {
        Start(1);

        Assert.False(Shown("StartInfoPanel"));
        Assert.True(Car().canControl);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("PauseButton") && Shown("RespawnButton"));
        Assert.Contains("ad: interstitial 12", output.ToString());
    }

    [Fact]
    public void StartOkSwitchesEachQuestsOwnParts()
    {
        // Start is called four times in one test, and each call stores a new quest and loads the
        // scene again. The checks after each call read what the latest load set up, for quests 4,
        // 10, 7 and 5 in turn.
        Start(4);
        Assert.True(Car().mixedMode);
        Assert.True(Object.FindObjectOfType<UsefulFunctions>().lvl5EnemyCar.GetComponent<SAICSmartAICar>().enabled);

        Start(10);
        Assert.True(Car().mixedMode);
        Assert.False(Shown("AutoMoveButton"));

        Start(7);
        Assert.True(Object.FindObjectOfType<GameTimer>().enabled);
        Assert.False(Car().mixedMode);

        Start(5);
        Assert.True(GameObject.Find("EnemyCar6").GetComponent<SAICSmartAICar>().enabled);
        // For quest 5 only EnemyCar6 is expected to drive, while EnemyCar7 stays disabled.
        Assert.False(GameObject.Find("EnemyCar7").GetComponent<SAICSmartAICar>().enabled);
        Assert.False(Object.FindObjectOfType<GameTimer>().enabled);
    }

    [Fact]
    public void HighwayAtNightLaysThePoolsAheadAndLightsTheCar()
    {
        Play(0, SceneVehicleSpawner.GameType.highwayMode, SceneVehicleSpawner.DayType.night);

        // Three road pieces are expected 50 units apart ahead of the start, at z 50, 100 and 150.
        Assert.Equal(new[] { 50f, 100f, 150f }, RoadPooling.Instance.pieces.Select(piece => piece.transform.position.z));
        Assert.Equal(GameObject.FindGameObjectWithTag("Player").transform, CoinsPooling.Instance.player);
        Assert.True(Car().highwayMode);
        Assert.Equal(15, Car().highspeedsteerAngle);
        VehicleCamera camera = Object.FindObjectOfType<VehicleCamera>();
        Assert.Equal((6.5f, 7.5f), (camera.distance, camera.height));
        Light[] headLights = Car().gameObject.GetComponentsInChildren<Light>();
        Assert.All(headLights, light => Assert.Equal(1, light.intensity));
        Assert.All(headLights, light => Assert.Null(light.flare));
        // At night each headlight is expected to carry a LightShaft clone as its first child.
        Assert.All(headLights, light => Assert.Equal("LightShaft(Clone)", light.transform.GetChild(0).name));
        Assert.True(Car().GetComponent<TrailRenderer>().enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("TotalHighwayPlays"));
    }

    [Fact]
    public void OtherModesAndDaySetTheirOwnValues()
    {
        Play(0, SceneVehicleSpawner.GameType.arenaMode);
        Assert.Equal(2, Object.FindObjectsOfType<SAICSmartAICar>().Count(ai => ai.enabled));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalArenaPlays"));

        // LensFlares is stored before the second load so that the mixed-mode day scene can read
        // it; the test then expects flares set and headlight intensity 0.
        PlayerPrefs.SetInt("LensFlares", 1);
        Play(6, SceneVehicleSpawner.GameType.mixed);
        VehicleCamera camera = Object.FindObjectOfType<VehicleCamera>();
        Assert.Equal((6.5f, 1.5f), (camera.distance, camera.height));
        Assert.Equal(32, Car().minSpeedForMixedMode);
        Assert.All(Car().gameObject.GetComponentsInChildren<Light>(), light => Assert.Equal(0, light.intensity));
        Assert.All(Car().gameObject.GetComponentsInChildren<Light>(), light => Assert.NotNull(light.flare));
        Assert.False(Car().GetComponent<TrailRenderer>().enabled);
    }

    [Fact]
    public void StoragePermissionIsAskedOnAndroidUnlessGranted()
    {
        // On the default LinuxPlayer platform the request logs nothing. After the switch to
        // Android, the first request is denied and the second granted.
        AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
        Assert.Equal("", output.ToString());

        Application.platform = RuntimePlatform.Android;
        AndroidPermissionsManager.userAllows = false;
        AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
        Assert.Contains("READ_EXTERNAL_STORAGE", output.ToString());
        Assert.Contains("permissions denied", output.ToString());

        AndroidPermissionsManager.userAllows = true;
        AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
        Assert.Contains("permissions granted", output.ToString());
        // The log is cleared so that the last assertion shows a fourth request, made after
        // permission was granted, writes nothing.
        output.GetStringBuilder().Clear();
        AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
        Assert.Equal("", output.ToString());
    }
}
