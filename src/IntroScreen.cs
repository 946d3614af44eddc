/*
 * Runs the intro screen. Start writes default PlayerPrefs for a new player, decides whether a
 * daily bonus is due, and syncs the SoundManager and the small button sprites with the saved
 * settings. It then builds the intro sprites, most of them inactive or at zero scale. Update
 * reveals them on a timeline measured in seconds since the scene began: the logo at 1.5 s, the
 * streaks at 2 s and the play button at 2.5 s. IntroButtons reads ShowDailyBonus when Play is
 * tapped.
 */
using UnityEngine;
using System;
using System.Text;
using System.Globalization;
using Holoville.HOTween;

public class IntroScreen : MonoBehaviour 
{
	public GameObject SoundButtonClick;
	
	// Sprite Objects
	private GameObject _background;
	private GameObject _moonGoonsInLogo;
	private GameObject _introReferenceImage;
	private GameObject _matchUpLogo;
	private GameObject _storeButton;
	private GameObject _playButton;
	private GameObject _leftStreak;
	private GameObject _rightStreak;
	
	private GameObject _introPlayFlash;
	private GameObject _introScreenFlash;
	
	public GameObject SoundButtonSmall;
	public GameObject MusicButtonSmall;
	
	// Cue Times
	private float _totalCueTime = 0;
	
	private float _matchUpLogoCueTime = 1.5f;
	private float _streaksCueTime = 2.0f;
	private float _playButtonCueTime = 2.5f;
    public bool ShowDailyBonus = false;

