/*
 * Holds each stored player value as a PrefValue bound to a PlayerPrefs key: counters and flags as
 * PlayerPrefs ints, the current player as its enum number, and the saved game and shop as JSON
 * strings. Every read of Value goes back to PlayerPrefs, so a JSON value comes back as a new
 * object each time, and changing its fields stores nothing until the object is assigned to Value
 * again.
 */
using UnityEngine;

/// <summary>
/// The player's stored values, kept in PlayerPrefs; the saved game and the shop are stored as JSON.
/// </summary>
public static class GameInfo
{
    public static readonly PrefValue<int> MHighScore = Int("HighScore");
    public static readonly PrefValue<int> MCoin = Int("Coin");
    public static readonly PrefValue<int> MUsedSKillOne = Int("UsedSkillOne");
    public static readonly PrefValue<int> MUsedSkillTwo = Int("UsedSkillTwo");
    public static readonly PrefValue<int> MPlayedNumber = Int("PlayedNumber");
    public static readonly PrefValue<int> MOnAppNumber = Int("OnAppNumber");
    public static readonly PrefValue<bool> MAdsRemoved = Bool("AdsRemoved", false);
    public static readonly PrefValue<bool> MFirstTutorial = Bool("FirstTutorial", false);
    public static readonly PrefValue<bool> MContinueSaveGame = Bool("ContinueSaveGame", false);
    public static readonly PrefValue<bool> MSound = Bool("Sound", true);
    /// <summary>
    /// A missing key reads as 0, that is, the PlayerType member whose number is 0.
    /// </summary>
    public static readonly PrefValue<PlayerType> MCurrentPlayer = new PrefValue<PlayerType>("CurrentPlayer",
        key => (PlayerType)PlayerPrefs.GetInt(key), (key, value) => PlayerPrefs.SetInt(key, (int)value));
    public static readonly PrefValue<GameSave> MSaveGame = Json<GameSave>("SaveGame");
    public static readonly PrefValue<UserShop> MUserShop = Json<UserShop>("UserShop");

    static PrefValue<int> Int(string key)
    {
        return new PrefValue<int>(key, k => PlayerPrefs.GetInt(k), PlayerPrefs.SetInt);
    }

    static PrefValue<bool> Bool(string key, bool defaultValue)
    {
        // A missing key reads as defaultValue, and any stored int other than 1 reads as false.
        return new PrefValue<bool>(key, k => PlayerPrefs.GetInt(k, defaultValue ? 1 : 0) == 1,
            (k, value) => PlayerPrefs.SetInt(k, value ? 1 : 0));
    }

    static PrefValue<T> Json<T>(string key) where T : new()
    {
        // A missing key gives a fresh default T rather than null.
        return new PrefValue<T>(key, k => PlayerPrefs.HasKey(k) ? JsonUtility.FromJson<T>(PlayerPrefs.GetString(k)) : new T(),
            (k, value) => PlayerPrefs.SetString(k, JsonUtility.ToJson(value)));
    }
}
