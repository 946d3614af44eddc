// Stage select: the Stages scene as the host builds it, then the rules it rests on: the 78 level files,
// LevelStats states, stage stepping bounds and the S<stage>_L<level> button names.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test sets LevelStats, the current stage or level data before starting a scene, then drives
/// it through Run and checks the resulting scene objects and Common state.
/// </summary>
public class StagesTests : GameTest
{
    /// <summary>Opens Stages on a stage with LevelStats built from one character a level (missing ones locked).</summary>
    static void Open(string stats, int stage = 1, string scene = "Stages")
    {
        // The string is padded to 79 characters with '1' and stored as one comma-separated entry
        // per character, so "20" becomes "2,0,1,...,1" with 79 entries.
        PlayerPrefs.SetString("LevelStats", string.Join(",", stats.PadRight(79, '1').ToCharArray()));
        Common.CurrentStage = stage;
        Scenes.Start(scene);
    }

    static StagesScript Stages { get { return Find("StageControl").GetComponent<StagesScript>(); } }
    /// <summary>
    /// Backers are filtered in scene order, so stage n is the nth clone, and its x position shows
    /// how far the strip has scrolled.
    /// </summary>
    static float BackerX(int stage) { return Engine.SceneObjects.Where(o => o.name == "StageBacker(Clone)").ElementAt(stage - 1).transform.position.x; }

    [Fact]
    public void FinishedFirstLevelOpensTheSecondOnItsGrid()
    {
        // A multiplier of 2 is what makes the SwagBag show its X2 sprite, which is checked below.
        PlayerPrefs.SetInt("CoinMultiplier", 2);
        // Level 0 has state 2 and gets a tick, level 1 has state 0 and is open without one, and
        // level 2 onward keeps the padded 1 and shows as locked.
        Open("20", 1, "Intro");
        Run("click PlayButton", "wait 150");
        Assert.Equal("Stages", Application.loadedLevelName);
        Assert.Equal(13, Engine.SceneObjects.Count(o => o.name == "StageBacker(Clone)"));
        // Thirteen stages of six buttons make 78 names of the form S<stage>_L<one digit>.
        Assert.Equal(78, Engine.SceneObjects.Count(o => System.Text.RegularExpressions.Regex.IsMatch(o.name, @"^S\d+_L\d$")));
        Assert.Equal("SwagBagX2", Find("SwagBag").GetComponent<tk2dSprite>().spriteName);
        Assert.NotNull(Find("S1_L0").transform.FindChild("LevelCompleteTick(Clone)"));
        Assert.Null(Find("S1_L1").transform.FindChild("LevelCompleteTick(Clone)"));
        Assert.Equal("Stage1Button", Find("S1_L1").GetComponent<tk2dSprite>().spriteName);
        Assert.Equal("LSButtonLocked", Find("S1_L2").GetComponent<tk2dSprite>().spriteName);
        Assert.False(Find("S1_L2").transform.FindChild("ImageThinger").gameObject.activeSelf);
        // The thumbnail: 128 square, a dark dot for each wall cell (row 0, column 0 at pixel 34,51), clear elsewhere.
        var thumb = (Texture2D)Find("S1_L1").transform.FindChild("ImageThinger").GetComponent<MeshRenderer>().material.mainTexture;
        Assert.Same(StageImageHelper.Textures[1], thumb);
        Assert.Equal(128, thumb.width);
        Assert.Equal(0.125f, thumb.GetPixel(34, 51).r);
        Assert.Equal(0f, thumb.GetPixel(37, 54).a);
        Run("click S1_L1", "wait 150");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(1, Common.CurrentLevel);
        Assert.Equal(1, Common.CurrentStage);
        // Row 10 of level 1, as copied into BuilderLevel when its button starts the Game scene.
        Assert.Equal("1,0,2,0,7,0,0,7,2,1", string.Join(",", Enumerable.Range(0, 10).Select(x => Common.BuilderLevel[10, x].blockValue)));
    }

