using UnityEngine;
using Xunit;

public class LevelStartTests : GameTest
{
    [Fact]
    public void BonusQuestShowsCoinCounterTimeBarAndTargetCoins()
    {
        Play(3);

        Assert.True(Shown("CoinCollector"));
        Assert.True(Shown("TimeBar"));
        Assert.False(Shown("ScoreBar"));
        Assert.Equal("10", GameObject.Find("TotalCoins").GetComponent<TMPro.TextMeshProUGUI>().text);
    }
}
