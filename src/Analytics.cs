using UnityEngine;

/// <summary>
/// Game events for analytics. The analytics service is not here, so each event is logged.
/// </summary>
public static class Analytics
{
    static void Log(string message)
    {
        Debug.Log("Analytics: " + message);
    }

    public static void ViewStartScreen() { Log("ViewStartScreen"); }
    public static void StartNewLevel() { Log("StartNewLevel " + Common.CurrentLevel); }
    public static void LevelComplete(bool isSkip) { Log("LevelComplete " + Common.CurrentLevel + (isSkip ? " (skipped)" : "")); }
    public static void Restart() { Log("Restart " + Common.CurrentLevel); }
    public static void RestartFromComplete() { Log("RestartFromComplete " + Common.CurrentLevel); }
    public static void SquidsForAttemptsClicked(int attempts) { Log("SquidsForAttemptsClicked " + attempts); }
}