	// Use this for initialization
	void Start () 
	{
        ShowDailyBonus = false;
		WebConfig.Refresh();
		Analytics.ViewStartScreen();
		MobFox.RequestBanner();

		// StageBonuses gets 13 entries, each written as ",0", so its string begins with a comma.
		// LevelAttempts and LevelStats below begin with "0" and add 78 more entries, 79 in all.
		if(string.IsNullOrEmpty(PlayerPrefs.GetString("StageBonuses")))
		{
			StringBuilder builder = new StringBuilder();
		
			for(int i = 0; i < 13; ++i)
			{
				builder.Append(",0");
			}
			
			PlayerPrefs.SetString("StageBonuses", builder.ToString());
		}
		
		if(string.IsNullOrEmpty(PlayerPrefs.GetString("LevelAttempts")))
		{
			StringBuilder builder = new StringBuilder();

			builder.Append("0");
			for(int i = 0; i < 78; ++i)
			{
				builder.Append(",0");
			}
			
			PlayerPrefs.SetString("LevelAttempts", builder.ToString());
		}
		
		String DailyBonusString,Today;
		
		// The date is written in MM/dd/yyyy form and parsed back with the invariant culture, so
		// the stored string reads back the same whatever the device locale.
		Today = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
		
		if (PlayerPrefs.GetString("LastBonusDate") == "") {			
			PlayerPrefs.SetString("LastBonusDate", Today);
		}
		else {
			DailyBonusString = PlayerPrefs.GetString("LastBonusDate");
			
			// convert the bonus string to a datetime variable
			DateTime DailyVal = Convert.ToDateTime(DailyBonusString, CultureInfo.InvariantCulture);
			
			// add one day on the bonus string
			DateTime dt = DailyVal.AddDays(1);
			
			// compare the date if the bonus date is greater than or equal to current date
			if (DateTime.Now >= dt) {
				ShowDailyBonus = true;
				PlayerPrefs.SetString("LastBonusDate", Today);
			}
		}
	
		if(string.IsNullOrEmpty(PlayerPrefs.GetString("LevelStats")))
		{
			StringBuilder builder = new StringBuilder();
			
			// LevelStats starts with "0" followed by 78 entries of 1, unlike the zeroed lists
			// above.
			builder.Append("0"); // hack
			for(int i = 0; i < 78; ++i)
			{
				builder.Append(",1");
			}
			
			PlayerPrefs.SetString("LevelStats", builder.ToString());
		}

		if(!PlayerPrefs.HasKey("SkipLevelTokens"))
		{
			// These defaults are written only when the key is missing, so values already saved are
			// kept. SoundSetting and MusicSetting start at 1, which IntroButtons treats as on.
			PlayerPrefs.SetInt("SkipLevelTokens", 0);
		}

		Common.CheckForRetriesReset();
		
		if(!PlayerPrefs.HasKey("SecondsUntilFreeAttempts"))
		{
			PlayerPrefs.SetInt("SecondsUntilFreeAttempts", 20);
		}
		
		if(!PlayerPrefs.HasKey("SoundSetting"))
        {
			PlayerPrefs.SetInt("SoundSetting", 1);
		}
		
		if(!PlayerPrefs.HasKey("MusicSetting"))
		{
			PlayerPrefs.SetInt("MusicSetting", 1);
		}

        if(!PlayerPrefs.HasKey("CoinMultiplier"))
		{
			PlayerPrefs.SetInt("CoinMultiplier", 1);
		}
		
		// add dollars, if not defined yet
		if(!PlayerPrefs.HasKey("dollars"))
		{
			PlayerPrefs.SetInt("dollars", 0);
		}
		
		tk2dSprite SoundButtonSmallSprite = SoundButtonSmall.GetComponent<tk2dSprite>();
		
		// The sound manager lasts across scenes, so it is toggled only where it differs from the
		// saved setting (-1 is off).
		if((PlayerPrefs.GetInt("SoundSetting") == -1) == SoundManager.Instance.soundOn) SoundManager.Instance.ToggleSound();
		if(PlayerPrefs.GetInt("SoundSetting") == -1)
		{
			SoundButtonSmallSprite.SetSprite("NoSoundButtonSmall");
		}
		else
		{
			SoundButtonSmallSprite.SetSprite("SoundButtonSmall");
		} 

		tk2dSprite MusicButtonSmallSprite = MusicButtonSmall.GetComponent<tk2dSprite>();

		if((PlayerPrefs.GetInt("MusicSetting") == -1) == SoundManager.Instance.musicOn) SoundManager.Instance.ToggleMusic();
		if(PlayerPrefs.GetInt("MusicSetting") == -1)
		{
			MusicButtonSmallSprite.SetSprite("NoMusicButtonSmall");
		}
		else
		{
			MusicButtonSmallSprite.SetSprite("MusicButtonSmall");
		}
		
		// Background
		BackgroundMaterialManager.Initialise();
		
		// Sound
		AudioListener.volume = 1;
		
		// On low-end devices this also makes the game run at 60fps (games on Android tend to default to 30fps)
		Application.targetFrameRate = 60;
		
		SpriteHelper.LoadSpriteCollection("Intro/IntroSprites");
		
		_background = SpriteHelper.GetSprite("IntroBackground");
		_background.transform.position = new Vector3(0, 0, 1);
		
		_introScreenFlash = SpriteHelper.GetSprite("WhiteFlash");
		
		_introScreenFlash.transform.localScale = new Vector3(Screen.width / 32f, Screen.height / 32f, 1);
		_introScreenFlash.SetActive(false);
		
		_moonGoonsInLogo = SpriteHelper.GetSprite("MoonGoonsInLogo");
		
		_moonGoonsInLogo.transform.position = new Vector3(-20, 340, -1);
		// Starts at zero scale so that the elastic tween below pops it in after a one-second
		// delay.
		_moonGoonsInLogo.transform.localScale = new Vector3(0, 0, 1);
		
		TweenParms parms = new TweenParms().Prop("localScale", new Vector3(.75f,.75f,1)).Ease(EaseType.EaseOutElastic).Delay(1.0f);
		HOTween.To(_moonGoonsInLogo.transform, .5f, parms);	
		
		_matchUpLogo = SpriteHelper.GetSprite("MatchupLogo");
		_matchUpLogo.SetActive(false);
		
		_matchUpLogo.transform.position = new Vector3(7, 117, -2);
		_matchUpLogo.transform.localScale = new Vector3(2, 2, 1);

		_storeButton = SpriteHelper.GetSprite("IntroStoreTab");
		_storeButton.transform.position = new Vector3(196, 448, -3);
		_storeButton.transform.localScale = new Vector3(.95f, .95f, 1);

	    _leftStreak = SpriteHelper.GetSprite("IntroBlueStreak");
		_leftStreak.SetActive(false);
		
		_rightStreak = SpriteHelper.GetSprite("IntroBlueStreak");
		_rightStreak.SetActive(false);
		
		_leftStreak.transform.position = new Vector3(-180, -120, -30);
		_leftStreak.transform.localEulerAngles = new Vector3(0, 0, 180);
		_leftStreak.transform.localScale = new Vector3(.7f, .7f, 1);
		
		_rightStreak.transform.position = new Vector3(180, -120, -31);
		_rightStreak.transform.localScale = new Vector3(.7f, .7f, 1);
		
		_playButton = Instantiate(Resources.Load("Intro/IntroPlayButton")) as GameObject;	
		_playButton.SetActive(false);
		
		_playButton.transform.position = new Vector3(7, -120, -50);
		_playButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

		SpriteHelper.PlayAnimationOnSprite(_playButton, "PlayButton");
		
		_introPlayFlash = Instantiate(Resources.Load("Intro/IntroPlayFlash")) as GameObject;
		
		_introPlayFlash.transform.position = new Vector3(7, -120, -55);
		_introPlayFlash.SetActive(false);
		
		// Loads the saved dollars into Common.Dollars, which the in-game displays later read and
		// update.
		Common.Dollars = PlayerPrefs.GetInt("dollars");
		
		SoundManager.Instance.PlaySound("Music/MainMusicGO", true, true, true, false);
	}
	
