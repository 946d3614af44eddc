// Challenge a friend through the Challenge and Game scenes, against the UnityFB stand-in and the servers
// stand-in that ServerFixture starts for the test run.
using System;
using System.IO;
using LitJson;
using UnityEngine;
using UnityFB;
using Xunit;

public class ChallengeTests : GameTest, IDisposable
{
    public void Dispose() { Common.IsChallengeMode = false; FB.Logout(); }   // the next test starts signed out, not in a challenge

    static string Text(string name, int i = 2) { return Find(name).GetComponentsInChildren<TextMesh>()[i].text; }

    /// <summary>Title, Stages (which loads the level files), then its ButtonChallenge.</summary>
    static void ToChallenge()
    {
        Scenes.Start("Intro");
        Run("click PlayButton");
        Reach("Stages");
        Run("click ButtonChallenge", "wait 2");
    }

    /// <summary>Opens the Challenge scene as a new user (own prefs) and signs in; returns what the scene logged.</summary>
    static string SignIn(string email, string password)
    {
        FB.Logout();
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
        PlayerPrefs.Reload();
        string log = "";
        Debug.Sink = s => log += s + "\n";
        ToChallenge();
        Run("field 0 " + email, "field 1 " + password, "click FBLoginButton", "wait 10");
        return log;
    }

    /// <summary>Runs frames until the scene is that one and has settled.</summary>
    static void Reach(string scene)
    {
        for (int i = 0; i < 2000 && Application.loadedLevelName != scene; i++) Run("wait 1");
        Run("wait 30");
    }

    static void Finish(int ms = 30)
    {
        System.Threading.Thread.Sleep(ms);                      // some playing time, so the posted time is not 0
        Run("wait 1");
        Controller.State.OnLevelComplete(false);
        Run("wait 60", "click ChallengeCompleteButton");
        Reach("Challenge");
    }

    [Fact]
    public void ChallengeAFriendAndJoinIt()
    {
        SignIn("evangeline.garcia@example.com", "elder5");    // an address longer than 25 characters
        Assert.Equal("1005", PlayerPrefs.GetString("FacebookID"));
        SignIn("ben@example.com", "banana2");                 // Ben plays once, so he is a friend who plays
        Assert.Contains("Wrong email or password", SignIn("ann@example.com", "pear"));
        Assert.Contains("Wrong email or password", SignIn("ann@example.com", ""));
        Assert.Null(Find("FriendButton1002"));
        Run("field 1 apple1", "click FBLoginButton", "wait 10");
        Assert.Equal("1001", PlayerPrefs.GetString("FacebookID"));
        Assert.Null(Find("FBPlayerView"));
        Run("click FriendButton1002");
        Assert.Equal("Ben Doyle", Find("FBPlayerView").GetComponentsInChildren<TextMesh>()[1].text);
        Run("click StartChallenge");
        Reach("Game");
        MUMChallenge made = Common.CurrentMUMChallenge;
        Assert.True(Common.IsChallengeMode && made.Id > 0 && made.PlayerOneId == "1001" && made.PlayerTwoId == "1002");
        Assert.Equal(made.LevelIdentifier, Common.CurrentLevel);
        Assert.NotEqual("", Find("Controller").GetComponent<Controller>().ChallengeTimerTextMesh.text);
        Finish(300);                                            // slower than Ben
        Assert.Equal("They haven't played yet", Text("ChallengeButton" + made.Id));

        SignIn("ben@example.com", "banana2");
        Assert.Equal(("Ann Carter", "You haven't played yet"), (Text("ChallengeButton" + made.Id, 0), Text("ChallengeButton" + made.Id)));
        Run("click ChallengeButton" + made.Id);
        Reach("Game");
        Assert.Equal(made.LevelIdentifier, Common.CurrentLevel);
        Finish();
        MUMChallenge both = Common.CurrentMUMChallenge;
        Assert.True(both.PlayerOneTime > 0 && both.PlayerTwoTime > 0);
        Assert.Equal("You: " + both.PlayerTwoTime + " | Them: " + both.PlayerOneTime, Text("ChallengeButton" + made.Id));
        Run("click FriendButton1001");                          // won and lost count the challenges both have played
        Assert.Equal(("You've won: 1", "You've lost: 0"), (Text("FBPlayerView", 0), Text("FBPlayerView")));
        SignIn("ann@example.com", "apple1");
        Run("click FriendButton1002");
        Assert.Equal(("You've won: 0", "You've lost: 1"), (Text("FBPlayerView", 0), Text("FBPlayerView")));
    }

    [Fact]
    public void ChallengeJsonSlotsAndTimer()
    {
        // JSON both ways: MumAPI posts MUMChallenge's own field names, ChallengeControl reads them back.
        var sent = new MUMChallenge { Id = 7, LevelIdentifier = 20, PlayerOneId = "1003", PlayerTwoId = "1004", PlayerOneTime = 1234, PlayerTwoAttempts = 1 };
        string json = JsonMapper.ToJson(sent);
        foreach (string field in new[] { "\"Id\":7", "\"LevelIdentifier\":20", "\"PlayerOneId\":\"1003\"", "\"PlayerTwoTime\":0", "\"PlayerOneAttempts\":0" })
            Assert.Contains(field, json);
        ToChallenge();
        typeof(ChallengeControl).GetMethod("SetChallengeFromJSON", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(Find("ChallengeControl").GetComponent<ChallengeControl>(), new object[] { json });
        MUMChallenge read = Common.CurrentMUMChallenge;
        Assert.Equal((7, 20, "1003", "1004", 1234, 0, 0, 1), (read.Id, read.LevelIdentifier, read.PlayerOneId, read.PlayerTwoId, read.PlayerOneTime, read.PlayerTwoTime, read.PlayerOneAttempts, read.PlayerTwoAttempts));

        // The timer counts hundredths from the challenge's start; the finisher's slot follows FacebookID.
        foreach (string me in new[] { "1003", "1004" })
        {
            Common.CurrentMUMChallenge = new MUMChallenge { PlayerOneId = "1003", PlayerTwoId = "1004" };
            PlayerPrefs.SetString("FacebookID", me);
            Common.IsChallengeMode = true;
            Common.SetLevelToCommonGridWithStage(3, 2);
            Scenes.Start("Game");
            Common.ChallengeStartedAt = DateTime.Now.AddSeconds(-12.34);
            Run("wait 1");
            var controller = Find("Controller").GetComponent<Controller>();
            Assert.InRange(controller.ChallengeTimeTicks, 1234, 1300);
            Controller.State.OnLevelComplete(false);
            MUMChallenge done = Common.CurrentMUMChallenge;
            Assert.Equal(me == "1003" ? (controller.ChallengeTimeTicks, 0, 1, 0) : (0, controller.ChallengeTimeTicks, 0, 1),
                         (done.PlayerOneTime, done.PlayerTwoTime, done.PlayerOneAttempts, done.PlayerTwoAttempts));
        }
    }
}
