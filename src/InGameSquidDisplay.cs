/*
 * Keeps the player's total dollars on screen and pays out the level reward after a win.
 * OnLevelComplete either charges for a skip or arms a timer. Update, called each frame through
 * InGameUI, then moves the reward into Common.Dollars in steps of 3, refreshing the text and
 * saving on every tick.
 */
using UnityEngine;

public static class InGameSquidDisplay 
{
	private const float k_timeBetweenDollarTicks = 0.015f;
	
	public static GameObject SquidsText = null;
	public static GameObject SquidsTextShadow;
	private static TextMesh m_squidsTextMesh;
	private static TextMesh m_squidsTextMeshShadow;
	
	private static float m_dollarTickDownTimer;

	public static void Initialise() 
	{
		SquidsText = GameObject.Find("TotalDollars");
		SquidsTextShadow = GameObject.Find("TotalDollarsShadow");

        var displayText = Common.Dollars.ToString();
        m_squidsTextMesh = SquidsText.GetComponent<TextMesh>();
		m_squidsTextMesh.text = displayText;
		
		m_squidsTextMeshShadow = SquidsTextShadow.GetComponent<TextMesh>();
		m_squidsTextMeshShadow.text = displayText;

		m_dollarTickDownTimer = 0;
	}
	
	public static void Update() 
	{
		// A timer at 0 or below means idle. Only a non-skip OnLevelComplete starts it, and this
		// block then re-arms it.
		if(m_dollarTickDownTimer > 0)
		{
			m_dollarTickDownTimer -= Time.deltaTime;
			
			if(m_dollarTickDownTimer <= 0)
			{
				if(Controller.LevelDollarsMax > 0)
				{
                    SoundManager.Instance.PlaySound("SFX/CoinGO", false, false, false, true);
					Common.Dollars += 3;
					Controller.LevelDollarsMax -= 3;
					
					// The last step can overshoot. With 2 left, Dollars gains 3 and the reward
					// falls to -1, so the -1 is added back, for a net gain of 2 and a reward of 0.
					if(Controller.LevelDollarsMax < 0)
					{
						Common.Dollars += Controller.LevelDollarsMax;
						Controller.LevelDollarsMax = 0;
					}
				}
				
				// The timer is re-armed even after the reward is used up, so the refresh and save
				// repeat every 0.015 s.
				m_dollarTickDownTimer = k_timeBetweenDollarTicks;
				SetDisplayText(Common.Dollars.ToString());
				// store dollars count
				PlayerPrefs.SetInt("dollars", Common.Dollars);
			}
		}
	}

	public static void OnLevelComplete(bool isSkip)
	{
		if(isSkip)
		{
			PlayerPrefs.SetInt("SkipLevelTokens", PlayerPrefs.GetInt("SkipLevelTokens") - 1);
           	Controller.LevelDollarsMax = 0;
			Common.Dollars -= 10000;
            SetDisplayText(Common.Dollars.ToString());
		}
		else
		{
			m_dollarTickDownTimer = 0.15f;
			// Example: a reward of 120 with a multiplier of 2 pays 240, as 80 ticks of 3, with the
			// first tick 0.15 s later.
			Controller.LevelDollarsMax *= PlayerPrefs.GetInt("CoinMultiplier");
		}
		// store dollars count
		PlayerPrefs.SetInt("dollars", Common.Dollars);
	}
	
	public static void SetDisplayText(string displayText) 
	{
		Controller.HackTellControllerCompletedDollarsString(displayText);
		m_squidsTextMesh.text = displayText;
		m_squidsTextMeshShadow.text = displayText;
		Controller.HackTellControllerRetriesString(PlayerPrefs.GetInt("RetryCounter").ToString());
	}
}
