// Stand-in for the file browser plug-in: once shown, its OnGUI draws the files of the folder (a button each, which
// puts the name in the field), a name field and Select/Cancel buttons; Select calls back with folder + name,
// Cancel with null.
using System;
using System.IO;
using UnityEngine;

public class FileBrowser : MonoBehaviour
{
    string title, fileName = "";
    Action<string> callback;

    public void ShowBrowser(string title, Action<string> callback)
    {
        this.title = title;
        this.callback = callback;
        fileName = "";
    }

    void OnGUI()
    {
        if (callback == null) return;
        string dir = Directory.GetCurrentDirectory();
        GUI.Label(new Rect(10, 10, 300, 20), title + " " + dir);
        float y = 35;
        string[] files = Directory.GetFiles(dir);
        Array.Sort(files, StringComparer.Ordinal);
        foreach (string file in files)
        {
            if (GUI.Button(new Rect(10, y, 300, 20), Path.GetFileName(file))) fileName = Path.GetFileName(file);
            y += 22;
        }
        fileName = GUI.TextField(new Rect(10, y, 300, 20), fileName);
        if (GUI.Button(new Rect(10, y + 25, 100, 25), "Select") && fileName != "") Finish(Path.Combine(dir, fileName));
        if (GUI.Button(new Rect(120, y + 25, 100, 25), "Cancel")) Finish(null);
    }

    void Finish(string path)
    {
        Action<string> done = callback;
        callback = null;
        done(path);
    }
}
