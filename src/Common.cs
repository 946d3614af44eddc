using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State shared between the screens: the level being played, the editor grid, the player's squids
/// and the fixed tables (free-attempt tiers, prizes, fruit values, block values).
/// </summary>
public static class Common
{
    /// <summary>Cell values of a level grid. Goon values are GoonTypes' ids.</summary>
    public enum GoonValues
    {
        GRID_EMPTY = 0,
        GRID_WALL = 1,
        GOON_STANDARD_RED = GoonTypes.RED_STANDARD, GOON_STANDARD_ORANGE, GOON_STANDARD_YELLOW, GOON_STANDARD_GREEN, GOON_STANDARD_LIGHTBLUE,
        GOON_STANDARD_BLUE, GOON_STANDARD_DARKBLUE, GOON_STANDARD_DARKPINK, GOON_STANDARD_DARKPINK2, GOON_STANDARD_PINK,
        GOON_ANTIGRAV_RED, GOON_ANTIGRAV_ORANGE, GOON_ANTIGRAV_YELLOW, GOON_ANTIGRAV_GREEN, GOON_ANTIGRAV_LIGHTBLUE,
        GOON_ANTIGRAV_BLUE, GOON_ANTIGRAV_DARKBLUE, GOON_ANTIGRAV_DARKPINK, GOON_ANTIGRAV_DARKPINK2, GOON_ANTIGRAV_PINK,
        GOON_BOMB_RED, GOON_BOMB_ORANGE, GOON_BOMB_YELLOW, GOON_BOMB_GREEN, GOON_BOMB_LIGHTBLUE,
        GOON_BOMB_BLUE, GOON_BOMB_DARKBLUE, GOON_BOMB_DARKPINK, GOON_BOMB_DARKPINK2, GOON_BOMB_PINK,
        GOON_COLOURCHANGE_RED, GOON_COLOURCHANGE_ORANGE, GOON_COLOURCHANGE_YELLOW, GOON_COLOURCHANGE_GREEN, GOON_COLOURCHANGE_LIGHTBLUE,
        GOON_COLOURCHANGE_BLUE, GOON_COLOURCHANGE_DARKBLUE, GOON_COLOURCHANGE_DARKPINK, GOON_COLOURCHANGE_DARKPINK2, GOON_COLOURCHANGE_PINK,
        // The first and last goon of each form, as the editor tests ranges.
        GRID_GOON_STANDARD_RED = GOON_STANDARD_RED, GRID_GOON_STANDARD_PINK = GOON_STANDARD_PINK,
        GRID_GOON_ANTIGRAV_RED = GOON_ANTIGRAV_RED, GRID_GOON_ANTIGRAV_PINK = GOON_ANTIGRAV_PINK,
        GRID_GOON_BOMB_RED = GOON_BOMB_RED, GRID_GOON_BOMB_PINK = GOON_BOMB_PINK,
        GRID_GOON_COLOURCHANGE_RED = GOON_COLOURCHANGE_RED, GRID_GOON_COLOURCHANGE_PINK = GOON_COLOURCHANGE_PINK,
        GRID_VLIFT = Cube.VerticalMovementFlag,
        GRID_HLIFT = Cube.HorizontalMovementFlag
    }

    /// <summary>
    /// Cell values drawn as solid in the stage thumbnails. Only the wall occurs in the levels; the
    /// other two are negative, which the play grid builds nothing for.
    /// </summary>
    public static class BLOCKTYPES
    {
        public const int BLOCK = (int)GoonValues.GRID_WALL;
        public const int BLOCK_NO_IMAGE_BREAK = -1;
        public const int BLOCK_NO_IMAGE_BREAK_UNWALKABLE = -2;
    }

    /// <summary>A tier of free attempts: how many are given, and how long the wait for them is.</summary>
    public class FreeAttempts
    {
        public int retries, seconds;
        public FreeAttempts(int retries, int seconds) { this.retries = retries; this.seconds = seconds; }
    }

    /// <summary>Each time free attempts are taken the next tier applies; the last one stays.</summary>
    public static readonly FreeAttempts[] freeAttemptsData = { new FreeAttempts(3, 600), new FreeAttempts(5, 1800), new FreeAttempts(10, 3600) };