    [Fact]
    public void LevelFilesAreFullBorderedGridsWithNoLoneColour()
    {
        // forms[stage, kind] records which goon kinds a stage uses: values 2 to 11 give kind 0,
        // (v-2)/10 gives kinds 1 to 3, and 42 or more gives kind 4. For example, 35 gives
        // (35-2)/10 = 3. Cells of 0 or 1 set nothing.
        var forms = new bool[13, 5];
        for (int level = 0; level < 78; level++)
        {
            // Level 14 loads Group2/level2, since 14/6 = 2 and 14%6 = 2.
            string[] cells = ((TextAsset)Resources.Load("LevelData/Group" + level / 6 + "/level" + level % 6)).text.Split(',');
            Assert.Equal(120, cells.Length);
            var grid = cells.Select(c => new GridBlockData(c)).ToArray();
            var count = new int[10];
            for (int i = 0; i < 120; i++)
            {
                int v = grid[i].blockValue, row = i / 10, col = i % 10;
                // The outer ring, rows 0 and 11 and columns 0 and 9, must be all 1.
                if (row == 0 || row == 11 || col == 0 || col == 9) Assert.Equal(1, v);
                // Goons with values 2 to 31 are counted by base type, where type 2 lands in slot
                // 0.
                if (v > 1 && v < 32) count[GoonTypes.GetBaseGoonType(v) - 2]++;
                forms[level / 6, v >= 50 ? 4 : v > 1 ? (v - 2) / 10 : 0] |= v > 1;
            }
            // As ImpossibilityTest counts: a colour-change goon makes up each of its colours left odd.
            foreach (var cc in grid.Where(g => g.blockValue >= 32 && g.blockValue < 50))
            {
                Assert.Equal(cc.blockValue, cc.colourChangeProperties.CurrentColour);
                foreach (var node in cc.colourChangeProperties.colourChangeNodes)
                    if (count[node.Colour - 32] % 2 == 1) count[node.Colour - 32]++;
            }
            // Only a count of exactly 1 fails, because a lone goon has nothing to merge with. A
            // count of 3 would still pass.
            Assert.DoesNotContain(1, count);
            // Each level must have at least two goon cells with values from 2 to 49.
            Assert.True(grid.Count(g => g.blockValue > 1 && g.blockValue < 50) >= 2);
        }
        // Stages 1-3 standard goons and lifts; stage 4 brings anti-gravity, 5 bombs, 6 colour change.
        for (int stage = 0; stage < 3; stage++) Assert.False(forms[stage, 1] || forms[stage, 2] || forms[stage, 3]);
        // Stage 1 uses kind 4, stages 4, 5 and 6 each add their own kind, and stage 7 mixes all
        // three.
        Assert.True(forms[0, 4] && forms[3, 1] && forms[4, 2] && forms[5, 3] && forms[6, 1] && forms[6, 2] && forms[6, 3]);

        // The text form round-trips through ToString. A colour-change value with no node part
        // throws IndexOutOfRangeException, and non-numeric text throws FormatException.
        var step = new GridBlockData("34$34&2$35&1.5");
        Assert.Equal("34$34&2$35&1.5", step.ToString());
        Assert.Throws<IndexOutOfRangeException>(() => new GridBlockData("34$35"));
        Assert.Throws<FormatException>(() => new GridBlockData("x"));
    }

    [Fact]
    public void ArrowsAndDragsStepOneStageWithinOneToThirteen()
    {
        Open("0");
        Assert.False(Stages.ButtonBack.activeSelf);
        Run("click ButtonFore", "wait 40");
        Assert.Equal(2, Common.CurrentStage);
        // Showing stage 2 moves stage 1's backer from 35 to -65, a step of 100 units for each
        // stage.
        Assert.Equal(-65f, BackerX(1), 3);
        Assert.True(Stages.ButtonBack.activeSelf);
        // A drag from 300 to 100 steps forward one stage, and a drag from 100 to 300 steps back.
        Run("drag 300 100", "wait 40");
        Assert.Equal(3, Common.CurrentStage);
        Run("drag 100 300", "wait 40", "click ButtonBack", "wait 40");
        Assert.Equal(1, Common.CurrentStage);
        Assert.Equal(35f, BackerX(1), 3);
        Assert.False(Stages.ButtonBack.activeSelf);
        // A backward drag on stage 1 is ignored, just as a forward drag on stage 13 is below.
        Run("drag 100 300", "wait 40");
        Assert.Equal(1, Common.CurrentStage);

        // The last stage viewed is restored when the scene opens again.
        Open("0", 13);
        Assert.False(Stages.ButtonFore.activeSelf);
        Assert.Equal(35f, BackerX(13), 3);
        Run("drag 300 100", "wait 40");
        Assert.Equal(13, Common.CurrentStage);
    }

    [Fact]
    public void ButtonNamesPickTheLevelTutorialOrScreen()
    {
        // Only level 2 is locked, because its entry is '1' and all the others are '0'.
        Open("001" + new string('0', 75));
        Common.CurrentLevel = 77;
        // A locked button plays the buzz and leaves CurrentLevel unchanged.
        Run("click S1_L2", "wait 5");
        Assert.True(Find("SFX/BuzzGO").audio.isPlaying);
        Assert.Equal(77, Common.CurrentLevel);
        Run("click S3_L2");
        Assert.Equal(3, Common.CurrentStage);
        // S3_L2 selects level (3-1)*6 + 2 = 14.
        Assert.Equal(14, Common.CurrentLevel);
        // Comparing the two cells' text forms shows that BuilderLevel holds level 14 cell for
        // cell.
        Assert.True(Enumerable.Range(0, 120).All(i => Common.levelData[14, i / 10, i % 10].ToString() == Common.BuilderLevel[i / 10, i % 10].ToString()));
        foreach (var (button, scene) in new[] { ("S1_L0", "Tutorials"), ("S4_L0", "TutorialsAntiGrav"), ("S5_L0", "TutorialsBomb"),
            ("S6_L0", "TutorialsColourChange"), ("S4_L1", "Game"), ("StoreButton", "Shop") })
        {
            // Only the next scene name is checked, so there is no need to wait for each transition
            // to finish.
            Run("click " + button);
            Assert.Equal(scene, TransitionHelper.nextSceneName);
        }
        Run("click ButtonChallenge");
        Assert.Equal("Challenge", Application.loadedLevelName);
    }
}
