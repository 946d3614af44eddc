// The Fruity bonus: a spin pays what Common.FruitWinValues says for its result, then the scene goes back to Stages.
using System;
using UnityEngine;
using Xunit;

public class FruityTests : GameTest
{
    static FruityControl Control() { return Find("FruityControl").GetComponent<FruityControl>(); }

    [Fact]
    public void DailyBonusSpinPaysItsFruitWinValueAndReturnsToStages()
    {
        PlayerPrefs.SetString("LastBonusDate", DateTime.Now.AddDays(-2).ToString("MM/dd/yyyy"));
        Scenes.Start("Intro");
        Run("click PlayButton", "wait 65");
        FruityControl fc = Control();
        Assert.True(fc.DailyBonusImage.activeSelf);
        int dollars = Common.Dollars, tokens = PlayerPrefs.GetInt("SkipLevelTokens");
        Run("click SpinFruityButton", "wait 230");
        int win = Common.FruitWinValues[fc.Reel1Result];
        Assert.Equal("GameOver", fc.SpinStatus);
        Assert.Equal(win == 1 ? tokens + 1 : tokens, PlayerPrefs.GetInt("SkipLevelTokens"));
        Assert.Equal(win == 1 ? dollars : dollars + win, PlayerPrefs.GetInt("dollars"));
        Assert.Equal(win == 1 ? "0" : win.ToString(), Find("BonusDollarsText").GetComponent<TextMesh>().text);
        Run("wait 200");
        Assert.Equal("Stages", Application.loadedLevelName);
    }

    [Fact]
    public void ReelsStopInTurnATokenShowsItsIconAndOtherClicksDoNothing()
    {
        Common.IsDailyBonus = false;
        Scenes.Start("Fruity");
        FruityControl fc = Control();
        Assert.False(fc.DailyBonusImage.activeSelf);
        int dollars = Common.Dollars;
        Run("click SpinFruityButtonDown");
        Assert.Equal("Stopped", fc.SpinStatus);
        Run("click SpinFruityButton");
        fc.Reel1Result = 10; fc.Reel2Result = 15; fc.Reel3Result = 20; fc.Counter1 = 146; fc.Counter2 = 166; fc.Counter3 = 186;
        Run("click SpinFruityButton", "wait 155");
        Assert.Equal(0, fc.SpinsLeft);
        Assert.True(fc.ySpeed1 == 0 && fc.ySpeed2 > 0 && fc.ySpeed3 > 0);
        Run("wait 20");
        Assert.True(fc.ySpeed2 == 0 && fc.ySpeed3 > 0);
        Assert.Equal("Spinning", fc.SpinStatus);
        Run("wait 30");
        Assert.Equal(1, PlayerPrefs.GetInt("SkipLevelTokens"));
        Assert.Equal(dollars, PlayerPrefs.GetInt("dollars"));
        Assert.True(fc.SkipLevelIcon1.renderer.enabled);
        Assert.False(fc.SkipLevelIcon2.renderer.enabled);
        Run("wait 60");
        Assert.Equal(50, fc.SkipLevelIcon1.transform.localScale.x, 1);
    }
}
