/*
 * Runs a slot machine that Start gives one spin: Start builds three columns, each a pair of Reel
 * clones, and SpinFruity fixes the outcome up front while Update animates toward it. SpinStatus
 * goes from "Stopped" to "Spinning", then back to "Stopped" or, with no spins left, to "GameOver",
 * which fades to Stages after a countdown. The outcome adds either a skip-level token in
 * PlayerPrefs or dollars to Common.Dollars.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class FruityControl : MonoBehaviour 
{
	public GameObject 			Reel;

	/// <summary>
	/// All six reel objects; Update moves each by the speed of the column its name selects.
	/// </summary>
	public List<GameObject>		Reels;
	/// <summary>
	/// Fall speed in units per frame; SpinFruity sets 5 and it drops by 1 per frame once the
	/// column's counter hits 0, landing exactly on 0 for Update's equality checks.
	/// </summary>
	public float				ySpeed1;
	public float				ySpeed2;
	public float				ySpeed3;
	/// <summary>
	/// Frames each column spins at full speed before it starts to slow.
	/// </summary>
	public int					Counter1;
	public int					Counter2;
	public int					Counter3;
	public int					Reel1Result;
	public int					Reel2Result;
	public int					Reel3Result;
	
	public GameObject			Reel1;
	public GameObject			Reel2;
	public GameObject			Reel3;
	public GameObject			Reel11;
	public GameObject			Reel22;
	public GameObject			Reel33;
	
	public GameObject			SkipLevelIcon1;
	public GameObject			SkipLevelIcon2;
	public GameObject			SkipLevelIcon3;

	public GameObject			SoundButtonClick;
	public GameObject			SoundSpinning;
	public GameObject			SoundStopping;
	public GameObject			SoundCoin;
	public GameObject			SoundWinner;
	public GameObject			SoundLoser;
	
	public GameObject			DailyBonusImage;

	public int					SkipsWon;
	
	public GameObject			BonusDollarsText;
	public TextMesh				BonusDollarsTextMesh;
	
	public GameObject			StarBurst;
	public GameObject			TakeASpin;
	
	public int					DisplayBonus;
	public int					CurrentBonus;
	public int					SpinsLeft;
	
	public GameObject			SpinFruityButton;
	public GameObject			SpinFruityButtonDown;
	
	public string 				SpinStatus;
	
	/// <summary>
	/// Frames spent in GameOver before fading to the Stages scene.
	/// </summary>
	public int					GameOverCounter;
	
	/// <summary>
	/// Limit each column's stop sound to one play per spin; SpinFruity resets them.
	/// </summary>
	private bool Thud1Played;
	private bool Thud2Played;
	private bool Thud3Played;
	
	// Use this for initialization
	void Start ()
	{		
		TransitionHelper.FadeIn();

		DailyBonusImage.SetActive(Common.IsDailyBonus);

		SpinFruityButtonDown.renderer.enabled = false;
		
		SpinsLeft = 1;
		SkipsWon 		= 0;
		CurrentBonus	= 0;
		DisplayBonus	= 0;
		GameOverCounter	= 100;
		
		SkipLevelIcon1	.renderer.enabled = false;
		SkipLevelIcon2	.renderer.enabled = false;
		SkipLevelIcon3	.renderer.enabled = false;
		
		BonusDollarsTextMesh				= BonusDollarsText.GetComponent<TextMesh>();
		BonusDollarsTextMesh				.text = "0";
		
		Reel1 			= Instantiate(Reel, new Vector3(8,-53,-299), Quaternion.identity) as GameObject;
		Reel2 			= Instantiate(Reel, new Vector3(33,51,-299), Quaternion.identity) as GameObject;
		Reel3 			= Instantiate(Reel, new Vector3(58,-32,-299), Quaternion.identity) as GameObject;
		Reel11 			= Instantiate(Reel, new Vector3(8,200,-299), Quaternion.identity) as GameObject;
		Reel22 			= Instantiate(Reel, new Vector3(33,200,-299), Quaternion.identity) as GameObject;
		Reel33 			= Instantiate(Reel, new Vector3(58,200,-299), Quaternion.identity) as GameObject;

		Reel1			.name = "Reel1";
		Reel11			.name = "Reel11";
		Reel2			.name = "Reel2";
		Reel22			.name = "Reel22";
		Reel3			.name = "Reel3";
		Reel33			.name = "Reel33";

		Reel1Result		= 1;
		Reel2Result		= 1;
		Reel3Result		= 1;
		
		Reels.Add(Reel1);
		Reels.Add(Reel2);
		Reels.Add(Reel3);
		Reels.Add(Reel11);
		Reels.Add(Reel22);
		Reels.Add(Reel33);
		
		SpinStatus       = "Stopped";
		
		Thud1Played 	 = false;
		Thud2Played		 = false;
		Thud3Played		 = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		StarBurst.transform.Rotate(new Vector3(0, 0, -45) * Time.deltaTime);
		
		if(SpinStatus == "Spinning")
		{
			float CurrentYSpeed = 5;
			
			foreach(GameObject go in Reels)
			{
				// Reel1 and Reel11 form column one, and so on; any other name keeps the default
				// speed of 5.
				if(go.name == "Reel1" || go.name == "Reel11")
				{
					CurrentYSpeed 	= ySpeed1;
				}
				else if(go.name == "Reel2" || go.name == "Reel22")
				{
					CurrentYSpeed 	= ySpeed2;
				}
				else if(go.name == "Reel3" || go.name == "Reel33")
				{
					CurrentYSpeed 	= ySpeed3;
				}
				
				go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y - CurrentYSpeed, go.transform.position.z);
				
				// A reel at y = -200 or lower is lifted by 451 so the pair keeps cycling; at spin
				// start each reel sits 225 from its partner.
				if(go.transform.position.y <= -200)
				{
					go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y + 451, go.transform.position.z);
				}
			}
			
			if(Counter1 == 0)
			{
				if(ySpeed1 > 0)
				{
					ySpeed1 -= 1;
				}
				else if (!Thud1Played)
				{
					Thud1Played = true;
					SoundManager.Instance.PlaySound("SFX/SlotMachineThudGo", false, false, false, true);
				}
			}
			else
			{
				Counter1 -= 1;
			}
			
			if(Counter2 == 0)
			{
				if(ySpeed2 > 0)
				{
					ySpeed2 -= 1;
				}
				else if (!Thud2Played)
				{
					Thud2Played = true;
					SoundManager.Instance.PlaySound("SFX/SlotMachineThudGo", false, false, false, true);
				}
			}
			else
			{
				Counter2 -= 1;
			}
			
			if(Counter3 == 0)
			{
				if(ySpeed3 > 0)
				{
					ySpeed3 -= 1;
					
					// Columns one and two play their stop sound the frame after speed reaches 0;
					// column three plays it in the same frame.
					if(ySpeed3 == 0 && !Thud3Played)
					{
						Thud3Played = true;
						SoundManager.Instance.PlaySound("SFX/SlotMachineThudGo", false, false, false, true);
					}
				}
			}
			else
			{
				Counter3 -= 1;
			}
			
			// All columns stopped: the result is settled once, since SpinStatus leaves "Spinning"
			// in this same frame.
			if(ySpeed1 == 0 && ySpeed2 == 0 && ySpeed3 == 0)
			{
				// This holds for the results SpinFruity sets, so the payout depends only on
				// Common.FruitWinValues at Reel1Result.
				if(Reel1Result == Reel2Result -5 && Reel1Result == Reel3Result - 10)
				{
					// A value of 1 awards a skip-level token and shows the next of three icons,
					// growing from scale 10 to 50 over one second; any other value is paid as
					// dollars.
					if(Common.FruitWinValues[Reel1Result] == 1)
					{
						SoundManager.Instance.PlaySound("SFX/SpinTokenWonGO", false, false, false, false);
						
						SkipsWon += 1;

						PlayerPrefs.SetInt("SkipLevelTokens", PlayerPrefs.GetInt("SkipLevelTokens") + 1);

						TweenParms IconAnimate = new TweenParms().Prop("localScale", new Vector3(50,50,0)).Ease(EaseType.EaseInBounce);					
						
						if(SkipsWon == 1)
						{
							SkipLevelIcon1.transform.localScale = new Vector3(10, 10, 0);
							SkipLevelIcon1.renderer.enabled = true;

							HOTween.To(SkipLevelIcon1.transform, 1, IconAnimate);
						}
						else if(SkipsWon == 2)
						{
							SkipLevelIcon2.transform.localScale = new Vector3(10, 10, 0);
							SkipLevelIcon2.renderer.enabled = true;
							
							HOTween.To(SkipLevelIcon2.transform, 1, IconAnimate);
						}
						else if(SkipsWon == 3)
						{
							SkipLevelIcon3.transform.localScale = new Vector3(10, 10, 0);
							SkipLevelIcon3.renderer.enabled = true;
							
							HOTween.To(SkipLevelIcon3.transform, 1, IconAnimate);
						}
					}
					else 
					{	
						CurrentBonus += Common.FruitWinValues[Reel1Result];
						Common.Dollars += Common.FruitWinValues[Reel1Result];
						PlayerPrefs.SetInt("dollars", Common.Dollars);
					}
				}
				
				if(SpinsLeft > 0)
				{
					SpinStatus = "Stopped";
					
					SpinFruityButtonDown.renderer.enabled = false;
					SpinFruityButton.renderer.enabled = true;
					TakeASpin.renderer.enabled = true;
				}
				else
				{
					SpinStatus = "GameOver";
				}
			}
		}
		
		// Counts the shown bonus up by 100 per frame with a coin sound; a bonus of 300 takes three
		// frames.
		if(DisplayBonus < CurrentBonus)
		{
			DisplayBonus += 100;
			SoundManager.Instance.PlaySound("SFX/CoinGO", false, false, false, true);
			
			BonusDollarsTextMesh.text = DisplayBonus.ToString();
		}
		
		if(SpinStatus == "GameOver")
		{
			GameOverCounter -= 1;
			
			// Equality fires once; later frames keep counting below zero without fading again.
			if(GameOverCounter == 0)
			{
				TransitionHelper.FadeOutToNewScene("Stages");
			}
		}
	}
	
	public void SpinFruity()
	{	
		// Ignored unless stopped, so clicks during a spin or after game over do nothing.
		if(SpinStatus == "Stopped")
		{
			Thud1Played = false;
			Thud2Played = false;
			Thud3Played = false;
			
			TakeASpin.renderer.enabled = false;
			
			SoundManager.Instance.PlaySound("SFX/SlotMachineGo", false, false, false, true);
			
			Reel1.transform.position = new Vector3(8,-125,-299);
			Reel2.transform.position = new Vector3(33,-25,-299);
			Reel3.transform.position = new Vector3(58,75,-299);
			Reel11.transform.position = new Vector3(8,100,-299);
			Reel22.transform.position = new Vector3(33,200,-299);
			Reel33.transform.position = new Vector3(58,300,-299);
			
			System.Random random = new System.Random();
			int otherfruit = random.Next(1, 3);
			// fruit is 7 to 10, since Next excludes its upper bound; the other columns are offset
			// by 5 and 10.
			int fruit = random.Next(7, 11);
			
			Reel1Result = fruit;
			Reel2Result = fruit + 5;
			Reel3Result = fruit + 10;
			
			ySpeed1 = 5;
			ySpeed2 = 5;
			ySpeed3 = 5;
			// Later columns run longer: fruit 8 gives counters 138, 158 and 178, so the reels stop
			// 20 frames apart.
			Counter1 = 106 + (Reel1Result * 4);
			Counter2 = 106 + (Reel2Result * 4);
			Counter3 = 106 + (Reel3Result * 4);
			
			SpinFruityButtonDown.renderer.enabled = true;
			SpinFruityButton.renderer.enabled = false;
			
			SpinsLeft -= 1;
			SpinStatus = "Spinning";
			SoundManager.Instance.PlaySound("SFX/Zap1GO", false, false, false, false);
		}	
	}
}
