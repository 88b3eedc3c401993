/*
 * Tests two popups: the magnet purchase view and the expiry prompt for an image-of-the-day
 * picture. The magnet slider is capped both by the coins held and at twenty. Coins are set by
 * giving the difference to a target balance, so each step starts from a known count.
 * StartDailyGame injects a one-picture daily pack into the served content and starts it through
 * the menu. WaitUntil blocks in real time until that picture's window has closed, after which
 * frames are run for the game to react.
 */
using System;
using System.IO;
using System.Threading;
using Store.Utils;
using UnityEngine;
using Xunit;

public class GamePopupsTests
{
    static void OpenMagnets()
    {
        GameRun.Show("MagnetViewController");
    }

    [Fact]
    public void MagnetSliderBuysUpToTwentyAffordableMagnetsForCoins()
    {
        InGame.Start();
        // 25 magnets' worth of coins, so the slider maximum of 20 checked below comes from the cap
        // and not from the balance.
        int cost = StoreHelper.MagnetCost, coins = 25 * cost, magnets = StoreHelper.CurrencyMagnetCount;
        // GiveItem is passed the difference between target and current balance, which can be
        // negative, so the balance ends at exactly the target.
        Soomla.Store.StoreInventory.GiveItem("puzzle.currency.coin", coins - StoreHelper.GetCurrencyCoinsCount());
        OpenMagnets();
        Assert.Contains("MaxValueLabel \"20\"", GameRun.Screen);
        // A slider value of 1 selects the maximum: 20 magnets for 20 * cost coins.
        GameRun.Slide("MAGNET_VIEW/slider", 1f);
        Assert.Contains("MagnetCountLabel \"20\"", GameRun.Screen);
        Assert.Contains("MagnetCostLabel \"" + 20 * cost + "\"", GameRun.Screen);
        GameRun.Click("MAGNET_VIEW/btnBuyMagnet");
        Assert.DoesNotContain("MAGNET_VIEW", GameRun.Screen);
        Assert.Equal(coins - 20 * cost, StoreHelper.GetCurrencyCoinsCount());
        Assert.Equal(magnets + 20, StoreHelper.CurrencyMagnetCount);

        // After the first purchase 5 * cost coins remain, so the difference here is -2 * cost - 1.
        // That leaves 3 * cost - 1 coins, one short of three magnets, so the maximum is 2.
        Soomla.Store.StoreInventory.GiveItem("puzzle.currency.coin", 3 * cost - 1 - StoreHelper.GetCurrencyCoinsCount());
        OpenMagnets();
        Assert.Contains("MaxValueLabel \"2\"", GameRun.Screen);
        GameRun.Click("MAGNET_VIEW/btnBuyMagnet");              // the slider untouched: one
        Assert.Equal(magnets + 21, StoreHelper.CurrencyMagnetCount);
        OpenMagnets();
        // Buying one magnet left 2 * cost - 1 coins, so even the full slider allows only 1.
        GameRun.Slide("MAGNET_VIEW/slider", 1f);
        Assert.Contains("MagnetCountLabel \"1\"", GameRun.Screen);
        // Tapping the overlay closes the view without buying; the magnet count stays at magnets +
        // 21.
        GameRun.Click("MAGNET_VIEW/Overlay");
        Assert.DoesNotContain("MAGNET_VIEW", GameRun.Screen);
        Assert.Equal(magnets + 21, StoreHelper.CurrencyMagnetCount);
    }

