// Stand-in for the Android Native plug-in's Google Play billing: there is no store here. Connecting
// and reading the products succeed; every purchase answers unpaid (a failed result) unless a
// test's own call to SetPaidForTests switches it.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class AndroidInAppPurchaseManager : Singleton<AndroidInAppPurchaseManager>
{
    public static event Action<BillingResult> ActionBillingSetupFinished, ActionRetrieveProducsFinished, ActionProductPurchased, ActionProductConsumed;

    public static AndroidInAppPurchaseManager Client { get { return Instance; } }

    public readonly AndroidInventory Inventory = new AndroidInventory();
    bool paid;

    static AndroidInAppPurchaseManager()
    {
        Engine.Restarting += () => ActionBillingSetupFinished = ActionRetrieveProducsFinished = ActionProductPurchased = ActionProductConsumed = null;
    }

    /// <summary>For tests only: the store answers paid from now on.</summary>
    public void SetPaidForTests(bool value) { paid = value; }

    public void AddProduct(string sku) { Inventory.Products.Add(new GoogleProductTemplate { SKU = sku }); }

    public void Connect() { ActionBillingSetupFinished?.Invoke(new BillingResult(0, "Setup successful.")); }

    public void RetrieveProducDetails() { ActionRetrieveProducsFinished?.Invoke(new BillingResult(0, "Products retrieved.")); }

    /// <summary>
    /// The answer comes inside the call, so ActionProductPurchased handlers run before Purchase
    /// returns, while the plug-in raises it later, once Google Play replies.
    /// </summary>
    public void Purchase(string sku)
    {
        if (!paid)
        {
            ActionProductPurchased?.Invoke(new BillingResult(1, "User canceled: not paid."));
            return;
        }
        GooglePurchaseTemplate purchase = new GooglePurchaseTemplate { SKU = sku };
        Inventory.Purchases.Add(purchase);
        ActionProductPurchased?.Invoke(new BillingResult(0, "Purchase successful.", purchase));
    }
}

public class AndroidInventory
{
    public readonly List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
    public readonly List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();

    public bool IsProductPurchased(string sku) { return Purchases.Exists(p => p.SKU == sku); }
}

public class GoogleProductTemplate
{
    public string SKU;
}

public class GooglePurchaseTemplate
{
    public string SKU;
}

public class BillingResult
{
    public int Response { get; private set; }
    public string Message { get; private set; }
    public GooglePurchaseTemplate Purchase { get; private set; }
    public bool IsSuccess { get { return Response == 0; } }

    public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null)
    {
        Response = response;
        Message = message;
        Purchase = purchase;
    }
}
