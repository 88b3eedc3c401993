/*
 * Checks the store menu's sections and offer banners through a flattened copy of the screen. It
 * covers collapsing a section, the ten-second banner rotation and how a swipe shifts it, the
 * full-screen banner offer, and the screen that downloads a bought bundle pack by pack. Offers
 * slices the flat screen down to the banner part, and BannerItems reads the banners' item IDs from
 * their components. BuyWithMarket makes the market answer paid for one click only.
 */
using System.Linq;
using DLC;
using Soomla.Store;
using UnityEngine;
using Xunit;

// Store sections and banners: expand and collapse, banner rotation, the full-screen offer and the bundle download screen.
public class SectionsAndBannersTests
{
    // The screen with each line trimmed and joined by '|', so lines read the same at any depth.
    static string Flat { get { return string.Join("|", GameRun.Screen.Split('\n').Select(l => l.Trim())); } }

    /// <summary>
    /// The slice starts at the Offers node and ends just before its name label, so banner
    /// assertions do not match lines from other sections.
    /// </summary>
    static string Offers { get { string s = Flat; int i = s.IndexOf("Offers|"); return s.Substring(i, s.IndexOf("Name \"[b]OFFERS\"") - i); } }

    /// <summary>
    /// The IDs come in hierarchy order, which is the order of the banners in the grid.
    /// </summary>
    static string[] BannerItems { get { return GameObject.Find("Offers/Scroll/Grid").GetComponentsInChildren<BannerBehaviour>().Select(b => b.ItemID).ToArray(); } }

    static void BuyWithMarket(string path)
    {
        // The flag is reset in finally, so every later click in the run sees the unpaid answer
        // again.
        SoomlaStore.SimulateMarketPurchaseSuccess = true;
        try { GameRun.Click(path); }
        finally { SoomlaStore.SimulateMarketPurchaseSuccess = false; }
    }

    [Fact]
    public void NamedSectionCollapsesAndExpands()
    {
        GameRun.Start();
        // An expanded section shows a ticked Toggle and its Scroll/Grid. Collapsed, it shows the
        // section name and a Grid without the Scroll and without the Off sprite.
        Assert.Contains("Main|Toggle [x] *|On (sprite)|Off (sprite)|Scroll/Grid|Package JuicyFruits *", Flat);

        GameRun.Click("Main/Toggle");
        FrameLoop.Run(1);
        Assert.Contains("Main|Toggle [ ] *|On (sprite)|Name \"[b]MAIN\"|Grid|Package JuicyFruits *", Flat);

        GameRun.Click("Main/Toggle");
        FrameLoop.Run(1);
        Assert.Contains("Main|Toggle [x] *|Off (sprite)|Scroll/Grid|Package JuicyFruits *", Flat);
    }

    [Fact]
    public void BannersRotateEveryTenSecondsAndABoughtBannerLeaves()
    {
        // A second banner, for Castles, is appended after the first one. The rotation must then
        // alternate between them every ten seconds: first, second, first, second.
        GameRun.StartEdited(json => json.Replace("\"intercepts\":[\"puzzles.pack.castles\"]}]",
            "\"intercepts\":[\"puzzles.pack.castles\"]},{\"item_id\":\"puzzles.pack.castles\",\"text\":\"Castles\",\"fullscreen_image\":\"banners/all_packs.png\"}]"));
        GameRun.Click("Back Button");
        string first = "Banner *|Image <all_packs 512x256>|Banner (disabled)", second = "Banner (disabled)|Image <all_packs 512x256>|Banner *";
        Assert.Contains(first, Offers);
        FrameLoop.Run(10);
        Assert.Contains(second, Offers);
        FrameLoop.Run(10);
        Assert.Contains(first, Offers);
        FrameLoop.Run(10);
        Assert.Contains(second, Offers);

        // Banner#2 is the Castles banner. Once it is bought, Castles can no longer be purchased,
        // and only the bundle banner remains, also after a restart.
        GameRun.Click("Banner#2");
        FrameLoop.Run(1);
        Assert.Contains("labelCost \"Get them all Castles\"", Flat);
        BuyWithMarket("FULLSCREEN_BANNER_VIEW/btnBuy");
        FrameLoop.Run(1);

        Assert.False(Content.GetPictureSet("Castles").CouldBePurchased);
        Assert.Equal(new[] { "puzzles.bundle.all" }, BannerItems);
        GameRun.Restart();
        Assert.Equal(new[] { "puzzles.bundle.all" }, BannerItems);
    }

