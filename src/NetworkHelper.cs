using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plain HTTP requests, run as coroutines on a hidden object that lasts across scenes.
/// </summary>
public static class NetworkHelper
{
    class Runner : MonoBehaviour { }

    static Runner s_runner;

    /// <summary>Gets url and hands the response text to callback; a failed request is logged and not answered.</summary>
    public static void HTTPGetRequest(string url, Action<string> callback)
    {
        if (s_runner == null)
        {
            GameObject go = new GameObject("NetworkHelper");
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_runner = go.AddComponent<Runner>();
        }
        s_runner.StartCoroutine(Get(url, callback));
    }

    static IEnumerator Get(string url, Action<string> callback)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
            Debug.Log("NetworkHelper: GET " + url + " failed: " + www.error);
        else
            callback(www.text);
    }
}
