/*
 * Handles taps on the intro screen's buttons, with the tapped object's name choosing the action.
 * Each tap first plays the click sound. Most buttons then change scene. The small sound and music
 * buttons instead flip their saved setting, swap their sprite, toggle the SoundManager, and use
 * Counter to undo their press shrink.
 */
using UnityEngine;

public class IntroButtons : MonoBehaviour {

	public IntroScreen controller;
	
	public GameObject SoundButtonSmall;
	public GameObject MusicButtonSmall;
    // Use this for initialization
	private int Counter;

	void Start () {
		Counter = -1;
	}
	
	// Update is called once per frame
	void Update () {
		
		
		// Counter is -1 when idle. A sound or music tap shrinks the button by 0.05 and sets
		// Counter to 10, and on the tenth Update the 0.05 is added back.
		if (Counter > -1) {
			Counter--;
			if (Counter == 0)
				this.transform.localScale += new Vector3(.05f, .05f, 0);
		}
		
	}
	
	void OnMouseDown () {
		
		SoundManager.Instance.PlaySound("SFX/ButtonClickGO", false, false, false, true);
		
		if (this.name == "PlayButton") {
			Common.IsEditMode = false;

			// IntroScreen.Start sets ShowDailyBonus when a day has passed since the last bonus,
			// and that case opens the Fruity scene instead of Stages.
			if(controller.ShowDailyBonus)
			{
				Common.IsDailyBonus = true;
				TransitionHelper.FadeOutToNewScene("Fruity");
			}
			else
			{
				TransitionHelper.FadeOutToNewScene("Stages");
			}
		}
		else if(this.name == "CreateButton") {
			Common.IsEditMode = true;
			Common.EditorStartLevel = 0;
			Common.CurrentLevel = 0;
            Common.ClearEditorLevel();
            Common.LoadLevelEditor();
		}
		else if(this.name == "ResetDataButton") {
			// Clears every saved value, including coins and settings; the reloaded intro writes the
			// first-start defaults again.
			PlayerPrefs.DeleteAll();
			Application.LoadLevel("Intro");
		}
		else if(this.name == "StoreButton") {
			TransitionHelper.FadeOutToNewScene("Shop");
		}
		else if(this.name == "SoundButtonSmall") {
			this.Counter = 10;
			this.transform.localScale -= new Vector3(.05f,.05f,0);
			tk2dSprite SoundButtonSmallSprite = SoundButtonSmall.GetComponent<tk2dSprite>();		
			SoundButtonSmallSprite.SetSprite("NoSoundButtonSmall");
			
			// -1 means off, and any other stored value counts as on and is switched to -1.
			if (PlayerPrefs.GetInt("SoundSetting") == -1) {
				PlayerPrefs.SetInt("SoundSetting", 1);
				SoundButtonSmallSprite.SetSprite("SoundButtonSmall");
			}
			else {
				PlayerPrefs.SetInt("SoundSetting", -1);
				SoundButtonSmallSprite.SetSprite("NoSoundButtonSmall");
			}
			SoundManager.Instance.ToggleSound();
		}
		else if(this.name == "MusicButtonSmall") {
			this.Counter = 10;
			this.transform.localScale -= new Vector3(.05f,.05f,0);
			tk2dSprite MusicButtonSmallSprite = MusicButtonSmall.GetComponent<tk2dSprite>();
			
			if (PlayerPrefs.GetInt("MusicSetting") == -1) {
				PlayerPrefs.SetInt("MusicSetting", 1);
				MusicButtonSmallSprite.SetSprite("MusicButtonSmall");
			}
			else {
				PlayerPrefs.SetInt("MusicSetting", -1);
				MusicButtonSmallSprite.SetSprite("NoMusicButtonSmall");
			}
			SoundManager.Instance.ToggleMusic();
		}
		else {

            // Every other name goes to BuildSelect. The four editor buttons first pick a start
            // level in steps of 6, and any other name keeps the current EditorStartLevel.
            if (this.name == "EditorButton1")
            {
                Common.EditorStartLevel = 0;
            }
            else if (this.name == "EditorButton2")
            {
				Common.EditorStartLevel = 6;
            }
            else if (this.name == "EditorButton3")
            {
                Common.EditorStartLevel = 12;
            }
            else if (this.name == "EditorButton4")
            {
                Common.EditorStartLevel = 18;
            }

			TransitionHelper.FadeOutToNewScene("BuildSelect");
			
		}
	}
	
}
