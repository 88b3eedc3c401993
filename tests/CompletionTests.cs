/*
 * Plays puzzles to the end and follows the completion screens: rewards and time on the
 * Congratulations view, its Restart, Next, Mail and Quit buttons, the Finish view's own buttons,
 * and the no-ads offer that stands between most of them and the next game. DeclineNoAds takes the
 * offer's Cancel route, and purchases succeed only while SimulateMarketPurchaseSuccess is set.
 */
using System;
using System.IO;
using Assets.Scripts.Shared.Statistics;
using Store.Utils;
using UnityEngine;
using Xunit;

public class CompletionTests
{
    const string NoAdsInfo = "labelMessage \"Remove the ads for good?\"";

    // An exit of the Congratulations screen as a user declines the no-ads offer.
    static void DeclineNoAds(bool infoExpected)
    {
        GameRun.Click("PopUpNoAdsView/btnCancel");
        // The explaining popup follows a Cancel only on the first decline, as the Next test shows:
        // expected for i = 1, not for 2 or 3.
        Assert.Equal(infoExpected, GameRun.Screen.Contains(NoAdsInfo));
        if (infoExpected) GameRun.Click("PopUpOKView/btnOk");
        FrameLoop.Run(6);
    }

    [Fact]
    public void SolvedPuzzleShowsTimePiecesAndRewardsThenRestarts()
    {
        InGame.Start();
        // Coins and both rewards are read before solving, since a completed picture is paid less
        // afterwards, as EconomicsManagerTests shows.
        int coins = StoreHelper.GetCurrencyCoinsCount();
        int reward = EconomicsManager.GetClaimableCoinsRewardForMode("JuicyFruits", 0, GameState.Mode, false);
        int piggy = EconomicsManager.GetPiggyRewardForMode("JuicyFruits", 0, GameState.Mode, false);
        FrameLoop.Run(5);
        InGame.Solve();                                          // 20 drags of 0.7 s
        // The 5 seconds before, 14 s of drags and the second after give a time in the twenties; it
        // is read at once and must not change over the next 5 seconds.
        string time = Statistics.GetGameDurationFormatted();
        FrameLoop.Run(5);
        string screen = GameRun.Screen;
        Assert.Equal(time, Statistics.GetGameDurationFormatted());
        Assert.StartsWith("00:2", time);
        Assert.Contains("TimerLabel \"" + time + "\"", screen);
        Assert.Contains("piecesCountLabel \"20\"", screen);
        Assert.Contains("coinsCountLabel \"" + reward + "\"", screen);
        Assert.Contains("labelPiggyBank \"+" + piggy + "\"", screen);
        Assert.True(reward > 0);
        Assert.Equal(coins + reward, StoreHelper.GetCurrencyCoinsCount());
        Assert.Equal(EconomicsManager.InitialPiggyBankBalance + piggy, SettingsManager.GetInt("piggy_bank_balance"));

        Puzzle solved = Puzzle.Instance;
        GameRun.Click("CONGRATULATIONS_VIEW/btnRestart");
        Assert.DoesNotContain("CONGRATULATIONS_VIEW", GameRun.Screen);
        // Buy fails while the market answers unpaid, so the offer stays and Cancel leads on to the
        // restart: a new Puzzle on the first picture with every piece off the field.
        GameRun.Click("PopUpNoAdsView/btnBuy");                 // the market answers unpaid
        DeclineNoAds(true);
        Assert.NotSame(solved, Puzzle.Instance);
        Assert.Equal(0, GameState.GetIndex());
        Assert.DoesNotContain(Puzzle.Instance.Pieces, p => p.onField);
        Assert.True(Puzzle.Instance.IsGamePlaying);

        // No-ads bought later does not run the declined screen's restart again.
        Puzzle restarted = Puzzle.Instance;
        Soomla.Store.SoomlaStore.SimulateMarketPurchaseSuccess = true;
        try { DLC.Purchases.StoreEventHandler.StartPurchase("puzzles.feature.noads"); }
        finally { Soomla.Store.SoomlaStore.SimulateMarketPurchaseSuccess = false; }
        FrameLoop.Run(6);
        Assert.Same(restarted, Puzzle.Instance);
    }

