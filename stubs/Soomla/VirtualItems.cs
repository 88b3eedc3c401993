// Stands in for Soomla Store's virtual items, purchase types and exceptions.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Soomla.Store
{
	public abstract class VirtualItem
	{
		public string Name;
		public string Description;

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}

		public string ItemId { get; protected set; }

		public virtual int Give(int amount) { return StoreInventory.ChangeBalance(this, amount); }
		public int Take(int amount) { return StoreInventory.ChangeBalance(this, -amount); }
		public int GetBalance() { return StoreInventory.GetItemBalance(ItemId); }
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
			purchaseType.AssociatedItem = this;
		}

		public bool CanAfford() { return PurchaseType.CanAfford(); }

		public void Buy(string payload)
		{
			if (CanBuy()) PurchaseType.Buy(payload);
		}

		protected virtual bool CanBuy() { return true; }
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	// Owned once: its balance is 0 or 1, and it is not bought again while owned.
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }

		public override int Give(int amount)
		{
			return base.Give(Math.Min(amount, 1 - GetBalance()));
		}

		protected override bool CanBuy() { return GetBalance() < 1; }
	}

	public class MarketItem
	{
		public string ProductId;
		public double Price;
		public string MarketPriceAndCurrency;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
			// MarketPriceAndCurrency here is always a dollar string with two decimals built from
			// Price (0.99 gives "$0.99"), whereas Soomla fills it from the market's localized
			// price.
			MarketPriceAndCurrency = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
		}
	}

	public abstract class PurchaseType
	{
		public PurchasableVirtualItem AssociatedItem;

		public abstract void Buy(string payload);
		public abstract bool CanAfford();
	}

	// Paid with real money through the market (SoomlaStore.BuyMarketItem).
	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price) : this(new MarketItem(productId, price)) { }
		public PurchaseWithMarket(MarketItem marketItem) { MarketItem = marketItem; }

		public override void Buy(string payload)
		{
			StoreEvents.OnItemPurchaseStarted(AssociatedItem);
			SoomlaStore.BuyMarketItem(MarketItem.ProductId, payload);
		}

		public override bool CanAfford() { return true; }
	}

	// Paid with an amount of another virtual item (a currency), spent for real.
	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string TargetItemId;
		public int Amount;

		public PurchaseWithVirtualItem(string targetItemId, int amount)
		{
			TargetItemId = targetItemId;
			Amount = amount;
		}

		public override void Buy(string payload)
		{
			StoreEvents.OnItemPurchaseStarted(AssociatedItem);
			if (!CanAfford()) throw new InsufficientFundsException(TargetItemId);
			StoreInfo.GetItemByItemId(TargetItemId).Take(Amount);
			AssociatedItem.Give(1);
			StoreEvents.OnItemPurchased(AssociatedItem, payload);
		}

		public override bool CanAfford() { return StoreInventory.GetItemBalance(TargetItemId) >= Amount; }
	}

	public class InsufficientFundsException : Exception
	{
		public InsufficientFundsException(string itemId) : base("Not enough " + itemId + " to buy the item.") { }
	}

	public class VirtualItemNotFoundException : Exception
	{
		public VirtualItemNotFoundException(string lookupBy, string lookupVal) : base("No virtual item with " + lookupBy + " " + lookupVal + ".") { }
	}
}
