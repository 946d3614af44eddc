/*
 * Runs one level of play as a scene MonoBehaviour. StartInitialise wires the text meshes, selects
 * the stage's background material record, builds the PlayAreaGrid and Background3D, and creates
 * the InGameState that most other methods consult. Each frame, Update refreshes the free-attempt
 * clock and challenge timer, applies swipe and arrow-key moves to the selected block, and plays a
 * frame-counted joining sequence. FixedUpdate runs block physics and looks for joins across eight
 * staggered steps, and TellJoin hands any joins found to that sequence. Awake must run before
 * State is read, because the State getter initialises through the instance stored there.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Controller : MonoBehaviour
{
	public GameObject Cube;
	public GameObject Finger;
	public GameObject MergeAnim;

	public GameObject TextHolder;
	public GameObject LevelPanel;
	public GameObject PausePanel;
	public GameObject PauseWindow;
	public GameObject CompleteWindow;
	public GameObject SkipWindow;
	public GameObject RestartWindow;
	public GameObject RetriesWindowScreen1;
	public GameObject RetriesWindowScreen2;
	
	public GameObject CompleteDollarsText;	
	public GameObject CompleteDollarsTextShadow;
	public TextMesh CompleteDollarsTextMesh;
	public TextMesh CompleteDollarsTextMeshShadow;
	
	public GameObject ChallengeTimer;
	public GameObject ChallengeTimerShadow;
	public TextMesh ChallengeTimerTextMesh;
	public TextMesh ChallengeTimerTextMeshShadow;
	
	public GameObject ChallengeTime;
	public GameObject ChallengeTimeShadow;
	public TextMesh ChallengeTimeTextMesh;
	public TextMesh ChallengeTimeTextMeshShadow;
	
	public GameObject RetriesText;	
	public GameObject RetriesTextShadow;
	public TextMesh RetriesTextMesh;
	public TextMesh RetriesTextMeshShadow;
	
	public GameObject ClockText;	
	public GameObject ClockTextShadow;
	public TextMesh ClockTextMesh;
	public TextMesh ClockTextMeshShadow;
	
	public GameObject SoundZap1;
	public GameObject SoundLevelComplete;
	public GameObject SoundButtonClick;
	public GameObject SoundCoin;
	
	public bool CannotWinLevel = false;

	public GUIText txtScore;
	
	public int ChallengeTimeTicks = 0;
	private Background3D _background3D;
	
	public List<GameObject> JoinedBlocks;
	public List<GameObject> JoinedBlockAnims;
	
	private static InGameState s_state = null;
	
	/// <summary>
	/// Prize money for the current level. UpdateSwag pays it out once and then zeroes it.
	/// </summary>
	public static int LevelDollarsMax = 0;
	
    public static InGameState State
	{
		get 
		{
			// Lazy path: if State is read before Start, initialisation runs on the instance stored
			// in Awake. StartInitialise assigns State, so the getter then returns a non-null
			// value.
			if (s_state == null)
			{
				s_disgustingSingletonHack.StartInitialise();
			}
			return s_state;
		}
		set 
		{
    		s_state = value;
		}
	}
	
	public PlayAreaGrid PlayAreaGrid;
	private bool gamePaused = false;
	public static bool ChallengeComplete = false;
	private int DollarsAvailableForThisLevel = 0;

	public GameObject SquidsForAttempts3Button;
	public GameObject SquidsForAttempts3ButtonLocked;
	public GameObject SquidsForAttempts10Button;
	public GameObject SquidsForAttempts10ButtonLocked;
	public GameObject SquidsForAttempts20Button;
	public GameObject SquidsForAttempts20ButtonLocked;
	public GameObject SkipFromRetriesButton;
	public GameObject SkipFromRetriesButtonLocked;

	public TextMesh FreeAttemptsText;
	public TextMesh FreeAttemptsTextShadow;

	public TextMesh TimeoutText;
	public TextMesh TimeoutTextShadow;
	
	public static void HackTellControllerCompletedDollarsString(string completeDollarsString)
	{
		s_disgustingSingletonHack.CompleteDollarsTextMesh.text = completeDollarsString;
		s_disgustingSingletonHack.CompleteDollarsTextMeshShadow.text = completeDollarsString;
	}
	
	public static void HackTellControllerRetriesString(string retriesString)
	{
		s_disgustingSingletonHack.RetriesTextMesh.text = retriesString;
		s_disgustingSingletonHack.RetriesTextMeshShadow.text = retriesString;
	}

	void Awake()
	{
		// Clearing s_state on each Awake makes a freshly loaded scene rebuild its state instead of
		// reusing the previous level's.
		s_disgustingSingletonHack = this;
		s_state = null;
	}
	
	// Use this for initialization
	void Start()
	{
		// This is left in for when we load via the cloud initialisation
		if (s_state == null)
		{
			StartInitialise();
		}
	}
	
	void StartInitialise()
	{
		ChallengeComplete = false;
		// The challenge start time is stamped only if it is not already set, so it carries over
		// when this level is initialised again.
		if (Common.IsChallengeMode && !Common.ChallengeStartedAt.HasValue)
		{
			Common.ChallengeStartedAt = DateTime.Now;
		}
		
		ChallengeTimeTicks = 0;
		
		LevelDollarsMax = DifficultyHelper.GetPrizeMoneyForLevel(Common.CurrentLevel);
		SwipeHandler.Invalidate();

		CannotWinLevel = false;

		SwagBagHelper.OnLevelStart();
		
		AudioHelper.InitialiseInGameButtons();
		InGameUI.Initialise();

		//TEXT HACKS		
		CompleteDollarsTextMesh = CompleteDollarsText.GetComponent<TextMesh>();
		CompleteDollarsTextMesh.text = Common.Dollars.ToString();		
		CompleteDollarsTextMeshShadow = CompleteDollarsTextShadow.GetComponent<TextMesh>();
		CompleteDollarsTextMeshShadow.text = Common.Dollars.ToString();	
		
		ChallengeTimerTextMesh = ChallengeTimer.GetComponent<TextMesh>();
		ChallengeTimerTextMesh.text = string.Empty;
		ChallengeTimerTextMeshShadow = ChallengeTimerShadow.GetComponent<TextMesh>();
		ChallengeTimerTextMeshShadow.text = string.Empty;
		
		ChallengeTimeTextMesh = ChallengeTime.GetComponent<TextMesh>();
		ChallengeTimeTextMesh.text = string.Empty;
		ChallengeTimeTextMeshShadow = ChallengeTimeShadow.GetComponent<TextMesh>();
		ChallengeTimeTextMeshShadow.text = string.Empty;
		
		if (!Common.IsChallengeMode)
		{
			ChallengeTimer.SetActive(false);
			ChallengeTimerShadow.SetActive(false);
		}

		RetriesTextMesh = RetriesText.GetComponent<TextMesh>();
		RetriesTextMesh.text = PlayerPrefs.GetInt("RetryCounter").ToString();
		RetriesTextMeshShadow = RetriesTextShadow.GetComponent<TextMesh>();
		RetriesTextMeshShadow.text = PlayerPrefs.GetInt("RetryCounter").ToString();

		ClockTextMesh = ClockText.GetComponent<TextMesh>();
		ClockTextMeshShadow = ClockTextShadow.GetComponent<TextMesh>();

		CameraManager.UpdateCamera(Camera.main);

		// Selects the background record for the current stage before the grid and Background3D are
		// created.
		BackgroundMaterialManager.PrepareMaterial("Backgrounds/Stage" + Common.CurrentStage + "BGSheet");
		
		PlayAreaGrid = new PlayAreaGrid(this);
		PlayAreaGrid.Initialise();
		
		gameObject.AddComponent<Background3D>();
		_background3D = GetComponent<Background3D>();
		_background3D.Setup();
		
		// Places this object relative to the grid's starting row, so PlayAreaGrid must be
		// initialised first.
		gameObject.transform.position = new Vector3(64, PlayAreaGrid.nStartY - 66, 0);
		_background3D.transform.localScale = new Vector3(12, 12, 12);
		
		Analytics.StartNewLevel();
		TransitionHelper.FadeIn();
		State = new InGameState(this);
		
		State.SquidsForAttempts3Button = SquidsForAttempts3Button;
		State.SquidsForAttempts3ButtonLocked = SquidsForAttempts3ButtonLocked;
		State.SquidsForAttempts10Button = SquidsForAttempts10Button;
		State.SquidsForAttempts10ButtonLocked = SquidsForAttempts10ButtonLocked;
		State.SquidsForAttempts20Button = SquidsForAttempts20Button;
		State.SquidsForAttempts20ButtonLocked = SquidsForAttempts20ButtonLocked;
		State.SkipFromRetriesButton = SkipFromRetriesButton;
		State.SkipFromRetriesButtonLocked = SkipFromRetriesButtonLocked;
		State.TimeoutText = TimeoutText;
		State.TimeoutTextShadow = TimeoutTextShadow;

		InGameUI.FreeAttemptsText = FreeAttemptsText;
		InGameUI.FreeAttemptsTextShadow = FreeAttemptsTextShadow;

		DebugHelper.NullCheckRequiredObject(State, "State");

		string[] levelStats = PlayerPrefs.GetString("LevelStats").Split(',');

		// Indexes the comma-separated LevelStats string by level number. Any entry other than "2"
		// triggers the no-attempts check.
		if (levelStats[Common.CurrentLevel] != "2")
		{
			State.CheckForNoAttempts();
		}
	}
	
	public void HideFinger()
	{
		// Shifts the finger 150 units left, then schedules the help animation again after 20
		// seconds, so the two methods loop indefinitely.
		Finger.transform.position = new Vector3(Finger.transform.position.x-150, Finger.transform.position.y, Finger.transform.position.z);
		
		ShowFingerHelp(20);
	}
	
	public void ShowFingerHelp(float delay)
	{
		Vector3 fingerTarget = new Vector3(46, 45, Finger.transform.position.z);
        // After the delay, the finger snaps to (46, 45) in 0.1 s. Half a second later it slides to
        // (88, 45) over 2 s, three times. On completion it calls HideFinger, which restarts the
        // cycle.
        TweenParms parms = new TweenParms().Prop("position", fingerTarget).Ease(EaseType.EaseOutCubic).Delay(delay);
        HOTween.To(Finger.transform, 0.1f, parms);

		fingerTarget = new Vector3(88, 45, Finger.transform.position.z);
        parms = new TweenParms().Prop("position", fingerTarget).Ease(EaseType.EaseOutCubic).Loops(3).Delay(delay+0.5f).OnComplete(HideFinger);
        HOTween.To(Finger.transform, 2, parms);
	}

	// Update is called once per frame
	void Update()
	{
		ClockTextMesh.text = Common.GetTimeStringToNextFreeAttempts();
		ClockTextMeshShadow.text = Common.GetTimeStringToNextFreeAttempts();

		CheckForFreeAttemptsCompletion();

		if(!gamePaused)
		{
			if(Common.IsChallengeMode
				&& !ChallengeComplete)
			{
				// DateTime ticks are 100 ns, so dividing by 100000 gives hundredths of a second.
				// For example, 12.34 s elapsed is 123,400,000 ticks, which displays as 1234.
				ChallengeTimeTicks = Convert.ToInt32((DateTime.Now.Ticks - Common.ChallengeStartedAt.Value.Ticks) / 100000L);
				ChallengeTimerTextMesh.text = ChallengeTimeTicks.ToString();
				ChallengeTimerTextMeshShadow.text = ChallengeTimeTicks.ToString();
				ChallengeTimeTextMesh.text = ChallengeTimeTicks.ToString();
				ChallengeTimeTextMeshShadow.text = ChallengeTimeTicks.ToString();
			}
			
			InGameUI.Update();
			State.Update();
			CheckImpossibility();
			
			if(State.IsPlaying)
			{
				GameObject selected = PlayAreaGrid.SelectedGridBlock;
				if (selected != null)
				{
					Goon dude = selected.GetComponent<Goon>();
					
					SwipeHandler.Update();
					if (SwipeHandler.ShouldDeselectBlocks)
					{
						PlayAreaGrid.DeselectBlocks();
					}
					
					if (SwipeHandler.ShouldMoveNegative)
					{
						dude.MoveMe(-12);
					}
					else if (SwipeHandler.ShouldMovePositive)
					{
						dude.MoveMe(12);
					}
					
					// Key-down sets a flag and this block clears it, so each press of the left or
					// right arrow moves the block 12 units once.
					CheckKeyStates();
					if (blnLeft)
					{
						blnLeft = false;
						dude.MoveMe(-12);
					}
					if (blnRight)
					{
						blnRight = false;
						dude.MoveMe(12);
					}
				}
			}

			if (State.IsJoining)
			{
				PlayAreaGrid.DeselectBlocks();
				
				// JoiningTime counts Update frames while joining and not paused. Frame 2 starts
				// sounds and merge animations, frame 10 spawns explosions and removes collision,
				// and frames 45-55 fade everything out. Frame 55 removes the blocks and returns to
				// Playing.
				JoiningTime += 1;
				if (JoiningTime == 2)
				{
					SoundManager.Instance.PlaySound("SFX/Zap2GO", false, false, false, false);
					
					System.Random rand = new System.Random();
					// Next(1,5) excludes the upper bound, so one of the sounds Win1GO to Win4GO is
					// picked.
					int nSound = rand.Next(1,5);
					SoundManager.Instance.PlaySound("SFX/Win" + nSound + "GO", false, false, false, true);
					
					foreach (GameObject block in JoinedBlocks)
					{
						GameObject joinedblockanim = (GameObject)Instantiate(MergeAnim, new Vector3(block.transform.position.x, block.transform.position.y, block.transform.position.z-0.1f), Quaternion.identity);
						joinedblockanim.name = "MERGE" + this.gameObject.name;
						joinedblockanim.transform.localScale = new Vector3(50, 50, 50);
						
						JoinedBlockAnims.Add(joinedblockanim);
						
						Goon block_goon = block.GetComponent<Goon>();
						
						tk2dAnimatedSprite animSprite = joinedblockanim.GetComponent<tk2dAnimatedSprite>();
						animSprite.Play("Merge1");
						animSprite.color = block_goon.ExplosionTint;
					}
				}
				
				if (JoiningTime == 10)
				{
					foreach (GameObject block in JoinedBlocks)
					{
						GameObject newexplosion = Instantiate(Resources.Load("Explosions/Goon1Explosion")) as GameObject;
						newexplosion.transform.position = new Vector3(block.transform.position.x, block.transform.position.y, block.transform.position.z-1.1f);
						ParticleSystem newParticleSystem = newexplosion.GetComponent<ParticleSystem>();
						
						Goon block_goon = block.GetComponent<Goon>();

						if (block_goon != null && newParticleSystem != null)
						{
							newParticleSystem.startColor = block_goon.ExplosionTint;
						}

						block_goon.RemoveCollision();
						block_goon.PlayStaticAnim();
					}
				}
				
				if (JoiningTime > 44)
				{
					foreach (GameObject block in JoinedBlocks)
					{
						tk2dSprite sprite = block.GetComponent<tk2dSprite>();
						// Blocks fade by 0.2 per frame from frame 45, reaching alpha 0 at frame
						// 50. The merge animations below fade by 0.1 per frame and reach 0 at
						// frame 55.
						sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1 - (0.2f*(JoiningTime-45)));
                    }
					
					foreach (GameObject block in JoinedBlockAnims)
					{
						tk2dSprite sprite = block.GetComponent<tk2dSprite>();
						sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1 - (0.1f*(JoiningTime-45)));
					}
				}
				
				if (JoiningTime == 55)
				{
					foreach (GameObject block in JoinedBlocks)
					{
						PlayAreaGrid.RemoveFromPlay(block);
                    }
					
					foreach (GameObject block in JoinedBlockAnims)
					{
						Destroy(block);
					}

					JoinedBlocks.Clear();
					JoinedBlockAnims.Clear();
					
					State.RequestStateChange(InGameState.StateEnum.Playing);
					JoiningTime = 0;
					
					// Runs after the joined blocks are removed, so the check sees the grid without
					// them.
					CheckForLevelComplete();
				}
			}
		}
	}
	
	public void FixedUpdate()
	{
		if(State.IsPlaying)
		{
			BlockPhysics.FixedUpdate(PlayAreaGrid);
			
			int nStagger = 0;
			foreach (GameObject block in PlayAreaGrid.ActiveGridBlocks)
			{
				// nStagger is advanced before the comparison, so the first block counts as 1. When
				// s_stagger is 0, only the 8th, 16th and so on blocks are tested. Each block is
				// therefore tested once every eight FixedUpdate calls.
				nStagger = (nStagger+1)%8;
				if (nStagger != s_stagger)
				{
					continue;
				}
				
				Block blockComponent = block.GetComponent<Block>();
				if (blockComponent.ControlledByIsland == true && blockComponent.Island.Base.IsMover == true)
				{
					List<GameObject> joinedBlocks = PlayAreaGrid.GetJoinedBlocks(blockComponent);
					if (joinedBlocks.Count > 1)
					{
						TellJoin(joinedBlocks);
						// At most one join is started per tick. Any other matches are picked up on
						// later ticks.
						break;
					}
				}
			}
			
			// s_stagger advances only while playing. CheckImpossibility reads it too, so the
			// impossibility test runs only on frames where the stagger is back at 0.
			s_stagger = (s_stagger+1)%8;
		}
	}
	
	private static int s_stagger = 0;
	
	public void CheckImpossibility()
	{
		if (s_stagger != 0)
		{
			return;
		}
		
		CannotWinLevel = ImpossibilityTest.CheckImpossibility(PlayAreaGrid);
		if (CannotWinLevel == true)
		{
			State.UnableToCompleteLevel();
		}
	}
	
	public void CheckForFreeAttemptsCompletion()
	{
		// An empty time string shows the second retries screen with the free-attempt count for the
		// stored CurrentRetryDataIndex. "0" and any other string both show the first screen.
		if (Common.GetTimeStringToNextFreeAttempts() == string.Empty)
		{
			RetriesWindowScreen1.SetActive(false);
			RetriesWindowScreen2.SetActive(true);

			int retryDataIndex = PlayerPrefs.GetInt("CurrentRetryDataIndex", 0);

			FreeAttemptsText.text = Common.freeAttemptsData[retryDataIndex].retries.ToString() + " FREE ATTEMPTS";
			FreeAttemptsTextShadow.text = Common.freeAttemptsData[retryDataIndex].retries.ToString() + " FREE ATTEMPTS";
		}	
		else if (Common.GetTimeStringToNextFreeAttempts() == "0")
		{
			RetriesWindowScreen1.SetActive(true);
			RetriesWindowScreen2.SetActive(false);
		}
		else 
		{
			RetriesWindowScreen1.SetActive(true);
			RetriesWindowScreen2.SetActive(false);
		}
	}
	
	public void CheckForLevelComplete()
	{
		bool complete = true;
		foreach (GameObject block in PlayAreaGrid.ActiveGridBlocks)
		{
			// The level counts as complete when no active block's name starts with "MG". An empty
			// grid therefore counts as complete.
			if (block.name.StartsWith("MG"))
			{
				complete = false;
			}
		}
		
		if (complete)
		{
			SoundManager.Instance.PlaySound("SFX/LevelCompleteGO", false, false, false, true);

			State.OnLevelComplete(false);
		}
	}
	
	public void TellJoin(List<GameObject> joinedBlocks)
	{
		if ( State.IsPlaying)
		{
			if (joinedBlocks.Count > 1)
			{
				// While playing, the list is replaced and joining begins at frame 0. During any
				// other state, the blocks are appended to the pending list instead.
				JoinedBlocks = joinedBlocks;
				JoiningTime = 0;
				State.RequestStateChange(InGameState.StateEnum.Joining);
			}
		}
		else
		{
			// Queue the join, this way it will pick up any matching blocks that have joined since we checked
			if (joinedBlocks.Count > 1)
			{
				JoinedBlocks.AddRange(joinedBlocks);
			}
		}
	}
	
	// HACK
	private static Controller s_disgustingSingletonHack;
	
	bool blnLeft = false;
	bool blnRight = false;
	
	private int JoiningTime = 0;
	
	void CheckKeyStates()
	{
		if (Input.GetKeyDown("left"))
		{
			blnLeft = true;
		}
		if (Input.GetKeyUp("left"))
		{
			blnLeft = false;
		}
		if (Input.GetKeyDown("right"))
		{
			blnRight = true;
		}
		if (Input.GetKeyUp("right"))
		{
			blnRight = false;
		}
	}
	
	public void UpdateSwag()
	{
		if (LevelDollarsMax > 0) 
		{
			// Adds the prize once and zeroes it, so later calls only refresh the text and save the
			// total under "dollars".
			Common.Dollars += LevelDollarsMax;
			LevelDollarsMax = 0;
		}

		CompleteDollarsTextMesh.text = Common.Dollars.ToString();
		CompleteDollarsTextMeshShadow.text = Common.Dollars.ToString();
		
		PlayerPrefs.SetInt("dollars", Common.Dollars);
	}
	
	public void OnGUI()
	{
	}
}
