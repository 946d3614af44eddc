/*
 * Handles taps on stage-select buttons, choosing the action by the GameObject's name. The name can
 * be an arrow, challenge, store, or a level button named "S{stage}_L{level}" by
 * StagesScript.SetupUI. An arrow tap shrinks the arrow and sets a countdown instead of calling
 * StagesScript directly; Update counts it down and triggers the stage change, and
 * StagesScript.AnimationComplete later restores the arrow's scale. Level buttons buzz when locked,
 * open a tutorial scene for level 0 of stages 1, 4, 5 and 6, and otherwise load the level through
 * StagesScript.LoadLevel.
 */
using UnityEngine;

public class LevelButtonScript : MonoBehaviour {
	
	public int Level = 0;
	public bool Locked = false;
	public StagesScript stageControl;
	/// <summary>
	/// -1 means idle and 2 means a stage change is pending. Trace: 2 → 1 with no call, then 1 → 0
	/// calls ShowNextStage, then 0 → -1 on the next frame, where it stays.
	/// </summary>
	private int NextCount = -1;
	private int PrevCount = -1;
	
	// Use this for initialization
	void Start () {
		stageControl = GameObject.Find("StageControl").GetComponent<StagesScript>();
	}
	
	// Update is called once per frame
	void Update () {
		// Countdowns are frozen while a swipe is in progress.
		if(SwipeHandler.Swiping)
			return;
			
		if(NextCount > -1) {
			NextCount--;
			if(NextCount == 0) {
				stageControl.ShowNextStage();
			}
		}
		if(PrevCount > -1) {
			PrevCount--;
			if(PrevCount == 0) {
				stageControl.ShowPrevStage();
			}
		}
	}
	
	void OnMouseUp () {
		if(name == "ButtonFore") {
			// Ignored while ButtonsActive is false, which is the case while a stage tween is
			// running.
			if(stageControl.ButtonsActive) {
				transform.localScale = new Vector3 (75f, 75f, 1f);
				NextCount = 2;
			}
		} else if(name == "ButtonChallenge") {
			if (stageControl.ButtonsActive)
			{
				Application.LoadLevel("Challenge");
			}
		} else if(name == "ButtonBack") {
			if(stageControl.ButtonsActive) {
				transform.localScale = new Vector3 (75f, 75f, 1f);
				PrevCount = 2;
			}
		} else if (name == "StoreButton") {

			transform.position += new Vector3(0, 1, 0);
			transform.localScale -= new Vector3(5, 5, 0);
			SoundManager.Instance.PlaySound("SFX/PlingGO", true, false, false, false);
			TransitionHelper.FadeOutToNewScene ("Shop");
		} else {
			// Clamping to 0.8 before the 0.05 shrink keeps repeated taps from taking the button
			// below 0.75.
			if (transform.localScale.x < 0.8f)
				transform.localScale = new Vector3 (0.8f, 0.8f, 1);
			
			
			if (Locked)
			{
				
				SoundManager.Instance.PlaySound("SFX/BuzzGO", true, false, false, false);
			}
			else
			{
				Debug.Log (name);
				
						if (name == "S1_L0"){
							transform.localScale -= new Vector3 (0.05f, 0.05f, 0f);
							SoundManager.Instance.PlaySound("SFX/PlingGO", true, false, false, false);
							TransitionHelper.FadeOutToNewScene("Tutorials");
						} else if (name == "S4_L0"){
							transform.localScale -= new Vector3 (0.05f, 0.05f, 0f);
							SoundManager.Instance.PlaySound("SFX/PlingGO", true, false, false, false);
							TransitionHelper.FadeOutToNewScene("TutorialsAntiGrav");							
						} else if (name == "S5_L0"){
							transform.localScale -= new Vector3 (0.05f, 0.05f, 0f);
							SoundManager.Instance.PlaySound("SFX/PlingGO", true, false, false, false);
							TransitionHelper.FadeOutToNewScene("TutorialsBomb");						
						} else if (name == "S6_L0"){
							transform.localScale -= new Vector3 (0.05f, 0.05f, 0f);
							SoundManager.Instance.PlaySound("SFX/PlingGO", true, false, false, false);
							TransitionHelper.FadeOutToNewScene("TutorialsColourChange");						
						} else {
							transform.localScale -= new Vector3 (0.05f, 0.05f, 0f);
							SoundManager.Instance.PlaySound("SFX/PlingGO", true, false, false, false);
							int stageNumber = System.Convert.ToInt32(name.TrimStart('S').TrimEnd('0','1','2','3','4','5','6','7','8','9').TrimEnd('_', 'L'));
							stageControl.LoadLevel(name);						
						}			
			}
		}
	}
}
