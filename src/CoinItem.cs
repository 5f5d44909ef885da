/*
 * A shop row for one coin pack. SetUp fills the coin and price labels and the sprite, and keeps
 * the pack. A click on the buy button then passes that pack on through OnButtonCoinPackClick.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CoinItem : MonoBehaviour
{
    private CoinPack coinPack;
    [SerializeField]
    private Button buyButton;
    [SerializeField]
    private Text cointText;
    [SerializeField]
    private Text usdText;

    public event Action<CoinPack> OnButtonCoinPackClick;
    public void SetUp(CoinPack cPack)
    {
        cointText.text = cPack.Coin.ToString();
        usdText.text = cPack.USD.ToString() + "USD";
        coinPack = cPack;
        GetComponent<Image>().sprite = cPack.coinGraphic;

        buyButton.onClick.AddListener(OnBuyButtonClicked);
    }

    void OnBuyButtonClicked()
    {
        OnButtonCoinPackClick?.Invoke(coinPack);
    }

}
