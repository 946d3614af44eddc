// Stand-in for the Etcetera Android plug-in's inline web view: prints, through Debug.Log, what it would show or close.
using System.IO;
using UnityEngine;

public static class EtceteraAndroid
{
    public static void inlineWebViewShow(string url, int x, int y, int width, int height)
    {
        string page = url.StartsWith("file://") ? "\n" + File.ReadAllText(url.Substring(7)) : "";
        Debug.Log("web view at " + x + "," + y + " size " + width + "x" + height + ": " + url + page);
    }

    public static void inlineWebViewClose() { Debug.Log("web view closed"); }
}
