/*
 * One challenge record as exchanged with the service; ChallengeControl treats a time of 0 as not
 * yet played.
 */
using System;

public class MUMChallenge
{
	public int Id
	{
		get;
		set;
	}

	public int LevelIdentifier
	{
		get;
		set;
	}

	public string PlayerOneId
	{
		get;
		set;
	}

	public string PlayerTwoId
	{
		get;
		set;
	}

	public int PlayerOneTime
	{
		get;
		set;
	}

	public int PlayerTwoTime
	{
		get;
		set;
	}

	public int PlayerOneAttempts
	{
		get;
		set;
	}

	public int PlayerTwoAttempts
	{
		get;
		set;
	}

	public DateTime CreatedDate
	{
		get;
		set;
	}
}
