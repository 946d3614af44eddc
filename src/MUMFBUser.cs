/*
 * A friend who uses the app, linked to their button object.
 */
using UnityEngine;

public class MUMFBUser
{
	public string FBID
	{
		get;
		set;
	}

	public string name
	{
		get;
		set;
	}

	public GameObject go
	{
		get;
		set;
	}
	
	public bool IsAppUser
	{
		get;
		set;
	}
}
