/*
 * Handles taps on the in-game buttons. Each instance sits on one button, and its GameObject name
 * picks both the press feedback and the action. OnMouseDown shrinks the button, and for most names
 * starts Counter so that Update restores the resting scale a few frames later. It then looks the
 * name up in a static table of callbacks shared by all instances, which Start fills. While the
 * controller reports the level can't be won, the retry button also pulses through a pair of
 * HOTween tweens.
 */
using UnityEngine;
using System.Collections.Generic;

using Holoville.HOTween;

public class GameButtons : MonoBehaviour {

	public Controller controller;

	/// <summary>
	/// Press countdown in frames, where -1 means idle. A press sets it to 10 and each Update
	/// subtracts one. On the tenth Update it reaches 0 and the resting scale is written back, and
	/// the next Update takes it to -1.
	/// </summary>
	private int Counter;
	private int RestartCounter;
	
	private delegate void ButtonCallback();
    /// <summary>
    /// The table is static, so one table serves every instance. Each Start registers every entry
    /// again, and RegisterButtonCallback overwrites rather than adds, so the repeats do not throw.
    /// </summary>
    private static Dictionary<string, ButtonCallback> s_callbackBindings = new Dictionary<string, ButtonCallback>();

    /// <summary>
    /// Read only in InitialiseButtonCallbacks, so changing it has no effect until another Start
    /// runs.
    /// </summary>
    public static bool ShowEditorButtons = false;

    // Use this for initialization
    void Start () {
		
		Counter = -1;
		RestartCounter = -1;
 
        InitialiseButtonCallbacks();
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Counter > -1){
			Counter--;
			if(Counter == 0){
				if(this.name == "PauseButton" || this.name == "RetryButton"){
					this.transform.localScale = new Vector3(65, 65, 0);
				}
				else if(this.name == "SkipCompleteButton" || this.name == "DeclineRestartButton"){
					this.transform.localScale = new Vector3(1.4f, 1.4f, 0);
				}
				else {
					this.transform.localScale = new Vector3(0.7f, 0.7f, 0);
				}
			}
		}

