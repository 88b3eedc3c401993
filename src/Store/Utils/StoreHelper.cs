using DLC.Purchases;
using Game.UI.Trading;
using Assets.Scripts.Shared.Engine.UI;
using Soomla.Store;

namespace Store.Utils
{
    /// <summary>
    /// Coins, magnets and purchases for the screens outside the menu's purchase flow.
    /// </summary>
    public static class StoreHelper
    {
        public static int MagnetCost
        {
            get { return GoodOldPuzzlesStore.MAGNET_COST; }
        }

        public static int CurrencyMagnetCount
        {
            get { return GetBalance(GoodOldPuzzlesStore.MAGNET_POWER_UP.ItemId); }
        }

        public static int GetCurrencyCoinsCount()
        {
            return GetBalance(GoodOldPuzzlesStore.COIN_CURRENCY.ItemId);
        }

        // Buys count items for their coin price, one at a time, stopping when the coins run short.
        public static void BuyPowerUp(string itemId, int count)
        {
            PurchasableVirtualItem item = GoodOldPuzzlesStore.GetPurchasableItem(itemId);
            for (int i = 0; i < count && item.CanAfford(); i++)
            {
                StoreInventory.BuyItem(itemId);
            }
        }

        // In the menu, the menu's purchase flow; elsewhere market items go to the market, coin items are
        // bought when affordable, else the coin store opens.
        public static void PurchaseConfirmed(string productId)
        {
            if (UIManager.Available)
            {
                UIManager.Instance.PurchaseConfirmed(productId);
                return;
            }
            PurchasableVirtualItem item = GoodOldPuzzlesStore.GetPurchasableItem(productId);
            if (item.PurchaseType is PurchaseWithMarket || item.CanAfford())
            {
                StoreEventHandler.StartPurchase(productId);
            }
            else
            {
                NavigationController.PushViewController(new StoreCoinsViewController());
            }
        }

        public static void PurchaseItemFromStorePreview(string productId)
        {
            PurchaseConfirmed(productId);
        }

        private static int GetBalance(string itemId)
        {
            StoreEventHandler.Init();
            return StoreInventory.GetItemBalance(itemId);
        }
    }
}
