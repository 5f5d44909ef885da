/*
 * A singleton that persists across scenes and wraps Google Play leaderboard calls and Android
 * Google Analytics calls. It connects and starts tracking in Start, and other code reaches it
 * through Instance.
 */
using UnityEngine;
using SA.Common.Pattern;
public class MGGooglePlayservice : MonoBehaviour
{
    public static MGGooglePlayservice Instance;
    public const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
    /// <summary>
    /// The first instance survives scene loads; any later copy, such as one in a reloaded scene,
    /// destroys its own object.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            if (this.GetInstanceID() != Instance.GetInstanceID())
            {
                Destroy(this.gameObject);
            }
        }
    }
    void Start()
    {
        GooglePlayConnection.Instance.Connect();
        AndroidGoogleAnalytics.Instance.StartTracking();
    }

    public void ShowLeaderBoard()
    {
        GooglePlayManager.Instance.ShowLeaderBoardById(LEADERBOARD_ID);
    }

    public void PostScoreToLeaderBoard(int highScore)
    {
        GooglePlayManager.Instance.SubmitScoreById(LEADERBOARD_ID, highScore);
    }

    public void SendView(string view)
    {
        AndroidGoogleAnalytics.Instance.SendView(view);
    }

    public void SendEvent(string category, string action, string label)
    {
        AndroidGoogleAnalytics.Instance.SendEvent(category, action, label);
    }

    public void PostPlayedNumber(int playedNumber)
    {
        // Sends the play count both inside the action text (3 gives Choi_3_lan) and as the event
        // value.
        AndroidGoogleAnalytics.Instance.SendEvent("Event_Play_Game", "Choi_" + playedNumber + "_lan", "SO_LAN_CHOI", playedNumber);
    }

    public void PostUsedSkillOneNumber(int usedNumber)
    {
        // The same constant serves as category, action and label, with the count as the value.
        AndroidGoogleAnalytics.Instance.SendEvent("USED_SKILL_ONE_NUMBER", "USED_SKILL_ONE_NUMBER", "USED_SKILL_ONE_NUMBER", usedNumber);
    }
    public void PostUsedSkillTwoNumber(int usedNumber)
    {
        AndroidGoogleAnalytics.Instance.SendEvent("USED_SKILL_TWO_NUMBER", "USED_SKILL_TWO_NUMBER", "USED_SKILL_TWO_NUMBER", usedNumber);
    }
}
