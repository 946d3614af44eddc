/*
 * Drives the in-game pause, restart, skip, retries and level-complete panels, and the scene
 * changes out of a level. One instance is built around a Controller, and its constructor looks up
 * every panel and skip-window part by scene name. A single state value is what the Is* properties
 * read, and most handlers set Paused before a panel slides in. Panels move by tweening their y
 * position to 80 to show them and to 300 to hide them. Follow-up actions such as PayToSkip,
 * RetryLevel or GotoStore are passed as tween completion callbacks, so they start only after the
 * panel has left the screen. Progress is kept in PlayerPrefs: the comma-separated "LevelStats" and
 * "StageBonuses" strings, plus "RetryCounter", "CurrentRetryDataIndex" and "NextFreeAttempts".
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// This class controls state management for the InGame interface when playing a game level
/// </summary>
public class InGameState
{
    /// <summary>
    /// IsPlaying, IsJoining and IsPaused each compare against one of these values; the constructor
    /// starts in Playing.
    /// </summary>
    public enum StateEnum
    {
        None = 0,
        Playing,
        Joining,
        Paused,
        StateCount
    }

    /// <summary>
    /// Seconds each panel slide takes, passed as the duration to HOTween.To in TweenUIWindow.
    /// </summary>
    private const float k_durationOfPanelAnimations = 0.4f;
    /// <summary>
    /// SetOffsetAndShadow places each shadow text this far right and down of its main text, and one
    /// unit further along z.
    /// </summary>
    private const float k_shadowOffsetX             = 0.4f;
    private const float k_shadowOffsetY             = -0.2f;

    /// <summary>
    /// Each purchase button has a locked twin, and SetupRetriesWindowButtons activates exactly one
    /// of each pair. This class never assigns these public fields, so they must be filled in before
    /// that method runs.
    /// </summary>
    public GameObject SquidsForAttempts3Button;
    public GameObject SquidsForAttempts3ButtonLocked;
    public GameObject SquidsForAttempts10Button;
    public GameObject SquidsForAttempts10ButtonLocked;
    public GameObject SquidsForAttempts20Button;
    public GameObject SquidsForAttempts20ButtonLocked;
    public GameObject SkipFromRetriesButton;
    public GameObject SkipFromRetriesButtonLocked;
    /// <summary>
    /// Both meshes get the same text from SetupRetriesWindowButtons: the retries count of the
    /// current free-attempts entry followed by " attempts in".
    /// </summary>
    public TextMesh TimeoutText;
    public TextMesh TimeoutTextShadow;
    /// <summary>
    /// Found by name once, during construction, and kept for the life of the instance.
    /// </summary>
    private GameObject m_pauseWindow;
    private GameObject m_restartWindow;
    private GameObject m_completeWindow;
    private GameObject m_challengeCompleteWindow;
    private GameObject m_skipWindow;
    private GameObject m_retriesWindow;
    private GameObject m_cantAffordText;
    private GameObject m_cantAffordTextShadow;
    private GameObject m_continueText;
    private GameObject m_continueTextShadow;
    private GameObject m_skipDollarsText;
    private GameObject m_skipDollarsTextShadow;
    private GameObject m_crossButton;
    private GameObject m_tickButton;
    private GameObject m_storeButton;
    private GameObject m_declineStoreButton;
    private GameObject m_skipIfFailedButton;
    private GameObject m_restartIfFailedButton;
    private GameObject m_squidIcon;

    private Controller m_controller;

    /// <summary>
    /// True while the skip window shows the fail layout from UnableToCompleteLevel, and false after
    /// PayToSkip. AgreeToRestart reads it to choose which panel to slide out.
    /// </summary>
    private bool m_skipWindowIsFailWindow;

    private static Vector3 k_nudgeFailWindow = new Vector3( -4, -8, 0 );

    private StateEnum m_currentState;

    /// <summary>
    /// GameObject.Find returns only active objects, so every named panel and element must be active
    /// in the scene when this constructor runs.
    /// </summary>
    public InGameState( Controller controller )
    {
        m_controller = controller;

        m_currentState = StateEnum.Playing;

        InitialiseUIWindows();

        InitialiseUIElements();
    }

    public bool IsPlaying
    {
        get { return m_currentState == StateEnum.Playing; }
    }

    public bool IsJoining
    {
        get { return m_currentState == StateEnum.Joining; }
    }

    public bool IsPaused
    {
        get { return m_currentState == StateEnum.Paused; }
    }

    public void Update()
    {
    }

    /// <summary>
    /// Only stores the value; moving panels is left to the caller, which is why most handlers pair
    /// this with a tween.
    /// </summary>
    public void RequestStateChange( StateEnum newState )
    {
        m_currentState = newState;
    }

    /// <summary>
    /// A level whose index plus one is a multiple of 6 (5, 11, ...) ends a stage. The first time a
    /// stage is finished, its bonus flag goes from "0" to "1" and the Fruity scene loads instead of
    /// the next level. StageBonuses needs an entry at CurrentStage + 1. After the last level (77),
    /// which has neither, Completed loads.
    /// </summary>
    public void NextLevel()
    {
        // Level 77 is tested first, so it never reaches the stage-end test, even though 78 % 6 ==
        // 0. For example, level 11 ends a stage (12 % 6 == 0), while level 10 goes straight on.
        if ( Common.CurrentLevel == 77 ) {
            TransitionHelper.FadeOutToNewScene( "Completed" );
        }
        else if ( ( Common.CurrentLevel + 1 ) % 6 == 0 ) {
            string[] stageBonuses = PlayerPrefs.GetString( "StageBonuses" ).Split( ',' );
            if ( stageBonuses[ Common.CurrentStage + 1 ] == "0" ) {
                stageBonuses[ Common.CurrentStage + 1 ] = "1";
                PlayerPrefs.SetString( "StageBonuses", string.Join( ",", stageBonuses ) );
                Common.IsDailyBonus = false;
                TransitionHelper.FadeOutToNewScene( "Fruity" );
            }
            else {
                // This stage's bonus was already taken, so the level advances as usual.
                GoStraightToNextLevel();
            }
        }
        else {
            GoStraightToNextLevel();
        }
    }

    public void GoStraightToNextLevel()
    {
        Common.CurrentLevel++;

        // The stage advances when the new index is a multiple of 6. Going from 5 to 6 moves to the
        // next stage, which matches NextLevel's (level + 1) % 6 test on the old index.
        if ( Common.CurrentLevel % 6 == 0 ) {
            Common.CurrentStage++;
        }
        // The grid for the new level is set before the Game scene fades in.
        Common.SetLevelToCommonGrid( Common.CurrentLevel );
        TransitionHelper.FadeOutToNewScene( "Game" );
    }

    public void GotoStore()
    {
        SoundManager.Instance.PlaySound( "SFX/ButtonClickGO", false, false, false, true );
        TransitionHelper.FadeOutToNewScene( "Shop" );
    }

    public void LevelPaused()
    {
        // The IsPaused guard makes a second press do nothing while any panel is up. The click
        // sound is played here because TweenUIWindow plays none.
        if ( !IsPaused ) {
            SoundManager.Instance.PlaySound( "SFX/ButtonClickGO", false, false, false, true );
            RequestStateChange( InGameState.StateEnum.Paused );
            TweenUIWindow( m_pauseWindow, new Vector3( m_pauseWindow.transform.position.x, 80, m_pauseWindow.transform.position.z ) );
        }
    }

    public void CheckForNoAttempts()
    {
        // Reaching a level with no attempts left sets IsShowingNoRetriesFromStart.
        // ResumeFromFreeAttempts reads that flag to continue in the same scene instead of
        // reloading.
        if ( PlayerPrefs.GetInt( "RetryCounter" ) == 0 ) {
            Common.IsShowingNoRetriesFromStart = true;
            RequestStateChange( InGameState.StateEnum.Paused );
            SetupRetriesWindowButtons();
            TweenUIWindow( m_retriesWindow, new Vector3( m_retriesWindow.transform.position.x, 80, m_retriesWindow.transform.position.z ) );
        }
    }

    public void SetupRetriesWindowButtons()
    {
        var three = SquidsForAttempts3Button;
        var threeLock = SquidsForAttempts3ButtonLocked;

        var ten = SquidsForAttempts10Button;
        var tenLock = SquidsForAttempts10ButtonLocked;

        var twenty = SquidsForAttempts20Button;
        var twentyLock = SquidsForAttempts20ButtonLocked;

        var skip = SkipFromRetriesButton;
        var skipLock = SkipFromRetriesButtonLocked;

        // Each button and its locked twin use complementary tests on Dollars. With 5000 Dollars,
        // the 3 and 10 options are open, while 20 (7000) and skip (10000) are locked.
        three.SetActive( Common.Dollars >= 1500 );
        threeLock.SetActive( Common.Dollars < 1500 );

        ten.SetActive( Common.Dollars >= 4000 );
        tenLock.SetActive( Common.Dollars < 4000 );

        twenty.SetActive( Common.Dollars >= 7000 );
        twentyLock.SetActive( Common.Dollars < 7000 );

        skip.SetActive( Common.Dollars >= 10000 );
        skipLock.SetActive( Common.Dollars < 10000 );

        // Falls back to entry 0 when no index is stored. The index must lie within
        // Common.freeAttemptsData, or the lookup throws.
        int currentRetryDataIndex = PlayerPrefs.GetInt( "CurrentRetryDataIndex", 0 );
        TimeoutText.text = Common.freeAttemptsData[currentRetryDataIndex].retries + " attempts in";
        TimeoutTextShadow.text = Common.freeAttemptsData[currentRetryDataIndex].retries + " attempts in";
    }

    public void NoMoreAttempts()
    {
        // Writes 0 on first use so the index key exists in the prefs that are saved below.
        if ( !PlayerPrefs.HasKey( "CurrentRetryDataIndex" ) ) {
            PlayerPrefs.SetInt( "CurrentRetryDataIndex", 0 );
        }
        int currentRetryDataIndex = PlayerPrefs.GetInt( "CurrentRetryDataIndex" );

        // The time when free attempts return is stored as local DateTime ticks in a string. For
        // example, an entry with 600 seconds gives now plus ten minutes.
        System.DateTime nextRetries = System.DateTime.Now.AddSeconds( Common.freeAttemptsData[currentRetryDataIndex].seconds );
        PlayerPrefs.SetString( "NextFreeAttempts", nextRetries.Ticks.ToString() );

        SoundManager.Instance.PlaySound( "SFX/ButtonClickGO", false, false, false, true );
        RequestStateChange( InGameState.StateEnum.Paused );
        TweenUIWindow( m_retriesWindow, new Vector3( m_retriesWindow.transform.position.x, 80, m_retriesWindow.transform.position.z ) );
        // Buttons are set after the tween starts; this runs in the same frame, so the window
        // already shows the right state as it moves.
        SetupRetriesWindowButtons();

        // Writes the prefs to disk, so the stored retry time and index persist if the app is
        // closed.
        PlayerPrefs.Save();
    }

    public void PayToSkip()
    {
        RequestStateChange( InGameState.StateEnum.Paused );

        // The LevelStats entry after this level decides the outcome. Any value except "1" turns
        // the skip into a plain NextLevel with no window. Only "1" opens the paid skip window.
        var levelStats = PlayerPrefs.GetString( "LevelStats" ).Split( ',' );
        if ( levelStats[Common.CurrentLevel + 1] != "1" ) {
            NextLevel();
        }
        else {
            // Marks this window as a skip offer, so AgreeToRestart will slide out the restart
            // window rather than this one.
            m_skipWindowIsFailWindow = false;

            SetCantAffordText( "NOT ENOUGH SQUIDS!" );

            SetSkippingText( "SKIPPING THIS LEVEL" );

            SetCostText( "WILL COST YOU:" );

            // 10000 is the same amount that DoSkip subtracts. Below it, the window shows the
            // can't-afford text and store buttons; otherwise it shows the tick, the cross and the
            // continue text.
            if ( Common.Dollars < 10000 ) {
                // The renderers are turned on as well as the objects being activated, because
                // SetActive does not change a renderer's enabled flag.
                m_cantAffordText.renderer.enabled = true;
                m_cantAffordTextShadow.renderer.enabled = true;
                m_storeButton.renderer.enabled = true;
                m_declineStoreButton.renderer.enabled = true;

                ShowElements( m_cantAffordText, m_cantAffordTextShadow, m_storeButton, m_declineStoreButton );
                HideElements( m_continueText, m_continueTextShadow, m_crossButton, m_tickButton );
            }
            else {
                ShowElements( m_crossButton, m_tickButton, m_continueText, m_continueTextShadow );
                HideElements( m_cantAffordText, m_cantAffordTextShadow, m_storeButton, m_declineStoreButton );
            }

            // Restores the price display and hides the fail-only buttons, undoing the layout that
            // UnableToCompleteLevel leaves behind.
            ShowElements( m_squidIcon, m_skipDollarsText, m_skipDollarsTextShadow );
            HideElements( m_skipIfFailedButton, m_restartIfFailedButton );

            InGameSkipInterface.OnPayToSkip();
            // The pause window is sent to y 300 even when this skip was not opened from it; in
            // that case it just tweens to where it already is.
            TweenOutWindow( m_pauseWindow );
            RequestStateChange( InGameState.StateEnum.Paused );
            TweenInWindow( m_skipWindow );
        }
    }

    public void UnableToCompleteLevel()
    {
        // Ignored while already paused, so it cannot open over another panel. DisagreeToSkip sets
        // Playing first so that this can open again.
        if ( m_currentState != StateEnum.Paused ) {
            RequestStateChange( InGameState.StateEnum.Paused );
            m_skipWindowIsFailWindow = true;

            // Reuses the skip window's two text lines to form the failure message, and blanks the
            // can't-afford line while leaving it active.
            SetSkippingText( "THIS LEVEL CAN NOT" );
            SetCostText( " BE COMPLETED" );
            SetCantAffordText( string.Empty );

            // This layout offers only store, skip and retry; the tick, cross, decline button and
            // price parts are all hidden.
            ShowElements( m_cantAffordText, m_cantAffordTextShadow, m_storeButton, m_skipIfFailedButton, m_restartIfFailedButton );
            HideElements( m_continueText, m_continueTextShadow, m_crossButton, m_tickButton, m_declineStoreButton, m_squidIcon, m_skipDollarsText, m_skipDollarsTextShadow );

            TweenInWindow( m_skipWindow );
        }
    }

    private void HideElements( params GameObject[] objects )
    {
        foreach ( var obj in objects ) {
            obj.SetActive( false );
        }
    }

    private void ShowElements( params GameObject[] objects )
    {
        foreach ( var obj in objects ) {
            obj.SetActive( true );
        }
    }

    private void SetSkippingText( string text )
    {
        GameObject obj = GameObject.Find( "SkippingText" );
        GameObject objShadow = GameObject.Find( "SkippingTextShadow" );

        // With a zero offset, this only re-pins the shadow to the text's current position.
        SetOffsetAndShadow( obj, objShadow, Vector3.zero );

        DebugHelper.NullCheckRequiredObject( obj, "SkippingText" );
        DebugHelper.NullCheckRequiredObject( objShadow, "SkippingTextShadow" );

        obj.GetComponent<TextMesh>().text = text;
        objShadow.GetComponent<TextMesh>().text = text;
    }

    private void SetCostText( string text )
    {
        GameObject obj = GameObject.Find( "WillCostYouText" );
        GameObject objShadow = GameObject.Find( "WillCostYouTextShadow" );

        SetOffsetAndShadow( obj, objShadow, Vector3.zero );

        DebugHelper.NullCheckRequiredObject( obj, "WillCostYouText" );
        DebugHelper.NullCheckRequiredObject( objShadow, "WillCostYouTextShadow" );

        obj.GetComponent<TextMesh>().text = text;
        objShadow.GetComponent<TextMesh>().text = text;
    }

    private void SetCantAffordText( string text )
    {
        m_cantAffordText.GetComponent<TextMesh>().text = text;
        m_cantAffordTextShadow.GetComponent<TextMesh>().text = text;

        SetOffsetAndShadow( m_cantAffordText, m_cantAffordTextShadow, Vector3.zero );
    }

    private void SetOffsetAndShadow( GameObject obj, GameObject objShadow, Vector3 offset )
    {
        // The shadow is always placed relative to the text's new position, so repeated calls
        // cannot make it drift. For example, text at (10, 5, 0) puts its shadow at (10.4, 4.8, 1).
        Vector3 newPos = obj.transform.position + offset;

        obj.transform.position = newPos;
        objShadow.transform.position = newPos + new Vector3( k_shadowOffsetX, k_shadowOffsetY, 1 );
    }

    public void AgreeToSkip()
    {
        // The slide-out and OnLevelComplete start in the same frame. Passing true marks the
        // completion as a skip for analytics and InGameUI.
        TweenOutWindowOnButtonPress( m_skipWindow );
        OnLevelComplete( true );
    }

    public void DisagreeToSkip()
    {
        // Play resumes first, which clears the Paused guard in UnableToCompleteLevel so the fail
        // window can reopen when the level is unwinnable.
        RequestStateChange( InGameState.StateEnum.Playing );
        TweenOutWindowOnButtonPress( m_skipWindow );
        if ( m_controller.CannotWinLevel ) {
            UnableToCompleteLevel();
        }
    }

    public void SkipFromRestart()
    {
        // PayToSkip runs as the tween callback, only after the restart window has finished sliding
        // out.
        TweenOutWindowOnButtonPress( m_restartWindow, new TweenDelegate.TweenCallback( PayToSkip ) );
    }

    public void SkipFromRetries()
    {
        Debug.Log( "Skip from retries window called" );
        TweenOutWindowOnButtonPress( m_retriesWindow, new TweenDelegate.TweenCallback( PayToSkip ) );
    }

    public void SquidsForAttempts3()
    {
        Debug.Log( "Squids for attempts 3" );
        SquidsForAttempts( 3 );
    }

    public void SquidsForAttempts10()
    {
        Debug.Log( "Squids for attempts 10" );
        SquidsForAttempts( 10 );
    }

    public void SquidsForAttempts20()
    {
        Debug.Log( "Squids for attempts 20" );
        SquidsForAttempts( 20 );
    }

    public void SquidsForAttempts( int numberOfAttempts )
    {
        Debug.Log( "Squids for attempts with number: " + numberOfAttempts );
        SoundManager.Instance.PlaySound( "SFX/ButtonClickGO", false, false, false, true );
        // The purchase is reported to InGameUI first. The level reloads only after the retries
        // window is off screen, through RetryLevelAfterGetAttempts, which leaves RetryCounter
        // unchanged.
        InGameUI.OnRetriesPurchasedForSquids( numberOfAttempts );
        TweenOutWindowOnButtonPress( m_retriesWindow, new TweenDelegate.TweenCallback( RetryLevelAfterGetAttempts ) );
        Analytics.SquidsForAttemptsClicked( numberOfAttempts );
    }


    public void ResumeFromFreeAttempts()
    {
        // Opened at level start, the window closes and play resumes in the loaded scene. Opened
        // after a failure, the level reloads instead. Only the reload path reports to analytics,
        // with a count of 3.
        if ( Common.IsShowingNoRetriesFromStart ) {
            Common.IsShowingNoRetriesFromStart = false;
            SoundManager.Instance.PlaySound( "SFX/ButtonClickGO", false, false, false, true );

            Debug.Log( "About to call OnRetriesForFree (1)" );
            InGameUI.OnRetriesForFree();
            TweenOutWindowOnButtonPress( m_retriesWindow, new TweenDelegate.TweenCallback( ContinuePlayingFromRetries ) );
        }
        else {
            SoundManager.Instance.PlaySound( "SFX/ButtonClickGO", false, false, false, true );
            Debug.Log( "About to call OnRetriesForFree (2)" );
            InGameUI.OnRetriesForFree();
            TweenOutWindowOnButtonPress( m_retriesWindow, new TweenDelegate.TweenCallback( RetryLevelAfterGetAttempts ) );
            Analytics.SquidsForAttemptsClicked( 3 );
        }
    }

    public void BuyAttempts()
    {
        // The Shop scene fade starts only once the retries window has slid out.
        TweenOutWindowOnButtonPress( m_retriesWindow, new TweenDelegate.TweenCallback( GotoStore ) );
    }

    public void SkipFromFailed()
    {
        PayToSkip();
    }

    public void SkipFromPause()
    {
        TweenOutWindowOnButtonPress( m_pauseWindow, new TweenDelegate.TweenCallback( PayToSkip ) );
    }

    public void SkipFromComplete()
    {
        SoundManager.Instance.PlaySound( "SFX/ButtonClickGO", false, false, false, true );
        // UpdateSwag runs before PayToSkip, as RestartFromComplete also does before leaving the
        // complete window.
        m_controller.UpdateSwag();
        PayToSkip();
    }

    public void RestartFromComplete()
    {
        m_controller.UpdateSwag();
        TweenOutWindowOnButtonPress( m_completeWindow, new TweenDelegate.TweenCallback( RetryLevel ) );
        Analytics.RestartFromComplete();
    }

    public void ShowRestart()
    {
        // Same guard as LevelPaused: the restart prompt cannot open over another panel.
        if ( !IsPaused ) {
            RequestStateChange( InGameState.StateEnum.Paused );
            TweenInWindowOnButtonPress( m_restartWindow );
        }
    }

    public void AgreeToRestart()
    {
        Analytics.Restart();
        // Retry is reached both from the restart window and from the fail layout of the skip
        // window. The flag picks which panel slides out before RetryLevel spends an attempt.
        if ( m_skipWindowIsFailWindow ) {
            TweenOutWindowOnButtonPress( m_skipWindow, new TweenDelegate.TweenCallback( RetryLevel ) );
        }
        else {
            TweenOutWindowOnButtonPress( m_restartWindow, new TweenDelegate.TweenCallback( RetryLevel ) );
        }
    }

    public void DisagreeToRestart()
    {
        RequestStateChange( InGameState.StateEnum.Playing );
        TweenOutWindowOnButtonPress( m_restartWindow );
    }

    /// <summary>
    /// The counter drops before the check, so using the last attempt (1 to 0) opens the retries
    /// window instead of reloading. It stops at 0: a completed level can be started with none left.
    /// </summary>
    public void RetryLevel()
    {
        PlayerPrefs.SetInt( "RetryCounter", Mathf.Max( 0, PlayerPrefs.GetInt( "RetryCounter" ) - 1 ) );

        // Passes the new count to the Controller as text for display.
        Controller.HackTellControllerRetriesString( PlayerPrefs.GetInt( "RetryCounter" ).ToString() );

        if ( PlayerPrefs.GetInt( "RetryCounter" ) == 0 ) {
            NoMoreAttempts();
        }
        else
        {
            Common.SetLevelToCommonGrid( Common.CurrentLevel );
            TransitionHelper.FadeOutToNewScene( "Game" );
        }
    }

    public void RetryLevelAfterGetAttempts()
    {
        // Reloads without touching RetryCounter, because attempts were just granted.
        Common.SetLevelToCommonGrid( Common.CurrentLevel );
        TransitionHelper.FadeOutToNewScene( "Game" );
    }

    public void ContinuePlaying()
    {
        // Unlike ContinuePlayingFromRetries, this closes the pause window.
        RequestStateChange( InGameState.StateEnum.Playing );
        TweenOutWindowOnButtonPress( m_pauseWindow );
    }

    public void ContinuePlayingFromRetries()
    {
        RequestStateChange( InGameState.StateEnum.Playing );
        TweenOutWindowOnButtonPress( m_retriesWindow );
    }

    public void OnLevelComplete( bool isSkip )
    {
        RequestStateChange( InGameState.StateEnum.Paused );

        if ( Common.IsChallengeMode ) {
            // Results go to the player slot whose id matches the stored "FacebookID" pref, and any
            // other id fills player two. Attempts is always recorded as 1.
            if ( Common.CurrentMUMChallenge.PlayerOneId == PlayerPrefs.GetString( "FacebookID" ) ) {
                Common.CurrentMUMChallenge.PlayerOneTime = m_controller.ChallengeTimeTicks;
                Common.CurrentMUMChallenge.PlayerOneAttempts = 1;
            }
            else {
                Common.CurrentMUMChallenge.PlayerTwoTime = m_controller.ChallengeTimeTicks;
                Common.CurrentMUMChallenge.PlayerTwoAttempts = 1;
            }

            MumAPI.UpdateChallenge( Common.CurrentMUMChallenge );
            Controller.ChallengeComplete = true;
            TweenInWindow( m_challengeCompleteWindow );
        }
        else {
            // This level becomes "2", and the next one becomes "0" unless it is already "2". For
            // example, "2,1,1" becomes "2,2,0" when level 1 is finished. An entry at CurrentLevel
            // + 1 must exist, including index 78 on the last level.
            var levelStats = PlayerPrefs.GetString( "LevelStats" ).Split( ',' );
            levelStats[Common.CurrentLevel] = "2";
            if ( levelStats[Common.CurrentLevel + 1] != "2" ) {
                // only do this if we haven't been here before (been completed before)
                levelStats[Common.CurrentLevel + 1] = "0";
            }

            PlayerPrefs.SetString( "LevelStats", string.Join( ",", levelStats ) );

            Controller.HackTellControllerCompletedDollarsString( Common.Dollars.ToString() );
            // The last level skips the complete window and, after the analytics and InGameUI
            // calls, fades straight to Completed.
            if ( Common.CurrentLevel != 77 ) {
                TweenInWindow( m_completeWindow );
            }

            Analytics.LevelComplete( isSkip );
            InGameUI.OnLevelComplete( isSkip );

            if( Common.CurrentLevel == 77 ) {
                m_controller.UpdateSwag();
                TransitionHelper.FadeOutToNewScene( "Completed" );
            }
        }
    }

    public void ReloadLevel()
    {
        TransitionHelper.FadeOutToNewScene( "Game" );
    }

    public void GotoLevelSelect()
    {
        TransitionHelper.FadeOutToNewScene( "Stages" );
    }

    public void BackToChallenges()
    {
        SoundManager.Instance.PlaySound( "SFX/ButtonClickGO", false, false, false, true );
        TransitionHelper.FadeOutToNewScene( "Challenge" );
    }

    public void BackToLevels()
    {
        SoundManager.Instance.PlaySound( "SFX/ButtonClickGO", false, false, false, true );
        GotoLevelSelect();
    }

    private void DoSkip()
    {
        // Takes one skip token, sets LevelDollarsMax to 0 and subtracts 10000 Dollars; it checks
        // neither value first.
        PlayerPrefs.SetInt( "SkipLevelTokens", PlayerPrefs.GetInt( "SkipLevelTokens" ) - 1 );

        Controller.LevelDollarsMax = 0;

        Common.Dollars -= 10000;
    }

    private void InitialiseUIWindows()
    {
        // Each window is looked up once here by its exact scene name.
        m_completeWindow = GameObject.Find( "CompleteWindow" );
        m_challengeCompleteWindow = GameObject.Find( "ChallengeCompleteWindow" );
        m_pauseWindow = GameObject.Find( "PauseWindow" );
        m_restartWindow = GameObject.Find( "RestartWindow" );
        m_retriesWindow = GameObject.Find( "RetriesWindow" );
        m_skipWindow = GameObject.Find( "SkipWindow" );

        DebugHelper.NullCheckRequiredObject( m_completeWindow, "CompleteWindow" );
        DebugHelper.NullCheckRequiredObject( m_challengeCompleteWindow, "ChallengeCompleteWindow" );
        DebugHelper.NullCheckRequiredObject( m_pauseWindow, "PauseWindow" );
        DebugHelper.NullCheckRequiredObject( m_restartWindow, "RestartWindow" );
        DebugHelper.NullCheckRequiredObject( m_retriesWindow, "RetriesWindow" );
        DebugHelper.NullCheckRequiredObject( m_skipWindow, "SkipWindow" );
    }

    private void InitialiseUIElements()
    {
        m_cantAffordText = GameObject.Find( "CantAffordText" );
        m_cantAffordTextShadow = GameObject.Find( "CantAffordTextShadow" );
        m_continueText = GameObject.Find( "ContinueText" );
        m_continueTextShadow = GameObject.Find( "ContinueTextShadow" );
        m_crossButton = GameObject.Find( "CrossButton" );
        m_tickButton = GameObject.Find( "TickButton" );
        m_storeButton = GameObject.Find( "StoreFromSkip" );
        m_declineStoreButton = GameObject.Find( "DeclineStoreButton" );
        m_skipIfFailedButton = GameObject.Find( "SkipIfFailedButton" );
        m_restartIfFailedButton = GameObject.Find( "RetryIfFailedButton" );
        m_squidIcon = GameObject.Find( "SquidIconSkipWindow" );
        m_skipDollarsText = GameObject.Find( "SkipDollars" );
        m_skipDollarsTextShadow = GameObject.Find( "SkipDollarsShadow" );


        DebugHelper.NullCheckRequiredObject( m_cantAffordText, "CantAffordText" );
        DebugHelper.NullCheckRequiredObject( m_cantAffordTextShadow, "CantAffordTextShadow" );
        DebugHelper.NullCheckRequiredObject( m_continueText, "ContinueText" );
        DebugHelper.NullCheckRequiredObject( m_continueTextShadow, "ContinueTextShadow" );
        DebugHelper.NullCheckRequiredObject( m_crossButton, "CrossButton" );
        DebugHelper.NullCheckRequiredObject( m_tickButton, "TickButton" );
        DebugHelper.NullCheckRequiredObject( m_storeButton, "StoreFromSkip" );
        DebugHelper.NullCheckRequiredObject( m_declineStoreButton, "DeclineStoreButton" );
        DebugHelper.NullCheckRequiredObject( m_skipIfFailedButton, "SkipIfFailedButton" );
        DebugHelper.NullCheckRequiredObject( m_restartIfFailedButton, "RetryIfFailedButton" );
        DebugHelper.NullCheckRequiredObject( m_squidIcon, "SquidIconSkipWindow" );
        DebugHelper.NullCheckRequiredObject( m_skipDollarsText, "SkipDollars" );
        DebugHelper.NullCheckRequiredObject( m_skipDollarsTextShadow, "SkipDollarsShadow" );
    }

    private void TweenOutWindowOnButtonPress( GameObject window )
    {
        TweenOutWindowOnButtonPress( window, null );
    }

    /// <summary>
    /// The OnButtonPress variants add the click sound before tweening.
    /// </summary>
    private void TweenOutWindowOnButtonPress( GameObject window, TweenDelegate.TweenCallback callback )
    {
        SoundManager.Instance.PlaySound( "SFX/ButtonClickGO", false, false, false, true );
        TweenOutWindow( window, callback );
    }

    private void TweenInWindowOnButtonPress( GameObject window )
    {
        TweenInWindowOnButtonPress( window, null );
    }

    private void TweenInWindowOnButtonPress( GameObject window, TweenDelegate.TweenCallback callback )
    {
        SoundManager.Instance.PlaySound( "SFX/ButtonClickGO", false, false, false, true );
        TweenInWindow( window, callback );
    }

    /// <summary>
    /// Both one-argument TweenOutWindow and TweenInWindow route through the OnButtonPress variants,
    /// so they play the click sound too.
    /// </summary>
    private void TweenOutWindow( GameObject window )
    {
        TweenOutWindowOnButtonPress( window, null );
    }

    private void TweenOutWindow( GameObject window, TweenDelegate.TweenCallback callback )
    {
        // Only y changes: hidden panels sit at 300 and shown ones at 80, while x and z are kept.
        TweenUIWindow( window, new Vector3( window.transform.position.x, 300, window.transform.position.z ), callback );
    }

    private void TweenInWindow( GameObject window )
    {
        TweenInWindowOnButtonPress( window, null );
    }

    private void TweenInWindow( GameObject window, TweenDelegate.TweenCallback callback )
    {
        TweenUIWindow( window, new Vector3( window.transform.position.x, 80, window.transform.position.z ), callback );
    }

    private void TweenUIWindow( GameObject window, Vector3 target )
    {
        TweenUIWindow( window, target, null );
    }

    private void TweenUIWindow( GameObject window, Vector3 target, TweenDelegate.TweenCallback callback )
    {
        // Eases the whole position to target with an in-out quadratic curve over
        // k_durationOfPanelAnimations seconds.
        TweenParms parms = new TweenParms().Prop( "position", target ).Ease( EaseType.EaseInOutQuad );

        if ( callback != null ) {
            // OnComplete fires after the slide ends, and that is what delays each chained action
            // until its panel has moved.
            parms = parms.OnComplete( callback );
        }

        HOTween.To( window.transform, k_durationOfPanelAnimations, parms );
    }
}
