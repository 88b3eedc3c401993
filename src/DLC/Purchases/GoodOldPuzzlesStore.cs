using System.Collections.Generic;
using Soomla.Store;

namespace DLC.Purchases
{
    /// <summary>
    /// Soomla store assets: coins, magnets, no-ads, My Images and the trading items of the content.
    /// </summary>
    public class GoodOldPuzzlesStore : IStoreAssets
    {
        public const int MAGNET_COST = 10;

        public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency("Coins", "Puzzle coins", "puzzle.currency.coin");

        public static VirtualGood MAGNET_POWER_UP = new SingleUseVG("Magnet", "Finds a piece for you", "puzzle.powerups.magnet",
            new PurchaseWithVirtualItem(COIN_CURRENCY.ItemId, MAGNET_COST));

        public static VirtualGood NO_ADS = new LifetimeVG("No Ads", "Removes the ads", "puzzles.feature.noads",
            new PurchaseWithMarket("puzzles.feature.noads", 1.99));

        public static VirtualGood SET_MYIMAGES = new LifetimeVG("My Images", "Unlimited puzzles from your own images", "puzzles.feature.myimages",
            new PurchaseWithMarket("puzzles.feature.myimages", 1.99));

        public VirtualCurrency[] GetCurrencies()
        {
            return new VirtualCurrency[] { COIN_CURRENCY };
        }

        // A lifetime good per trading item of the content, sold on the market or for coins, then the fixed
        // goods the content does not list.
        public VirtualGood[] GetGoods()
        {
            List<VirtualGood> goods = new List<VirtualGood>();
            foreach (TradingItem tradingItem in Content.Instance.TradingItems)
            {
                PurchaseType purchase = tradingItem.IsPurchasedWithMarket ?
                    (PurchaseType)new PurchaseWithMarket(tradingItem.ProductID, tradingItem.Price) :
                    new PurchaseWithVirtualItem(COIN_CURRENCY.ItemId, (int)tradingItem.Price);
                goods.Add(new LifetimeVG(tradingItem.Name, string.Empty, tradingItem.ItemID, purchase));
            }
            foreach (VirtualGood good in new VirtualGood[] { MAGNET_POWER_UP, NO_ADS, SET_MYIMAGES })
            {
                if (!goods.Exists(other => other.ItemId == good.ItemId))
                {
                    goods.Add(good);
                }
            }
            return goods.ToArray();
        }

        public static bool isItemPurchased(string itemId)
        {
            StoreEventHandler.Init();
            try
            {
                return StoreInventory.GetItemBalance(itemId) > 0;
            }
            catch (VirtualItemNotFoundException)
            {
                // A trading item of content read after the store assets were registered.
                RestorePurchasesService.RefreshVirtualItems();
                return StoreInventory.GetItemBalance(itemId) > 0;
            }
        }

        public static bool IsMyImagesPurchased()
        {
            return isItemPurchased(SET_MYIMAGES.ItemId);
        }

        // The item of a product ID: a content trading item's, else the fixed item with that ID.
        internal static PurchasableVirtualItem GetPurchasableItem(string productId)
        {
            StoreEventHandler.Init();
            TradingItem tradingItem = Content.Instance.TradingItems.Find(item => item.ProductID == productId);
            return (PurchasableVirtualItem)StoreInfo.GetItemByItemId(tradingItem != null ? tradingItem.ItemID : productId);
        }

        internal static string GetProductId(PurchasableVirtualItem item)
        {
            PurchaseWithMarket market = item.PurchaseType as PurchaseWithMarket;
            TradingItem tradingItem = Content.GetTradingItemByItemID(item.ItemId);
            return market != null ? market.MarketItem.ProductId : tradingItem != null ? tradingItem.ProductID : item.ItemId;
        }
    }
}
