/*
 * Builds the coin store screen from a prefab. Its close button, wired only while shown, takes the
 * same path as back and pops the screen from the navigation stack.
 */
using UnityEngine;
using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI.Trading
{
	/// <summary>
	/// Coin store screen; its close button and back close it.
	/// </summary>
	public class StoreCoinsViewController : ViewControllerBase
	{
		private StoreCoinsView _view;

		public StoreCoinsViewController() :
			base(typeof(StoreCoinsViewController))
		{
			// The prefab is instantiated under the UI root at construction.
			viewObject = NGUITools.AddChild(m_uiRoot.gameObject, Resources.Load("Prefabs/StoreCoinsView") as GameObject);
			_view = viewObject.GetComponent<StoreCoinsView>();
		}

		public override void HandleBackAction()
		{
			NavigationController.PopViewController();
		}

		public override void PrepareViewBeforeShow()
		{
			base.PrepareViewBeforeShow();

			UIEventListener.Get(_view.btnClose).onClick = OnCloseClick;
		}

		public override void PrepareViewBeforeHide()
		{
			base.PrepareViewBeforeHide();

			// Unwired on hide, so a hidden screen cannot pop the stack.
			UIEventListener.Get(_view.btnClose).onClick = null;
		}

		private void OnCloseClick(GameObject sender)
		{
			HandleBackAction();
		}
	}
}
