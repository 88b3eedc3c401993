using Soomla.Store;
using UnityEngine;
using Xunit;

// Restore purchases: the settings button restores, the menu's packs follow the store's balances, the label changes.
public class RestoreTests
{
    [Fact]
    public void RestoreUpdatesThePacksAndTheLabel()
    {
        GameRun.Start();
        // The store holds Castles (bought before) while the menu still sells it.
        StoreInventory.GiveItem("puzzles.pack.castles", 1);
        Assert.Contains("Purchase Icon", PurchaseTests.Part("Package Castles"));

        GameRun.Click("Settings Button");
        FrameLoop.Run(1);
        GameRun.Click("Settings Window/Restore");
        FrameLoop.Run(1);
        Assert.Contains("Download Icon", PurchaseTests.Part("Package Castles"));
        Assert.DoesNotContain("Purchase Icon", PurchaseTests.Part("Package Castles"));
        Assert.Contains("Purchase Icon", PurchaseTests.Part("Package Gardens"));

        GameRun.Click("Settings Button");
        FrameLoop.Run(1);
        Assert.Contains("Label \"Purchases restored successfully!\"", PurchaseTests.Part("Restore (disabled)"));
    }
}
