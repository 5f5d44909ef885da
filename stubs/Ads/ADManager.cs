// Stand-in for the ad network: no ad is shown. A rewarded video counts as watched at once and
// raises OnVideoRewarded; an interstitial logs. One instance is kept across scenes.
using System;
using UnityEngine;

public class ADManager : MonoBehaviour
{
    public static ADManager Instance;
    public event Action OnVideoRewarded;
    /// <summary>Coins that a rewarded video gives.</summary>
    public int recoin = 5;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void ShowVideoReward()
    {
        Debug.Log("[Ads] rewarded video watched");
        OnVideoRewarded?.Invoke();
    }

    public void ShowInterstitialAd() { Debug.Log("[Ads] interstitial"); }
}
