/*
 * Popup for buying magnet power-ups with coins. Before show, the slider's step count is capped at
 * what the player can afford and at a constant maximum. Each slider change recomputes the chosen
 * count and its cost, and buying spends them and pops the view. The overlay and the back action
 * also pop it.
 */
using Store.Utils;
using UnityEngine;
using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
	public class MagnetViewController : ViewControllerBase
	{
		private MagnetView magnetView;
		/// <summary>
		/// Starts at 1 until the slider reports its first change.
		/// </summary>
		private int MagnetsCount = 1;


		public MagnetViewController() : 	
			base(typeof(MagnetViewController))
		{
			viewObject = NGUITools.AddChild(m_uiRoot.gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.MAGNET_VIEW));
			magnetView = viewObject.GetComponent<MagnetView>();
		}


		public static int MaxSliderStep
		{
			get
			{
				// Integer division of coins by magnet cost; for example, 250 coins at a cost of
				// 100 give 2, which is then capped at MAX_MAGNET_SLIDER_STEPS.
				int affordableCount = StoreHelper.GetCurrencyCoinsCount()/StoreHelper.MagnetCost;
				return affordableCount<Constants.MAX_MAGNET_SLIDER_STEPS? affordableCount:Constants.MAX_MAGNET_SLIDER_STEPS;
			}
		}
		
		private int SliderValue
		{
			get{
				// Maps the slider's 0..1 value onto 1..numberOfSteps and truncates; for example, 5
				// steps at 0.5 give 3. With no view it gives 0.
				return (magnetView!=null) ?(int)Mathf.Lerp(1, magnetView.slider.numberOfSteps, magnetView.slider.value) : 0;
			}
		}


		public override void PrepareViewBeforeShow()
		{
			base.PrepareViewBeforeShow();

			UIEventListener.Get(magnetView.btnBuyMagnet).onClick = OnBuyMagnetBtnClick;
			UIEventListener.Get(magnetView.Overlay).onClick = OnOverlayClick;
			int maxSliderStep = MaxSliderStep;
			magnetView.slider.numberOfSteps			= maxSliderStep;
			magnetView.MaxValueLabel.text 			= maxSliderStep.ToString();
			magnetView.slider.onChange.Add(new EventDelegate(OnSliderValueChanged));
		}

		public override void ShowView()
		{

			base.ShowView();
		}
		
		public override void HandleBackAction ()
		{
			base.HandleBackAction ();
			
			NavigationController.PopViewController();
		}
		
		public override void PrepareViewBeforeHide()
		{
			base.PrepareViewBeforeHide();

			UIEventListener.Get(magnetView.btnBuyMagnet).onClick = null;
			UIEventListener.Get(magnetView.Overlay).onClick = null;
			// Clearing every onChange delegate matches the Add in PrepareViewBeforeShow, so
			// repeated shows do not stack handlers.
			magnetView.slider.onChange.Clear();
		}

		private void OnOverlayClick(GameObject go)
		{
			NavigationController.PopViewController();
		}

		private void OnBuyMagnetBtnClick(GameObject go)
		{
			// A purchase goes through only when the chosen count is positive.
			if(MagnetsCount>0)
			{
				StoreHelper.BuyPowerUp(DLC.Purchases.GoodOldPuzzlesStore.MAGNET_POWER_UP.ItemId, MagnetsCount);
				MusicPlayer.PlayMagnetBuySound();
				NavigationController.PopViewController();
			}
		}

		private void OnSliderValueChanged()
		{
			MagnetsCount = SliderValue;
			magnetView.MagnetCountLabel.text 	= MagnetsCount.ToString();
			magnetView.MagnetCostLabel.text 	= (MagnetsCount*StoreHelper.MagnetCost).ToString();
		}
	}
}