    [Fact]
    public void NextGoesThroughTheNoAdsOfferEachTimeAndWrapsToTheFirstPicture()
    {
        InGame.Start();
        for (int i = 1; i <= 3; i++)
        {
            InGame.Solve();
            GameRun.Click("CONGRATULATIONS_VIEW/btnNext");
            DeclineNoAds(i == 1);
            // The index goes 1, 2, 0: Next wraps after three pictures, and the texture path ends
            // with the index, as in 0.png.
            Assert.Equal(i % 3, GameState.GetIndex());
            Assert.EndsWith(i % 3 + ".png", GameState.CurrentPicture.TexturePath);
            Assert.True(Puzzle.Instance.IsGamePlaying);
        }
    }

    [Fact]
    public void CloseAsksToBuyNoAdsMailFailsWithAPopup()
    {
        InGame.Start();
        InGame.Solve();
        GameRun.Click("CONGRATULATIONS_VIEW/btnMail");
        // The mail button finds no account here and answers with a popup, which its overlay
        // closes.
        Assert.Contains("labelMessage \"No mail account is set up.\"", GameRun.Screen);
        GameRun.Click("PopUpOKView/btnOverlay");
        Assert.DoesNotContain("PopUpOKView", GameRun.Screen);

        GameRun.Click("CONGRATULATIONS_VIEW/btnQuit");
        GameRun.Click("PopUpNoAdsView/btnBuy");                 // the market answers unpaid
        FrameLoop.Run(2);
        // An unpaid Buy keeps the offer open; a paid one leads back to the pack's page with no-ads
        // recorded.
        Assert.Contains("PopUpNoAdsView", GameRun.Screen);
        Soomla.Store.SoomlaStore.SimulateMarketPurchaseSuccess = true;
        try { GameRun.Click("PopUpNoAdsView/btnBuy"); }
        finally { Soomla.Store.SoomlaStore.SimulateMarketPurchaseSuccess = false; }
        FrameLoop.Run(8);
        Assert.Contains("Page_JuicyFruits", GameRun.Screen);
        Assert.True(AdsManager.isNoAdsPurchased);
    }

    [Fact]
    public void FinishScreenTogglesBoardSetsWallpaperSharesAndExits()
    {
        InGame.Start();
        // The Finish view is opened directly instead of by solving the puzzle.
        GameRun.Show("FinishGameViewController");
        Transform field = Puzzle.Instance.containerField;
        GameRun.Click("FINISH_GAME_VIEW/btnUpdatePuzzle");
        Assert.False(field.gameObject.activeSelf);
        Assert.Equal(1f, InGame.HintAlpha);
        GameRun.Click("FINISH_GAME_VIEW/btnUpdatePuzzle");
        Assert.True(field.gameObject.activeSelf);
        Assert.Equal(0.2f, InGame.HintAlpha);

        // The wallpaper call is checked through the console line it writes, so Console.Out is
        // swapped for a StringWriter and restored in finally even if the click throws.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { GameRun.Click("FINISH_GAME_VIEW/btnSetAsWallpaper"); }
        finally { Console.SetOut(console); }
        Assert.Contains("wallpaper set to " + GameState.CurrentPicture.TexturePath, log.ToString());

        GameRun.Click("FINISH_GAME_VIEW/btnSendEmail");
        Assert.Contains("No mail account is set up.", GameRun.Screen);
        GameRun.Click("PopUpOKView/btnOk");
        Assert.DoesNotContain("PopUpOKView", GameRun.Screen);

        // Exit also passes through the no-ads offer and its explaining popup before returning to
        // the pack's page.
        GameRun.Click("FINISH_GAME_VIEW/btnExit");
        DeclineNoAds(true);
        FrameLoop.Run(4);
        Assert.Contains("Page_JuicyFruits", GameRun.Screen);
    }
}
