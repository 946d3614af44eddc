// The four tutorials: the demo loops, the pages of the first one and the skips into level 0 of their stage.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit disposes each test's instance, so the levelData that Open builds is cleared before the
/// next test.
/// </summary>
public class TutorialsTests : GameTest, IDisposable
{
    /// <summary>Opens a tutorial straight away, with levels (as Stages loads them) marked by their index in their first cell.</summary>
    static void Open(string scene)
    {
        // Every cell is 0 except cell (0,0) of level l, which holds 100 + l, so AssertLevel can
        // tell which level was copied.
        Common.levelData = new GridBlockData[78, 12, 10];
        for (int l = 0; l < 78; l++)
            for (int y = 0; y < 12; y++)
                for (int x = 0; x < 10; x++) Common.levelData[l, y, x] = new GridBlockData(x + y == 0 ? 100 + l : 0);
        Common.ClearEditorLevel();
        Scenes.Start(scene);
    }

    public void Dispose() { Common.levelData = null; }

    static void AssertLevel(int stage, int level)
    {
        Assert.Equal(stage, Common.CurrentStage);
        Assert.Equal(level, Common.CurrentLevel);
        // Stage 4 starts level 18, so its first cell must read 118.
        Assert.Equal(100 + level, Common.BuilderLevel[0, 0].blockValue);
        Assert.Equal("Game", TransitionHelper.nextSceneName);
    }

    [Fact]
    public void NewPlayerTurnsAPageAndSkipsIntoLevelOne()
    {
        Scenes.Start("Intro");
        // New-player path: Play, then stage 1's level-0 button, which opens the Tutorials scene.
        Run("click PlayButton", "wait 150", "click S1_L0", "wait 250");
        Assert.Equal("Tutorials", Application.loadedLevelName);
        // The skip button is still absent after 140 frames in the next test, so the wait is needed
        // before clicking it.
        Run("wait 150", "click SkipText");
        Assert.Null(Find("BlueGoon"));
        Assert.NotNull(Find("BlueGoon2"));
        Assert.NotNull(Find("Help3Text"));
        Run("click SkipCompletelyText", "wait 250");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(1, Common.CurrentStage);
        Assert.Equal(0, Common.CurrentLevel);
    }

    [Fact]
    public void PagesTurnAfterTheirDelayAndPageFiveStartsStageOne()
    {
        Open("Tutorials");
        var tutorial = Find("TutorialsController").GetComponent<TutorialsController>();
        Run("wait 140");
        Assert.Null(Find("SkipText"));
        // SkipPage does nothing before the skip button appears, so BlueGoon is still on page 1.
        tutorial.SkipPage();  // too early: ignored
        Assert.NotNull(Find("BlueGoon"));
        // Turned while the second round's slide waits: the killed tween's merge never shows on page 2.
        Run("wait 180");
        Assert.Equal(new Vector3(14, -25, -10), Find("BlueGoon").transform.position);
        Run("click SkipText", "wait 100");
        // The merge effect from the interrupted round never appears on page 2.
        Assert.Null(Find("Merge1_1"));
        Assert.Null(Find("BlueGoon"));
        Assert.NotNull(Find("Merge1"));
        Run("wait 50", "click SkipText");
        Assert.NotNull(Find("Screen3"));
        Assert.Null(Find("BlueGoon4"));
        Assert.Null(Find("Hand2"));
        Run("wait 150", "click SkipText");
        Assert.Null(Find("Screen3"));
        Assert.Null(Find("HeaderText"));
        Assert.NotNull(Find("Screen4"));
        Run("wait 150", "click SkipText");
        // The fifth page's skip leaves the tutorial for stage 1, level 0.
        AssertLevel(1, 0);
    }

    [Fact]
    public void DemosMergeThenStartOver()
    {
        foreach (var (scene, goon) in new[] { ("Tutorials", "BlueGoon"), ("TutorialsAntiGrav", "Goon1"), ("TutorialsBomb", "Goon1") })
        {
            Open(scene);
            Vector3 start = Find(goon).transform.position;
            Run("wait 160");
            // By frame 160 the merge is showing and the goon has moved. By 230 both are gone, and
            // by 310 the goon is back at its start position, so the demo loops.
            Assert.NotNull(Find("Merge1_1"));
            Assert.NotEqual(start, Find(goon).transform.position);
            Run("wait 70");
            Assert.Null(Find("Merge1_1"));
            Assert.Null(Find(goon));
            Run("wait 80");
            Assert.Equal(start, Find(goon).transform.position);
        }
        // The colour-change timer's clip ends every 2 s: the goons swap and the clip plays again.
        Open("TutorialsColourChange");
        Run("wait 125");
        Assert.Null(Find("Goon1"));
        Assert.NotNull(Find("Goon2"));
        Run("wait 120");
        Assert.NotNull(Find("Goon1"));
        Assert.Null(Find("Goon2"));
    }

    [Fact]
    public void EachSkipStartsLevelZeroOfItsStage()
    {
        foreach (var (scene, button, stage) in new[] { ("Tutorials", "SkipCompletelyText", 1), ("TutorialsAntiGrav", "SkipAGTText", 4), ("TutorialsBomb", "SkipBombText", 5), ("TutorialsColourChange", "SkipColourChangeText", 6) })
        {
            Open(scene);
            Run("click " + button);
            // Level zero of stage s is (s-1)*6. For example, stage 5 starts level 24.
            AssertLevel(stage, (stage - 1) * 6);
        }
    }
}
