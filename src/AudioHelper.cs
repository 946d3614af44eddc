/*
 * Finds the in-game sound and music buttons, caches their tk2dSprite components, and keeps their
 * icons matching the "SoundSetting" and "MusicSetting" player prefs. InitialiseInGameButtons must
 * run first, because the other methods use the cached sprites. Each toggle flips the stored
 * value's sign, tells SoundManager, then refreshes both icons.
 */
using UnityEngine;
public static class AudioHelper{
	public static GameObject MusicButton;
	static tk2dSprite s_soundIconSprite;
	static tk2dSprite s_musicIconSprite;
	public static GameObject SoundButton = null;
	public static void InitialiseInGameButtons()
	{
		//Get the Sound and Music buttons - remember their sprites
		SoundButton = GameObject.Find("SoundButton");
		MusicButton = GameObject.Find("MusicButton");
		DebugHelper.NullCheckRequiredObject(SoundButton, "SoundButton");
		DebugHelper.NullCheckRequiredObject(MusicButton, "MusicButton");
		s_soundIconSprite = SoundButton.GetComponent<tk2dSprite>();
		s_musicIconSprite = MusicButton.GetComponent<tk2dSprite>();
		DebugHelper.NullCheckRequiredObject(s_soundIconSprite, "tk2dSprite component in SoundButton");
		DebugHelper.NullCheckRequiredObject(s_musicIconSprite, "tk2dSprite component in MusicButton");
		
		//Set the sprite image to the current value
		UpdateInGameButtons();
	}
	
	public static void UpdateInGameButtons()
	{
		//Set the sprite image to the current value
		s_soundIconSprite.SetSprite( (PlayerPrefs.GetInt("SoundSetting") == -1) ? "NoSoundButton" : "SoundButton");
		s_musicIconSprite.SetSprite( (PlayerPrefs.GetInt("MusicSetting") == -1) ? "NoMusicButton" : "MusicButton");
	}
	
	public static void ToggleSound()
	{
		int currentSoundSetting = PlayerPrefs.GetInt("SoundSetting");
		// Negation turns 1 into -1 and back, but a stored 0 stays 0.
		PlayerPrefs.SetInt("SoundSetting", -currentSoundSetting);
		SoundManager.Instance.ToggleSound();
		UpdateInGameButtons();
	}
	
	public static void ToggleMusic()
	{
		int currentMusicSetting = PlayerPrefs.GetInt("MusicSetting");
		PlayerPrefs.SetInt("MusicSetting", -currentMusicSetting);
		SoundManager.Instance.ToggleMusic();
		UpdateInGameButtons();
	}
}
