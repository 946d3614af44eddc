// Test helpers: every test runs the game as the host joins it, one at a time (the engine is one global world),
// with PlayerPrefs in a fresh temporary file.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
        PlayerPrefs.Reload();
        Debug.Sink = null;
    }

    /// <summary>Runs host commands in order, e.g. Run("click PlayButton", "wait 60"); returns what they printed.</summary>
    protected static string Run(params string[] commands)
    {
        string output = "";
        foreach (string c in commands)
        {
            string[] w = c.Split(' ', 2);
            output += Scenes.Command(w[0], w.Length > 1 ? w[1] : "");
        }
        return output;
    }

    protected static GameObject Find(string name) { return GameObject.Find(name); }
}
