/*
 * Drives the Shop scene through clicks and checks what purchases grant. While the store answers
 * "unpaid", all six options and the restore button log refusals and leave dollars, the coin
 * multiplier and skip tokens at their defaults. While it answers "paid", four options add dollars,
 * the doubler and tokens, and restore returns only the multiplier.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    static readonly string[] Options = { "StoreButtonBacker1", "StoreButtonBacker2", "StoreButtonBacker3", "StoreButtonBacker4", "StoreButtonBacker5", "StoreButtonBacker6" };

    [Fact]
    public void UnpaidShopGrantsNothingAndGoesBack()
    {
        var log = new List<string>();
        // Every log line goes into the list, so refusals can be counted and an empty log proves
        // that a click did nothing.
        Debug.Sink = log.Add;
        Scenes.Start("Intro");
        Run("click StoreButton", "wait 120");
        Assert.Equal("Shop", Application.loadedLevelName);
        foreach (string option in Options) Run("click " + option);
        Run("click RestorePurchasesButton");
        // One refusal line per option, so the six clicks give exactly six matches.
        Assert.Equal(6, log.FindAll(l => l.Contains("was not paid for; nothing granted")).Count);
        Assert.Contains("[log] Shop: the store has 0 paid purchase(s) to restore", log);
        Assert.Equal(0, Common.Dollars);
        Assert.True(PlayerPrefs.GetInt("dollars") == 0 && PlayerPrefs.GetInt("CoinMultiplier") == 1 && PlayerPrefs.GetInt("SkipLevelTokens") == 0);

        // A click on a backer whose renderer is disabled produces no log output at all.
        Find("StoreButtonBacker1").renderer.enabled = false;
        log.Clear();
        Run("click StoreButtonBacker1");
        Assert.Empty(log);

        Run("click BackFromStoreButton", "wait 120");
        Assert.Equal("Stages", Application.loadedLevelName);
    }

    [Fact]
    public void PaidAnswerGrantsAndRestoreBringsBackTheDoubler()
    {
        Scenes.Start("Shop");
        // The paid answer is switched off again in the finally block, so a failed assertion cannot
        // leave later tests with a store that grants.
        Billing.Store.AnswerPaidForTests(true);
        try
        {
            int dollars = Common.Dollars;
            Run("click StoreButtonBacker2", "click StoreButtonBacker4", "click StoreButtonBacker5", "click StoreButtonBacker6");
            PlayerPrefs.Reload();
            // Together the four clicks add 115000 dollars, raise the multiplier to 2 and give 5
            // skip tokens.
            Assert.Equal(dollars + 115000, Common.Dollars);
            Assert.Equal(Common.Dollars, PlayerPrefs.GetInt("dollars"));
            Assert.Equal(2, PlayerPrefs.GetInt("CoinMultiplier"));
            Assert.Equal(5, PlayerPrefs.GetInt("SkipLevelTokens"));

            // Dropping the multiplier back to 1 lets restore show that it returns the doubler,
            // while dollars and tokens stay unchanged because restore does not grant them again.
            PlayerPrefs.SetInt("CoinMultiplier", 1);
            Run("click RestorePurchasesButton");
            Assert.Equal(2, PlayerPrefs.GetInt("CoinMultiplier"));
            Assert.Equal(dollars + 115000, Common.Dollars);
            Assert.Equal(5, PlayerPrefs.GetInt("SkipLevelTokens"));
        }
        finally { Billing.Store.AnswerPaidForTests(false); }
    }
}
