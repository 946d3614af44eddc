/*
 * Drives the friend-challenge screen: it logs in to Facebook through UnityFB, loads the friend
 * list, asks MumAPI which friends use the app, and lays out a button per such friend and per
 * existing challenge. Each step is an asynchronous callback that starts the next one, in this
 * order: connect or login, profile, friends, app-user filter, challenge list. The local player's
 * id is kept in PlayerPrefs under "FacebookID" and read back whenever challenges are scored or
 * created. Starting or joining a challenge stores it in Common.CurrentMUMChallenge and fades to
 * the Game scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityFB;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class ChallengeControl : MonoBehaviour {

	/// <summary>
	/// Set while FB.Connect or its authorize retries are pending; cleared on Connected or Unknown,
	/// but left set when the connect response carries an error.
	/// </summary>
	public bool		mConnecting		= false;
	/// <summary>
	/// Set from FBLogin until OnHandleLogin answers, and set again while an authorize request is
	/// pending.
	/// </summary>
	public bool		IsWaiting		= false;
	public bool		IsLoggedIn		= false;
	public bool		ConnectedToFacebook;
	private FBFriends	mFriends;
	 string			mTextJsonMeFriends;
	public GameObject FBHolder;
	public GameObject FBChallengeHolder;
	public GameObject FBPlayerView;
	public GameObject FBLoginButton;
	
	/// <summary>
	/// Friends who use the app, appended by BuildFriendButtons with their button objects;
	/// BuildChallengesButtons looks opponent names up here.
	/// </summary>
	public List<MUMFBUser>	MUMFBUsers;
	public MUMFBUser SelectedMUMFBUser;
	public List<MUMChallenge> ChallengeList = new List<MUMChallenge>();
	
	private FBProfile	mProfile;
	private string		mTextJsonMe;

	// Use this for initialization
	void Start ()
	{
		MUMFBUsers		= new List<MUMFBUser>();
		FBPlayerView	.SetActive(false);
		
		// With an existing session the profile request is skipped, so the FacebookID stored by an
		// earlier login serves as the player's id.
		if(FB.GetLoginStatus() == FBLoginStatus.Connected)
		{
			IsLoggedIn = true;
			FB.API("/me/friends", GetFriendsCallback); 
		}
		else
		{
			mConnecting = true;
			FB.Connect(Common.FBAppID+",debugging", "email, publish_actions", OnHandleConnect);
		}
	}

	// Update is called once per frame
	void Update () 
	{
	    
	}
	
	string txtEmail = string.Empty;
	string txtPassword = string.Empty;
	void OnGUI()
    {
		if(!IsLoggedIn)
		{
       		txtEmail 	= GUI.TextField(new Rect( 10, 50, 200 , 20), txtEmail);
       		txtPassword = GUI.PasswordField(new Rect( 10, 80, 200 , 20), txtPassword, '*');
		}    
	}

	public void FBLogin()
	{
		IsWaiting = true;
		FB.Login(txtEmail, txtPassword, OnHandleLogin);
	}

	public void SelectFriendToChallenge(string fbid)
	{
		MUMFBUser mu = MUMFBUsers.FirstOrDefault(m=>m.FBID == fbid);

		FBPlayerView	.SetActive(true);
		// The child TextMesh order of FBPlayerView decides the slots: index 1 takes the friend's
		// name, 0 the wins and 2 the losses.
		TextMesh[] txts = FBPlayerView.GetComponentsInChildren<TextMesh>();
		txts[1].text = mu.name;
		// Of the challenges with this friend that both have played, the lower time wins.
		string me = PlayerPrefs.GetString("FacebookID");
		// Each challenge becomes my time minus the friend's, e.g. my 40 against their 55 gives
		// -15, a win; challenges with anyone else map to 0 and, like ties, count as neither.
		List<int> margins = ChallengeList.Where(c => c.PlayerOneTime != 0 && c.PlayerTwoTime != 0)
			.Select(c => c.PlayerOneId == me && c.PlayerTwoId == fbid ? c.PlayerOneTime - c.PlayerTwoTime
				: c.PlayerTwoId == me && c.PlayerOneId == fbid ? c.PlayerTwoTime - c.PlayerOneTime : 0).ToList();
		txts[0].text = "You've won: " + margins.Count(m => m < 0);
		txts[2].text = "You've lost: " + margins.Count(m => m > 0);

		SelectedMUMFBUser = mu;
	}


	public void StartChallenge()
	{
		FBPlayerView.SetActive(false);

		foreach(MUMFBUser mu in MUMFBUsers)
		{
			Object.Destroy(mu.go);
		}

		System.Random random = new System.Random();
		// Next excludes its upper bound, so stage is 1 to 7 and levelInStage 0 to 5; stage 3 with
		// 4 encodes as 3*6+4 = 22.
		int stage = random.Next(1,8);
		int levelInStage = random.Next(0,6);
		int level = (stage*6)+levelInStage;
		
		Common.IsChallengeMode = true;
		Common.SetLevelToCommonGridWithStage(stage,levelInStage);
		// The local player is player one and the selected friend player two; the scene changes
		// only in the callback, which MumAPI calls only on success.
		MumAPI.CreateChallenge(level, PlayerPrefs.GetString("FacebookID"), SelectedMUMFBUser.FBID, GetCreateChallengeCallback);
	}
	
	void GetCreateChallengeCallback(string json)
	{
		SetChallengeFromJSON (json);
		TransitionHelper.FadeOutToNewScene("Game");

		Debug.Log("Create challenge callback: "+json);
	}

	public void CancelChallenge()
	{
		SelectedMUMFBUser = null;
		FBPlayerView.SetActive(false);
	}
	
	public void JoinExistingChallenge(string id)
	{
		MumAPI.GetChallenge(id, GetChallengeCallback);
	}
	
	void GetChallengeCallback(string json)
	{
		SetChallengeFromJSON (json);
		
		// Reverses StartChallenge's encoding: level 22 gives levelInStage 22%6 = 4 and stage
		// (22-4)/6 = 3.
		int level 		= Common.CurrentMUMChallenge.LevelIdentifier;
		int levelInStage 	= level%6;
		int stage 		= (level-levelInStage)/6;
		
		Common.IsChallengeMode = true;
		Common.SetLevelToCommonGridWithStage(stage,levelInStage);
		TransitionHelper.FadeOutToNewScene("Game");
	}

	/// <summary>
	/// Fills a fresh Common.CurrentMUMChallenge, reading each number through its string form and
	/// System.Convert.ToInt32; CreatedDate is not read.
	/// </summary>
	void SetChallengeFromJSON(string json)
	{
		JsonData jd = JsonMapper.ToObject(json);
		Common.CurrentMUMChallenge = new MUMChallenge();
		
		Common.CurrentMUMChallenge.Id 					= System.Convert.ToInt32(jd["Id"].ToString());
		Common.CurrentMUMChallenge.LevelIdentifier 		= System.Convert.ToInt32(jd["LevelIdentifier"].ToString());
		Common.CurrentMUMChallenge.PlayerOneId 			= jd["PlayerOneId"].ToString();
		Common.CurrentMUMChallenge.PlayerTwoId 			= jd["PlayerTwoId"].ToString();
		Common.CurrentMUMChallenge.PlayerOneTime 		= System.Convert.ToInt32(jd["PlayerOneTime"].ToString());
		Common.CurrentMUMChallenge.PlayerTwoTime 		= System.Convert.ToInt32(jd["PlayerTwoTime"].ToString());
		Common.CurrentMUMChallenge.PlayerOneAttempts 	= System.Convert.ToInt32(jd["PlayerOneAttempts"].ToString());
		Common.CurrentMUMChallenge.PlayerTwoAttempts 	= System.Convert.ToInt32(jd["PlayerTwoAttempts"].ToString());
	}
	
	void OnHandleConnect(FBResponse response)
	{
		// Some platforms return the empty string instead of null.
		if (!string.IsNullOrEmpty(response.error))
		{
			Debug.LogError(response.error);
			return;
		}
		
		FBLoginStatus status = FB.GetLoginStatus();
		
		// Unknown ends the attempt without logging in; NotAuthorized asks for authorization and
		// re-enters this handler, repeating until the status changes.
		if (status == FBLoginStatus.Unknown)
		{
			mConnecting = false;
			Debug.Log("UNKNOWN");
		}
		else if (status == FBLoginStatus.NotAuthorized)
		{
			FB.Authorize(OnHandleConnect);
		}
		else if (status == FBLoginStatus.Connected)
		{
			mConnecting = false;
			IsLoggedIn = true;
			FB.API("/me/friends", GetFriendsCallback);
		}
	}
	
	void OnHandleLogin(FBResponse response)
	{
		IsWaiting = false;
		// Some platforms return the empty string instead of null.
		if (!string.IsNullOrEmpty(response.error))
		{
			Debug.LogError(response.error);
			return;
		}
		
		FBLoginStatus status = FB.GetLoginStatus();
		// As in OnHandleConnect, authorization re-enters this handler, and IsWaiting stays set
		// only while that request is pending.
		if (status == FBLoginStatus.NotAuthorized)
		{
			IsWaiting = true;
			FB.Authorize(OnHandleLogin);
		}
		else if (status == FBLoginStatus.Connected)
		{
			IsLoggedIn = true;

			// The profile comes first so FacebookID is stored before the friend list, and the
			// challenge list after it, are requested.
			FB.API("/me", GetProfileCallback); 
		}
	}

	void GetProfileCallback(FBResponse response)
	{
		mTextJsonMe = response.result;
		object result 		= JsonSerializer.Decode(mTextJsonMe);
		Hashtable dict 		= result as Hashtable;
		if (dict != null)
		{
			mProfile 			= new FBProfile(dict);
			PlayerPrefs.SetString("FacebookID", mProfile.id);

			MumAPI.FacebookLogin(mProfile.id);
		}

		FB.API("/me/friends", GetFriendsCallback); 
	}
	
	void GetFriendsCallback(FBResponse response)
	{
		mTextJsonMeFriends 	= response.result;
		object result 		= JsonSerializer.Decode(mTextJsonMeFriends);
		Hashtable dict 		= result as Hashtable;
		if (dict != null)
		{
			ArrayList data = dict["data"] as ArrayList;
			
			List<FBProfile> friends = new List<FBProfile>();
			foreach (object element in data)
			{
				Hashtable friendData 	= element as Hashtable;
				string id 				= friendData["id"] as string;
				string name 			= friendData["name"] as string;
				FBProfile friend 		= new FBProfile(id, name);
				friends.Add(friend);
			}
			mFriends = new FBFriends(friends);

			List<string> friendIds = new List<string>();
			for(int i = 0; i < mFriends.GetFriendCount(); ++i)
			{
				FBProfile fri = mFriends.GetFriend(i);
				friendIds.Add(fri.id);
			}

			MumAPI.GetUsersFromFriendsList(friendIds, BuildFriendButtons);
		}
	}

	void BuildChallengesButtons(string json)
	{
		int offset		= 0;
		int offsetRow 	= 0;
		int rowCount	= 0;
		
		Debug.Log(json);
		
		JsonData jd = JsonMapper.ToObject(json);
		
		ChallengeList = new List<MUMChallenge>();
		
		for(int i = 0; i <jd.Count; ++i)
		{
			MUMChallenge mc = new MUMChallenge();
			
			mc.Id 					= System.Convert.ToInt32(jd[i]["Id"].ToString());
			mc.LevelIdentifier 		= System.Convert.ToInt32(jd[i]["LevelIdentifier"].ToString());
			mc.PlayerOneId 			= jd[i]["PlayerOneId"].ToString();
			mc.PlayerTwoId 			= jd[i]["PlayerTwoId"].ToString();
			mc.PlayerOneTime 		= System.Convert.ToInt32(jd[i]["PlayerOneTime"].ToString());
			mc.PlayerTwoTime 		= System.Convert.ToInt32(jd[i]["PlayerTwoTime"].ToString());
			mc.PlayerOneAttempts 	= System.Convert.ToInt32(jd[i]["PlayerOneAttempts"].ToString());
			mc.PlayerTwoAttempts 	= System.Convert.ToInt32(jd[i]["PlayerTwoAttempts"].ToString());				
			
			ChallengeList.Add(mc);
			
			// Buttons stack downward 20 apart from y = 40; after every eighth, offset and
			// offsetRow jump, so at i = 8 and rowCount = 8 y is 40 - 160 + 160 = 40 at x = 35, a
			// new column.
			GameObject btn			= Instantiate(FBChallengeHolder, new Vector3(0+(offset), 40 - 20 * rowCount + offsetRow, 1), Quaternion.identity) as GameObject;
			btn.name = "ChallengeButton"+mc.Id;
			btn.transform.localScale = new Vector3(16,16,1);
			
			TextMesh[] txts 	= btn.GetComponentsInChildren<TextMesh>();

			// The opponent is whichever side is not the local player; if they are not in
			// MUMFBUsers the button keeps its template text.
			if(mc.PlayerOneId == PlayerPrefs.GetString("FacebookID"))
			{
				foreach(MUMFBUser mum in MUMFBUsers)
				{
					if(mum.FBID == mc.PlayerTwoId)
					{
						txts[0].text = mum.name;

						if(mc.PlayerTwoTime == 0)
						{
							txts[2].text = "They haven't played yet";
						}
						else
						{
							txts[2].text = "You: "+mc.PlayerOneTime+" | Them: "+mc.PlayerTwoTime;
						}
						break;
					}
				}
			}
			else
			{
				foreach(MUMFBUser mum in MUMFBUsers)
				{
					if(mum.FBID == mc.PlayerOneId)
					{
						txts[0].text = mum.name;
						
						if(mc.PlayerTwoTime == 0)
						{
							txts[2].text = "You haven't played yet";
						}
						else
						{
							txts[2].text = "You: "+mc.PlayerTwoTime+" | Them: "+mc.PlayerOneTime;
						}
						break;
					}
				}
			}
			
			if((i+1) % 8 == 0)
			{
				offset += 35;
				
				offsetRow += 160;
			}
			
			rowCount++;
		}		
	}

	void BuildFriendButtons(string json)
	{
		int offset		= 0;
		int offsetRow 	= 0;
		int rowCount	= 0;

		JsonData jd = JsonMapper.ToObject(json);

		Common.MyFacebookFriendsUsingAppIds.Clear();
		for(int i = 0; i < jd["FacebookUserIds"].Count; ++i)
		{
			Common.MyFacebookFriendsUsingAppIds.Add(jd["FacebookUserIds"][i].ToString());
		}

        for (int x = 0; x < mFriends.GetFriendCount(); ++x)
        {
			FBProfile friend 		= mFriends.GetFriend(x);

			// Only friends the server reported as app users get a button and an MUMFBUser entry.
			if(Common.MyFacebookFriendsUsingAppIds.Contains(friend.id))
			{
				// Same column layout as BuildChallengesButtons, shifted 40 left; the column step
				// tests rowCount + 1 before rowCount is incremented.
				GameObject btn			= Instantiate(FBHolder, new Vector3(-40+(offset), 40 - 20 * rowCount + offsetRow, 1), Quaternion.identity) as GameObject;
				btn.name = "FriendButton"+friend.id;
				btn.transform.localScale = new Vector3(16,16,1);
				
				TextMesh txt 	= btn.GetComponentInChildren<TextMesh>();
				txt.text 		= friend.name;
				
				if((rowCount+1) % 8 == 0)
				{
					offset += 35;
	
					offsetRow += 160;
				}
				
				MUMFBUser mum 			= new MUMFBUser();
				mum.FBID 				= friend.id;
				mum.name				= friend.name;
				mum.go					= btn;
				MUMFBUsers.Add(mum);

				rowCount++;
			}
        }

        // Requested only once MUMFBUsers is filled, so BuildChallengesButtons can find opponent
        // names there.
        MumAPI.GetChallengeListByFBID(PlayerPrefs.GetString("FacebookID"), BuildChallengesButtons);
	}
}
