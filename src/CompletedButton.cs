using UnityEngine;
using System.Collections.Generic;

public class CompletedButton : MonoBehaviour
{
	void Awake()
	{
		InitialiseButtonCallbacks();
	}

	static void OnComplete ()
	{
		Application.LoadLevel("Stages");
	}
	
	static void OnGamesButton ()
	{
		#if UNITY_IPHONE
		Application.OpenURL("https://itunes.apple.com/gb/artist/example-publisher/id000000000");
		#endif
	}
	
	delegate void ButtonCallback();
	
	static Dictionary<string, ButtonCallback> s_callbackBindings = new Dictionary<string, ButtonCallback>();
	
	void OnMouseDown()
	{
		if (s_callbackBindings[name] != null)
		{
			s_callbackBindings[name]();
		}
	}

	static void InitialiseButtonCallbacks()
	{
		RegisterButtonCallback("CompleteThingy", new ButtonCallback(OnComplete));
		RegisterButtonCallback("MoreGamesButton", new ButtonCallback(OnGamesButton));
	}
	
	static void RegisterButtonCallback(string name, ButtonCallback callback)
	{
		s_callbackBindings[name] = callback;
	}
}
