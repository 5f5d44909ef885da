/*
 * A store controller that lives across scenes. Awake activates the Facebook SDK app event,
 * initialising the SDK first if needed, and sets this object up as the single instance. Start dims
 * the ads button if ads are already removed, registers each product ID from packConfig with the
 * Android billing client and connects. A successful connection triggers a fetch of product
 * details. A successful purchase is routed by its SKU to ad removal, unlocking all heroes, or
 * adding coins to GameInfo.MCoin.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
public class MGInApp : MonoBehaviour
{
    public static MGInApp Instance;
    public CoinPackManagerScriptablObject packConfig;
    public PlayerManager playerManager;
    private void Awake()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            //Handle FB.Init
            FB.Init(() =>
            {
                FB.ActivateApp();
            });
        }
        // our singleton pattern
        if (Instance == null)
        {
            Instance = this;

            // Only the first instance is kept across scene loads.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            if (Instance.GetInstanceID() != GetInstanceID())
            {
                Destroy(gameObject);
            }
        }
    }

    void Start()
    {
        CheckRemoveAdsButton();
        Init();
    }

    void Init()
    {
        //Add products that will be purchasable and included in the "Inventory"
        //add each product by thier sku id
        AndroidInAppPurchaseManager.Client.AddProduct(packConfig.RemoveAds);
        AndroidInAppPurchaseManager.Client.AddProduct(packConfig.BuyAllHero);
        //Add coin packs
        foreach (var item in packConfig.coinPackList)
        {
            // The coin pack IDs are added next to the two fixed products, so every packConfig ID
            // is registered before Connect.
            AndroidInAppPurchaseManager.Client.AddProduct(item.PurchaseID);
        }

        //subscribe to events 
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;


        //connect to billing service
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
        AndroidInAppPurchaseManager.Client.Connect();
    }

    private void OnBillingConnected(BillingResult result)
    {
        //unsubscribe, we are done with it :)
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
        if (result.IsSuccess)
        {
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
            // Product details are requested only after a successful connection, using a one-shot
            // handler like the one above.
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
        }
        else
        {
            Debug.Log("Connection failed");
        }
        Debug.Log("Response: " + result.Response.ToString() + " " + result.Message);
    }

    void OnRetrieveProductsFinised(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
        if (result.IsSuccess)
        {
            foreach (var tmpProduct in AndroidInAppPurchaseManager.Client.Inventory.Products)
            {
                if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(tmpProduct.SKU)) //we have this item
                {
                }
            }
        }
        else
        {
        }
        Debug.Log("Connection Response: " + result.Response.ToString() + " " + result.Message);
    }
    void OnProductConsumed(BillingResult result)
    {
    }

    void OnProductPurchased(BillingResult result)
    {
        if (result.IsSuccess)
        {
            AndroidMessage.Create("Product Purchased", "Complete !");
            // Only successful purchases are processed; the SKU in result.Purchase decides what is
            // granted.
            OnProcessingPurchasedProduct(result.Purchase);
        }
        else
        {
            AndroidMessage.Create("Product Purchase Failed", "Not Complete !");
        }
        Debug.Log("Purchased Response: " + result.Response.ToString() + " " + result.Message);
    }
    void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
    {
        SuccessedPurchase(purchase.SKU);
    }
    public void BuyProductId(string id)
    {
        AndroidInAppPurchaseManager.Client.Purchase(id);
    }

    /// <summary>
    /// Purcharse nonconsumable product
    /// Nonconsumable items must use Non Consumable Product ID for payments
    /// </summary>
    public void BuyRemoveAds()
    {
        // Does nothing when ads are already removed; otherwise it starts a purchase whose outcome
        // arrives through OnProductPurchased.
        if (GameInfo.MAdsRemoved.Value == true)
        {
            return;
        }

        AndroidInAppPurchaseManager.Client.Purchase(packConfig.RemoveAds);
    }

    /// <summary>
    /// sekection purchareed item and processing for 
    /// </summary>
    /// <param name="sku"></param>
    void SuccessedPurchase(string sku)
    {
        // These checks are separate ifs. A coin pack SKU adds that pack's Coin amount once,
        // stopping at the first matching pack; for example, a pack worth 100 adds 100 to the
        // stored coins.
        if (sku == packConfig.RemoveAds)
        {
            RemoveAdsSuccess();
        }
        if (sku == packConfig.BuyAllHero)
        {
            BuyAllHeros();
        }
        //CoinPack
        foreach (var item in packConfig.coinPackList)
        {
            if (sku == item.PurchaseID)
            {
                GameInfo.MCoin.Value += item.Coin;
                break;
            }
        }
    }

    void RemoveAdsSuccess()
    {
        GameInfo.MAdsRemoved.Value = true;
        CheckRemoveAdsButton();
    }
    void BuyAllHeros()
    {
        // Collects the playerType of every hero in playerManager and saves them as a new UserShop.
        // This replaces the stored shop value rather than merging into it.
        List<PlayerType> players = new List<PlayerType>();
        foreach (var item in playerManager.playerList)
        {
            players.Add(item.playerAttribute.playerType);
        }

        UserShop userShop = new UserShop();
        userShop.players = players;
        GameInfo.MUserShop.Value = userShop;


    }

    public static void CheckRemoveAdsButton()//non initialize
    {

        // When ads are removed, this finds the object tagged AdsButton and sets its Image alpha to
        // half. It does nothing if no object has the tag or the object has no Image.
        if (GameInfo.MAdsRemoved.Value == true)
        {
            GameObject button = GameObject.FindGameObjectWithTag("AdsButton");
            if (button != null)
            {
                var image = button.GetComponent<Image>();
                if (image)
                    image.color = new Color(1f, 1f, 1f, 0.5f);
            }

        }
    }

    private void OnApplicationQuit()
    {
        // Counts app sessions by adding one to the stored value on each quit.
        GameInfo.MOnAppNumber.Value++;
    }
}
