using System;
using UnityEngine;
using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
	/// <summary>
	/// Offers to buy the removal of ads. Buy and cancel run the caller's actions, which close the
	/// popup themselves; back acts as cancel.
	/// </summary>
	public class PopUpNoAdsViewController : ViewControllerBase
	{
		private PopUpNoAdsView _view;
		private Action _onBuy;
		private Action _onCancel;

		public PopUpNoAdsViewController(Action onBuy, Action onCancel) :
			base(typeof(PopUpNoAdsViewController))
		{
			_onBuy = onBuy;
			_onCancel = onCancel;
			viewObject = NGUITools.AddChild(m_uiRoot.gameObject, Resources.Load("Prefabs/PopUpNoAdsView") as GameObject);
			_view = viewObject.GetComponent<PopUpNoAdsView>();
		}

		public override void HandleBackAction()
		{
			_onCancel();
		}

		public override void PrepareViewBeforeShow()
		{
			base.PrepareViewBeforeShow();

			UIEventListener.Get(_view.btnBuy).onClick = OnBuyClick;
			UIEventListener.Get(_view.btnCancel).onClick = OnCancelClick;
		}

		public override void PrepareViewBeforeHide()
		{
			base.PrepareViewBeforeHide();

			UIEventListener.Get(_view.btnBuy).onClick = null;
			UIEventListener.Get(_view.btnCancel).onClick = null;
		}

		private void OnBuyClick(GameObject sender)
		{
			_onBuy();
		}

		private void OnCancelClick(GameObject sender)
		{
			_onCancel();
		}
	}
}
