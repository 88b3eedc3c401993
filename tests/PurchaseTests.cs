/*
 * Drives the buy flow from pack pages and checks the screen text and StoreInventory balances after
 * each step. The steps covered are the offers panel, the confirmation dialog, paying in coins, the
 * coins view when the balance is short, and My Images' unlock dialog. Part cuts one node and its
 * indented children out of the screen, so an assertion only sees that node. Market success is
 * switched on through SoomlaStore.SimulateMarketPurchaseSuccess around a single click and reset in
 * finally, so every other click sees the unpaid answer.
 */
using System.IO;
using System.Linq;
using DLC.Purchases;
using Soomla.Store;
using UnityEngine;
using Xunit;

// Buy: offers, banners or the confirmation dialog; the market answers unpaid unless the test itself makes it
// succeed; coin-priced packs are paid from the balance; My Images past its free count asks for its purchase.
public class PurchaseTests
{
    const string Yes = "PurchaseConfirmationDialog/Buttons/Yes", No = "PurchaseConfirmationDialog/Buttons/No";

    static void Wait(float s) { FrameLoop.Run(s); }

    static void OpenPack(string alias)
    {
        // The current page is closed first, and two seconds let it go before the next package is
        // tapped.
        GameRun.Click("Back Button");
        Wait(2);
        GameRun.Click("Package " + alias);
        Wait(2);
    }

    // The screen's lines from the first one holding head, through the lines indented under it.
    internal static string Part(string head)
    {
        string[] lines = GameRun.Screen.Split('\n');
        int i = System.Array.FindIndex(lines, l => l.Contains(head));
        if (i < 0) return "";
        // For example, if the head line is indented by 4, the lines after it are kept while their
        // indent is deeper than 4, stopping at the first sibling or parent. The head itself is
        // always kept because n is 0 for it.
        int indent = lines[i].Length - lines[i].TrimStart().Length;
        return string.Join("\n", lines.Skip(i).TakeWhile((l, n) => n == 0 || l.Length - l.TrimStart().Length > indent));
    }

    static string Coin { get { return GoodOldPuzzlesStore.COIN_CURRENCY.ItemId; } }

    // The initial coins come once per process (a static constructor), so each test sets the balance it needs.
    static void SetCoins(int amount)
    {
        // The difference is passed to GiveItem, and it is negative when the balance is already
        // above the amount.
        StoreInventory.GiveItem(Coin, amount - StoreInventory.GetItemBalance(Coin));
    }

    [Fact]
    public void PurchaseShowsOffersThenConfirmationAndMarketAnswersUnpaid()
    {
        GameRun.Start();
        OpenPack("Castles");
        // While the offers panel is open, the page's Purchase button must be disabled.
        GameRun.Click("Try/Purchase");
        Wait(1);
        string offers = GameRun.Screen;
        Assert.Contains("Text \"Buy Castles\"", offers);
        Assert.Contains("Text \"Watch a video to unlock this picture\"", offers);
        Assert.Contains("Purchase (disabled)", offers);

        // The first intercept's Buy closes the offers panel and opens the confirmation dialog for
        // the pack at $0.99.
        GameRun.Click("0 Intercept/Buy");
        Wait(1);
        Assert.DoesNotContain("InterceptContainer", GameRun.Screen);
        Assert.Contains("Text \"You are going to buy Castles for $0.99\"", GameRun.Screen);

        // With the market's default unpaid answer, the dialog closes, Purchase is enabled again,
        // the list keeps its Purchase Icon, and the pack's balance stays 0.
        GameRun.Click(Yes);
        Wait(1);
        Assert.DoesNotContain("PurchaseConfirmationDialog", GameRun.Screen);
        Assert.Contains("Purchase *", Part("Preview Options"));
        Assert.Contains("Purchase Icon", Part("Package Castles"));
        Assert.Equal(0, StoreInventory.GetItemBalance("puzzles.pack.castles"));
    }

    [Fact]
    public void ClosingOffersOrAnsweringNoGivesThePurchaseButtonBack()
    {
        GameRun.Start();
        OpenPack("Castles");
        GameRun.Click("Try/Purchase");
        Wait(1);
        // Closing the offers panel without buying must also give the Purchase button back.
        GameRun.Click("InterceptContainer/Close");
        Wait(1);
        Assert.DoesNotContain("InterceptContainer", GameRun.Screen);
        Assert.Contains("Purchase *", Part("Preview Options"));

        GameRun.Click("Try/Purchase");
        Wait(1);
        GameRun.Click("0 Intercept/Buy");
        Wait(1);
        GameRun.Click(No);
        Wait(1);
        Assert.DoesNotContain("PurchaseConfirmationDialog", GameRun.Screen);
        Assert.Contains("Purchase *", Part("Preview Options"));
    }

