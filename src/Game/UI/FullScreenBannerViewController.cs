/*
 * Shows a full-screen store banner for one trading item and lets the player buy it. The
 * constructor instantiates the banner prefab under the UI root. OnViewCreation subscribes to the
 * store's item-purchased event and DisposeView unsubscribes from it. Button handlers are attached
 * in PrepareViewBeforeShow and cleared in PrepareViewBeforeHide. When a purchase matching the
 * banner arrives, the controller unsubscribes, fires the bundle-purchased callback and pops
 * itself, then opens a download popup if any bundled item has a picture set.
 */
using System;
using Assets.Scripts.Shared.Engine.UI;
using Store;
using Store.Utils;
using UnityEngine;
using DLC;
using Soomla.Store;
using Assets.Scripts.Shared;

namespace Game.UI
{
	public class FullScreenBannerViewController : ViewControllerBase
	{
		private FullScreenBannerView _fullscreenBannerView;
		private StoreBanner _banner;

		public FullScreenBannerViewController(StoreBanner banner) : 
			base(typeof(FullScreenBannerViewController))
		{
			_banner = banner;
			viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.FULLSCREEN_BANNER_VIEW));
			_fullscreenBannerView	= viewObject.GetComponent<FullScreenBannerView>();
		}
	

		public override void OnViewCreation()
		{
			base.OnViewCreation();
			DLC.Purchases.StoreEventHandler.OnItemPurchased += OnPurchasedBanner;
		}


		public override void HandleBackAction ()
		{
			NavigationController.PopViewController();
		}


		public override void PrepareViewBeforeShow()
		{
			base.PrepareViewBeforeShow();

			UIEventListener.Get(_fullscreenBannerView.btnBuy).onClick = OnBtnBuyClick;
			// Overlay and close share one handler through chained assignment, so tapping outside
			// the banner dismisses it the same way as the close button.
			UIEventListener.Get(_fullscreenBannerView.btnOverlay).onClick = UIEventListener.Get(_fullscreenBannerView.btnClose).onClick = OnBtnCloseClick;

			LocalTextureLoader.RequestTexture(_fullscreenBannerView, _banner.LocalFullscreenImagePath,
				_fullscreenBannerView.image);

			// The gold puzzle marker is shown only for items that are not bought through the
			// market.
			_fullscreenBannerView.goldPuzzle.SetActive(!_banner.TradingItem.IsPurchasedWithMarket);
			_fullscreenBannerView.labelCost.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Fullscreen_banner") + " " + _banner.Text;
		}


		public override void PrepareViewBeforeHide()
		{
			base.PrepareViewBeforeHide();

			UIEventListener.Get(_fullscreenBannerView.btnBuy).onClick = null;
			UIEventListener.Get(_fullscreenBannerView.btnOverlay).onClick = UIEventListener.Get(_fullscreenBannerView.btnClose).onClick = null;
		}


		public override void DisposeView()
		{
			_fullscreenBannerView.Dispose();
			DLC.Purchases.StoreEventHandler.OnItemPurchased -= OnPurchasedBanner;

			base.DisposeView();
		}

		private void OnBtnBuyClick(GameObject sender)
		{
			string productId	= _banner.TradingItem.ProductID;
			Store.Utils.StoreHelper.PurchaseItemFromStorePreview(productId);
		}

		private void OnBtnCloseClick(GameObject sender)
		{
			HandleBackAction();
		}

		private void OnPurchasedBanner(string productId)
		{
			StoreBundle bundle = Content.GetBundleByTradingItemID(productId);

			// Purchases of other items, and IDs with no bundle, are ignored; unsubscribing first
			// means a repeated event for the same ID cannot pop the navigation stack a second
			// time.
			if (_banner != null && productId.Equals(_banner.ItemID) && bundle != null)
			{
				DLC.Purchases.StoreEventHandler.OnItemPurchased	-= OnPurchasedBanner;

				if (StorePackageBuilder.onBundlePurchased != null)
				{
					StorePackageBuilder.onBundlePurchased.Invoke();
				}
				NavigationController.PopViewController();

				// The download popup is pushed only when at least one item in the bundle resolves
				// to a picture set.
				if (bundle.TradingItems.Exists(item => Content.GetPictureSetByProductID(item.ProductID) != null))
				{
					NavigationController.PushViewControllerPopUp(new DownloadingPackagesViewController(bundle, true));
				}
			}
		}
	}
}