    [Fact]
    public void SwipeCentresTheNextBannerAndSkipsTheNextRotation()
    {
        // Three banners are set up here: the bundle, Castles and Gardens.
        GameRun.StartEdited(json => json.Replace("\"intercepts\":[\"puzzles.pack.castles\"]}]", "\"intercepts\":[\"puzzles.pack.castles\"]}," +
            "{\"item_id\":\"puzzles.pack.castles\",\"text\":\"Castles\",\"fullscreen_image\":\"banners/all_packs.png\"},{\"item_id\":\"puzzles.pack.gardens\",\"text\":\"Gardens\",\"fullscreen_image\":\"banners/all_packs.png\"}]"));
        GameRun.Click("Back Button");
        string second = "Banner (disabled)|Image <all_packs 512x256>|Banner *|Image <all_packs 512x256>|Banner (disabled)";
        // Dragging left centres the second banner and must mark the manager as called. The next
        // ten-second tick then leaves that banner in place, and the tick after it moves to the
        // third.
        GameRun.Drag("Offers/Scroll/Grid/Banner", -200, 0);
        Assert.Contains(second, Offers);
        Assert.True(GameObject.Find("Offers/Scroll").GetComponent<BannersSetManager>().IsCalled);
        FrameLoop.Run(10);
        Assert.Contains(second, Offers);
        FrameLoop.Run(10);
        Assert.Contains("Banner (disabled)|Image <all_packs 512x256>|Banner (disabled)|Image <all_packs 512x256>|Banner *", Offers);
    }

    [Fact]
    public void BannerOpensFullScreenOfferThatMarketLeavesUnpaid()
    {
        GameRun.Start();
        GameRun.Click("Back Button");
        FrameLoop.Run(2);

        GameRun.Click("Banner");
        FrameLoop.Run(1);
        // The first banner is the bundle, "All packs", whose full-screen view offers buy, close
        // and overlay buttons.
        Assert.Contains("FULLSCREEN_BANNER_VIEW|btnBuy *|btnClose *|btnOverlay *|labelCost \"Get them all All packs\"|image <all_packs 512x256>", Flat);

        // The market's default unpaid answer leaves the view open and both packs still
        // purchasable.
        GameRun.Click("FULLSCREEN_BANNER_VIEW/btnBuy");
        FrameLoop.Run(1);
        Assert.Contains("FULLSCREEN_BANNER_VIEW", GameRun.Screen);
        Assert.True(Content.GetPictureSet("Castles").CouldBePurchased);
        Assert.True(Content.GetPictureSet("Gardens").CouldBePurchased);

        // Closing the view shows the menu's banner again.
        GameRun.Click("FULLSCREEN_BANNER_VIEW/btnClose");
        FrameLoop.Run(1);
        string screen = GameRun.Screen;
        Assert.DoesNotContain("FULLSCREEN_BANNER_VIEW", screen);
        Assert.Contains("Banner *", screen);
    }

    [Fact]
    public void BoughtBundleDownloadsEachPackThenOpensTheLast()
    {
        GameRun.Start();
        GameRun.Click("Back Button");
        FrameLoop.Run(2);
        GameRun.Click("Banner");
        FrameLoop.Run(1);

        BuyWithMarket("FULLSCREEN_BANNER_VIEW/btnBuy");
        string downloading = Flat;
        Assert.DoesNotContain("FULLSCREEN_BANNER_VIEW", downloading);
        // The bundle's purchase replaces the banner view with a download view counting packs, "1
        // of 2", starting with Gardens.
        Assert.Contains("DOWNLOADING_PACKAGES_VIEW|btnBack *|labelCountDowloaded \"1 of 2\"|labelNameAndCountPackages \"Gardens (2 images)\"", downloading);

        // Three seconds later both packs are available, and the last pack's page, Gardens, is
        // open. Since nothing is left to buy, the Offers section and the banners are gone.
        FrameLoop.Run(3);
        string screen = GameRun.Screen;
        Assert.DoesNotContain("DOWNLOADING_PACKAGES_VIEW", screen);
        Assert.Equal(PictureSetStatus.AVAILABLE, Content.GetPictureSet("Castles").Status);
        Assert.Equal(PictureSetStatus.AVAILABLE, Content.GetPictureSet("Gardens").Status);
        Assert.Contains("Page_Gardens/Page Scroller/Page Scroller Content", screen);
        Assert.DoesNotContain("Offers", screen);
        Assert.Null(GameObject.Find("Banner"));
    }

    [Fact]
    public void BundleBoughtWhileOneOfItsPacksDownloadsGetsItThenTheOther()
    {
        GameRun.Start();
        GameRun.Click("Back Button");
        FrameLoop.Run(2);
        GameRun.Click("Banner");
        FrameLoop.Run(1);
        // A pack's download (as its Download button starts it) runs until the next frame, so the buy's click comes first.
        ContentLoader.RequestArchive("Castles");
        SoomlaStore.SimulateMarketPurchaseSuccess = true;
        try { UICamera.Release(GameObject.Find("FULLSCREEN_BANNER_VIEW/btnBuy")); }
        finally { SoomlaStore.SimulateMarketPurchaseSuccess = false; }
        FrameLoop.Run(3);
        // Even with Castles already downloading, the bundle must still make Gardens available and
        // open its page.
        Assert.Equal(PictureSetStatus.AVAILABLE, Content.GetPictureSet("Gardens").Status);
        Assert.Contains("Page_Gardens", GameRun.Screen);
    }
}