    [Fact]
    public void MarketSuccessSetByTheTestMakesThePackDownloadable()
    {
        GameRun.Start();
        OpenPack("Castles");
        GameRun.Click("Try/Purchase");
        Wait(1);
        GameRun.Click("0 Intercept/Buy");
        Wait(1);
        // The flag is on only for the Yes click and is turned off in finally even if the click
        // throws.
        SoomlaStore.SimulateMarketPurchaseSuccess = true;
        try { GameRun.Click(Yes); }
        finally { SoomlaStore.SimulateMarketPurchaseSuccess = false; }
        Wait(3);
        // A paid pack gets a balance of 1 and turns downloadable, both on its page and in its list
        // icon.
        Assert.Equal(1, StoreInventory.GetItemBalance("puzzles.pack.castles"));
        Assert.DoesNotContain("PurchaseConfirmationDialog", GameRun.Screen);
        Assert.Contains("Preview Options/Download *", GameRun.Screen);
        Assert.Contains("Download Icon", Part("Package Castles"));
        Assert.DoesNotContain("Purchase Icon", Part("Package Castles"));
    }

    [Fact]
    public void CoinPricedPackIsPaidFromTheBalance()
    {
        GameRun.Start();
        // Gardens is priced in coins: a balance of 600 minus its price leaves 100, so the price is
        // 500. The other test sets 499, one coin short.
        SetCoins(600);
        OpenPack("Gardens");
        GameRun.Click("Preview Options/Purchase");
        Wait(3);
        Assert.Equal(100, StoreInventory.GetItemBalance(Coin));
        Assert.Equal(1, StoreInventory.GetItemBalance("puzzles.pack.gardens"));
        Assert.DoesNotContain("PurchaseConfirmationDialog", GameRun.Screen);
        Assert.Contains("Preview Options/Download *", GameRun.Screen);
        Assert.Contains("Download Icon", Part("Package Gardens"));
    }

    [Fact]
    public void ShortBalanceOpensTheCoinsViewAndBuysNothing()
    {
        GameRun.Start();
        SetCoins(499);
        OpenPack("Gardens");
        GameRun.Click("Preview Options/Purchase");
        Wait(1);
        // When the balance is short, the coins view opens, and both the coin balance and the
        // pack's state stay unchanged.
        Assert.Contains("Get more coins", Part("CURRENCY_VIEW"));
        Assert.Contains("Purchase *", Part("Preview Options"));
        Assert.Equal(499, StoreInventory.GetItemBalance(Coin));
        Assert.Equal(0, StoreInventory.GetItemBalance("puzzles.pack.gardens"));
        Assert.Contains("Purchase Icon", Part("Package Gardens"));
    }

    [Fact]
    public void WithoutOffersTheBannersPanelSellsTheBundleOrThePackAlone()
    {
        // Everything from the offers key up to the bundles key is replaced with an empty offers
        // array. Without offers, the intercept panel falls back to banners.
        GameRun.StartEdited(json => json.Substring(0, json.IndexOf("\"offers\": [")) + "\"offers\": [],\n  " + json.Substring(json.IndexOf("\"bundles\"")));
        OpenPack("Castles");
        GameRun.Click("Try/Purchase");
        Wait(1);
        string panel = Part("InterceptContainer");
        Assert.Contains("Text \"All packs\"", panel);
        Assert.Contains("Label \"Buy \"Castles\" only\"", panel);

        // Tapping the first intercept buys the bundle at $1.99, while its Default button buys the
        // pack alone at $0.99.
        GameRun.Click("0 Intercept");
        Wait(1);
        Assert.DoesNotContain("InterceptContainer", GameRun.Screen);
        Assert.Contains("Text \"You are going to buy All packs for $1.99\"", GameRun.Screen);
        GameRun.Click(No);
        Wait(1);

        GameRun.Click("Try/Purchase");
        Wait(1);
        GameRun.Click("InterceptContainer/Default");
        Wait(1);
        Assert.Contains("Text \"You are going to buy Castles for $0.99\"", GameRun.Screen);
    }

    [Fact]
    public void MyImagesPastItsFreeCountAsksForItsPurchase()
    {
        // Before the run starts, two images are written into the app's MyImages folder, and the
        // catalogue JSON is left unchanged.
        GameRun.StartEdited(json =>
        {
            string folder = Path.Combine(Application.persistentDataPath, "DLC", "MyImages");
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "1.jpg"), Host.SampleContent.Png(640, 480));
            File.WriteAllBytes(Path.Combine(folder, "2.jpg"), Host.SampleContent.Png(640, 480));
            return json;
        });
        OpenPack("MyImages");
        GameRun.Click("Preview Grid Button");
        Wait(2);
        // The test expects the second image to be past My Images' free count. Its New Game must
        // therefore ask for the unlock instead of leaving the "menu" scene.
        GameRun.Click("Preview Image#2");
        Wait(2);
        GameRun.Click("New Game");
        Wait(1);
        Assert.Contains("Text \"Unlock unlimited puzzles from your own images and photos for $1.99\"", GameRun.Screen);
        Assert.Equal("menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
