/*
 * Starts Intro, then checks the loaded config flags, the banner and interstitial web views in the
 * log, the saved MFID and the URLs the social buttons open. It then checks which strings
 * IsSetToTrue accepts, and that after a no-ad banner response a More Games click on the Shop logs
 * nothing.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class WebTests : GameTest
{
    [Fact]
    public void ConfigLoadsAndAdsReachTheWebView()
    {
        var log = new List<string>();
        Debug.Sink = log.Add;
        Scenes.Start("Intro");
        Run("wait 2", "click FBButton", "click TwitterButton");
        Assert.Equal("true", WebConfig.Settings["ShowAds"]);
        Assert.True(WebConfig.IsSetToTrue("ShowAds") && WebConfig.IsSetToTrue("ChallengesEnabled"));
        Assert.False(WebConfig.IsSetToTrue("ShowMoreGames"));
        // The banner view is 320x100 at the origin and loads a file URL.
        string shown = log.Find(l => l.Contains("web view at 0,0 size 320x100: file://"));
        Assert.Contains("Stand-in ad: banner", shown);
        string clientId = PlayerPrefs.GetString("MFID");
        Assert.NotEqual("", clientId);
        Assert.Contains("[log] OpenURL: https://www.facebook.com/selralixgames", log);
        Assert.Contains("[log] OpenURL: https://twitter.com/SelraLixGames", log);

        Run("click PlayButton", "wait 150");
        Assert.Contains("Stand-in ad: interstitial", log.Find(l => l.Contains("size 320x480")));
        Scenes.Start("Intro");
        // The MFID value is kept when Intro starts again.
        Assert.Equal(clientId, PlayerPrefs.GetString("MFID"));
    }

    [Fact]
    public void TrueValuesAnAnswerWithoutAnAdAndMoreGamesOffIPhone()
    {
        // These strings count as true: capitalised and lower-case "yes"/"true" and nonzero numbers
        // such as -2. "TRUE", "0", "no", the empty string and a missing key all count as false.
        foreach (string yes in new[] { "True", "true", "1", "-2", "Yes", "yes" })
        {
            WebConfig.Settings["Flag"] = yes;
            Assert.True(WebConfig.IsSetToTrue("Flag"), yes);
        }
        foreach (string no in new[] { "false", "TRUE", "0", "no", "" })
        {
            WebConfig.Settings["Flag"] = no;
            Assert.False(WebConfig.IsSetToTrue("Flag"), no);
        }
        Assert.False(WebConfig.IsSetToTrue("NoSuchSetting"));

        Scenes.Start("Shop");
        Scenes.Obj("MoreGamesButton").With<CompletedButton>();
        var log = new List<string>();
        Debug.Sink = log.Add;
        // The private static banner handler is invoked directly with a no-ad response.
        typeof(MobFox).GetMethod("OnBannerResponse", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { "<response type=\"noAd\"/>" });
        Run("click MoreGamesButton");
        Assert.Empty(log);
    }
}
