/*
 * Drives gameplay by passing scripted commands (clicks, drops, waits, key presses, method calls)
 * to Run after Start or Play loads a level. Each test then checks scene objects, PlayerPrefs and
 * the text gathered in output. The order of commands matters, because later checks read state left
 * by earlier steps, such as counters, timers and open panels.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void AutoMoveButtonTogglesMixedModeAndItsSprite()
    {
        Start(1);
        // The Image is fetched once, so each check reads the same component. The second click
        // shows the mode flips back off rather than staying on.
        Image autoMove = GameObject.Find("AutoMoveButton").GetComponent<Image>();

        Run("click AutoMoveButton");
        Assert.True(Car().mixedMode);
        Assert.Equal("AutoMoveOn", autoMove.sprite.name);
        Run("click AutoMoveButton");
        Assert.False(Car().mixedMode);
        Assert.Equal("AutoMoveOff", autoMove.sprite.name);
    }

    [Fact]
    public void DroppingEveryTargetWinsTheLevel()
    {
        Start(1);

        // Three boxes and one barrel are the full set of targets on this level. Once they are gone
        // the arrow hides and control stops, and the unlock is one level above the Start argument
        // (Start(1) gives Addlevel2). Bonus stays 0 here, unlike level 3.
        Run("drop box", "drop box", "drop box", "drop barrel");

        Assert.False(Shown("Arrow"));
        Assert.False(Car().canControl);
        Assert.Contains("Addlevel2", output.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("Bonus"));
    }

    [Fact]
    public void DropsCountDownByTagOnceEachAndOtherObjectsAreDestroyed()
    {
        Start(1);
        // After these five drops one box is still left, so the arrow stays. The cone is not a
        // target and is destroyed instead. The two box drops so far have removed box0 and box1.
        Run("drop box", "drop barrel", "drop cone", "drop box", "drop barrel");
        Assert.Null(GameObject.FindGameObjectWithTag("cone"));
        Assert.False(Shown("box1"));
        Assert.True(Shown("Arrow"));
        Run("drop box");
        Assert.False(Shown("Arrow"));

        // On this level the same full set of drops only sets isDropallLvl5 and leaves the arrow
        // shown, so clearing the targets does not end the level.
        Start(4);
        Run("drop box", "drop box", "drop box", "drop barrel");
        Assert.True(Object.FindObjectOfType<UsefulFunctions>().isDropallLvl5);
        Assert.True(Shown("Arrow"));
    }

    [Fact]
    public void PlayerFallingTurnsControlsOffAndShowsTheFailPanelASecondLater()
    {
        Start(1);

        // Control is removed at once, but the fail panel waits one second. Time is then slowed to
        // 0.001 rather than stopped at 0.
        Run("drop playerBody");
        Assert.False(Car().canControl);
        Assert.False(Shown("FailPanel"));
        Run("wait 1");

        Assert.True(Shown("FailPanel"));
        Assert.Equal(0.001f, Time.timeScale);
    }

    [Fact]
    public void LaterFailureShowsTheSkipPanelAndSkipNoTheFailPanel()
    {
        Start(1);
        // After a fail, restart, play and dismissing the start panel, a second fall shows
        // SkipPanel in place of FailPanel. Declining the skip then falls through to FailPanel.
        Run("drop playerBody", "call QuestManager.Restart", "play", "click StartOk", "drop playerBody");

        Assert.True(Shown("SkipPanel"));
        Assert.False(Shown("FailPanel"));
        Run("call QuestManager.SkipNo");
        Assert.True(Shown("FailPanel"));
        Assert.False(Shown("SkipPanel"));
    }

    [Fact]
    public void EnemyCarReachingTheFloorWinsAndRemovesItAndTheDetector()
    {
        Start(5);

        // Start(5) unlocks level 6, following the same plus-one pattern. The car and its floor
        // detector are both removed from the scene.
        Run("drop lvl6EnemyCar");

        Assert.False(Shown("Arrow"));
        Assert.Contains("Addlevel6", output.ToString());
        Assert.Null(GameObject.Find("EnemyCar6"));
        Assert.Null(GameObject.Find("FloorDetector"));
    }

    [Fact]
    public void WinningPlaysTheSuccessCameraThenParticlesThenThePanel()
    {
        Start(3);
        Camera successCamera = GameObject.Find("SuccessCam").GetComponent<Camera>();

        // Timeline after the key press at 0 s: the particles are still hidden at 3.9 s and shown
        // by 4.1 s. By 5.6 s the panel is up, the success camera is off and an interstitial is
        // logged.
        Run("key S");
        Assert.False(Car().canControl);
        Assert.True(successCamera.enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("Bonus"));
        Run("wait 3.9");
        Assert.False(Shown("Particles"));
        Run("wait 0.2");
        Assert.True(Shown("Particles"));
        Assert.False(Shown("SuccessPanel"));
        Run("wait 1.5");

        Assert.True(Shown("SuccessPanel"));
        Assert.False(successCamera.enabled);
        Assert.Contains("ad: interstitial 9", output.ToString());
    }

    [Fact]
    public void TheCoinThatReachesTheTargetWinsTheBonusLevel()
    {
        Start(3);
        // Nine coins leave the counter at 9 with the arrow still shown. The tenth reaches the
        // target, hides the arrow, sets Bonus to 1 and disables the timer.
        for (int coin = 0; coin < 9; coin++)
        {
            Run("call UsefulFunctions.IncreaseBonusCoin");
        }
        Assert.Equal("9", Text("ObtainedCoins"));
        Assert.True(Shown("Arrow"));

        Run("call UsefulFunctions.IncreaseBonusCoin");

        Assert.Equal("10", Text("ObtainedCoins"));
        Assert.False(Shown("Arrow"));
        Assert.Equal(1, PlayerPrefs.GetInt("Bonus"));
        Assert.False(Object.FindObjectOfType<GameTimer>().enabled);
    }

    [Fact]
    public void BonusTimerCountsDownAndFailsTheLevelAtZero()
    {
        PlayerPrefs.SetInt("isTutorial", 1);
        Play(7);
        // levelTime is shortened to 2 so the countdown ends quickly. At 1 s TimeLeft reads 1, at 2
        // s control is removed, and the fail panel shows about a second later.
        Object.FindObjectOfType<GameTimer>().levelTime = 2;

        Run("click StartOk", "wait 1");
        Assert.Equal("1", Text("TimeLeft"));
        Assert.True(Car().canControl);
        Run("wait 1");
        Assert.False(Car().canControl);
        Run("wait 1.1");

        Assert.True(Shown("FailPanel"));
    }

    [Fact]
    public void RespawnLiftsTheCarTwiceThenLocksTheButton()
    {
        Start(1);

        // Two clicks and one direct call leave the player at y = 6, the counter at 0 and the
        // button locked.
        Run("click RespawnButton", "click RespawnButton", "call UsefulFunctions.Respawn");

        Assert.Equal(6, GameObject.FindGameObjectWithTag("Player").transform.position.y);
        Assert.Equal("0", Text("RespawnCount"));
        Assert.False(GameObject.Find("RespawnButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void ArrowTurnsToTheFirstTargetLeftAndMovesOnWhenItGoes()
    {
        Start(1);
        arrow pointer = Object.FindObjectOfType<arrow>();
        Assert.Equal("box0", pointer.target.name);

        Run("drop box");

        Assert.Equal("box1", pointer.target.name);
        // Vectors are compared as their rounded strings, so float noise below the printed
        // precision doesn't fail the check.
        Assert.Equal((pointer.target.position - pointer.transform.position).normalized.ToString(), pointer.transform.forward.ToString());
    }

    [Fact]
    public void TutorialEnlargesEachStepsButtonAndTheLastStepEndsIt()
    {
        Play(0);
        Run("click StartOk");
        // The active step's button is scaled to 1.5. Two clicks are needed to move on, after which
        // it drops to 0.6.
        Assert.Equal(1.5f, GameObject.Find("TutorialButton0").transform.localScale.x);
        Assert.True(Shown("TutorialPanel0"));
        Assert.False(Shown("PauseButton") || Shown("RespawnButton"));

        Run("click TutorialButton0", "click TutorialButton0");
        Assert.Equal(0.6f, GameObject.Find("TutorialButton0").transform.localScale.x);
        Assert.True(Shown("TutorialButton1") && Shown("TutorialPanel1"));
        Assert.False(Shown("TutorialPanel0") || Shown("TutorialButton2"));
        // The last button shows the final panel, sets isTutorial to 1 and brings back the pause
        // and respawn buttons.
        Run("click TutorialButton1");

        Assert.True(Shown("TutorialPanel2"));
        Assert.Equal(1, PlayerPrefs.GetInt("isTutorial"));
        Assert.True(Shown("PauseButton") && Shown("RespawnButton"));
    }

    [Fact]
    public void LevelEventsSwitchTheEnemyCarFinishLineWaterAndEnvironment()
    {
        Start(1);
        // The water object is looked up before enabling, so the emitter checks read that same
        // object.
        GameObject water = Object.FindObjectOfType<UsefulFunctions>().GetWaterParticleReference();
        Assert.Equal("WaterParticles", water.name);

        // EnableEnvAssets 4 shows Environment4 and hides Environment1. ButtonClickSound logs the
        // Touch sound.
        Run("call UsefulFunctions.EnableEnemyCarControls EnemyCar7", "call UsefulFunctions.EnableFinishLine FinishLine",
            "call UsefulFunctions.EnableWaterParticles WaterParticles", "call UsefulFunctions.EnableEnvAssets 4", "call QuestManager.ButtonClickSound");
        Assert.True(GameObject.Find("EnemyCar7").GetComponent<SAICSmartAICar>().enabled);
        Assert.True(Shown("FinishLine"));
        Assert.True(water.GetComponent<EllipsoidParticleEmitter>().emit);
        Assert.True(Shown("Environment4"));
        Assert.False(Shown("Environment1"));
        Assert.Contains("sound: Touch", output.ToString());

        // These calls undo three of the enables; the environment switch is left as it was.
        Run("call UsefulFunctions.DisableEnemyCarControls EnemyCar7", "call UsefulFunctions.DisableFinishLine FinishLine",
            "call UsefulFunctions.DisableWaterParticles WaterParticles");
        Assert.False(GameObject.Find("EnemyCar7").GetComponent<SAICSmartAICar>().enabled);
        Assert.False(Shown("FinishLine"));
        Assert.False(water.GetComponent<EllipsoidParticleEmitter>().emit);
    }
}
