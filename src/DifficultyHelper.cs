/*
 * Keeps a count of attempts for each level in PlayerPrefs as a comma-separated string and turns
 * that count into a prize amount. Each prize lookup also records one more attempt, so asking twice
 * for the same level gives a different result.
 */
using System;
using UnityEngine;
using System.Text;

public static class DifficultyHelper
{
    public static int GetPrizeMoneyForLevel(int levelIndex)
	{
        int attemptCount = EvaluateAttemptCount(levelIndex);
        return PrizeMoneyFromAttemptCount(attemptCount);
    }

    /// <summary>
    /// The string is only seeded when it is missing or empty. It gets a leading 0 and then 78
    /// entries of 1, so levelIndex 0 to 77 maps to slots 1 to 78.
    /// </summary>
    public static void InitialiseAttemptCount()
    {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("LevelAttempts")))
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("0");

            for (int i = 0; i < 78; i++)
            {
                builder.Append(",1");
            }
            PlayerPrefs.SetString("LevelAttempts", builder.ToString());
        }
    }

    static int EvaluateAttemptCount(int levelIndex)
    {
        InitialiseAttemptCount();

        string attemptString = PlayerPrefs.GetString("LevelAttempts");

        string[] attemptArray = attemptString.Split(',');

        int retVal = Convert.ToInt32(attemptArray[levelIndex + 1]) + 1;

        attemptArray[levelIndex + 1] = retVal.ToString();

        string newAttempts = string.Join(",", attemptArray);

        PlayerPrefs.SetString("LevelAttempts", newAttempts);

        return retVal;
    }

    static int PrizeMoneyFromAttemptCount(int attemptCount)
    {
        int retVal = 0;

        // A fresh slot holds 1, so the first lookup gives a count of 2 and reads index 1. Counts
        // of 2 and 3 read indexes 1 and 2, and a count of 4 or more reads index 4.
        if (attemptCount < 4)
        {
            retVal = Common.PrizeMoneyPerLevel[attemptCount - 1];
        }
        else
            retVal = Common.PrizeMoneyPerLevel[4];

        //If the level is completed through cheating/watching a video, then don't give the player any extra points/gems.
        string[] levelStatArr = PlayerPrefs.GetString("LevelStats").Split(',');

        if (levelStatArr[Common.CurrentLevel] == "2")
        {
            retVal = 0;
        }

        return retVal;
    }
}
