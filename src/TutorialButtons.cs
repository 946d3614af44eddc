/*
 * Handles taps in the tutorial scenes by the tapped object's name. SkipText advances the
 * TutorialsController's page. The other skip buttons load the Game scene at level 0 of a
 * zero-based stage: anti-gravity 3, bomb 4, colour change 5, skip-completely 0.
 */
using UnityEngine;

public class TutorialButtons : MonoBehaviour {

	
	public TutorialsController controller;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Looked up again every frame; if the lookup throws, the exception is swallowed and the
		// previous value is kept.
		try{
		controller = GameObject.Find("TutorialsController").GetComponent<TutorialsController>();
		} catch{}
	}
	
	void OnMouseDown(){
		if (name == "SkipText")
		{
			SoundManager.Instance.PlaySound("SFX/ButtonClickGO", false, false, false, true);			
            controller.SkipPage();
		}
		else if (name == "SkipAGTText")
		{
			SoundManager.Instance.PlaySound("SFX/ButtonClickGO", false, false, false, true);			
            Common.SetLevelToCommonGridWithStage(3, 0);
            TransitionHelper.FadeOutToNewScene("Game");
		}
		else if (name == "SkipBombText")
		{
			SoundManager.Instance.PlaySound("SFX/ButtonClickGO", false, false, false, true);			
            Common.SetLevelToCommonGridWithStage(4, 0);
            TransitionHelper.FadeOutToNewScene("Game");
		}
		else if (name == "SkipColourChangeText")
		{
			SoundManager.Instance.PlaySound("SFX/ButtonClickGO", false, false, false, true);			
            Common.SetLevelToCommonGridWithStage(5, 0);
            TransitionHelper.FadeOutToNewScene("Game");
		}
		if (name == "SkipCompletelyText")
		{
			SoundManager.Instance.PlaySound("SFX/ButtonClickGO", false, false, false, true);			
            Common.SetLevelToCommonGridWithStage(0, 0);
            TransitionHelper.FadeOutToNewScene("Game");
		}
	}
}
