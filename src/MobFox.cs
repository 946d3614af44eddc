/*
 * Requests banner and interstitial ads over HTTP GET and shows the returned HTML in an inline web
 * view. Each Request method first calls Initialise to refresh the external IP and the client ID,
 * then builds its query string from the shared static fields. Each callback cuts out the
 * htmlString CDATA content, writes it to temp.html in the temporary cache folder and opens that
 * file. Both ad types write the same file, so a later response overwrites an earlier one.
 */
using UnityEngine;
using System;
using System.IO;

// http://www.mobfox.com/iphone-ad-sdk/
// http://developer.android.com/reference/android/webkit/WebView.html

public static class MobFox
{
	private const string k_bannerApiEndpoint = "http://my.mobfox.com/request.php?rt=api&v=2.0&";
	private const string k_interstitialApiEndpoint = "http://my.mobfox.com/vrequest.php?rt=api&r_adtype=2&v=2.0&";
	private const string k_userAgentString = "User-Agent: Mozilla/5.0 (Windows; U; Windows NT 5.1; en-US) AppleWebKit/533+ (KHTML, like Gecko) Unity/3.5.1f2 (http://unity3d.com)";
	private const string k_testOrLive = "test";
	
	private static string k_publisherID = "YOUR_MOBFOX_PUBLISHER_ID";
	/// <summary>
	/// Empty until InitialiseClientID fills it, so a query string built before Initialise sends an
	/// empty o value.
	/// </summary>
	private static string k_clientID = string.Empty;
	private static string k_IPAddress = "192.168.0.1";
	
	public static void Initialise()
	{
		// Runs on every request, so each query sends the address current at that moment.
		k_IPAddress = Network.player.externalIP;
		
		InitialiseClientID();
	}
	
	public static void RequestBanner()
	{
		Initialise();
		NetworkHelper.HTTPGetRequest(k_bannerApiEndpoint + GetBannerParameterString(), OnBannerResponse);
	}
	
	public static void HideAdverts()
	{
		EtceteraAndroid.inlineWebViewClose();
	}
	
	private static void OnBannerResponse( string response )
	{
		string[] split = response.Split(new string[] { "<htmlString><![CDATA[" }, StringSplitOptions.None);
		
		// Without the opening CDATA marker there is no ad HTML, so the response is dropped and
		// nothing is shown.
		if (split.Length < 2) return;
		
		// Keeps the text up to the closing marker; if that marker is missing, the whole remainder
		// is kept.
		string extract = split[1].Split(new string[] { "]]></htmlString>" }, StringSplitOptions.None)[0];
		
		string path = Application.temporaryCachePath;
		string filename = Path.Combine(path, "temp.html");
		
		File.WriteAllText(filename, extract);

		// A strip at (0,0), as wide as the screen and 100 pixels high, matching the adspace size
		// sent in the request.
		EtceteraAndroid.inlineWebViewShow("file://" + filename, 0, 0, Screen.width, 100);
	}
	
	private static void OnInterstitialResponse( string response )
	{
		string[] split = response.Split(new string[] { "<htmlString><![CDATA[" }, StringSplitOptions.None);
		
		if (split.Length < 2) return;
		
		string extract = split[1].Split(new string[] { "]]></htmlString>" }, StringSplitOptions.None)[0];
		
		string path = Application.temporaryCachePath;
		string filename = Path.Combine(path, "temp.html");
		
		File.WriteAllText(filename, extract);

		EtceteraAndroid.inlineWebViewShow("file://" + filename, 0, 0, Screen.width, Screen.height);
	}

	public static void RequestInterstitial()
	{
		Initialise();
		NetworkHelper.HTTPGetRequest(k_interstitialApiEndpoint + GetInterstitialParameterString(), OnInterstitialResponse);
	}
	
	private static string GetBannerParameterString()
	{
		// Only the publisher ID and test flag are added unescaped; p is always sent empty.
		return "s=" + k_publisherID + 
				"&u=" + WWW.EscapeURL(k_userAgentString) + 
				"&i=" + WWW.EscapeURL(k_IPAddress) +
				"&p=" + 
				"&m=" + k_testOrLive + 
				"&c_mraid=1" +
				"&h[user-agent]=" + WWW.EscapeURL(k_userAgentString) +
				"&o=" + WWW.EscapeURL(k_clientID) +
				"&adspace.width=" + Screen.width + 
				"&adspace.height=" + 100;
	}
	
	private static string GetInterstitialParameterString()
	{
		return "s=" + k_publisherID + 
				"&u=" + WWW.EscapeURL(k_userAgentString) + 
				"&i=" + WWW.EscapeURL(k_IPAddress) +
				"&p=" + 
				"&m=" + k_testOrLive + 
				"&c_mraid=1" +
				"&h[user-agent]=" + WWW.EscapeURL(k_userAgentString) +
				"&o=" + WWW.EscapeURL(k_clientID);
	}

	private static void InitialiseClientID()
	{
		if (string.IsNullOrEmpty(k_clientID))
		{
			// PlayerPrefs.GetString returns an empty string for a missing key, so a first run
			// falls through to generating an ID.
			k_clientID = PlayerPrefs.GetString("MFID");
			
			if (k_clientID == null || k_clientID.Length == 0)
			{
				// Masks give fixed hex widths; for example 0x1A2B3C4D & 0xffff is 3C4D, printed as
				// four digits.
				k_clientID = UnityEngine.Random.Range(0, int.MaxValue).ToString("X8") + "-1337-" + 
							(UnityEngine.Random.Range(0, int.MaxValue) & 0xffff).ToString("X4") + "-" + 
							(UnityEngine.Random.Range(0, int.MaxValue) & 0xffff).ToString("X4") + "-" + 
							(UnityEngine.Random.Range(0, int.MaxValue) & 0xffffff).ToString("X6") + 
							(UnityEngine.Random.Range(0, int.MaxValue) & 0xffffff).ToString("X6");
				
				// Stored so later sessions reuse the same ID.
				PlayerPrefs.SetString("MFID", k_clientID);
			}
		}
	}
}