		// RestartCounter starts at -1, so the first pulse fires on the frame it reaches 0 and then
		// every 140 frames, also while the "can not be completed" notice holds play paused.
		if (controller.CannotWinLevel && this.name == "RetryButton") {
			RestartCounter++;
			if(RestartCounter % 140 == 0)
				this.RetryButtonOut();
		}
	}

	/// <summary>
	/// Grows the retry button to 79 over half a second, then RetryButtonBack returns it to 65 over
	/// another half second.
	/// </summary>
	public void RetryButtonOut() {
		
		TweenParms parms = new TweenParms();
		parms.Prop("localScale", new Vector3(79, 79, 1)).OnComplete(RetryButtonBack);
		HOTween.To(this.transform, .5F, parms);
	}

	public void RetryButtonBack() {
		
		TweenParms parms = new TweenParms();
		parms.Prop("localScale", new Vector3(65, 65, 1));
		HOTween.To(this.transform, .5F, parms);
	}
	
	void OnMouseDown() {

        Debug.Log("gameButtons OnMouseDown...");
		
		// A button whose renderer is disabled ignores taps: it gets no feedback and runs no
		// callback.
		if(renderer.enabled) {

			// The pause and retry buttons shrink only while paused. Otherwise the empty branch
			// below leaves their scale alone, but their callback still runs.
			if (Controller.State.IsPaused && (this.name == "PauseButton" || this.name == "RetryButton")) {
				this.transform.localScale = new Vector3(63, 63, 0);
				Counter = 10;
			}
			else if (this.name == "PauseButton" || this.name == "RetryButton") {
			}
			else if (this.name == "SkipCompleteButton") {
				this.transform.localScale = new Vector3(1.2f, 1.2f, 0);
				Counter = 10;
			}
			else if (this.name == "SkipIfFailedButton") {
				// This and the next two names set a pressed scale without starting the countdown,
				// so Update does not restore it.
				this.transform.localScale = new Vector3(1f, 1f, 0);
			}
            else if (this.name == "DeclineStoreButton")
            {
                this.transform.localScale = new Vector3(1.2f, 1.2f, 0);
            }
            else if (this.name == "CrossButton")
            {
                this.transform.localScale = new Vector3(1.2f, 1.2f, 0);
            }
            else {
				this.transform.localScale = new Vector3(0.65f, 0.65f, 0);
				Counter = 10;
			}

            if(this.name == "SkipFromRetriesButton")
            {
                Debug.Log("Skip from retries button clicked");
            }

			ButtonCallback callback;
			// A registered name takes precedence over the fallbacks below, and an entry bound to
			// null counts as unbound.
			if (s_callbackBindings.TryGetValue(this.name, out callback) && callback != null) {
                callback();
            }
            else if (this.name == "QuitCompleteButton") {
				// QuitCompleteButton has no table entry, so it is handled here, and UpdateSwag
				// runs before the return to the level list.
				controller.UpdateSwag();
				Controller.State.BackToLevels();
			}
			else {
				Debug.Log("Error! No callback binding for this button!");
			}
		}
	}

    private static void EditorButtonCallback()
    {
        Common.LoadLevelEditor();
    }
	
	private static void InitialiseButtonCallbacks() {

        RegisterButtonCallback("ChallengeCompleteButton", Controller.State.BackToChallenges);
        RegisterButtonCallback("PauseButton", Controller.State.LevelPaused);
        RegisterButtonCallback("RetryButton", Controller.State.ShowRestart);
        RegisterButtonCallback("ResumeButton", Controller.State.ContinuePlaying);
        RegisterButtonCallback("QuitButton", Controller.State.BackToLevels);
        RegisterButtonCallback("SkipButton", Controller.State.SkipFromPause);

        var editorButton = GameObject.Find("EditorButton");
        // GameObject.Find returns only active objects. Once one Start has hidden the button, later
        // Starts skip this block, and any earlier binding stays in the table.
        if(editorButton)
        {
            editorButton.SetActive(ShowEditorButtons);
            if(ShowEditorButtons)
                RegisterButtonCallback("EditorButton", EditorButtonCallback);
        }

        RegisterButtonCallback("RetryCompleteButton", Controller.State.RestartFromComplete);
        RegisterButtonCallback("SkipCompleteButton", Controller.State.SkipFromComplete);
        RegisterButtonCallback("TickButton", Controller.State.AgreeToSkip);
        RegisterButtonCallback("CrossButton", Controller.State.DisagreeToSkip);
        RegisterButtonCallback("StoreFromSkip", Controller.State.GotoStore);
        RegisterButtonCallback("DeclineStoreButton", Controller.State.DisagreeToSkip);
        RegisterButtonCallback("ConfirmRestartButton", Controller.State.AgreeToRestart);
        RegisterButtonCallback("DeclineRestartButton", Controller.State.DisagreeToRestart);
        RegisterButtonCallback("SkipFromRestartButton", Controller.State.SkipFromRestart);
        RegisterButtonCallback("SoundButton", AudioHelper.ToggleSound);
        RegisterButtonCallback("MusicButton", AudioHelper.ToggleMusic);
        RegisterButtonCallback("RetryIfFailedButton", Controller.State.AgreeToRestart);
        RegisterButtonCallback("SkipIfFailedButton", Controller.State.SkipFromFailed);
        RegisterButtonCallback("SkipFromRetriesButton", Controller.State.SkipFromRetries);
        RegisterButtonCallback("SquidsForAttempts3Button", Controller.State.SquidsForAttempts3);
        RegisterButtonCallback("SquidsForAttempts10Button", Controller.State.SquidsForAttempts10);
        RegisterButtonCallback("SquidsForAttempts20Button", Controller.State.SquidsForAttempts20);
        RegisterButtonCallback("BuyAttemptsButton", Controller.State.BuyAttempts);
        RegisterButtonCallback("ResumeFromFreeAttemptsButton", Controller.State.ResumeFromFreeAttempts);
	}

    private static void RegisterButtonCallback(string name, ButtonCallback callback)
    {
        if(name == "SkipFromRetriesButton")
        {
            Debug.Log("Adding callback for SkipFromRetriesButton");
        }

        s_callbackBindings[name] = callback;
    }
}
