using System.Collections.Generic;
using UnityEngine;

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
