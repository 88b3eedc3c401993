using Soomla.Store;

namespace DLC.Purchases
{
    /// <summary>
    /// Restores the market purchases of the player and keeps the store's virtual items in step with the content.
    /// </summary>
    public static class RestorePurchasesService
    {
        private static bool _restoring;

        // True when the last restoration brought back a market purchase not owned here yet; the next one clears it.
        public static bool IsOldMarketPurchasedRestored { get; private set; }

        public static void RestorePurchases()
        {
            StoreEventHandler.Init();
            _restoring = true;
            IsOldMarketPurchasedRestored = false;
            SoomlaStore.RestoreTransactions();
        }

        // Registers the store assets again, with the trading items of the current content.
        public static void RefreshVirtualItems()
        {
            StoreEventHandler.Init();
            SoomlaStore.Initialize(new GoodOldPuzzlesStore());
        }

        internal static void MarketPurchaseArrived(PurchasableVirtualItem item)
        {
            // Soomla reports a market purchase before it gives the item, so a zero balance means a new one.
            if (_restoring && StoreInventory.GetItemBalance(item.ItemId) == 0)
            {
                IsOldMarketPurchasedRestored = true;
            }
        }

        internal static void RestoreFinished()
        {
            _restoring = false;
        }
    }
}
