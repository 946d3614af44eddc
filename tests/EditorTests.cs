// The level editor: painting, the colour-change panel, saving and opening through the file browser.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests : GameTest
{
    /// <summary>
    /// Enters the editor from the Intro scene through its CreateButton, waiting two frames before
    /// BuildControl is looked up.
    /// </summary>
    static BuildControl Editor()
    {
        Scenes.Start("Intro");
        Run("click CreateButton", "wait 2");
        return Find("BuildControl").GetComponent<BuildControl>();
    }

    /// <summary>
    /// Builds only a unique path in the temp folder and creates no file, so opening such a path
    /// before anything is written to it is the missing-file case.
    /// </summary>
    static string Temp() { return Path.Combine(Path.GetTempPath(), "level-" + Guid.NewGuid() + ".txt"); }

    [Fact]
    public void PaintedGridIsSavedClearedAndOpenedBack()
    {
        string file = Temp();
        BuildControl editor = Editor();
        // Cells are named BB column-row and index Common.BuilderLevel[row, column], so BB2-10 is
        // BuilderLevel[10, 2]. This paints 1 and 50 on row 11 and 32 at BB2-10. SB99 then selects
        // that cell, so the fields edit it: field 1 sets the first step's duration to 2.5, and
        // after Add Step, field 2 sets the new step's colour to 33.
        Run("click SB1", "click BB2-11", "click SB50", "click BB0-11", "click SB32", "click BB2-10",
            "click SB99", "click BB2-10", "field 1 2.5", "gui Add Step", "field 2 33");
        string saved = editor.CreateSaveArray();
        Run("gui PLAY", "wait 120");
        // Assert.Same checks reference identity: the goon spawned for PLAY holds the editor cell's
        // own colour-change object, not an equal copy.
        Assert.Same(Common.BuilderLevel[10, 2].colourChangeProperties, Find("MG2-10").GetComponent<Goon>().colourChangeProperties);
        Assert.NotNull(Find("GB2-11"));
        Run("click EditorButton", "wait 120");
        // Returning to the editor must bring back exactly the grid that was played.
        Assert.Equal(saved, Find("BuildControl").GetComponent<BuildControl>().CreateSaveArray());
        Run("gui SAVE AS...", "field 0 " + file, "gui Select");
        Assert.Equal(saved, File.ReadAllText(file));
        // Each row is 10 cells of "value," text. Rows 0 to 9 are all "0," (200 characters), so row
        // 10 starts at character 200 with columns 0 and 1, then the cell 32 with steps colour 32
        // for 2.5 and colour 33 for 1.
        Assert.StartsWith("0,0,32$32&2.5$33&1,0,", saved.Substring(200));

        Run("gui NEW", "wait 2");
        // NEW empties every cell, and the eighth control of the last GUI pass is the panel's block
        // type label.
        Assert.Equal("Block Type: Empty", GUI.LastPass[7].Label);
        Assert.All(Common.BuilderLevel.Cast<GridBlockData>(), c => Assert.Equal(0, c.blockValue));

        Run("gui OPEN", "field 0 " + file, "gui Select", "wait 2");
        Assert.Equal(saved, Find("BuildControl").GetComponent<BuildControl>().CreateSaveArray());
        // The tens digit picks the family and the units digit the colour, as the family test
        // shows: 32 is a ColourChange goon shown red, while 35 there is green.
        Assert.Equal("Red Goon ColourChange0001", Find("BuilderGoonColourChange(Clone)").GetComponent<tk2dSprite>().spriteName);
        Run("click SB99", "click BB2-10");
        Assert.Contains("Block Type: Red Goon ColourChange", Scenes.Show());
        // Field 3 reads back "1", the duration saved after colour 33.
        Assert.Contains("gui field 3 \"1\"", Scenes.Show());
        File.Delete(file);
    }

    /// <summary>Steps frames until the goon of MG2-10 is another object than old, then two more.</summary>
    static Goon NextGoon(Goon old)
    {
        // A missing MG2-10 counts as old. With old null, this waits for the first goon to appear;
        // otherwise it waits for the respawned one. 600 frames bound the wait.
        for (int i = 0; i < 600 && (Find("MG2-10")?.GetComponent<Goon>() ?? old) == old; i++)
            Run("wait 1");
        Run("wait 2");
        return Find("MG2-10").GetComponent<Goon>();
    }

    [Fact]
    public void RetryAndPlayAgainStartTheEditedGridAtTheFirstColourStep()
    {
        Editor();
        // Cell 2-10 gets 34 with a first step of duration 1 and an added step of colour 35 lasting
        // 5, so the played goon starts as 34 and later turns 35.
        Run("click SB1", "click BB2-11", "click SB34", "click BB2-10", "click SB99", "click BB2-10",
            "field 1 1", "gui Add Step", "field 2 35", "field 3 5", "gui PLAY");
        Goon goon = NextGoon(null);
        // Each entry is one replay path, its commands split on '|': first the retry button, then
        // back to the editor and PLAY again.
        foreach (string replay in new[] { "click RetryIfFailedButton", "click EditorButton|wait 2|gui PLAY" })
        {
            // Waits, up to 200 frames, for the goon to reach its second step before replaying, so
            // the later check proves the replay reset it to 34 rather than finding it unchanged.
            for (int i = 0; i < 200 && goon.BlockNumber != 35; i++)
                Run("wait 1");
            Assert.Equal(35, goon.BlockNumber);
            Run(replay.Split('|'));
            goon = NextGoon(goon);
            Assert.Equal(34, goon.BlockNumber);
            Assert.NotNull(Find("GB2-11"));
        }
    }

    [Fact]
    public void GridBlockDataReadsAndWritesSteps()
    {
        // The text is the block value, then $colour&duration for each step: here 37 with steps
        // (32, 0.5) and (33, 1.5).
        var cell = new GridBlockData("37$32&0.5$33&1.5");
        Assert.Equal(37, cell.blockValue);
        Assert.Equal(new[] { 32, 33 }, cell.colourChangeProperties.colourChangeNodes.Select(n => n.Colour));
        Assert.Equal(1.5f, cell.colourChangeProperties.colourChangeNodes[1].Duration);
        Assert.Equal("37$32&0.5$33&1.5", cell.ToString());
        Assert.Equal("7", "" + new GridBlockData("7"));
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The culture is restored in finally, so a failing assert cannot leave later tests on
        // de-DE.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");  // a comma-decimal device reads and writes the same files
        try { Assert.Equal("37$32&0.5$33&1.5", new GridBlockData("37$32&0.5$33&1.5").ToString()); }
        finally { CultureInfo.CurrentCulture = culture; }
        Assert.Throws<FormatException>(() => new GridBlockData("x"));
        // A step with no &duration part throws instead of being read.
        Assert.Throws<IndexOutOfRangeException>(() => new GridBlockData("32$33"));
    }

    [Fact]
    public void PaletteToolsPaintTheirValueAndTheSelectBrushOnlySelects()
    {
        BuildControl editor = Editor();
        // The palette holds 37 tools: 0, 1, 50, 70, 99 and eight values from each of 2, 12, 22 and
        // 32 (2-9, 12-19, 22-29, 32-39).
        var expected = new[] { 0, 1, 50, 70, 99 }.Concat(new[] { 2, 12, 22, 32 }.SelectMany(f => Enumerable.Range(f, 8))).OrderBy(v => v);
        Assert.Equal(expected, editor.BuildToolBlocks.Select(t => t.GetComponent<BuildCube>().BlockNumber).OrderBy(v => v));
        Assert.All(editor.BuildToolBlocks, t => Assert.Equal("SB" + t.GetComponent<BuildCube>().BlockNumber, t.name));

        Run("click SB15", "click BB4-5");
        Assert.Equal(15, Common.BuilderLevel[5, 4].blockValue);
        // The chosen tool is dimmed to alpha 0.2 and goes back to 1 once another tool is picked.
        Assert.Equal(0.2f, Find("SB15").GetComponent<tk2dSprite>().color.a);
        Run("click SB99", "click BB4-5");
        // SB99 only selects, so the cell keeps 15 while the panel names its type. An AntiGrav goon
        // gets no Add Step button.
        Assert.Equal(15, Common.BuilderLevel[5, 4].blockValue);
        Assert.Equal(1f, Find("SB15").GetComponent<tk2dSprite>().color.a);
        Assert.Contains("Block Type: Green Goon AntiGrav", Scenes.Show());
        Assert.DoesNotContain("Add Step", Scenes.Show());
    }

    [Fact]
    public void SetNewValueToGridShowsOneFamilyAndOpaqueBlocks()
    {
        BuildControl editor = Editor();
        string[] families = { "Standard", "AntiGrav", "Bomb", "ColourChange" };
        string[] sprites = { "Green Goon0001", "Green Goon AntiGrav0001", "Green Goon Bomb0001", "Green Goon ColourChange0001" };
        tk2dSprite cell = Find("BB3-3").GetComponent<tk2dSprite>();
        for (int f = 0; f < 4; f++)
        {
            // Values 5, 15, 25 and 35 pick one family each, all green. Only the matching builder
            // goon may exist, and the cell under it turns fully transparent.
            editor.SetNewValueToGrid(3, 3, 5 + 10 * f);
            for (int g = 0; g < 4; g++)
                Assert.Equal(f == g ? sprites[f] : null, Find("BuilderGoon" + families[g] + "(Clone)")?.GetComponent<tk2dSprite>().spriteName);
            Assert.Equal(0f, cell.color.a);
        }
        foreach (int v in new[] { 1, 50, 70 })
        {
            // Values 1, 50 and 70 make the cell opaque again and remove the goon.
            editor.SetNewValueToGrid(3, 3, v);
            Assert.Equal(1f, cell.color.a);
            Assert.Null(Find("BuilderGoonColourChange(Clone)"));
        }
        // The loop ends on 70, which leaves the cell at height 4; setting 1 restores 9.
        Assert.Equal(new Vector3(9, 4, 9), cell.transform.localScale);
        editor.SetNewValueToGrid(3, 3, 1);
        Assert.Equal(new Vector3(9, 9, 9), cell.transform.localScale);
    }

    [Fact]
    public void OpenReportsMissingOrBadFilesAndKeepsTheGrid()
    {
        string bad = Temp();
        File.WriteAllText(bad, "wall,5,5");
        BuildControl editor = Editor();
        Run("click SB1", "click BB1-0", "click SB2", "click BB0-1");
        // The text is row-major with ten cells a row, so BB1-0 is cell 1 and BB0-1 cell 10. At two
        // characters a cell, 240 characters are 120 cells.
        Assert.Equal("0,1,0,0,0,0,0,0,0,0,2,0,", editor.CreateSaveArray().Substring(0, 24));
        Assert.Equal(240, editor.CreateSaveArray().Length);
        // SAVE on this never-saved grid shows the file browser, and Cancel closes it.
        Run("gui SAVE", "wait 1");
        Assert.Contains("gui button \"Select\"", Scenes.Show());
        Run("gui Cancel");
        // Both a path never written and a file of wrong content must log the read error and leave
        // the painted cells as they were.
        foreach (string file in new[] { Temp(), bad })
        {
            string log = "";
            Debug.Sink = s => log += s + "\n";
            Run("gui OPEN", "field 0 " + file, "gui Select", "wait 2");
            Assert.Contains("The file could not be read:", log);
            Assert.Equal(new[] { 0, 1 }, new[] { Common.BuilderLevel[0, 0].blockValue, Common.BuilderLevel[0, 1].blockValue });
            // Character 20 is cell 10 at two characters a cell, the 2 painted at BB0-1.
            Assert.Equal(2, Find("BuildControl").GetComponent<BuildControl>().CreateSaveArray()[20] - '0');
        }
        File.Delete(bad);
    }
}
