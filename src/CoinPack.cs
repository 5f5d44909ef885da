using UnityEngine;

/// <summary>
/// A pack of coins sold in the shop under its store product id.
/// </summary>
[System.Serializable]
public class CoinPack
{
    public int Coin;
    public float USD;
    public Sprite coinGraphic;
    public string PurchaseID;
}
