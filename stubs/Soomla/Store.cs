// Stands in for Soomla Store: the store's items, the balances (kept in PlayerPrefs), events and the market.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	/// <summary>
	/// Only currencies and goods are asked for; Soomla's IStoreAssets also supplies a version,
	/// currency packs and categories, none of which this stub registers.
	/// </summary>
	public interface IStoreAssets
	{
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
	}

	public static class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized = delegate { };
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
		public static Action OnRestoreTransactionsStarted = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
	}

	public static class SoomlaStore
	{
		// Test-only: no production code or host sets it. Unset, the market cancels every purchase (unpaid).
		public static bool SimulateMarketPurchaseSuccess;

		public static bool Initialized { get; private set; }

		public static void Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.SetStoreAssets(storeAssets);
			Initialized = true;
			StoreEvents.OnSoomlaStoreInitialized();
		}

		public static void BuyMarketItem(string productId, string payload)
		{
			PurchasableVirtualItem item = StoreInfo.GetPurchasableItemWithProductId(productId);
			StoreEvents.OnMarketPurchaseStarted(item);
			if (!SimulateMarketPurchaseSuccess)
			{
				StoreEvents.OnMarketPurchaseCancelled(item);
				return;
			}
			StoreEvents.OnMarketPurchase(item, payload, new Dictionary<string, string>());
			item.Give(1);
			StoreEvents.OnItemPurchased(item, payload);
		}

		// The market holds no purchases, so there is nothing to restore.
		public static void RestoreTransactions()
		{
			StoreEvents.OnRestoreTransactionsStarted();
			StoreEvents.OnRestoreTransactionsFinished(true);
		}
	}

	public static class StoreInfo
	{
		public static List<VirtualCurrency> Currencies = new List<VirtualCurrency>();
		public static List<VirtualGood> Goods = new List<VirtualGood>();
		static Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
		static Dictionary<string, PurchasableVirtualItem> marketItems = new Dictionary<string, PurchasableVirtualItem>();

		public static void SetStoreAssets(IStoreAssets storeAssets)
		{
			Currencies = new List<VirtualCurrency>(storeAssets.GetCurrencies());
			Goods = new List<VirtualGood>(storeAssets.GetGoods());
			items.Clear();
			marketItems.Clear();
			foreach (VirtualItem item in Currencies) items[item.ItemId] = item;
			foreach (PurchasableVirtualItem item in Goods) Add(item);
		}

		static void Add(PurchasableVirtualItem item)
		{
			items[item.ItemId] = item;
			PurchaseWithMarket market = item.PurchaseType as PurchaseWithMarket;
			if (market != null) marketItems[market.MarketItem.ProductId] = item;
		}

		public static VirtualItem GetItemByItemId(string itemId)
		{
			VirtualItem item;
			if (itemId != null && items.TryGetValue(itemId, out item)) return item;
			throw new VirtualItemNotFoundException("ItemId", itemId);
		}

		// By market product id; an item priced in virtual currency is found by its item id.
		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
		{
			PurchasableVirtualItem item;
			if (productId != null && marketItems.TryGetValue(productId, out item)) return item;
			VirtualItem other;
			if (productId != null && items.TryGetValue(productId, out other) && other is PurchasableVirtualItem) return (PurchasableVirtualItem)other;
			throw new VirtualItemNotFoundException("ProductId", productId);
		}
	}

	public static class StoreInventory
	{
		public static void BuyItem(string itemId) { BuyItem(itemId, ""); }

		public static void BuyItem(string itemId, string payload)
		{
			((PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId)).Buy(payload);
		}

		public static int GetItemBalance(string itemId)
		{
			StoreInfo.GetItemByItemId(itemId);
			return PlayerPrefs.GetInt(Key(itemId), 0);
		}

		public static void GiveItem(string itemId, int amount) { StoreInfo.GetItemByItemId(itemId).Give(amount); }

		// A balance never goes below zero.
		internal static int ChangeBalance(VirtualItem item, int amount)
		{
			int before = PlayerPrefs.GetInt(Key(item.ItemId), 0);
			int balance = Math.Max(0, before + amount);
			PlayerPrefs.SetInt(Key(item.ItemId), balance);
			PlayerPrefs.Save();
			if (item is VirtualCurrency) StoreEvents.OnCurrencyBalanceChanged((VirtualCurrency)item, balance, balance - before);
			else if (item is VirtualGood) StoreEvents.OnGoodBalanceChanged((VirtualGood)item, balance, balance - before);
			return balance;
		}

		static string Key(string itemId) { return "soomla.balance." + itemId; }
	}
}
