/*
 * Gives the level code one entry point for the in-game text displays. It initialises the skip,
 * reward and dollar displays, forwards per-frame updates and level completion to
 * InGameSquidDisplay, and handles retries that are bought with dollars or claimed for free. Both
 * kinds of retry are added to the RetryCounter pref.
 */
using UnityEngine;

public static class InGameUI 
{
	public static TextMesh FreeAttemptsText;
	public static TextMesh FreeAttemptsTextShadow;

	public static void Initialise() 
	{
		InGameSkipInterface.Initialise();
		InGameLevelRewardDisplay.Initialise();
		InGameSquidDisplay.Initialise();
	}

	public static void Update() 
	{
		InGameSquidDisplay.Update();
	}
	
	public static void OnLevelComplete(bool isSkip) 
	{
		InGameSquidDisplay.OnLevelComplete(isSkip);
	}
	
	public static void OnRetriesPurchasedForSquids(int numberOfAttempts)
	{
		// Only 3, 10 and 20 have prices. Any other count changes nothing, but the dollars are
		// still saved and the text redrawn.
		switch(numberOfAttempts)
		{
			case 3:
				Common.Dollars -= 1500;
				PlayerPrefs.SetInt("RetryCounter", PlayerPrefs.GetInt("RetryCounter") + 3);
				break;
			case 10:
				Common.Dollars -= 4000;
				PlayerPrefs.SetInt("RetryCounter", PlayerPrefs.GetInt("RetryCounter") + 10);
				break;
			case 20:
				Common.Dollars -= 7000;
				PlayerPrefs.SetInt("RetryCounter", PlayerPrefs.GetInt("RetryCounter") + 20);
				break;
		}
		
		PlayerPrefs.SetInt("dollars", Common.Dollars);
		InGameSquidDisplay.SetDisplayText(Common.Dollars.ToString());
	}
	
	public static void OnRetriesForFree()
	{
        Debug.Log("OnRetriesForFree");
        // The free retries come from the freeAttemptsData entry at the saved index, which defaults
        // to 0.
        var currentRetryDataIndex = PlayerPrefs.GetInt("CurrentRetryDataIndex", 0);
		PlayerPrefs.SetInt("RetryCounter", PlayerPrefs.GetInt("RetryCounter") + Common.freeAttemptsData[currentRetryDataIndex].retries);
		InGameSquidDisplay.SetDisplayText(Common.Dollars.ToString());

		// The index advances once per claim and stops at the last entry, so every later claim gets
		// that entry's retries.
		if(currentRetryDataIndex < Common.freeAttemptsData.Length - 1)
		{
			currentRetryDataIndex += 1;
		}
		
		PlayerPrefs.SetInt("CurrentRetryDataIndex", currentRetryDataIndex);
		PlayerPrefs.Save();
	}
}
