/*
 * Builds the settings popup from a prefab and closes it through the navigation stack. The close
 * button and the overlay are wired on show, unwired on hide, and both take the same path as back.
 */
using UnityEngine;
using Assets.Scripts.Shared.Engine.UI;

namespace Game.UI
{
	/// <summary>
	/// Settings popup opened from the game menu; the close button, the overlay and back close it.
	/// </summary>
	public class SettingsViewController : ViewControllerBase
	{
		private SettingsView _view;

		public SettingsViewController() :
			base(typeof(SettingsViewController))
		{
			// The prefab is instantiated under the UI root when the controller is built.
			viewObject = NGUITools.AddChild(m_uiRoot.gameObject, Resources.Load("Prefabs/SettingsView") as GameObject);
			_view = viewObject.GetComponent<SettingsView>();
		}

		public override void HandleBackAction()
		{
			// Popping removes this controller from the top of the navigation stack.
			NavigationController.PopViewController();
		}

		public override void PrepareViewBeforeShow()
		{
			base.PrepareViewBeforeShow();

			UIEventListener.Get(_view.btnClose).onClick = OnCloseClick;
			UIEventListener.Get(_view.btnOverlay).onClick = OnCloseClick;
		}

		public override void PrepareViewBeforeHide()
		{
			base.PrepareViewBeforeHide();

			UIEventListener.Get(_view.btnClose).onClick = null;
			UIEventListener.Get(_view.btnOverlay).onClick = null;
		}

		private void OnCloseClick(GameObject sender)
		{
			// Reuses the back action so every way of closing takes one path.
			HandleBackAction();
		}
	}
}
