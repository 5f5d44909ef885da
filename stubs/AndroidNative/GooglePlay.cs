// Stand-in for the Android Native plug-in's Google Play services: there is no Google Play here.
// The connection and analytics log; the leaderboards keep the best score per board in memory.
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
    public void Connect() { Debug.Log("[GooglePlay] connected"); }
}

public class GooglePlayManager : Singleton<GooglePlayManager>
{
    readonly Dictionary<string, long> best = new Dictionary<string, long>();

    public void SubmitScoreById(string leaderboardId, long score)
    {
        if (!best.TryGetValue(leaderboardId, out long kept) || score > kept) best[leaderboardId] = score;
    }

    public void ShowLeaderBoardById(string leaderboardId)
    {
        best.TryGetValue(leaderboardId, out long score);
        Debug.Log("[GooglePlay] leaderboard " + leaderboardId + ": best " + score);
    }
}

public class AndroidGoogleAnalytics : Singleton<AndroidGoogleAnalytics>
{
    public void StartTracking() { Debug.Log("[Analytics] tracking"); }
    public void SendView(string view) { Debug.Log("[Analytics] view " + view); }
    public void SendEvent(string category, string action, string label) { SendEvent(category, action, label, 0); }
    public void SendEvent(string category, string action, string label, long value)
    {
        Debug.Log("[Analytics] event " + category + " / " + action + " / " + label + " = " + value);
    }
}

public class AndroidMessage
{
    /// <summary>The native message box: its title and text go to the log.</summary>
    public static void Create(string title, string message) { Debug.Log("[Message] " + title + ": " + message); }
}
