/*
 * An asset that holds the store product IDs for removing ads and unlocking all heroes, a coin
 * reward value, and the list of coin packs for sale.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CoinPackManager", menuName = "Oblatra/CoinPackManager", order = 0)]
public class CoinPackManagerScriptablObject : ScriptableObject
{
    public string RemoveAds = "remove_ads";
    public int CoinReward = 10;
    public List<CoinPack> coinPackList = new List<CoinPack>();
    public string BuyAllHero = "buy_all";
}
