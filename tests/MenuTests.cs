/*
 * Checks the in-level menus: next level, restart, home, pause, rate-us, level info, the battery
 * popup and the stored score. Each test starts a level through GameTest's Start or Play and then
 * drives it with commands given to Program.Execute. Those commands click named objects, press
 * keys, let time pass or call a component's method by name. The results are read from PlayerPrefs,
 * the active scene's build index, Time.timeScale, the objects shown and the log. A play command
 * comes before any read of the next scene's objects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void NextLevelMovesTheQuestOnAndTheLevelStartsItAgain()
    {
        Start(0);
        // S is pressed and 5.6 seconds pass before Next is clicked. The test then expects the
        // stored quest to have moved from 0 to 1 and scene 1 to be loading.
        Run("key S", "wait 5.6", "click Next");

        Assert.Equal(1, PlayerPrefs.GetInt("Quest"));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("load scene 1", output.ToString());
        // After play, the reloaded level is expected to show the statement for stored quest 1,
        // which reads Quest 2.
        Run("play");
        Assert.Equal("Quest 2: drop the three boxes and the barrel onto the floor", Text("StartStatement"));
    }

    [Fact]
    public void TheQuestAfterTheLastWrapsToTheFirst()
    {
        // With quest 14 stored, skipping the video is expected to wrap Quest back to 0; GameTest's
        // constructor zeroes QuestManager.skipvalue before each test.
        Play(14);

        Run("call QuestManager.SkipWatchVideo");

        Assert.Equal(0, PlayerPrefs.GetInt("Quest"));
    }

    [Fact]
    public void PauseStopsTimeAndResumeBringsItBack()
    {
        Start(1);

        Run("click PauseButton");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PausePanel"));
        Assert.False(Shown("PauseButton"));
        Assert.Contains("ad: interstitial 3", output.ToString());
        Run("call QuestManager.Resume");

        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PausePanel"));
        Assert.True(Shown("PauseButton"));
    }

    [Fact]
    public void EscapeTogglesThePausePanelOnAndroidAndOpensItOffAndroid()
    {
        Start(1);
        Application.platform = RuntimePlatform.Android;

        Run("key Escape");
        Assert.True(Shown("PausePanel"));
        Assert.Equal(0, Time.timeScale);
        Run("key Escape");
        Assert.False(Shown("PausePanel"));
        Assert.Equal(1, Time.timeScale);
        // The third press reopens the panel on Android. The fourth closes it, so the open panel
        // seen after switching to LinuxPlayer comes from the fifth press.
        Run("key Escape 2");
        Assert.True(Shown("PausePanel"));
        Run("key Escape");

        Application.platform = RuntimePlatform.LinuxPlayer;
        Run("key Escape");
        Assert.True(Shown("PausePanel"));
    }

    [Fact]
    public void RestartHomeAndHomeSuccessLoadTheirScenes()
    {
        Start(1);
        Run("call QuestManager.Restart");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // Restart reloads level scene 1 and keeps quest 1. Home goes to scene 0 and keeps it,
        // while HomeSuccess also goes to scene 0 but moves the quest on to 2.
        Assert.Equal(1, PlayerPrefs.GetInt("Quest"));
        Assert.Contains("ad: interstitial 4", output.ToString());

        Run("play", "call QuestManager.Home");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, PlayerPrefs.GetInt("Quest"));
        Assert.Contains("ad: interstitial 5", output.ToString());

        Run("play", "call QuestManager.HomeSuccess");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(2, PlayerPrefs.GetInt("Quest"));
    }

    [Fact]
    public void RateUsOpensTheStoreLinkAndMovesOn()
    {
        Start(1);
        Run("call QuestManager.RateusPanel");
        Assert.True(Shown("RateUsPanel"));
        Run("call QuestManager.ResumeRateusFailed");
        Assert.False(Shown("RateUsPanel"));

        Run("call QuestManager.RateusPanel", "call QuestManager.RateUs");

        Assert.Contains("open URL market://details?id=" + Constants.PACKAGE_NAME, output.ToString());
        // Rating moves the quest from 1 to 2 and reloads level scene 1, just as the rate-us
        // panel's other button path does not.
        Assert.Equal(2, PlayerPrefs.GetInt("Quest"));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void LevelInfoShowsTheStatementInPlaceOfTheJoystickAndClosingRunsTime()
    {
        // Play without Start leaves time frozen behind the start panel, so closing the info panel
        // is what the test expects to set timeScale to 1.
        Play(1);

        Run("click InfoButton");
        Assert.False(Shown("Joystick"));
        Assert.Equal("Quest 2: drop the three boxes and the barrel onto the floor", Text("InfoStatement"));
        Run("call QuestManager.CloseInfoPanel");

        Assert.False(Shown("LevelInfoPanel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BatteryVideoSetsEnergyAndWithoutAVideoThePopupCloses()
    {
        Start(1);
        PlayerHandler playerHandler = Object.FindObjectOfType<PlayerHandler>();
        Run("call watchvideoForBattery.ShowIncreaseBatteryPopup");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("IncreaseBatteryPanel"));

        Run("call watchvideoForBattery.watchVdieoForBattery");
        Assert.Equal(50, playerHandler.totalEnergy);
        Assert.True(Shown("BatterySuccessPanel"));
        Assert.False(Shown("IncreaseBatteryPanel"));
        Run("call watchvideoForBattery.ExitSuccessBatteryPanel");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("BatterySuccessPanel"));

        // In the second round energy is set to 10 directly. After the popup and the video call,
        // the test expects energy still 10, the popup closed and time running again.
        playerHandler.totalEnergy = 10;
        Run("call watchvideoForBattery.ShowIncreaseBatteryPopup", "call watchvideoForBattery.watchVdieoForBattery");
        Assert.Equal(10, playerHandler.totalEnergy);
        Assert.False(Shown("IncreaseBatteryPanel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ScoreIsStoredAndShownAgainAtTheNextLevelStart()
    {
        Play(1);

        // The two updates add up, 50 - 20 = 30, so TotalScore is 30, and the next load is expected
        // to show that stored total.
        Run("call QuestManager.UpdateScore 50", "call QuestManager.UpdateScore -20");
        Assert.Equal(30, PlayerPrefs.GetInt("TotalScore"));
        Run("play");

        Assert.Equal("30", GameObject.Find("Score").GetComponent<Text>().text);
    }
}
