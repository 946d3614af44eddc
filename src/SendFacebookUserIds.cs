/*
 * Request body for GetUsersFromFriendsList; LitJson serialises it as a FacebookUserIds array.
 */
using System.Collections.Generic;

public class SendFacebookUserIds
{
	public List<string> FacebookUserIds
	{
		get;
		set;
	}
}
