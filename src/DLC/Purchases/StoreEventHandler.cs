using System;
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using UnityEngine;

namespace DLC.Purchases
{
    /// <summary>
    /// Buys store items through Soomla and passes Soomla's store events on to the menu and game screens.
    /// </summary>
    public static class StoreEventHandler
    {
        private const string InitialBalanceGivenKey = "store.initialBalanceGiven";

        // Raised with the product ID of the bought item.
        public static event Action<string> OnItemPurchased;

        static StoreEventHandler()
        {
            StoreEvents.OnItemPurchased += onItemPurchased;
            StoreEvents.OnMarketPurchase += onMarketPurchase;
            StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
            StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
            ContentLoader.OnFetchCompleted += onContentFetched;
            SoomlaStore.Initialize(new GoodOldPuzzlesStore());

            // The first start gives the player the initial coins and magnets once.
            if (PlayerPrefs.GetInt(InitialBalanceGivenKey, 0) == 0)
            {
                StoreInventory.GiveItem(GoodOldPuzzlesStore.COIN_CURRENCY.ItemId, EconomicsManager.InitialCoinsAmount);
                StoreInventory.GiveItem(GoodOldPuzzlesStore.MAGNET_POWER_UP.ItemId, EconomicsManager.InitialMagnetAmount);
                PlayerPrefs.SetInt(InitialBalanceGivenKey, 1);
            }
        }

        // Runs the static constructor: Soomla's events hooked and the store assets registered, once.
        internal static void Init()
        {
        }

        public static void StartPurchase(string productId)
        {
            Debug.Log("StartPurchase " + productId);
            try
            {
                StoreInventory.BuyItem(GoodOldPuzzlesStore.GetPurchasableItem(productId).ItemId);
            }
            catch (Exception e)
            {
                // An unknown item or a short balance ends the purchase as a cancelled one.
                Debug.Log("Purchase of " + productId + " failed: " + e.Message);
                PurchaseCancelled(productId);
            }
        }

        private static void onItemPurchased(PurchasableVirtualItem item, string payload)
        {
            string productId = GoodOldPuzzlesStore.GetProductId(item);
            Debug.Log("Item purchased " + productId);
            // A bundle grants its items.
            StoreBundle bundle = Content.GetBundleByTradingItemID(productId);
            if (bundle != null)
            {
                bundle.TradingItems.ForEach(tradingItem => StoreInventory.GiveItem(tradingItem.ItemID, 1));
                bundle.TradingItems.ForEach(tradingItem => UpdatePackStatus(tradingItem.ProductID));
            }
            if (OnItemPurchased != null)
            {
                OnItemPurchased(productId);
            }
            if (item.ItemId == GoodOldPuzzlesStore.NO_ADS.ItemId)
            {
                AdsManager.NoAdsPurchased();
            }
            UIManager.HidePurchaseDialog(productId);
            UpdatePackStatus(productId);
            if (UIManager.Available &&
                Content.Instance.StoreSections.Values.Any(section => section.Banners.Exists(banner => banner.ItemID == item.ItemId)))
            {
                UIManager.Instance.BuyBanner(item.ItemId);
            }
        }

        // The menu's tile of a bought pack shows its new status; its open page is rebuilt without the purchase.
        private static void UpdatePackStatus(string productId)
        {
            PictureSet set = Content.GetPictureSetByProductID(productId);
            if (set == null || !UIManager.Available)
            {
                return;
            }
            set.UpdateStatus();
            UIManager.Instance.PackageStatusChanged(set);
            if (UIManager.Instance.ActivePage != null && UIManager.Instance.ActivePage.code == set.Alias)
            {
                UIManager.Instance.RebuildPackage();
            }
        }

        private static void onMarketPurchase(PurchasableVirtualItem item, string payload, Dictionary<string, string> extra)
        {
            RestorePurchasesService.MarketPurchaseArrived(item);
        }

        private static void onMarketPurchaseCancelled(PurchasableVirtualItem item)
        {
            PurchaseCancelled(GoodOldPuzzlesStore.GetProductId(item));
        }

        private static void PurchaseCancelled(string productId)
        {
            if (UIManager.Available)
            {
                UIManager.Instance.PurchaseCancelled(productId);
            }
        }

        private static void onRestoreTransactionsFinished(bool success)
        {
            RestorePurchasesService.RestoreFinished();
            if (RestorePurchasesButtonBehaviour._StoreTransactionsRestorationComplete != null)
            {
                RestorePurchasesButtonBehaviour._StoreTransactionsRestorationComplete(success);
            }
        }

        private static void onContentFetched(bool success)
        {
            // New packs bring new trading items.
            RestorePurchasesService.RefreshVirtualItems();
        }
    }
}
