/*
 * Routes a click to ChallengeControl by the clicked object's name; friend and challenge buttons
 * carry their id after a fixed prefix, which is stripped and passed on.
 */
using UnityEngine;

public class FBButtons : MonoBehaviour 
{
	public ChallengeControl controller;
	
	void OnMouseDown()
	{
		if(name == "FBLoginButton")
		{
			controller.FBLogin();
		}
		else if(name.StartsWith("FriendButton"))
		{
			controller.SelectFriendToChallenge(name.Replace("FriendButton", string.Empty));
		} 
		else if (name.StartsWith("ChallengeButton"))
		{
			controller.JoinExistingChallenge(name.Replace("ChallengeButton", string.Empty));
		}
		else if (name == "StartChallenge")
		{
			controller.StartChallenge();
		}
		else if (name == "CancelChallenge")
		{
			controller.CancelChallenge();
		}
	}
}