    // The sample content plus an image-of-the-day pack "Daily" (in the main section) whose one picture's
    // window ends at the given time; a game of it started from its page as a user does.
    static void StartDailyGame(DateTime pictureEnds)
    {
        // The pack spans yesterday to two days ahead, so only the picture's end time, given to the
        // second, decides when it expires.
        string day = "yyyy-MM-dd", time = "yyyy-MM-ddTHH:mm:ss";
        string daily = "{\"alias\":\"Daily\",\"name\":\"Daily\",\"description\":\"Image of the day\",\"type\":\"image_of_the_day\",\"version\":1," +
            "\"url_location\":\"packs/JuicyFruits\",\"archive\":\"pack.zip\",\"cover\":\"cover.png\",\"paid\":true,\"item_id\":\"puzzles.iotd.daily\"," +
            "\"cost\":\"$0.99\",\"date_from\":\"" + DateTime.Now.AddDays(-1).ToString(day) + "\",\"date_to\":\"" + DateTime.Now.AddDays(2).ToString(day) + "\"," +
            "\"pictures\":[{\"filename\":\"0.png\",\"description\":\"Daily\",\"free\":false,\"date_from\":\"" + DateTime.Now.ToString(day) +
            "\",\"date_to\":\"" + pictureEnds.ToString(time) + "\"}]}";
        // Text edits on the content JSON: the pack goes first in the packs array, its alias goes
        // before JuicyFruits in a section's list, and a matching market trading item is added.
        // Each Replace needs the exact whitespace of the sample file; a pattern that does not
        // match leaves the text as it was.
        GameRun.StartEdited(json => json.Replace("\"packs\": [\n    ", "\"packs\": [\n    " + daily + ",\n    ")
            .Replace("\"packs\":[\"JuicyFruits\"", "\"packs\":[\"Daily\",\"JuicyFruits\"")
            .Replace("\"trading_items\": [\n    ", "\"trading_items\": [\n    {\"item_id\":\"puzzles.iotd.daily\",\"product_id\":\"puzzles.iotd.daily\",\"name\":\"Daily\",\"market\":true,\"price\":0.99},\n    "));
        // From the reopened pack page, go back to the menu, open Daily, download it and start a
        // new game.
        GameRun.Click("Back Button");
        FrameLoop.Run(2);
        GameRun.Click("Package Daily");
        FrameLoop.Run(2);
        GameRun.Click("Download");
        FrameLoop.Run(4);
        GameRun.Click("New Game");
        FrameLoop.Run(4);
    }

    static void WaitUntil(DateTime end)
    {
        TimeSpan left = end - DateTime.Now;
        // Sleeps the remaining real time plus 300 ms of margin; an end already passed sleeps
        // nothing.
        if (left > TimeSpan.Zero) Thread.Sleep(left + TimeSpan.FromMilliseconds(300));
    }

    [Fact]
    public void ExpiredImageOfTheDayOffersToBuyItOnlyOnceItsWindowEnds()
    {
        // Ten seconds leave room for setup and the first 61 frames, so the first check runs while
        // the picture is still valid.
        DateTime ends = DateTime.Now.AddSeconds(10);
        StartDailyGame(ends);
        Assert.Equal("Daily", GameState.CurrentPicture.PictureSetAlias);
        FrameLoop.Run(61);
        Assert.DoesNotContain("PopUpYesNoView", GameRun.Screen);

        WaitUntil(ends);
        // Once the window has ended, 60 frames give the game time to notice and raise the prompt.
        FrameLoop.Run(60);
        Assert.Contains("labelMessage \"The image of the day has expired. Buy it?\"", GameRun.Screen);
        GameRun.Click("PopUpYesNoView/btnYes");                 // the market answers unpaid
        FrameLoop.Run(2);
        Assert.Contains("PopUpYesNoView", GameRun.Screen);
        // With simulated market success on, Yes completes the purchase. The finally resets the
        // flag so later tests get unpaid answers again.
        Soomla.Store.SoomlaStore.SimulateMarketPurchaseSuccess = true;
        try { GameRun.Click("PopUpYesNoView/btnYes"); }
        finally { Soomla.Store.SoomlaStore.SimulateMarketPurchaseSuccess = false; }
        FrameLoop.Run(2);
        Assert.DoesNotContain("PopUpYesNoView", GameRun.Screen);
        Assert.True(Puzzle.Instance.IsGamePlaying);
        // Another 60 frames with no prompt show that the bought picture is not asked about again.
        FrameLoop.Run(60);
        Assert.DoesNotContain("PopUpYesNoView", GameRun.Screen);
    }

    [Fact]
    public void ExpiredImageOfTheDayDeclinedLeavesForTheMenu()
    {
        DateTime ends = DateTime.Now.AddSeconds(6);
        StartDailyGame(ends);
        WaitUntil(ends);
        FrameLoop.Run(60);
        // Declining leaves the game: eight frames later the main menu is shown and the game menu
        // is gone.
        GameRun.Click("PopUpYesNoView/btnNo");
        FrameLoop.Run(8);
        Assert.Contains("UI Root/Menu", GameRun.Screen);
        Assert.DoesNotContain("GAME_MENU", GameRun.Screen);
    }
}
