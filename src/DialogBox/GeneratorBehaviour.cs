using DLC;
using Soomla.Store;
using UnityEngine;

namespace DialogBox
{
	/// <summary>
	/// Makes the menu's dialogs over the menu from their prefabs in Resources, at "Prefabs/" and
	/// the name of the prefab's component. A dialog's text is its child named "Text".
	/// </summary>
	public class GeneratorBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Without a trading item it asks whether to continue the saved game or start a new one;
		/// with one it confirms the purchase at the item's store price.
		/// </summary>
		public static DialogBoxBehaviour CreatePurchaseBox(TradingItem tradingItem)
		{
			if (tradingItem == null)
			{
				return CreateYesNoBox<YesNoConfirmationDialog>();
			}
			PurchaseConfirmationDialog dialog = CreateYesNoBox<PurchaseConfirmationDialog>();
			PurchaseWithMarket purchase = StoreInfo.GetPurchasableItemWithProductId(tradingItem.ProductID).PurchaseType as PurchaseWithMarket;
			dialog.SetPurchaseDetails(tradingItem.ProductID, tradingItem.Name, string.Empty, purchase.MarketItem.MarketPriceAndCurrency);
			return dialog;
		}

		public static void CreateInfoDialogBox(string text)
		{
			UIBox box = Create<UIBox>();
			box.transform.Find("Text").GetComponent<UILabel>().text = text;
			box.SetupButtonClick("OK", delegate { });
		}

		public static void CreateFullScreen(int index)
		{
			Create<FullscreenDisplayPicture>().SetParametrs(index);
		}

		private static T CreateYesNoBox<T>() where T : YesNoDialogBoxBehaviour
		{
			T dialog = Create<T>();
			dialog.Init(dialog.transform.Find("Text").GetComponent<UILabel>(), dialog.GetComponentInChildren<ButtonGroupBehaviour>());
			return dialog;
		}

		private static T Create<T>() where T : Component
		{
			GameObject prefab = Resources.Load("Prefabs/" + typeof(T).Name) as GameObject;
			return NGUITools.AddChild(UIManager.Instance.gameObject, prefab).GetComponent<T>();
		}
	}
}
