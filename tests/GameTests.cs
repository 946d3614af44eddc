// Playing a level through the host's Game scene: moves, merges, completion, and the rules they rest on.
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
    /// <summary>Opens the Game scene on a grid with a wall floor (row 11) and the given (row, column, value) cells.</summary>
    static void Level(params int[] cells) { Grid(cells); Scenes.Start("Game"); }

    static void Grid(params int[] cells)
    {
        PlayerPrefs.SetInt("RetryCounter", 10);
        PlayerPrefs.SetString("LevelStats", "0,1,1");
        Common.CurrentLevel = 0; Common.CurrentStage = 1;
        Common.ClearEditorLevel();
        for (int x = 0; x < 10; x++) Common.BuilderLevel[11, x] = new GridBlockData(1);
        for (int i = 0; i < cells.Length; i += 3) Common.BuilderLevel[cells[i], cells[i + 1]] = new GridBlockData(cells[i + 2]);
        BackgroundMaterialManager.Initialise();
    }

    static Goon G(string name) { return Find(name).GetComponent<Goon>(); }
    static bool Impossible() { return Find("SkippingText").GetComponent<TextMesh>().text == "THIS LEVEL CAN NOT"; }

    [Fact]
    public void MovedGoonsMergeAndTheLevelCompletes()
    {
        Level(10, 1, 2, 10, 3, 2, 10, 6, 3, 10, 8, 3);
        Run("wait 10", "click MG1-10");
        Assert.Equal(21.6f, Find("Highlight").transform.position.x, 1);
        Run("key right", "wait 20");
        Assert.Equal("Merge1", Find("MERGEController").GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
        Run("wait 60");
        Assert.Null(Find("MG1-10")); Assert.Null(Find("MG3-10"));
        Run("click MG6-10", "drag 100 140", "wait 80");
        Assert.Null(Find("MG6-10"));
        Assert.Equal(80, Find("CompleteWindow").transform.position.y, 1);
        Assert.Equal("2,0,1", PlayerPrefs.GetString("LevelStats"));
    }

    [Fact]
    public void JoinsNeedAMatchWithinToleranceAndABombTakesItsWholeColour()
    {
        Assert.True(GoonTypes.IsBomb(31) && !GoonTypes.IsBomb(21) && GoonTypes.IsAntiGravity(21) && !GoonTypes.IsAntiGravity(11));
        Assert.True(GoonTypes.IsColourChange(41) && !GoonTypes.IsColourChange(31) && GoonTypes.GetBaseGoonType(41) == 11);
        Assert.Contains(GoonTypes.RED_STANDARD, GoonTypes.GetMatchingTypes(GoonTypes.RED_COLOURCHANGE));
        Level(10, 1, 22, 10, 3, 2, 10, 5, 3, 10, 8, 12, 0, 8, 1);
        Run("wait 2");
        Goon bomb = G("MG1-10"), red = G("MG3-10"), orange = G("MG5-10"), anti = G("MG8-10");
        Assert.Equal(GoonTypes.GetExplosionTint(3), orange.ExplosionTint);
        Assert.True(GoonTypes.IsMatched(bomb, anti) && GoonTypes.IsMatched(anti, red) && !GoonTypes.IsMatched(bomb, orange));
        System.Func<Vector3, Vector3, Block, CollisionResult> at = (a, b, moved) =>
        {
            red.transform.position = a; anti.transform.position = b;
            return new CollisionResult(red, anti, moved);
        };
        Assert.True(at(new Vector3(40, 40), new Vector3(52, 40), null).didCollide);
        Assert.Equal(SpecialJoinProperty.MatchJoin, at(new Vector3(40, 40), new Vector3(56.9f, 44.9f), null).specialJoinProperty);
        Assert.False(at(new Vector3(40, 40), new Vector3(57.1f, 40), null).didCollide);
        Assert.False(at(new Vector3(40, 40), new Vector3(52, 52), null).didCollide);
        Assert.False(at(new Vector3(40, 40), new Vector3(40, 52), red).didCollide);
        Assert.False(new CollisionResult(orange, anti, null).didCollide);
        bomb.transform.position = new Vector3(40, 28);
        Assert.Equal(SpecialJoinProperty.MatchBombJoin, new CollisionResult(red, bomb, null).specialJoinProperty);

        Level(10, 1, 22, 10, 3, 2, 10, 8, 12, 0, 8, 1);
        Run("wait 10", "click MG1-10", "key right", "wait 100");
        Assert.Null(Find("MG8-10"));
        Assert.Equal(80, Find("CompleteWindow").transform.position.y, 1);
    }

    [Fact]
    public void GoonsFallAndLandAntiGravityGoonsFallUp()
    {
        Level(0, 1, 1, 0, 6, 1, 3, 1, 2, 10, 4, 2, 9, 6, 13, 1, 9, 13, 0, 9, 1);
        Run("wait 60");
        Goon red = G("MG1-3"), anti = G("MG6-9");
        Assert.Equal(new Vector3(10 + 12, 16), red.transform.position);
        Assert.True(red.AtRestFromGravity);
        Assert.Equal(124, anti.transform.position.y, 1);
        Assert.True(anti.AtRestFromGravity && anti.AntiGravity && anti.GetComponent<tk2dSprite>().FlipY);
        Assert.NotNull(anti.transform.Find("The antigrav sign"));
    }

    [Fact]
    public void GoonsRideLiftsAsIslandsUntilPushed()
    {
        Level(8, 1, 50, 7, 1, 3, 10, 5, 3, 10, 7, 2, 10, 9, 2, 0, 1, 1, 5, 3, 70, 4, 3, 4, 10, 0, 4, 5, 9, 1);
        Run("wait 30");
        Goon rider = G("MG1-7"), flier = G("MG3-4");
        float y = rider.transform.position.y, x = flier.transform.position.x;
        Run("wait 30");
        Assert.True(rider.ControlledByIsland && rider.transform.position.y > y);
        Assert.Equal(Find("GB1-8").transform.position.y + 12, rider.transform.position.y, 1);
        Assert.True(flier.ControlledByIsland && flier.transform.position.x != x);
        Run("click MG1-7", "key right", "wait 2");
        Assert.False(rider.ControlledByIsland);
        Assert.False(Find("GB1-8").GetComponent<Cube>().ControlledByIsland);
    }

    [Fact]
    public void ColourChangeGoonsStepThroughTheirColours()
    {
        Grid(10, 1, 32, 10, 2, 3);
        var steps = Common.BuilderLevel[10, 1].colourChangeProperties;
        steps.AddNewNode(32, 0.5f); steps.AddNewNode(33, 0.5f);
        Scenes.Start("Game");
        Run("wait 20");
        Goon goon = G("MG1-10");
        Assert.Equal(32, goon.BlockNumber);
        Assert.Equal(steps.currentFrame, goon.transform.Find("The timer").GetComponent<tk2dAnimatedSprite>().CurrentFrame);
        Run("wait 15");
        Assert.Equal(33, goon.BlockNumber);
        Assert.Equal("Orange Goon0001", goon.GetComponent<tk2dSprite>().spriteName);
        Run("wait 60");
        Assert.Null(Find("MG2-10"));
    }

    [Fact]
    public void LoneFallenOrStuckGoonsMakeALevelImpossible()
    {
        Level(10, 1, 2, 10, 3, 2, 10, 6, 11);
        Run("wait 10");
        Assert.True(Impossible());
        Level(11, 5, 0, 10, 5, 2, 10, 1, 2);
        Run("wait 30");
        Assert.Null(Find("MG5-10"));
        Assert.NotNull(Find("StripOfDoom(Clone)"));
        Assert.True(Impossible());
        Level(10, 0, 1, 10, 1, 2, 10, 2, 1, 10, 4, 1, 10, 5, 2, 10, 6, 1);
        Run("wait 20");
        Assert.True(Impossible());
        Grid(10, 1, 41, 10, 4, 11, 10, 7, 10);
        Common.BuilderLevel[10, 1].colourChangeProperties.AddNewNode(41, 5);
        Common.BuilderLevel[10, 1].colourChangeProperties.AddNewNode(40, 5);
        Scenes.Start("Game");
        Run("wait 20");
        Assert.False(Impossible());
        Common.BuilderLevel[10, 1].colourChangeProperties.colourChangeNodes[1].Colour = 5;   // a step colour outside 30-41 is left out
        Scenes.Start("Game");
        Run("wait 20");
        Assert.True(Impossible());
    }
}
