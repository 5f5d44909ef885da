/*
 * Checks purchases through MGInApp and the CoinShop and SaveGame scenes. Until a test calls
 * SetPaidForTests(true), each purchase fails and logs "Product Purchase Failed"; after that call
 * it pays out. The SaveGame test taps thumbnails while the screenshot dialog is opening.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Purchases and the SaveGame and CoinShop scenes.</summary>
public class ShopTests
{
    [Fact]
    public void PurchasesAnswerUnpaidUntilATestPays()
    {
        GameController game = World.Start();
        World.Press("RemoveAdsButton");
        Assert.Contains("Product Purchase Failed", World.Log.ToString());
        Assert.False(GameInfo.MAdsRemoved.Value);

        AndroidInAppPurchaseManager.Client.SetPaidForTests(true);
        World.Press("RemoveAdsButton");
        Assert.True(GameInfo.MAdsRemoved.Value);
        // Once ads are removed, the button is drawn at half alpha.
        Assert.Equal(new Color(1, 1, 1, 0.5f), game.RemoveAdsGo.GetComponent<Image>().color);
        // Buying every hero gives the user one player for each PlayerType value.
        MGInApp.Instance.BuyProductId(MGInApp.Instance.packConfig.BuyAllHero);
        Assert.Equal(System.Enum.GetValues(typeof(PlayerType)).Length, GameInfo.MUserShop.Value.players.Count);
    }

    [Fact]
    public void CoinShopItemShowsItsPackAndBuysThroughMGInApp()
    {
        World.Start();
        Host.Execute("scene CoinShop", null);
        // The CoinItem sits on the parent of its buy button.
        CoinItem item = Scenes.Buttons.Find(b => b.name == "BuyButton1").transform.parent.GetComponent<CoinItem>();
        Assert.Equal("100", World.Get<Text>(item, "cointText").text);
        Assert.Equal("0.99USD", World.Get<Text>(item, "usdText").text);
        Assert.Equal("coins100", item.GetComponent<Image>().sprite.name);
        World.Press("BuyButton1");
        // An unpaid buy leaves the coins at 0 and logs the failure only once.
        Assert.Equal(0, GameInfo.MCoin.Value);
        Assert.Equal(1, World.Count("Product Purchase Failed"));

        AndroidInAppPurchaseManager.Client.SetPaidForTests(true);
        World.Press("BuyButton1");
        Assert.Equal(100, GameInfo.MCoin.Value);
    }

    [Fact]
    public void SaveGameShowsAScreenshotClosesItAndGoesBack()
    {
        World.Start();
        Host.Execute("scene SaveGame", null);
        World.Press("Thumbnail1");
        ScreenShotShowDialog dialog = LoadDialog.Instance.screenShotDialog;
        Assert.Equal("screenshot1", dialog.screenImage.sprite.name);
        // One frame later, the view is logged and the dialog is still below half scale while it
        // opens.
        Host.Frames(1);
        Assert.Contains("[Analytics] view SaveGame", World.Log.ToString());
        Assert.True(dialog.transform.localScale.x < 0.5f);
        // A second tap while it opens starts again from the resting scale and position.
        World.Press("Thumbnail2");
        // Once the opening has run, it rests at full scale and at the origin.
        Host.Wait(0.6f);
        Assert.Equal(Vector3.one, dialog.transform.localScale);
        Assert.Equal(Vector3.zero, dialog.transform.localPosition);
        World.Press("CloseButton");
        Assert.False(dialog.gameObject.activeSelf);

        // Going back asks for StartGame, and the log shows that this scene cannot be loaded here.
        World.Press("BackButton");
        Host.Frames(1);
        Assert.Contains("Scene 'StartGame' couldn't be loaded", World.Log.ToString());
    }
}
