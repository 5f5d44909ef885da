using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The coin shop scene: sets each item up with the coin pack of the same index and buys the pack
/// that is clicked.
/// </summary>
public class CoinShop : MonoBehaviour
{
    [SerializeField]
    private List<CoinItem> coinItems;

    void Start()
    {
        for (int i = 0; i < coinItems.Count; i++)
        {
            coinItems[i].SetUp(MGInApp.Instance.packConfig.coinPackList[i]);
            coinItems[i].OnButtonCoinPackClick += OnButtonCoinPackClick;
        }
    }

    void OnButtonCoinPackClick(CoinPack pack)
    {
        MGInApp.Instance.BuyProductId(pack.PurchaseID);
    }
}