	private void CueStreaks()
	{
		_leftStreak.SetActive(true);
		_rightStreak.SetActive(true);
		
		_leftStreak.transform.position = new Vector3(-500, -120, -30);
		_rightStreak.transform.position = new Vector3(500, -120, -31);
		
		// Both tweens call FadeStreaks on completion, so it runs twice, and the second call meets
		// renderers that are already off.
		HOTween.To(_leftStreak.transform, .5f, 
			new TweenParms().Prop("position", new Vector3(-80, -120, -30)).OnComplete(FadeStreaks));
		
		HOTween.To(_rightStreak.transform, .5f, 
			new TweenParms().Prop("position", new Vector3(80, -120, -30)).OnComplete(FadeStreaks));
	}
	
	private void FadeStreaks()
	{
		// Hides the streaks at once by disabling their renderers; no fade takes place.
		_leftStreak.renderer.enabled = false;
		_rightStreak.renderer.enabled = false;
	}
	
	private void CuePlayButton()
	{
		_playButton.SetActive(true);
		
		_introPlayFlash.SetActive(true);
		SpriteHelper.PlayAnimationOnSprite(_introPlayFlash, "Flash");
	}
	
	private void CueMatchUpLogo()
	{
		_matchUpLogo.SetActive(true);
		
		TweenParms parms = new TweenParms().Prop("localScale", new Vector3(.94f,.90f,1)).Ease(EaseType.EaseOutBounce);
		
		HOTween.To(_matchUpLogo.transform, 0.5f, parms);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Each cue fires once, on the frame where the running time crosses its mark. With 1.49 s
		// elapsed and a 0.02 s frame, 1.49 < 1.5 and 1.51 >= 1.5, so the logo is cued. On later
		// frames the time is already past 1.5, so the test fails. The time is added only after all
		// three checks.
		if(_totalCueTime + Time.deltaTime >= _matchUpLogoCueTime
			&& _totalCueTime < _matchUpLogoCueTime)
		{
			CueMatchUpLogo();
		}
		
		if(_totalCueTime < _streaksCueTime
			&& _totalCueTime + Time.deltaTime >= _streaksCueTime)
		{
			CueStreaks();
		}
		
		if(_totalCueTime < _playButtonCueTime
			&& _totalCueTime + Time.deltaTime >= _playButtonCueTime)
		{
			CuePlayButton();
		}
		
		_totalCueTime += Time.deltaTime;
	}
}
