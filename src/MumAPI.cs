/*
 * Static client for the challenge service: each public method builds a URL under APIUrl,
 * optionally serialises a body with LitJson, and hands both to SendRequest. Requests run as
 * coroutines on a hidden helper object, and a callback, when given, gets the response text only on
 * success; failures are just traced, so the callback never fires for them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class MumAPI
{
	private const string APIUrl = "http://challenges.example/api";
	
	/// <summary>
	/// A static class cannot start coroutines, so these hold a MonoBehaviour on an object spawned
	/// by the first request and reused after.
	/// </summary>
	private static MonoBehaviour s_dummyBehaviour;
	private static GameObject s_dummyObject = null;
	
	public static void FacebookLogin(string fbid)
	{
		SendRequest(APIUrl+"/player/getbyfacebookid/"+fbid, string.Empty);
	}
	
	public static void GetUsersFromFriendsList(List<string> facebookUserIds, MUMAPIComplete oncomplete)
	{
		SendFacebookUserIds ids = new SendFacebookUserIds();
		ids.FacebookUserIds = facebookUserIds;
		
		string json 		 	= LitJson.JsonMapper.ToJson(ids);
		
		Debug.Log (json);
		SendRequest(APIUrl+"/player/compare/", json, oncomplete);
	}
	
	public static void GetChallengeListByFBID(string fbid, MUMAPIComplete oncomplete)
	{
		SendRequest(APIUrl+"/challenge/getchallengelist/"+fbid, string.Empty, oncomplete);
	}

	public static void GetChallenge(string id, MUMAPIComplete oncomplete)
	{
		SendRequest(APIUrl+"/challenge/getchallenge/"+id, string.Empty, oncomplete);
	}
	
	public static void CreateChallenge(int levelnum, string fbid1, string fbid2, MUMAPIComplete oncomplete)
	{
		// Only level and player ids are set; the remaining fields go out with their default
		// values.
		MUMChallenge mc 		= new MUMChallenge();
		mc.LevelIdentifier 		= levelnum;
		mc.PlayerOneId 			= fbid1;
		mc.PlayerTwoId 			= fbid2;
		
		string json 		 	= LitJson.JsonMapper.ToJson(mc);
		
		SendRequest(APIUrl+"/challenge/", json, oncomplete);
	}
	
	public static void UpdateChallenge(MUMChallenge mc)
	{
		string json 		 	= LitJson.JsonMapper.ToJson(mc);
		
		SendRequest(APIUrl+"/challenge/updatechallenge/"+mc.Id.ToString(), json);
	}
	
	static void SendRequest(string requestString, string json)
	{
		SendRequest (requestString, json, null);
	}
	
	static void SendRequest(string requestString, string json, MUMAPIComplete oncomplete)
	{
		if (s_dummyBehaviour == null)
		{
			s_dummyObject = UnityEngine.Object.Instantiate(Resources.Load("Intro/IntroPlayButton")) as GameObject;
			s_dummyBehaviour = s_dummyObject.GetComponent<tk2dSprite>();
			s_dummyObject.name = "DummyObjectForAnalyticsCoroutines";
			// Placed far out of view so the spawned object stays off-screen.
			s_dummyObject.transform.position = -Vector3.one*10000000;
		}
		
		s_dummyBehaviour.StartCoroutine(SendRequestAsyncHelper(requestString, json, oncomplete));
	}
	
	
	static IEnumerator SendRequestAsyncHelper(string requestString, string json, MUMAPIComplete complete)
	{
		WWW www = null;

		// A body makes WWW send a POST with a JSON content type; an empty body sends a plain GET.
		if (string.IsNullOrEmpty(json) == false)
		{
			Hashtable headers = new Hashtable();
			headers.Add("Content-Type", "application/json");
			byte[] pData  = System.Text.Encoding.ASCII.GetBytes(json.ToCharArray());	
			
			www  = new WWW(requestString, pData, headers);
		}
		else
		{
			www  = new WWW(requestString);
		}

		yield return www;

		if (www.error != null)
		{
			DebugHelper.Trace("MumAPI", "Error: " + www.error);
		}
		else
		{
			if(complete != null)
			{
				complete.Invoke(www.text);
			}
			
			DebugHelper.Trace("MumAPI", "Sent: " + requestString);
			DebugHelper.Trace("MumAPI", "Response: " + www.text);
			DebugHelper.Trace("MumAPI", "Response: " + www.responseHeaders["STATUS"]); 
		}
	}
}
