/*
 * Downloads a text file of key=value lines and keeps its entries in a shared dictionary that
 * IsSetToTrue reads as booleans. Refresh is asynchronous, so settings stay empty until its
 * response arrives.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class WebConfig
{
	private const string k_configURL = "http://config.example/test/test-config.php";
	private static Dictionary<string, string> s_settings = new Dictionary<string, string>();

	public static Dictionary<string, string> Settings { get { return s_settings; } }

	public static bool IsSetToTrue( string settingName )
	{
		int number;
		// Missing keys are false; True, true, Yes, yes or any nonzero integer such as 2 counts as
		// true.
		return (s_settings.ContainsKey(settingName) && 
				(s_settings[settingName] == "True" || 
				 s_settings[settingName] == "true" ||
				 (int.TryParse(s_settings[settingName], out number) && number != 0) ||
				 s_settings[settingName] == "Yes" ||
				 s_settings[settingName] == "yes"));
	}

	public static void Refresh()
	{
		NetworkHelper.HTTPGetRequest(k_configURL, OnResponse);
	}

	private static void OnResponse( string response )
	{
		string[] lines = response.Split(new string[] {"\n"}, StringSplitOptions.None);

		foreach (string line in lines)
		{
			string[] split = line.Split(new string[] {"="}, StringSplitOptions.None);

			// Lines without exactly one = sign, such as a=b=c or blank lines, are skipped;
			// repeated keys keep the last value.
			if (split.Length == 2)
			{
				s_settings[split[0].Trim()] = split[1].Trim();
			}
		}
	}
}