    /// <summary>The retries a new player starts with.</summary>
    public const int FirstRetries = 10;

    /// <summary>Level prize by attempt: first, second, third, (unused), fourth and later.</summary>
    public static readonly int[] PrizeMoneyPerLevel = { 500, 300, 200, 150, 100 };

    /// <summary>Squids won on the fruit machine for three of a fruit (reel results 7-10); 1 is a skip token.</summary>
    public static readonly int[] FruitWinValues = { 0, 0, 0, 0, 0, 0, 0, 500, 1000, 2000, 1 };

    public const string FBAppID = "1234567890";

    /// <summary>0-77 across all stages.</summary>
    public static int CurrentLevel = 0;
    /// <summary>1-13.</summary>
    public static int CurrentStage = 1;
    /// <summary>Squids; callers save it as the "dollars" pref.</summary>
    public static int Dollars = PlayerPrefs.GetInt("dollars");

    public static bool IsChallengeMode, IsEditMode, IsDailyBonus, IsShowingNoRetriesFromStart;
    public static DateTime? ChallengeStartedAt;
    public static MUMChallenge CurrentMUMChallenge;
    public static List<string> MyFacebookFriendsUsingAppIds = new List<string>();
    public static int EditorStartLevel;

    /// <summary>Every level, [level, row, column], as the Stages screen reads them.</summary>
    public static GridBlockData[,,] levelData;
    /// <summary>The grid that is played and edited, [row, column].</summary>
    public static GridBlockData[,] BuilderLevel;
    public static string BuilderLevelTitle, cachedSaveFilename;
    public static List<string> LevelTitles = new List<string>(), LevelArrays = new List<string>();

    static Common() { ClearEditorLevel(); }

    /// <summary>
    /// Copies a level into BuilderLevel, so playing it leaves levelData as loaded; a level played from the
    /// editor copies the edited grid again. Fresh copies start each colour-change goon at its first step.
    /// </summary>
    public static void SetLevelToCommonGrid(int level)
    {
        CurrentLevel = level;
        for (int y = 0; y < PlayAreaGrid.nGridY; y++)
            for (int x = 0; x < PlayAreaGrid.nGridX; x++)
                BuilderLevel[y, x] = new GridBlockData((GameButtons.ShowEditorButtons ? BuilderLevel[y, x] : levelData[level, y, x]).ToString());
    }

    /// <summary>Takes a 0-based stage and its level 0-5. A newly chosen level restarts the challenge clock.</summary>
    public static void SetLevelToCommonGridWithStage(int stage, int level)
    {
        CurrentStage = stage + 1;
        ChallengeStartedAt = null;
        SetLevelToCommonGrid(stage * 6 + level);
    }

    /// <summary>Empty when free attempts are due (or were never waited for), else the time left as m:ss.</summary>
    public static string GetTimeStringToNextFreeAttempts()
    {
        string next = PlayerPrefs.GetString("NextFreeAttempts");
        if (next == string.Empty)
            return string.Empty;
        TimeSpan left = new DateTime(Convert.ToInt64(next)) - DateTime.Now;
        return left <= TimeSpan.Zero ? string.Empty : string.Format("{0}:{1:00}", (int)left.TotalMinutes, left.Seconds);
    }

    /// <summary>Gives a new player their first retries.</summary>
    public static void CheckForRetriesReset()
    {
        if (!PlayerPrefs.HasKey("RetryCounter"))
            PlayerPrefs.SetInt("RetryCounter", FirstRetries);
    }

    public static void ClearEditorLevel()
    {
        BuilderLevel = new GridBlockData[PlayAreaGrid.nGridY, PlayAreaGrid.nGridX];
        for (int y = 0; y < PlayAreaGrid.nGridY; y++)
            for (int x = 0; x < PlayAreaGrid.nGridX; x++)
                BuilderLevel[y, x] = new GridBlockData((int)GoonValues.GRID_EMPTY);
        BuilderLevelTitle = cachedSaveFilename = string.Empty;
    }

    public static void LoadLevelEditor()
    {
        Application.LoadLevel("LevelEditor");
    }
}
